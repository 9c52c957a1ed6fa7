// Stand-in for Xamarin.iOS's UserNotifications namespace: the notification center of iOS 10 and later.
// Authorization is asked of the user, who allows it; a request is delivered when its trigger fires: with
// the app in the background it is shown (recorded in Stubs.Phone.Notifications as "title: body") and
// sets the badge; with the app in front and no center delegate it is not shown, as on the phone.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation;
using UIKit;

namespace UserNotifications
{
    [Flags]
    public enum UNAuthorizationOptions : ulong { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    [Flags]
    public enum UNNotificationPresentationOptions : ulong { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    [Flags]
    public enum UNNotificationActionOptions : ulong { None = 0, AuthenticationRequired = 1, Destructive = 2, Foreground = 4 }

    [Flags]
    public enum UNNotificationCategoryOptions : ulong { None = 0, CustomDismissAction = 1, AllowInCarPlay = 2 }

    public class UNNotificationContent : NSObject
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public NSNumber Badge { get; set; }
        public NSDictionary UserInfo { get; set; }
    }

    public class UNMutableNotificationContent : UNNotificationContent { }

    public class UNNotificationTrigger : NSObject
    {
        public bool Repeats { get; protected set; }
    }

    public class UNTimeIntervalNotificationTrigger : UNNotificationTrigger
    {
        public double TimeInterval { get; private set; }

        /// <summary>
        /// Nothing is checked here; iOS rejects an interval of zero or less, or under 60 seconds
        /// for a repeating trigger.
        /// </summary>
        public static UNTimeIntervalNotificationTrigger CreateTrigger(double timeInterval, bool repeats) => new UNTimeIntervalNotificationTrigger { TimeInterval = timeInterval, Repeats = repeats };
    }

    public class UNNotificationRequest : NSObject
    {
        public string Identifier { get; private set; }
        public UNNotificationContent Content { get; private set; }
        public UNNotificationTrigger Trigger { get; private set; }

        public static UNNotificationRequest FromIdentifier(string identifier, UNNotificationContent content, UNNotificationTrigger trigger) => new UNNotificationRequest { Identifier = identifier, Content = content, Trigger = trigger };
    }

    public class UNNotification : NSObject
    {
        public UNNotificationRequest Request { get; internal set; }
    }

    public class UNNotificationResponse : NSObject
    {
        public string ActionIdentifier { get; internal set; }
        public UNNotification Notification { get; internal set; }
    }

    public class UNNotificationAction : NSObject
    {
        public string Identifier { get; private set; }
        public string Title { get; private set; }
        public UNNotificationActionOptions Options { get; private set; }

        public static UNNotificationAction FromIdentifier(string identifier, string title, UNNotificationActionOptions options) => new UNNotificationAction { Identifier = identifier, Title = title, Options = options };
    }

    public class UNNotificationCategory : NSObject
    {
        public string Identifier { get; private set; }
        public UNNotificationAction[] Actions { get; private set; }
        public string[] IntentIdentifiers { get; private set; }
        public UNNotificationCategoryOptions Options { get; private set; }

        public static UNNotificationCategory FromIdentifier(string identifier, UNNotificationAction[] actions, string[] intentIdentifiers, UNNotificationCategoryOptions options)
            => new UNNotificationCategory { Identifier = identifier, Actions = actions, IntentIdentifiers = intentIdentifiers, Options = options };
    }

    public class UNUserNotificationCenterDelegate : NSObject
    {
        public virtual void WillPresentNotification(UNUserNotificationCenter center, UNNotification notification, Action<UNNotificationPresentationOptions> completionHandler) { }
        public virtual void DidReceiveNotificationResponse(UNUserNotificationCenter center, UNNotificationResponse response, Action completionHandler) { }
    }

    public class UNUserNotificationCenter : NSObject
    {
        readonly Dictionary<string, UNNotificationRequest> pending = new Dictionary<string, UNNotificationRequest>();
        readonly List<string> delivered = new List<string>();
        bool authorized;
        NSSet<UNNotificationCategory> categories;

        public static UNUserNotificationCenter Current { get; } = new UNUserNotificationCenter();

        /// <summary>The user is asked and allows it; the answer comes on another thread.</summary>
        public void RequestAuthorization(UNAuthorizationOptions options, Action<bool, NSError> completionHandler)
        {
            authorized = true;
            Task.Run(() => completionHandler(true, null));
        }

        /// <summary>
        /// The categories are kept but never read, so a shown notification offers no actions,
        /// unlike iOS.
        /// </summary>
        public void SetNotificationCategories(NSSet<UNNotificationCategory> categories) { this.categories = categories; }

        /// <summary>A request replaces the pending one with the same identifier; it is delivered when its trigger fires.</summary>
        public void AddNotificationRequest(UNNotificationRequest request, Action<NSError> completionHandler)
        {
            lock (pending) pending[request.Identifier] = request;
            double seconds = (request.Trigger as UNTimeIntervalNotificationTrigger)?.TimeInterval ?? 0;
            Stubs.MainLoop.StartTimer(TimeSpan.FromSeconds(seconds), () => Deliver(request));
            completionHandler?.Invoke(null);
        }

        bool Deliver(UNNotificationRequest request)
        {
            bool repeats = request.Trigger?.Repeats == true;
            lock (pending)
            {
                if (!pending.TryGetValue(request.Identifier, out UNNotificationRequest current) || current != request) return false;
                if (!repeats) pending.Remove(request.Identifier);
            }
            UIApplication app = UIApplication.SharedApplication;
            // An active app never shows the notification here, even with a delegate, unlike iOS,
            // which asks the center's delegate through WillPresentNotification.
            if (!authorized || app.ApplicationState == UIApplicationState.Active) return repeats;
            string shown = Stubs.IOSSystem.Record(request.Content.Title, request.Content.Body);
            lock (delivered) delivered.Add(shown);
            if (request.Content.Badge != null) app.ApplicationIconBadgeNumber = request.Content.Badge.Int32Value;
            return repeats;
        }

        /// <summary>The delivered notifications leave the notification centre.</summary>
        public void RemoveAllDeliveredNotifications()
        {
            lock (delivered)
            {
                lock (Stubs.Phone.Notifications) foreach (string shown in delivered) Stubs.Phone.Notifications.Remove(shown);
                delivered.Clear();
            }
        }
    }
}
