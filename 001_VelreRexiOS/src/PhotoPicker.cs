using System;
using Foundation;
using Models;
using UIKit;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.iOS;
using Xamarin.Contacts;
using VelreRex.iOS;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.PhotoPicker))]
namespace VelreRex.iOS
{
    public class PhotoPicker : IPhotoPicker
    {
        private byte[] _imageContent;

        private string _libraryPath;

        private string documentsPath;



        public PhotoPicker()
        {
            // Library is a sibling of Documents inside the app sandbox, so "../Library" is taken
            // from the Documents path.
            this.documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            this._libraryPath = System.IO.Path.Combine(documentsPath, "..", "Library");
        }
        public byte[] GetImage() { return _imageContent; }
        public byte[] SaveImage(string path) { return _imageContent = System.IO.File.ReadAllBytes(path); }
        public byte[] ImageSize(string path) { return _imageContent = System.IO.File.ReadAllBytes(path); }
    }
}
