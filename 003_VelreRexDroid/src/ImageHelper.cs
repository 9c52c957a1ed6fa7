/*
 * Caches an image downloaded from a URL as a PNG named after ImageName in the app's documents
 * folder, and deletes it along with a companion file. DownloadImageAsync runs the blocking
 * download on a thread-pool task. The path is recomputed from ImageName on every access, so
 * ImageName must be set before either call.
 */
using Android.Graphics;
using System;
using System.IO;
using System.Threading.Tasks;

namespace VelreRex.Droid
{
    public class ImageHelper
    {
        /// <summary>
        /// For ImageName "avatar" this is &lt;documents&gt;/avatar.png; a null ImageName gives a
        /// file named ".png".
        /// </summary>
        private string Path => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), ImageName + ".png");

        public string ImageName { get; set; }

        /// <summary>
        /// A string flag. "0" selects the per-image companion "&lt;ImageName&gt;_brarevel.png" in
        /// DeleteImage; any other value selects the shared "brarevel.png".
        /// </summary>
        public string IsUserPic { get; set; }

        private bool NeedsDownload()
        {
            return !System.IO.File.Exists(Path);
        }

        public ImageHelper()
        {
            // The default "1" makes DeleteImage remove the shared brarevel.png.
            IsUserPic = "1";
        }

        public Task<string> DownloadImageAsync(string url)
        {
            return Task.Run(() => {
                return DownloadImage(url);
            });
        }

        public void DeleteImage()
        {
            try {
                // Nothing is deleted, not even the companion file, unless the main image exists.
                if (string.IsNullOrEmpty(ImageName) || !System.IO.File.Exists(Path))
                    return;

                var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                var defaultPath = System.IO.Path.Combine(documentsPath, "brarevel.png");
                if (IsUserPic.Equals("0"))
                    defaultPath = System.IO.Path.Combine(documentsPath, $"{ImageName}_brarevel.png");
                System.IO.File.Delete(Path);
                if (System.IO.File.Exists(defaultPath))
                    System.IO.File.Delete(defaultPath);
            } catch(Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Decodes the remote stream into a Bitmap, recompresses it as a quality-100 PNG and
        /// overwrites any existing file. Every exception is swallowed, so the path is returned
        /// whether or not a file was written.
        /// </summary>
        private string DownloadImage(string url)
        {
            try {
                using (var ms = new MemoryStream()) {
                    byte[] imageBytes;
                    using (var imageURL = new Java.Net.URL(url)) {
                        BitmapFactory.Options options = new BitmapFactory.Options {
                            InSampleSize = 1,
                            InPurgeable = true
                        };
                        var img = BitmapFactory.DecodeStream(imageURL.OpenStream(), null, options);
                        img.Compress(Bitmap.CompressFormat.Png, 100, ms);
                    }
                    imageBytes = ms.ToArray();

                    System.IO.File.WriteAllBytes(Path, imageBytes);
                }
            } catch(Exception) {
            }
            return Path;
        }
    }
}
