// Stand-in for Xamarin.iOS's UIKit namespace: UIApplication (Main launches the app delegate found by its
// registered name; background tasks; local notifications delivered at their fire date; OpenUrl recorded in
// Stubs.Phone.OpenedUris; the badge is Stubs.Phone.Badge), UIApplicationDelegate, UIAlertView (shown
// alerts are printed and recorded in Stubs.Phone.Notifications), UIDevice, UIScreen and the views and
// values the renderers name. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public enum UIApplicationState : long { Active, Inactive, Background }

    public enum UIBackgroundFetchResult : ulong { NewData, NoData, Failed }

    public class UIApplication : UIResponder
    {
        static int lastTaskId;
        readonly Dictionary<nint, Action> tasks = new Dictionary<nint, Action>();

        public static UIApplication SharedApplication { get; private set; } = new UIApplication();

        public UIApplicationDelegate Delegate { get; private set; }

        public UIApplicationState ApplicationState { get; internal set; } = UIApplicationState.Inactive;

        public UIUserNotificationSettings CurrentUserNotificationSettings { get; private set; }

        public nint ApplicationIconBadgeNumber
        {
            get => Stubs.Phone.Badge;
            set => Stubs.Phone.Badge = (int)value;
        }

        /// <summary>
        /// UIApplicationMain: the calling thread becomes the main thread, the app's sandbox (Documents,
        /// Library under HOME) exists, the delegate class registered under delegateClassName is created
        /// and kept, and it gets FinishedLaunching, then OnActivated. Unlike on the phone this returns
        /// once the app is launched: the caller pumps the main run loop (Stubs.MainLoop).
        /// </summary>
        public static void Main(string[] args, string principalClassName, string delegateClassName)
        {
            Stubs.MainLoop.Attach();
            Directory.CreateDirectory(Path.Combine(Stubs.IOSSystem.Home, "Documents"));
            Directory.CreateDirectory(Path.Combine(Stubs.IOSSystem.Home, "Library"));
            var app = SharedApplication = new UIApplication();
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == typeof(UIApplication).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .First(t => typeof(UIApplicationDelegate).IsAssignableFrom(t) && (t.GetCustomAttribute<RegisterAttribute>()?.Name ?? t.Name) == delegateClassName);
            app.Delegate = (UIApplicationDelegate)Activator.CreateInstance(type, true);
            app.Delegate.FinishedLaunching(app, null);
            app.ApplicationState = UIApplicationState.Active;
            app.Delegate.OnActivated(app);
        }

        /// <summary>More time to run in the background; the handler is called if it runs out (about 30 s in the background).</summary>
        public nint BeginBackgroundTask(Action backgroundTimeExpired)
        {
            nint id = Interlocked.Increment(ref lastTaskId);
            lock (tasks) tasks[id] = backgroundTimeExpired;
            if (ApplicationState == UIApplicationState.Background) ExpireLater(id);
            return id;
        }

        public void EndBackgroundTask(nint taskId)
        {
            lock (tasks) tasks.Remove(taskId);
        }

        internal void EnterBackground()
        {
            ApplicationState = UIApplicationState.Background;
            lock (tasks) foreach (nint id in tasks.Keys) ExpireLater(id);
        }

        void ExpireLater(nint id) => Stubs.MainLoop.StartTimer(TimeSpan.FromSeconds(30), () =>
        {
            Action expired = null;
            lock (tasks) if (ApplicationState == UIApplicationState.Background) tasks.TryGetValue(id, out expired);
            expired?.Invoke();
            return false;
        });

        /// <summary>
        /// At the fire date the notification goes to the delegate if the app is in front, else it is
        /// shown (recorded) and sets the badge.
        /// </summary>
        public void ScheduleLocalNotification(UILocalNotification notification)
        {
            TimeSpan delay = notification.FireDate == null ? TimeSpan.Zero : notification.FireDate.Time - DateTime.UtcNow;
            Stubs.MainLoop.StartTimer(delay > TimeSpan.Zero ? delay : TimeSpan.Zero, () =>
            {
                if (ApplicationState == UIApplicationState.Active)
                {
                    Delegate?.ReceivedLocalNotification(this, notification);
                    return false;
                }
                Stubs.IOSSystem.Record(null, notification.AlertBody);
                if (notification.ApplicationIconBadgeNumber > 0) ApplicationIconBadgeNumber = notification.ApplicationIconBadgeNumber;
                return false;
            });
        }

        public bool OpenUrl(NSUrl url)
        {
            lock (Stubs.Phone.OpenedUris) Stubs.Phone.OpenedUris.Add(url.AbsoluteString);
            return true;
        }

        /// <summary>APNs gives this device (this machine and HOME) its token, handed to the delegate on the main thread.</summary>
        public void RegisterForRemoteNotifications()
        {
            NSData token = NSData.FromArray(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Stubs.IOSSystem.Home + "|apns")));
            Stubs.MainLoop.Post(() => Delegate?.RegisteredForRemoteNotifications(this, token));
        }

        public void RegisterUserNotificationSettings(UIUserNotificationSettings notificationSettings)
        {
            CurrentUserNotificationSettings = notificationSettings;
        }
    }

    public class UIApplicationDelegate : NSObject
    {
        public virtual UIWindow Window { get; set; }

        public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) => true;
        public virtual void OnActivated(UIApplication application) { }
        public virtual void OnResignActivation(UIApplication application) { }
        public virtual void DidEnterBackground(UIApplication application) { }
        public virtual void WillEnterForeground(UIApplication application) { }
        public virtual void WillTerminate(UIApplication application) { }
        public virtual void HandleEventsForBackgroundUrl(UIApplication application, string sessionIdentifier, Action completionHandler) { }
        public virtual void ReceivedLocalNotification(UIApplication application, UILocalNotification notification) { }
        public virtual void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken) { }
        public virtual void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error) { }
        public virtual void ReceivedRemoteNotification(UIApplication application, NSDictionary userInfo) { }
        public virtual void PerformFetch(UIApplication application, Action<UIBackgroundFetchResult> completionHandler) { }
    }

    public class UILocalNotification : NSObject
    {
        public static NSString DefaultSoundName { get; } = new NSString("UILocalNotificationDefaultSoundName");

        public string AlertAction { get; set; }
        public string AlertBody { get; set; }
        public NSDate FireDate { get; set; }
        public NSTimeZone TimeZone { get; set; }
        public string SoundName { get; set; }
        public nint ApplicationIconBadgeNumber { get; set; }
    }

    [Flags]
    public enum UIUserNotificationType : ulong { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class UIUserNotificationSettings : NSObject
    {
        public static UIUserNotificationSettings GetSettingsForTypes(UIUserNotificationType types, NSSet categories) => new UIUserNotificationSettings { Types = types };

        public UIUserNotificationType Types { get; private set; }
    }

    public interface IUIAlertViewDelegate { }

    /// <summary>A native alert: Show prints it and records "title: message" in Stubs.Phone.Notifications.</summary>
    public class UIAlertView : UIView
    {
        readonly List<string> buttons = new List<string>();

        public UIAlertView() { }

        public UIAlertView(string title, string message, IUIAlertViewDelegate del, string cancelButtonTitle, params string[] otherButtons)
        {
            Title = title;
            Message = message;
            buttons.AddRange(new[] { cancelButtonTitle }.Concat(otherButtons ?? new string[0]).Where(b => b != null));
        }

        public string Title { get; set; }
        public string Message { get; set; }

        public nint AddButton(string title)
        {
            buttons.Add(title);
            return buttons.Count - 1;
        }

        public void Show()
        {
            Console.WriteLine($"alert: {Title} | {Message} [{string.Join(" / ", buttons)}]");
            Stubs.IOSSystem.Record(Title, Message);
        }
    }

    public class UIDevice : NSObject
    {
        public static UIDevice CurrentDevice { get; } = new UIDevice();

        public string SystemVersion => "14.8";

        /// <summary>Stable for this device (this machine and HOME), as for the apps of one vendor.</summary>
        public NSUuid IdentifierForVendor => new NSUuid(new Guid(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Stubs.IOSSystem.Home + "|vendor")).Take(16).ToArray()));

        public bool CheckSystemVersion(int major, int minor) => new Version(SystemVersion) >= new Version(major, minor);
    }

    public enum UIInterfaceOrientation : long { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeRight = 3, LandscapeLeft = 4 }

    /// <summary>The screen: 360 x 640 points, as Device.Info of the Forms platform stand-in; a 20-point status bar.</summary>
    public class UIScreen : NSObject
    {
        public static UIScreen MainScreen { get; } = new UIScreen();

        public CGRect ApplicationFrame => new CGRect(0, 20, 360, 620);
    }

    public class UIResponder : NSObject { }

    public class UIView : UIResponder { }

    public class UIWindow : UIView { }

    public class UIScrollView : UIView { }

    public class UILabel : UIView { }

    public class UIWebView : UIView { }

    public class UITextView : UIView
    {
        public UIColor TextColor { get; set; }
    }

    public delegate bool UITextFieldCondition(UITextField textField);

    public class UITextField : UIView
    {
        public string Text { get; set; }
        public UITextBorderStyle BorderStyle { get; set; }
        public UITextFieldCondition ShouldBeginEditing { get; set; }
    }

    public enum UITextBorderStyle : long { None, Line, Bezel, RoundedRect }

    public struct UIEdgeInsets
    {
        public double Top, Left, Bottom, Right;
    }

    public class UISearchBar : UIView
    {
        public void SetSearchFieldBackgroundImage(UIImage backgroundImage, UIControlState state) { }
    }

    public class UIViewController : UIResponder
    {
        public virtual void ViewWillAppear(bool animated) { }
    }

    public class UITabBarController : UIViewController { }

    [Flags]
    public enum UIControlState : ulong { Normal = 0, Highlighted = 1, Disabled = 2, Selected = 4 }

    public class UIColor : NSObject
    {
        public static UIColor Black { get; } = new UIColor();
    }

    public class UIFont : NSObject
    {
        public double PointSize { get; private set; }

        public static UIFont SystemFontOfSize(double size) => new UIFont { PointSize = size };
    }

    public class UITextAttributes
    {
        public UIFont Font { get; set; }
    }

    public class UIImage : NSObject
    {
        /// <summary>The app bundle holds no images here, so, as iOS does for a missing name, this is null.</summary>
        public static UIImage FromBundle(string name) => null;
    }
}
