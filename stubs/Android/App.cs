// Stand-in for Mono.Android's Android.App namespace (and Android.Manifest): activities, services,
// the application context, notifications and the manifest attributes, with only the members the app
// calls. Lifecycle calls come from Stubs.AndroidSystem, as the system would make them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Stubs;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string AccessNotificationPolicy = "android.permission.ACCESS_NOTIFICATION_POLICY";
            public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
            public const string BindNotificationListenerService = "android.permission.BIND_NOTIFICATION_LISTENER_SERVICE";
            public const string BroadcastSms = "android.permission.BROADCAST_SMS";
            public const string Internet = "android.permission.INTERNET";
            public const string KillBackgroundProcesses = "android.permission.KILL_BACKGROUND_PROCESSES";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string SendSms = "android.permission.SEND_SMS";
            public const string StatusBar = "android.permission.STATUS_BAR";
            public const string WakeLock = "android.permission.WAKE_LOCK";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    /// <summary>The application context; created when the app's process starts.</summary>
    public class Application : ContextWrapper
    {
        /// <summary>The process starts: the app's documents folder exists from now on.</summary>
        public Application() { System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AndroidSystem.Home, "Documents")); }

        public static Context Context { get; internal set; }
    }

    public class Activity : ContextWrapper
    {
        bool started, resumed, destroyed;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            MainLoop.Post(() => AndroidSystem.Close(this));
        }

        /// <summary>
        /// Inflates nothing, unlike Android.
        /// </summary>
        public void SetContentView(int layoutResID) { }
        /// <summary>
        /// Gives a fresh view of type T on every call whatever the id, unlike Android, which
        /// returns the view with that id from the layout, or null.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => (T)Activator.CreateInstance(typeof(T));

        /// <summary>The permission dialog: the user allows every permission asked for.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // No OnRequestPermissionsResult callback follows, unlike Android.
            lock (AndroidSystem.GrantedPermissions) AndroidSystem.GrantedPermissions.UnionWith(permissions);
        }

        internal void PerformCreate(Intent intent) { Intent = intent; OnCreate(null); }
        internal void PerformStartResume()
        {
            if (!started) { started = true; OnStart(); }
            if (!resumed) { resumed = true; OnResume(); }
        }
        internal void PerformPause() { if (resumed) { resumed = false; OnPause(); } }
        internal void PerformStop() { if (started) { started = false; OnStop(); } }
        internal void PerformDestroy()
        {
            if (destroyed) return;
            PerformPause();
            PerformStop();
            destroyed = true;
            OnDestroy();
        }
    }

    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public virtual void OnTaskRemoved(Intent rootIntent) { }
        public void StopSelf() => StopService(new Intent(this, GetType()));
    }

    /// <summary>Handles each start on a worker thread, then stops itself.</summary>
    public abstract class IntentService : Service
    {
        protected IntentService(string name) { }
        public override IBinder OnBind(Intent intent) => null;
        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Each start runs on its own task, so intents can overlap; Android's IntentService
            // handles them one at a time on a single worker thread.
            Task.Run(() => OnHandleIntent(intent)).ContinueWith(t => StopSelf());
            return StartCommandResult.NotSticky;
        }
    }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context) { }
            public Notification Build() => new Notification { Title = notification.Title, Text = notification.Text, ContentIntent = notification.ContentIntent };
            /// <summary>
            /// This and the other setters that only return the builder store nothing.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetNumber(int number) => this;
            public Builder SetProgress(int max, int progress, bool indeterminate) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetVibrate(long[] pattern) => this;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        public void Notify(int id, Notification notification) => AndroidSystem.Notify(id, notification);
        public void CancelAll() { lock (AndroidSystem.Notifications) AndroidSystem.Notifications.Clear(); }
    }

    public class PendingIntent : Java.Lang.Object
    {
        Context context;
        Intent intent;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent { context = context, intent = intent };

        internal void Send() => context.StartActivity(intent);
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728 }
}
