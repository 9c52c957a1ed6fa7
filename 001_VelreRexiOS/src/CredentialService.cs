using Newtonsoft.Json;
using UIKit;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.CredentialService))]
namespace VelreRex.iOS
{
    public class CredentialService : ICredentialService
    {
        public string DeviceId
        {
            get
            {
                // The vendor identifier stays the same for apps from one vendor until all of them
                // are removed from the device.
                return UIDevice.CurrentDevice.IdentifierForVendor.AsString();
            }
        }
        public string GetUniqueID(string deviceId) { return DeviceId; }
        public string GetSecureAndroidId() { return DeviceId; }

        /// <summary>
        /// Does nothing, so credentials passed here are not kept.
        /// </summary>
        public void SaveCredentials(string userName, string deviceId)
        {
        }
    }
}
