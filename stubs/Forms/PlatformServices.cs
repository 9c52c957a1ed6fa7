// Stand-in for what a Xamarin.Forms platform (Xamarin.Forms.Platform.Android / .iOS) puts behind
// Device.PlatformServices: the platform name, the main-thread dispatcher and timers (MainLoop), the
// assemblies to scan, opening links (recorded in Stubs.Phone.OpenedUris), named font sizes, the system
// styles (ISystemResourcesProvider), the screen (DeviceInfo) and the app's isolated storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    /// <summary>
    /// Answers Device.PlatformServices without a native platform. Main-thread work and timers go to
    /// MainLoop, opened links are recorded in Phone.OpenedUris, and quitting only sets
    /// FormsPlatform.QuitRequested. The LoopTicker runs on a 16 ms MainLoop timer, and its
    /// generation counter stops an old timer once DisableTimer or a newer EnableTimer has changed
    /// it. Isolated storage is a folder named isolated under local application data, and
    /// OpenFileAsync creates the file's parent folders first.
    /// </summary>
    class PlatformServices : IPlatformServices
    {
        readonly Assembly[] extra;

        public PlatformServices(string runtimePlatform, Assembly[] extra)
        {
            RuntimePlatform = runtimePlatform;
            this.extra = extra;
        }

        public string RuntimePlatform { get; }
        public bool IsInvokeRequired => !MainLoop.IsMainThread;
        /// <summary>
        /// This is always Light here, where the real platforms report the device's theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.StartTimer(interval, callback);
        public Ticker CreateTicker() => new LoopTicker();

        // The phone holds one head: the loaded assemblies built on another platform's API are left out.
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android" || n.Name == "Xamarin.iOS")).Union(extra).ToArray();

        public void OpenUriAction(Uri uri) { lock (Phone.OpenedUris) Phone.OpenedUris.Add(uri.ToString()); }

        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            bool ios = RuntimePlatform == Device.iOS;
            switch (size)
            {
                case NamedSize.Micro: return ios ? 12 : 10;
                case NamedSize.Small: case NamedSize.Caption: return ios ? 14 : 12;
                case NamedSize.Large: return ios ? 22 : 18;
                case NamedSize.Title: return ios ? 28 : 24;
                case NamedSize.Header: return ios ? 34 : 96;
                case NamedSize.Body: case NamedSize.Subtitle: return ios ? 17 : 16;
                default: return ios ? 17 : 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore();

        public void QuitApplication() => FormsPlatform.QuitRequested = true;

        /// <summary>Nothing is drawn: every native view measures as a small box inside the constraint.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));

        /// <summary>The animation ticker, driven by a 16 ms timer on the main loop while enabled.</summary>
        class LoopTicker : Ticker
        {
            int generation;

            protected override void EnableTimer()
            {
                int mine = ++generation;
                MainLoop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (mine != generation) return false;
                    SendSignals();
                    return mine == generation;
                });
            }

            protected override void DisableTimer() => generation++;
        }

        /// <summary>The app's private files (isolated storage), a folder under HOME.</summary>
        class IsolatedStore : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "isolated", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    /// <summary>The phone's screen: 1080 x 1920 pixels at 3 pixels a point (360 x 640).</summary>
    class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>The system styles (Device.Styles) that Application asks the platform for.</summary>
    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            var sizes = new Dictionary<string, double>
            {
                [Device.Styles.TitleStyleKey] = 24, [Device.Styles.SubtitleStyleKey] = 16, [Device.Styles.BodyStyleKey] = 14,
                [Device.Styles.CaptionStyleKey] = 12, [Device.Styles.ListItemTextStyleKey] = 16, [Device.Styles.ListItemDetailTextStyleKey] = 14,
            };
            foreach (var pair in sizes)
                resources[pair.Key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = pair.Value } } };
            return resources;
        }
    }
}
