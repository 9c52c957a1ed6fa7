// Stand-in for iOS around the app: what the system does to a launched app when the user leaves it,
// comes back or ends it, when a push arrives or a background fetch is due; and the record of what it
// shows (Stubs.Phone.Notifications). The app itself is launched by its own Main (UIApplication.Main).
using System;
using Foundation;
using UIKit;

namespace Stubs
{
    public static class IOSSystem
    {
        static UIApplication App => UIApplication.SharedApplication;

        internal static string Home => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        /// <summary>The user leaves the app: OnResignActivation, then DidEnterBackground.</summary>
        public static void Background()
        {
            App.ApplicationState = UIApplicationState.Inactive;
            App.Delegate.OnResignActivation(App);
            App.EnterBackground();
            App.Delegate.DidEnterBackground(App);
        }

        /// <summary>The user comes back to the app: WillEnterForeground, then OnActivated.</summary>
        public static void Foreground()
        {
            App.Delegate.WillEnterForeground(App);
            App.ApplicationState = UIApplicationState.Active;
            App.Delegate.OnActivated(App);
        }

        /// <summary>The app is ended by the system: WillTerminate.</summary>
        public static void Terminate() => App.Delegate.WillTerminate(App);

        /// <summary>A push arrives for the running app.</summary>
        public static void RemoteNotification(NSDictionary userInfo) => App.Delegate.ReceivedRemoteNotification(App, userInfo);

        /// <summary>A background fetch is due; the delegate answers through done.</summary>
        public static void BackgroundFetch(Action<UIBackgroundFetchResult> done) => App.Delegate.PerformFetch(App, done);

        /// <summary>Something is shown to the user: recorded in Phone.Notifications as "title: text" (the text alone without a title).</summary>
        internal static string Record(string title, string text)
        {
            string shown = title == null ? text : title + ": " + text;
            lock (Phone.Notifications) Phone.Notifications.Add(shown);
            return shown;
        }
    }
}
