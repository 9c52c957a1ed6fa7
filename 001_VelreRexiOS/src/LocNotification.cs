using Models;

namespace VelreRex.iOS
{
    public class LocNotification : ILocalNotification
    {
        public void Notify(string action, string body, int badge)
        {
            // A new delegate is made for each call and is never assigned to the notification
            // center. It only carries the values into Notify.
            var notificationDelegate = new UserNotificationCenterDelegate();
            notificationDelegate.title = action;
            notificationDelegate.body = body;
            notificationDelegate.badge = badge;
            notificationDelegate.Notify();
        }
    }
}
