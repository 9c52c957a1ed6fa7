/*
 * Android implementation of a Xamarin.Forms dependency-service interface. It reports the
 * bundled-asset URL and finds PNG images kept in the app's personal folder. The image methods take
 * a bare name, add ".png" and look in that same folder.
 */
using System;
using System.IO;
using Android.Content.Res;

using VelreRex.Droid;
using Utils;
using Android.OS;

using Xamarin.Forms;

[assembly: Dependency(typeof(BaseUrl_Droid))]
namespace VelreRex.Droid
{
    public class BaseUrl_Droid : IBaseUrl
    {
        private string BaseDir
        {
            get
            {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
        }
        public string Get()
        {
            return "file:///android_asset/";
        }

        public string GetBasePath()
        {
            return BaseDir;
        }

        public bool isExistImage(string imageName)
        {
            return File.Exists(Path.Combine(BaseDir, imageName + ".png"));
        }

        public string GetImagePathByName(string imageName)
        {
            if (isExistImage(imageName))
            {
                return Path.Combine(BaseDir, imageName + ".png");
            }
            // Null means the PNG is not there, so callers must check for null before using the
            // path.
            return null;
        }

    }
}
