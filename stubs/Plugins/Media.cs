// Stand-in for the Xam.Plugin.Media plugin (Plugin.Media, Plugin.Media.Abstractions): picking a photo takes the first file of the phone's gallery.
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsPickPhotoSupported => true;

        /// <summary>The first photo of the gallery, or null when the gallery is empty (as when the user cancels).</summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var path = Stubs.Phone.Gallery.FirstOrDefault();
            return Task.FromResult(path == null ? null : new MediaFile(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public void Dispose() { }
    }
}
