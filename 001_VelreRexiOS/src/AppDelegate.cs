using System;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using ImageCircle.Forms.Plugin.iOS;
using System.Linq;
using Models;
using Messenger = Xamarin.Forms.MessagingCenter;
using BigTed;
using UserNotifications;

namespace VelreRex.iOS
{
    /// <summary>
    /// The registered name must match the string passed to UIApplication.Main, or no delegate is
    /// created.
    /// </summary>
    [Register("AppDelegate")]
    public class AppDelegate : global::Xamarin.Forms.Platform.iOS.FormsApplicationDelegate
    {
        public static MainPage mainPage;
        public static Action BackgroundSessionCompletionHandler;
        LongRunningContactLoadService longRunningContactLoad;

        public override bool FinishedLaunching(UIApplication app, NSDictionary options)
        {
            global::Xamarin.Forms.Forms.Init();
            LoadApplication(new App());
            WireUpContactTask();
            app.RegisterForRemoteNotifications();
            return base.FinishedLaunching(app, options);
        }

        public override void HandleEventsForBackgroundUrl(UIApplication application, string sessionIdentifier, Action completionHandler)
        {
            // The handler is kept so the background download code can call it once its session's
            // events have been handled. If it is never called, iOS keeps waiting for the app.
            AppDelegate.BackgroundSessionCompletionHandler = completionHandler;
        }

        public override void ReceivedLocalNotification(UIApplication application, UILocalNotification notification)
        {
            // show an alert
            new UIAlertView(notification.AlertAction, notification.AlertBody, null, "Ok", null).Show();

            // reset our badge
            application.ApplicationIconBadgeNumber = 0;
        }

        public override void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken)
        {
            var user = global::Models.UserInfo.GetUserInfo();
            user.DeviceToken = BitConverter.ToString(deviceToken.ToArray()).Replace("-", "");
            user.Save();
        }

