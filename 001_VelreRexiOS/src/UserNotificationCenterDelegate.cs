using System;
using Foundation;
using ObjCRuntime;
using UIKit;
using UserNotifications;

namespace VelreRex.iOS
{
    public class UserNotificationCenterDelegate : UNUserNotificationCenterDelegate
    {
        string _title, _body;
        int _badge;
        public string title
        {
            set { this._title = value; }
        }
        public string body
        {
            set { this._body = value; }
        }
        public int badge
        {
            set { this._badge = value; }
        }


        public UserNotificationCenterDelegate()
        {
        }

        public override void WillPresentNotification(UNUserNotificationCenter center, UNNotification notification, Action<UNNotificationPresentationOptions> completionHandler)
        {
            // On iOS 10 and later, delivered notifications are cleared before each new one is
            // presented. Earlier versions reset the settings to no types.
            if (UIDevice.CurrentDevice.CheckSystemVersion(10, 0))
            {
                UNUserNotificationCenter.Current.RemoveAllDeliveredNotifications();
            }
            else
            {
                UIApplication.SharedApplication.RegisterUserNotificationSettings(UIUserNotificationSettings.GetSettingsForTypes(UIUserNotificationType.None, new NSSet()));
            }
            // The notification is shown as an alert even while the app is in the foreground.
            completionHandler(UNNotificationPresentationOptions.Alert);
        }
        public override void DidReceiveNotificationResponse(UNUserNotificationCenter center, UNNotificationResponse response, Action completionHandler)
        {
            //Take action based on Action ID:  
            switch (response.ActionIdentifier)
            {
                case "reply":
                    Console.WriteLine("reply do something");
                    break;

                case "snooze":
                    break;

                case "dismiss":
                    Console.WriteLine("dismiss do something");
                    break;
                default:
                    break;
            }
            // Inform caller it has been handled  
            completionHandler();
        }

        public void Notify()
        {
            // Below iOS 10 nothing is sent, because UserNotifications does not exist there.
            if (UIDevice.CurrentDevice.CheckSystemVersion(10, 0))
            {
                // The request is not awaited, so the notification may be added before permission
                // is granted. It is dropped if permission is denied.
                UNUserNotificationCenter.Current.RequestAuthorization(UNAuthorizationOptions.Badge | UNAuthorizationOptions.Alert, (approved, err) =>
                {

                });

                var content = new UNMutableNotificationContent();
                content.Title = _title;
                content.Body = _body;
                content.Badge = _badge;
                content.UserInfo = NSDictionary.FromObjectAndKey(new NSString("messageIdentifier"), new NSString("messageIdentifier1"));

                // Event Category Defined 

                var EventCategory = UNNotificationCategory.FromIdentifier("EventCategory.SAMPLE",
                                                                   actions: new UNNotificationAction[] { UNNotificationAction.FromIdentifier("reply", "Reply", UNNotificationActionOptions.None),
                                                                                                  UNNotificationAction.FromIdentifier("snooze", "Snooze", UNNotificationActionOptions.None)
                                                                                                },
                                                                    intentIdentifiers: new string[] { },
                                                                    options: UNNotificationCategoryOptions.CustomDismissAction);

                // This replaces every category registered earlier, not only this one.
                UNUserNotificationCenter.Current.SetNotificationCategories(new NSSet<UNNotificationCategory>(new[] { EventCategory }));

                // The trigger fires once, after one second. iOS rejects intervals under 60 seconds
                // only when the trigger repeats.
                var trigger = UNTimeIntervalNotificationTrigger.CreateTrigger(1, false);

                // A fixed identifier means each new request replaces the pending one with the same
                // identifier, so only the latest is kept.
                var request = UNNotificationRequest.FromIdentifier(".", content, trigger);
                UNUserNotificationCenter.Current.AddNotificationRequest(request, (err) =>
                {
                    if (err != null)
                        Console.WriteLine(err.ToString());
                });
            }
        }
    }
}
