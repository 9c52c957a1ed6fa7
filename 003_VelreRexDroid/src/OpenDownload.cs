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
            Android.Net.Uri uri = Android.Net.Uri.Parse ("file://" + fileToOpen);
            Intent openFileIntent = new Intent (Android.Content.Intent.ActionView);
            openFileIntent.SetFlags (Android.Content.ActivityFlags.ClearTop);
            openFileIntent.SetDataAndType (uri, "*/*");
            Xamarin.Forms.Forms.Context.StartActivity (openFileIntent);
            hud.Dismiss ();
            return "Done";
        }
    }
}