        public override void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error)
        {
        }

        public override void ReceivedRemoteNotification(UIApplication application, NSDictionary userInfo)
        {
            // A notification that arrives while the app is running goes through the same path as a
            // launch-time payload.
            ProcessNotification(userInfo, false);
        }

        public static void ProcessNotification(NSDictionary options, bool fromFinishedLaunching)
        {
            string message = null;
            string title = null;
            string alert = null;

            // With a null payload, all three values stay null and an empty notification is still
            // scheduled.
            if (options != null)
            {
                //Extract the message and title from our APS payload
                if (options.ContainsKey(new NSString("message"))) message = (options[new NSString("message")] as NSString).ToString();
                if (options.ContainsKey(new NSString("title"))) title = (options[new NSString("title")] as NSString).ToString();
                // "aps.alert" is read as its string form. If the alert is a dictionary, its
                // description text ends up as the body.
                if (options.ContainsKey(new NSString("aps"))) alert = (options[new NSString("aps")] as NSDictionary)?[new NSString("alert")]?.ToString();
            }

            //Show an alert
            SendNotification(message, title, alert);
        }

        public override void DidEnterBackground(UIApplication uiApplication)
        {
        }

        private void FinishLongRunningTask(nint taskID)
        {
            // A non-positive ID means no task was started, so EndBackgroundTask is skipped.
            // Setting the local to -1 has no effect outside this call.
            if (taskID > 0)
            {
                UIApplication.SharedApplication.EndBackgroundTask(taskID);
                taskID = -1;
            }
        }

        /// <summary>
        /// Background task around the sync so the push can finish if the fetch window closes. The
        /// expiration handler ends the task when time runs out.
        /// </summary>
        public override async void PerformFetch(UIApplication application, Action<UIBackgroundFetchResult> completionHandler)
        {
            nint taskID = 0;
            taskID = UIApplication.SharedApplication.BeginBackgroundTask(() =>
            {
                FinishLongRunningTask(taskID);
            });

            var cell = AppBaseViewModel.Locator.MobileSyncStatus;
            // The fetch always reports NewData, whatever the sync returned.
            await cell.TryRunSyncPuch();
            FinishLongRunningTask(taskID);
            completionHandler(UIBackgroundFetchResult.NewData);
        }

        public static void SendNotification(string message, string title, string alert)
        {
            try
            {
                var notification = new UILocalNotification();
                // Fires one second from now, in local time. The title and message are not used;
                // only the alert text becomes the body.
                notification.FireDate = NSDate.FromTimeIntervalSinceNow(1);
                notification.TimeZone = NSTimeZone.LocalTimeZone;
                notification.AlertBody = alert;
                notification.SoundName = UILocalNotification.DefaultSoundName;
                // The badge starts at 0 on a new notification, so this sets it to 1 rather than
                // adding to the current badge.
                notification.ApplicationIconBadgeNumber += 1;
                UIApplication.SharedApplication.ScheduleLocalNotification(notification);
            }
            catch (Exception ex)
            {
                // A scheduling failure is shown as a two-second toast instead of being thrown from
                // the handler.
                var hud = new Hud();
                hud.ShowToast(ex.Message);
            }
        }

        public static async void ContactSync(string title, string msg, string tokenNumber)
        {
            // The push runs with the title, message and token it was given.
            var settings = new UserSettings()
            {
                Title = title,
                Message = msg,
                AuthToken = tokenNumber
            };

            var sc = AppBaseViewModel.Locator.SyncAllContact;
            sc.Settings = settings;
            await sc.SimplePush();
            var message = new SyncPuchMessage();

            // Subscribers may touch the UI, so the result is sent on the main thread.
            Device.BeginInvokeOnMainThread(() => Messenger.Send<SyncPuchMessage>(message, "SyncPuchMessage"));
        }

        private void WireUpContactTask()
        {
            Messenger.Subscribe<StartContactLoadTaskMessage>(this, "StartContactLoadTaskMessage", OnMessageStartContactLoadTask);
            Messenger.Subscribe<StopContactLoadTaskMessage>(this, "StopContactLoadTaskMessage", OnMessageStopContactLoadTask);
            Messenger.Subscribe<VelreRex.Messages.CompleteLongRunningTaskMessage>(this, "CompleteLongRunningTaskMessage", OnMessageCompleteLongRunningTask);
        }

        public override void WillTerminate(UIApplication application)
        {
        }


        async void OnMessageStartContactLoadTask(StartContactLoadTaskMessage message)
        {
            // Yields once so the rest runs after the subscriber callback returns.
            await Task.Delay(1);
            // Handlers are attached only when the service is first created, so repeated starts
            // don't stack up duplicate OnFinish and OnReceived handlers. Later starts only refresh
            // the settings.
            if (AppBaseViewModel.ContactLoadService == null)
            {
                AppBaseViewModel.ContactLoadService = new ContactLoadService(AppBaseViewModel.Settings);
                AppBaseViewModel.ContactLoadService.OnFinish += (obj, e) =>
                {
                    var mobSyncStatus = AppBaseViewModel.Locator.MobileSyncStatus;
                    // When the load finishes, the sync status counters are reset and the running
                    // flag is cleared before the finish message goes out.
                    mobSyncStatus.ServerCount = 0;
                    mobSyncStatus.OnPuching = false;
                    AppBaseViewModel.ContactLoadRunning = false;
                    MessagingCenter.Send(new notifyAppResultFinish(), "notifyAppResultFinish");
                };

                AppBaseViewModel.ContactLoadService.OnReceived += (obj, e) =>
                {
                    MessagingCenter.Send(new notifyAppResultReceived(e), "notifyAppResultReceived");
                };
            }
            else
            {
                AppBaseViewModel.ContactLoadService.Settings = AppBaseViewModel.Settings;
            }
            // The flag is set before Run starts, so a stop request that arrives during the run can
            // cancel it.
            AppBaseViewModel.ContactLoadRunning = true;
            longRunningContactLoad = new LongRunningContactLoadService();
            longRunningContactLoad.Start();
            await AppBaseViewModel.ContactLoadService.Run();
        }

        void OnMessageStopContactLoadTask(StopContactLoadTaskMessage message)
        {
            if (AppBaseViewModel.ContactLoadRunning)
            {
                AppBaseViewModel.ContactLoadService.Cancel();
                AppBaseViewModel.ContactLoadRunning = false;

                // Assumes a start has already created longRunningContactLoad. The flag check
                // guards this path.
                longRunningContactLoad.Stop();
            }
        }
        void OnMessageCompleteLongRunningTask(VelreRex.Messages.CompleteLongRunningTaskMessage message)
        {
            // Throws if no start message has run yet, because longRunningContactLoad is still
            // null.
            longRunningContactLoad.Stop();
        }

    }
}
