/*
 * Builds a device identifier from the telephony IMEI and, on request, the Wi-Fi MAC address, and
 * also exposes the secure Android ID. GetUniqueID first reads the MAC from WifiManager. If that
 * yields empty or the placeholder 02:00:00:00:00:00, it falls back to scanning the network
 * interfaces for wlan0. The readers return an empty string or the placeholder for the failures
 * they catch, so GetUniqueID works with plain string checks.
 */
[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.CredentialService))]
namespace VelreRex.Droid
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Android.Content;
    using Android.Net.Wifi;
    using Android.Telephony;
    using Java.Net;
    using Java.Util;
    using Xamarin.Forms;

    public class CredentialService : ICredentialService
    {
        /// <summary>
        /// Returns "^" when there is no IMEI. When deviceId is exactly "COMBO" it returns IMEI^MAC
        /// with the colons removed; otherwise it returns the IMEI alone. deviceId must not be null
        /// because Equals is called on it. Example: IMEI 12345 and MAC aa:bb:cc:dd:ee:ff with
        /// "COMBO" give 12345^aabbccddeeff.
        /// </summary>
        public string GetUniqueID(string deviceId)
        {
                string IMEI = GetImei();
                string deviceMacAdd = GetMacAddL();

                // Turns a null or empty Wi-Fi MAC into the placeholder, so the next check sends
                // both cases to the wlan0 lookup.
                if (string.IsNullOrEmpty(deviceMacAdd))
                {
                    deviceMacAdd = "02:00:00:00:00:00";
                }

                if (deviceMacAdd.Equals("02:00:00:00:00:00"))
                {
                    deviceMacAdd = GetMacAddM();
                }

                // GetMacAddM returns an empty string when wlan0 has no hardware address, so the
                // placeholder is restored here and the later Replace always has a string.
                if (string.IsNullOrEmpty(deviceMacAdd))
                {
                    deviceMacAdd = "02:00:00:00:00:00";
                }

                 if (string.IsNullOrEmpty(IMEI))
                 {
                     return "^";
                 }
                if (deviceId.Equals("COMBO"))
                 {
                     return IMEI + "^" + deviceMacAdd.Replace(":", "");
                 }

                 return IMEI;
        }

        /// <summary>
        /// Reads Settings.Secure.AndroidId through the Forms context's ContentResolver; GetUniqueID
        /// does not use it.
        /// </summary>
        public string GetSecureAndroidId()
        {
            return Android.Provider.Settings.Secure.GetString(Xamarin.Forms.Forms.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }
        /// <summary>
        /// Get Device IMEI
        /// </summary>
        /// <returns>IMEI</returns>
        public string GetImei()
        {

            try
            {
                var manager = (TelephonyManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.TelephonyService);

                var uuid = manager.DeviceId;
                return string.IsNullOrEmpty(uuid) ? string.Empty : uuid;
            }
            catch (Java.Lang.Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get Device MAC Address for Android Error is 02:00:00:00:00:00
        /// </summary>
        /// <returns>Mac Add</returns>
        public string GetMacAddL()
        {
            // Any exception becomes the placeholder, while a null MacAddress is passed through for
            // GetUniqueID to normalize.
            try
            {
                var manager = (WifiManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.WifiService);
                WifiInfo wInfo = manager.ConnectionInfo;
                return wInfo.MacAddress;
            }
            catch (Exception)
            {
                return "02:00:00:00:00:00";
            }
        }

        /// <summary>
        /// Get Device MAC Address of wlan0, empty String when it has no hardware address
        /// </summary>
        /// <returns>Mac Add</returns>
        public string GetMacAddM()
        {
            try
            {
                System.Collections.IEnumerable interfaces = Collections.List(NetworkInterface.NetworkInterfaces);

                foreach (NetworkInterface nif in interfaces)
                {
                    if (nif.Name.ToLower().Equals("wlan0"))
                    {
                        byte[] macBytes = nif.GetHardwareAddress();
                        if (macBytes == null)
                        {
                            return string.Empty;
                        }

                        Java.Lang.StringBuilder macBuilder = new Java.Lang.StringBuilder();
                        foreach (byte b in macBytes)
                        {
                            // ToHexString adds no leading zero, so byte 0x0A becomes "a" and a MAC
                            // can read a:1b:2c:3d:4e:5f.
                            macBuilder.Append(Java.Lang.Integer.ToHexString(b & 0xFF) + ":");
                        }

                        // Drops the trailing colon; an empty byte array yields an empty string.
                        if (macBuilder.Length() > 0)
                        {
                            macBuilder.DeleteCharAt(macBuilder.Length() - 1);
                        }

                        return macBuilder.ToString();
                    }
                }
            }
            catch (Exception)
            {
                return "02:00:00:00:00:00";
            }

            // Reached when no interface is named wlan0.
            return "02:00:00:00:00:00";
        }
    }
}
