// Stand-in for the Android system around the app: the launcher, the activity manager (activities,
// services, broadcasts to the receivers whose [IntentFilter] matches), the notification shade and the
// runtime permissions. Everything runs on the main loop (Stubs.MainLoop), as on the phone's main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;

namespace Stubs
{
    public static class AndroidSystem
    {
        static int startId;

        /// <summary>The task's activities, oldest first; the last one is in front.</summary>
        public static List<Activity> Activities { get; } = new List<Activity>();

        public static Activity Foreground => Activities.LastOrDefault(a => !a.IsFinishing);

        /// <summary>Every intent given to StartActivity.</summary>
        public static List<Intent> StartedActivities { get; } = new List<Intent>();

        /// <summary>The running services, by class.</summary>
        public static Dictionary<Type, Service> Services { get; } = new Dictionary<Type, Service>();

        /// <summary>The notifications in the shade, by id.</summary>
        public static Dictionary<int, Notification> Notifications { get; } = new Dictionary<int, Notification>();

        public static HashSet<string> GrantedPermissions { get; } = new HashSet<string>();

        /// <summary>Files on the phone's system partition (e.g. "/system/xbin/su" on a rooted phone); the app's own files live under HOME.</summary>
        public static HashSet<string> SystemFiles { get; } = new HashSet<string>();

        /// <summary>Set once the app listens for pushes (Pushy.Listen).</summary>
        public static bool PushListening { get; internal set; }

        /// <summary>
        /// The launcher icon is tapped: the calling thread becomes the main thread, the application
        /// context is created (with its documents folder), and the app's MainLauncher activity is started.
        /// Pump the main loop afterwards.
        /// </summary>
        public static Android.App.Application Start(Assembly app)
        {
            MainLoop.Attach();
            var context = new Android.App.Application();
            Android.App.Application.Context = context;
            Type launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            context.StartActivity(new Intent(context, launcher));
            return context;
        }

        /// <summary>The front activity goes to the background (OnPause).</summary>
        public static void Pause() => Foreground?.PerformPause();

        /// <summary>The front activity is destroyed (OnPause, OnStop, OnDestroy).</summary>
        public static void Destroy() { if (Foreground != null) Close(Foreground); }

        /// <summary>A push arrives: the push SDK broadcasts it to the app if the app listens.</summary>
        public static void Push(IDictionary<string, string> data)
        {
            if (!PushListening) return;
            var intent = new Intent("pushy.me");
            foreach (var pair in data) intent.PutExtra(pair.Key, pair.Value);
            SendBroadcast(intent);
        }

        /// <summary>The user taps a notification in the shade.</summary>
        public static void TapNotification(int id)
        {
            if (Notifications.TryGetValue(id, out Notification notification)) notification.ContentIntent?.Send();
        }

        internal static string Home => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        /// <summary>A stable identifier made for this device (this machine and HOME).</summary>
        internal static byte[] DeviceKey(string purpose) => SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Home + "|" + purpose));

        internal static string DeviceHex(string purpose, int length) => string.Concat(DeviceKey(purpose).Select(b => b.ToString("x2"))).Substring(0, length);

        internal static void StartActivity(Intent intent)
        {
            lock (StartedActivities) StartedActivities.Add(intent);
            if (intent.ComponentType != null)
            {
                if (typeof(Activity).IsAssignableFrom(intent.ComponentType)) MainLoop.Post(() => Launch(intent));
            }
            else if (intent.Action == Intent.ActionView && intent.Data != null)
            {
                lock (Phone.OpenedUris) Phone.OpenedUris.Add(intent.Data.ToString());
            }
            else if (intent.Action == "android.intent.action.SENDTO" && intent.Data != null && intent.Data.ToString().StartsWith("smsto:"))
            {
                lock (Phone.SentSms) Phone.SentSms.Add(new KeyValuePair<string, string>(intent.Data.ToString().Substring(6), intent.GetStringExtra("sms_body")));
            }
        }

        static void Launch(Intent intent)
        {
            int top = Activities.FindIndex(a => a.GetType() == intent.ComponentType);
            if ((intent.Flags & ActivityFlags.ClearTop) != 0 && top >= 0)
                foreach (Activity above in Activities.Skip(top).Reverse().ToList()) Close(above);
            Activity previous = Foreground;
            previous?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType, true);
            Activities.Add(activity);
            activity.PerformCreate(intent);
            if (activity.IsFinishing) return;
            activity.PerformStartResume();
            previous?.PerformStop();
        }

        internal static void Close(Activity activity)
        {
            bool front = activity == Activities.LastOrDefault();
            activity.PerformDestroy();
            Activities.Remove(activity);
            if (front) Foreground?.PerformStartResume();
        }

        internal static ComponentName StartService(Intent intent)
        {
            MainLoop.Post(() =>
            {
                if (!Services.TryGetValue(intent.ComponentType, out Service service))
                {
                    service = (Service)Activator.CreateInstance(intent.ComponentType, true);
                    Services[intent.ComponentType] = service;
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++startId);
            });
            return new ComponentName();
        }

        internal static bool StopService(Intent intent)
        {
            MainLoop.Post(() =>
            {
                if (Services.Remove(intent.ComponentType, out Service service)) service.OnDestroy();
            });
            return true;
        }

        internal static void SendBroadcast(Intent intent)
        {
            var receivers = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android"))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
            foreach (Type type in receivers.ToList())
                MainLoop.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type, true)).OnReceive(Android.App.Application.Context, intent));
        }

        internal static void Notify(int id, Notification notification)
        {
            lock (Notifications)
            {
                bool changed = !Notifications.TryGetValue(id, out Notification old) || old.Title != notification.Title || old.Text != notification.Text;
                Notifications[id] = notification;
                if (changed) lock (Phone.Notifications) Phone.Notifications.Add(notification.Title + ": " + notification.Text);
            }
        }
    }
}
