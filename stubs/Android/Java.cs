// Stand-in for Mono.Android's Java.* bindings (Java.Lang, Java.IO, Java.Net, Java.Util, Java.Util.Zip,
// Java.Security), with only the members the app calls, each doing its work with the .NET library.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose() { }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception { }

    public static class Integer
    {
        public static string ToHexString(int i) => i.ToString("x");
    }

    public sealed class StringBuilder : Object
    {
        readonly System.Text.StringBuilder builder = new System.Text.StringBuilder();

        public int Length() => builder.Length;
        public StringBuilder Append(string s) { builder.Append(s); return this; }
        public StringBuilder DeleteCharAt(int i) { builder.Remove(i, 1); return this; }
        public override string ToString() => builder.ToString();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }

        public string Path { get; }
        /// <summary>
        /// GetFullPath resolves "." and ".." segments; Java's getAbsolutePath leaves them in.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        /// <summary>The app's files (under HOME) are real files; any other path is on the phone's system partition (AndroidSystem.SystemFiles), not this machine's.</summary>
        public bool Exists() => AbsolutePath.StartsWith(Stubs.AndroidSystem.Home) ? System.IO.File.Exists(Path) || Directory.Exists(Path) : Stubs.AndroidSystem.SystemFiles.Contains(Path);
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Net
{
    /// <summary>The machine's network interfaces.</summary>
    public class NetworkInterface : Java.Lang.Object
    {
        System.Net.NetworkInformation.NetworkInterface nic;

        public static Java.Util.IEnumeration NetworkInterfaces
            => new Java.Util.Enumeration(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Select(n => new NetworkInterface { nic = n }));

        public string Name => nic.Name;

        public byte[] GetHardwareAddress()
        {
            byte[] address = nic.GetPhysicalAddress().GetAddressBytes();
            return address.Length == 0 ? null : address;
        }
    }

    public class URL : Java.Lang.Object
    {
        readonly string spec;

        public URL(string spec) { this.spec = spec; }

        /// <summary>
        /// Failures surface as HttpRequestException, not as Java.IO.IOException as in Java.
        /// </summary>
        public Stream OpenStream() => new HttpClient().GetStreamAsync(spec).GetAwaiter().GetResult();
    }
}

namespace Java.Util
{
    public interface IEnumeration
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    class Enumeration : Java.Lang.Object, IEnumeration
    {
        readonly System.Collections.Generic.IEnumerator<Java.Lang.Object> items;
        bool more;

        public Enumeration(System.Collections.Generic.IEnumerable<Java.Lang.Object> items) { this.items = items.GetEnumerator(); more = this.items.MoveNext(); }

        public bool HasMoreElements => more;
        public Java.Lang.Object NextElement() { var item = items.Current; more = items.MoveNext(); return item; }
    }

    public static class Collections
    {
        public static IList List(IEnumeration e)
        {
            var list = new ArrayList();
            while (e.HasMoreElements) list.Add(e.NextElement());
            return list;
        }
    }

    public class Locale : Java.Lang.Object
    {
        readonly string language, country;

        public Locale(string language) : this(language, null) { }
        Locale(string language, string country) { this.language = language.ToLowerInvariant(); this.country = country; }

        /// <summary>The phone's language: the machine's culture, else English (US).</summary>
        public static Locale Default { get; set; } = FromCulture(System.Globalization.CultureInfo.CurrentCulture.Name);
        public static Locale SimplifiedChinese { get; } = new Locale("zh", "CN");

        static Locale FromCulture(string name)
        {
            string[] parts = (name.Length == 0 ? "en-US" : name).Split('-');
            return new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1].ToUpperInvariant() : null);
        }

        public override string ToString() => country == null ? language : language + "_" + country;
    }

    public class Random : Java.Lang.Object
    {
        readonly System.Random random = new System.Random();

        /// <summary>
        /// A bound of zero gives 0 here; Java throws IllegalArgumentException for any bound not
        /// above zero.
        /// </summary>
        public int NextInt(int bound) => random.Next(bound);
    }
}

namespace Java.Util.Zip
{
    public class ZipEntry : Java.Lang.Object
    {
        public ZipEntry(string name) { Name = name; }
        public string Name { get; }
    }

    public class ZipOutputStream : Java.Lang.Object
    {
        readonly ZipArchive archive;
        Stream entry;

        public ZipOutputStream(Stream s) { archive = new ZipArchive(s, ZipArchiveMode.Create, true); }

        public void PutNextEntry(ZipEntry e) { entry = archive.CreateEntry(e.Name).Open(); }
        public void Write(byte[] b) => entry.Write(b, 0, b.Length);
        public void CloseEntry() { entry.Dispose(); entry = null; }
        /// <summary>
        /// The wrapped stream stays open here; Java's close also closes the stream it wraps.
        /// </summary>
        public void Close() => archive.Dispose();
    }
}

namespace Java.Security
{
    public abstract class MessageDigest : Java.Lang.Object { }
}
