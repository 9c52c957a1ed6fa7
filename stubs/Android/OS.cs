// Stand-in for Mono.Android's Android.OS, Android.Runtime, Android.Util, Android.Net, Android.Net.Wifi,
// Android.Media, Android.Telephony and Android.Text, with only the members the app calls. The phone is
// an API 28 phone; its storage is the HOME folder; its identifiers are made for this device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;

namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, P = 28 }

    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values;

        public Bundle() { Values = new Dictionary<string, string>(); }
        internal Bundle(Dictionary<string, string> values) { Values = new Dictionary<string, string>(values); }

        public string GetString(string key) => Values.TryGetValue(key, out string value) ? value : null;
        public void PutString(string key, string value) => Values[key] = value;
        public override string ToString() => "Bundle[{" + string.Join(", ", Values.Select(p => p.Key + "=" + p.Value)) + "}]";
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        /// <summary>The shared storage's folder of that type, under HOME.</summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
            => new Java.IO.File(Directory.CreateDirectory(Path.Combine(AndroidSystem.Home, type)).FullName);
    }

    public interface IBinder { }

    public class OperationCanceledException : Java.Lang.RuntimeException { }

    public static class StrictMode
    {
        public static void SetVmPolicy(VmPolicy policy) { }

        public class VmPolicy : Java.Lang.Object
        {
            public class Builder
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Sp = 2 }

    public enum DisplayMetricsDensity { Default = 160, Xxhigh = 480 }

    /// <summary>The screen: 1080 x 1920 pixels at 480 dpi.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi => DisplayMetricsDensity.Xxhigh;
        public float ScaledDensity => 3;
        public int HeightPixels => 1920;
        public int WidthPixels => 1080;
    }

    /// <summary>Logcat: lines go to the debug output, not to the screen.</summary>
    public static class Log
    {
        public static int Debug(string tag, string msg) { System.Diagnostics.Debug.WriteLine(tag + ": " + msg); return 0; }
        public static int Info(string tag, string msg) { System.Diagnostics.Debug.WriteLine(tag + ": " + msg); return 0; }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        string value;

        public static Uri Parse(string uriString) => new Uri { value = uriString };
        public override string ToString() => value;
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public WifiInfo ConnectionInfo => new WifiInfo();
    }

    /// <summary>Since Android 6 apps get this placeholder instead of the MAC address.</summary>
    public class WifiInfo : Java.Lang.Object
    {
        public string MacAddress => "02:00:00:00:00:00";
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>The IMEI: 15 digits made for this device.</summary>
        public string DeviceId => string.Concat(AndroidSystem.DeviceKey("imei").Take(15).Select(b => (char)('0' + b % 10)));
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            public static TruncateAt End { get; } = new TruncateAt();
        }
    }
}
