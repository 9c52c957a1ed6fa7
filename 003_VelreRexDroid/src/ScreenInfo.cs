/*
 * GetScreenSize reports the system display's pixel width and height as strings under the keys
 * Width and Height. IsRooted reports whether an su binary exists in any of eight fixed
 * directories. On any exception GetScreenSize still returns both keys, with empty strings, so
 * callers can index either.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Util;
using Java.IO;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.ScreenInfo))]
namespace VelreRex.Droid
{
    public class ScreenInfo : IDevice
    {
        private DisplayMetrics metrics { get; set; }
        public Dictionary<string, string> GetScreenSize()
        {
            Dictionary<string, string> screenSize = new Dictionary<string, string>();
            try
            {
                // Resources.System gives system-wide display metrics rather than the app's own;
                // the field is overwritten on each call.
                metrics = Resources.System.DisplayMetrics;
                screenSize.Add("Width", metrics.WidthPixels.ToString());
                screenSize.Add("Height", metrics.HeightPixels.ToString());
                return screenSize;
            }
            catch (Exception)
            {
                screenSize = new Dictionary<string, string>();
                screenSize.Add("Width", string.Empty);
                screenSize.Add("Height", string.Empty);
                return screenSize;
            }
        }

        public bool IsRooted()
        {
            var binaryName = "su";
            var isrooted = false;

            if (!isrooted)
            {
                //check for the su binary in common locations
                string[] paths = { "/sbin/", "/system/bin/", "/system/xbin/", "/data/local/xbin/",
                                   "/data/local/bin/", "/system/sd/xbin/", "/system/bin/failsafe/", "/data/local/" };
                // Stops at the first directory where the su file exists.
                foreach (string path in paths)
                {
                    File checkRoot = new File(path + binaryName);
                    if (checkRoot.Exists())
                    {
                        isrooted = true;
                        break;
                    }
                }
            }

            return isrooted;
        }
    }
}
