// Stand-in for Mono.Android's Android.Content (Context, Intent, BroadcastReceiver, shared preferences),
// Android.Content.PM, Android.Content.Res, Android.Preferences, Android.Provider and Android.Database,
// with only the members the app calls. A Context hands its requests to Stubs.AndroidSystem.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Stubs;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";

        public Context ApplicationContext => Android.App.Application.Context;
        public AssetManager Assets { get; } = new AssetManager();
        public PackageManager PackageManager { get; } = new PackageManager();
        public Resources Resources => Resources.System;
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public void StartActivity(Intent intent) => AndroidSystem.StartActivity(intent);
        public ComponentName StartService(Intent service) => AndroidSystem.StartService(service);
        public bool StopService(Intent name) => AndroidSystem.StopService(name);
        public void SendBroadcast(Intent intent) => AndroidSystem.SendBroadcast(intent);

        public Permission CheckSelfPermission(string permission)
        {
            lock (AndroidSystem.GrantedPermissions) return AndroidSystem.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return NotificationManager.Instance;
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                case WifiService: return new Android.Net.Wifi.WifiManager();
                // Any other service name gives null here, though Android offers many more
                // services.
                default: return null;
            }
        }
    }

    public class ContextWrapper : Context { }

    public class ComponentName : Java.Lang.Object { }

    public class ContentResolver : Java.Lang.Object { }

    [Flags]
    public enum ActivityFlags { ClearTop = 67108864, NewTask = 268435456 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        /// <summary>
        /// The context is ignored here; Android takes the component's package from it.
        /// </summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; }
        /// <summary>The class an explicit intent names.</summary>
        public Type ComponentType { get; }
        public Android.Net.Uri Data { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras => extras.Count == 0 ? null : new Bundle(extras);

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtras(Bundle extras) { foreach (var pair in extras.Values) this.extras[pair.Key] = pair.Value; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        /// <summary>
        /// The MIME type is dropped here, while Android stores it on the intent.
        /// </summary>
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out string value) ? value : null;
    }

    public interface ISharedPreferences
    {
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor Clear();
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        void Apply();
    }

    /// <summary>A preferences file, kept in memory for the life of the process.</summary>
    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
        {
            lock (values) return values.TryGetValue(key, out object value) ? new List<string>((List<string>)value) : defValues;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences preferences;
            readonly Dictionary<string, object> puts = new Dictionary<string, object>();
            bool clear;

            public Editor(SharedPreferences preferences) { this.preferences = preferences; }

            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) { puts[key] = new List<string>(values); return this; }

            public void Apply()
            {
                lock (preferences.values)
                {
                    if (clear) preferences.values.Clear();
                    foreach (var pair in puts) preferences.values[pair.Key] = pair.Value;
                }
                clear = false;
                puts.Clear();
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Landscape = 0, Portrait = 1, FullUser = 13 }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>No other app is installed on this phone.</summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object { }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; private set; } = new Configuration();

        /// <summary>
        /// Any id gives a blank drawable here; Android throws Resources.NotFoundException for an id
        /// it lacks.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable();
        /// <summary>
        /// The metrics argument is ignored here; Android applies both the configuration and the
        /// metrics.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) { Configuration = config; }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        static readonly SharedPreferences defaults = new SharedPreferences();

        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => defaults;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>ANDROID_ID: 16 hex digits made for this device.</summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? AndroidSystem.DeviceHex(AndroidId, 16) : null;
        }
    }
}

namespace Android.Database
{
    public static class DatabaseUtils { }
}
