using System;
using VelreRex.Interfaces;
using Android.Content;
using Android.Net;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.OpenRenroTorApp))]
namespace VelreRex.Droid
{
    public class OpenRenroTorApp : IOpenRenroTorApp
    {
        public OpenRenroTorApp ()
        {
        }

        public void OpenVelreRex ()
        {
            var packageName = "com.renrotor";

            var intent = Xamarin.Forms.Forms.Context.PackageManager.GetLaunchIntentForPackage (packageName);

            if (intent == null) {
                intent = new Intent (Intent.ActionView);
                intent.SetData (Android.Net.Uri.Parse ("market://details?id=" + packageName));
            }
            // The flag is added after the null check, so it applies to the launch intent and the
            // store intent alike.
            intent.AddFlags (ActivityFlags.NewTask);

            Xamarin.Forms.Forms.Context.StartActivity (intent);
        }
    }
}
