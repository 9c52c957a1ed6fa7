/*
 * Reads a whole file into memory and keeps the bytes for later GetImage calls. SaveImage and
 * ImageSize have the same body: each reads the file at path, stores the bytes in ImageContent and
 * returns them, replacing whatever an earlier call stored.
 */
using System;
using System.IO;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.PhotoPicker))]
namespace VelreRex.Droid
{
    public class PhotoPicker : IPhotoPicker
    {
        byte[] ImageContent { get; set; }
        private string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        string libraryPath { get; set; }

        public PhotoPicker()
        {
        }

        /// <summary>
        /// Returns null until SaveImage or ImageSize has run.
        /// </summary>
        public byte[] GetImage()
        {
            return ImageContent;
        }

        public byte[] SaveImage(string path)
        {
            ImageContent = System.IO.File.ReadAllBytes(path);
            if (ImageContent != null) {
                return ImageContent;
            } else {
                ImageContent = new byte[1];
            }

            return ImageContent;
        }

        public byte[] ImageSize(string path)
        {
            ImageContent = System.IO.File.ReadAllBytes(path);
            if (ImageContent != null) {
                return ImageContent;
            } else {
                ImageContent = new byte[1];
            }

            return ImageContent;
        }
    }
}
