using System;
using System.Security.Cryptography.X509Certificates;
using Android.Content;
using Android.Net;
using Models;

using Xamarin.Forms;
using File = Java.IO.File;
namespace VelreRex.Droid
{
    public class OpenDownload
    {
        IHud hud = DependencyService.Get<IHud>();
        public OpenDownload ()
        {
        }

        public string OpenFile (string fileToOpen)
        {
            string aab = "file://" + fileToOpen;
            Android.Net.Uri uri = Android.Net.Uri.Parse (aab);
            Intent promptInstall = new Intent (Android.Content.Intent.ActionView);
            promptInstall.SetFlags (Android.Content.ActivityFlags.ClearTop);
            promptInstall.SetDataAndType (uri, "*/*");
            Xamarin.Forms.Forms.Context.StartActivity (promptInstall);
            hud.Dismiss ();
            return "Done";
        }
    }
}
