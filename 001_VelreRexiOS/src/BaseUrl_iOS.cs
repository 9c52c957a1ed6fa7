using VelreRex.iOS;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.BaseUrl_iOS))]
namespace VelreRex.iOS
{
    public class BaseUrl_iOS : IBaseUrl
    {
        public string BaseDir
        {
            get
            {
                // The app's Documents directory on iOS; it serves as the base folder for local
                // files.
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }
        public string Get() { return Foundation.NSBundle.MainBundle.BundlePath + "/"; }
        public string GetBasePath() { return BaseDir; }
        public bool isExistImage(string imageName) { return System.IO.File.Exists(System.IO.Path.Combine(BaseDir, imageName + ".png")); }
        public string GetImagePathByName(string imageName) { return isExistImage(imageName) ? System.IO.Path.Combine(BaseDir, imageName + ".png") : null; }
    }
}
