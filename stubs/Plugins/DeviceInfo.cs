// Stand-in for the Xam.Plugin.DeviceInfo plugin (Plugin.DeviceInfo): values of the running OS and machine.
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;

namespace Plugin.DeviceInfo
{
    public enum Platform { Unknown, Android, iOS, WindowsPhone, Windows, WindowsTablet, WindowsPhoneSilverlight, Tizen, macOS, tvOS, watchOS, GTK }

    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation
    {
        /// <summary>The OS version.</summary>
        public string Version => Environment.OSVersion.Version.ToString();

        /// <summary>The machine: host name and processor architecture.</summary>
        public string Model => Environment.MachineName + " " + RuntimeInformation.OSArchitecture;

        /// <summary>The platform the Forms stand-in runs as.</summary>
        public Platform Platform => Device.RuntimePlatform == Device.iOS ? Platform.iOS
            : Device.RuntimePlatform == Device.Android ? Platform.Android : Platform.Unknown;
    }
}
