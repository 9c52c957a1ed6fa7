/*
 * Registered with the Xamarin.Forms dependency service as the iOS IOpenRenroTorApp. OpenVelreRex
 * downloads a web address and opens it in the system if the download succeeds, and opens an App
 * Store link if it throws a WebException.
 */
using VelreRex.Interfaces;
using UIKit;
using System.Net;
using Foundation;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.OpenRenroTorApp))]
namespace VelreRex.iOS
{
	public class OpenRenroTorApp : IOpenRenroTorApp
	{
        public void OpenVelreRex()
        {
            string appleStoreLink = "itms://itunes.apple.com/app/APP_STORE_ID"; //打开商店
            string urlContents = "https://www.vendor.example/brarevel";
            //检查URL
            try
            {
                //捕捉异常：
                using var client= new MyWebClient();
                client.Timeout =3 * 1000;
                // The downloaded text is discarded; this call only checks that the address answers
                // before it is opened.
                client.DownloadString(urlContents);
                var url = new NSUrl(urlContents);
                UIApplication.SharedApplication.OpenUrl(url);
            }
            catch (WebException)
            {
                // Only a WebException reaches here; any other exception propagates to the caller.
                var url = new NSUrl(appleStoreLink);
                UIApplication.SharedApplication.OpenUrl(url);
            }
        }

    }
}
