// Stand-in for Xamarin.iOS's Foundation namespace: the [Register] attribute, NSObject (main-thread calls,
// key-value coding), the value types the head passes around (NSString, NSNumber, NSDictionary, NSSet,
// NSDate, NSTimeZone, NSUrl, NSUuid, NSData, NSError), NSBundle (the app's own folder) and NSUserDefaults, which keeps its values in the
// app's Library/Preferences folder under HOME as iOS keeps them in the app's sandbox.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Foundation
{
    /// <summary>The Objective-C name of a class; UIApplication.Main finds the delegate by it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    public class NSObject
    {
        readonly Dictionary<string, NSObject> values = new Dictionary<string, NSObject>();

        /// <summary>Runs the action on the main thread and waits for it (performSelectorOnMainThread, waitUntilDone).</summary>
        public void InvokeOnMainThread(Action action)
        {
            if (Stubs.MainLoop.IsMainThread) { action(); return; }
            using (var done = new ManualResetEventSlim())
            {
                Stubs.MainLoop.Post(() => { try { action(); } finally { done.Set(); } });
                done.Wait();
            }
        }

        /// <summary>Key-value coding: the value is kept under the key.</summary>
        public virtual void SetValueForKey(NSObject value, NSString key) { lock (values) values[key.ToString()] = value; }

        public virtual NSObject ValueForKey(NSString key) { lock (values) return values.TryGetValue(key.ToString(), out NSObject value) ? value : null; }
    }

    public class NSString : NSObject
    {
        readonly string value;

        public NSString(string str) { value = str; }

        public static implicit operator string(NSString str) => str?.value;

        public override string ToString() => value;
        public override bool Equals(object obj) => obj is NSString other && other.value == value;
        public override int GetHashCode() => value?.GetHashCode() ?? 0;
    }

    public class NSNumber : NSObject
    {
        public NSNumber(int value) { Int32Value = value; }

        public int Int32Value { get; }

        public static implicit operator NSNumber(int value) => new NSNumber(value);

        public override string ToString() => Int32Value.ToString();
        public override bool Equals(object obj) => obj is NSNumber other && other.Int32Value == Int32Value;
        public override int GetHashCode() => Int32Value;
    }

    public class NSData : NSObject
    {
        byte[] bytes = new byte[0];

        public static NSData FromArray(byte[] buffer) => new NSData { bytes = (byte[])buffer.Clone() };

        public byte[] ToArray() => (byte[])bytes.Clone();
    }

    public class NSError : NSObject
    {
        public NSError(string description) { Description = description; }

        public string Description { get; }

        public override string ToString() => Description;
    }

    public class NSDictionary : NSObject
    {
        readonly Dictionary<NSObject, NSObject> entries = new Dictionary<NSObject, NSObject>();

        public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key)
        {
            var dictionary = new NSDictionary();
            dictionary.entries[key] = obj;
            return dictionary;
        }

        public bool ContainsKey(NSObject key) => entries.ContainsKey(key);

        public NSObject this[NSObject key] => entries.TryGetValue(key, out NSObject value) ? value : null;

        /// <summary>The description, as Objective-C prints a dictionary.</summary>
        public override string ToString() => "{\n" + string.Concat(entries.Select(e => $"    {e.Key} = {e.Value};\n")) + "}";
    }

    public class NSSet : NSObject
    {
        public NSSet() { }

        protected NSSet(IEnumerable<NSObject> objects) { Objects = objects.ToArray(); }

        public NSObject[] Objects { get; } = new NSObject[0];
    }

    public class NSSet<T> : NSSet where T : NSObject
    {
        public NSSet(params T[] objects) : base(objects) { }
    }

    public class NSDate : NSObject
    {
        NSDate(DateTime time) { Time = time; }

        internal DateTime Time { get; }

        public static NSDate FromTimeIntervalSinceNow(double secs) => new NSDate(DateTime.UtcNow.AddSeconds(secs));
    }

    public class NSTimeZone : NSObject
    {
        public static NSTimeZone LocalTimeZone => new NSTimeZone();
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string urlString) { AbsoluteString = urlString; }

        public string AbsoluteString { get; }

        public override string ToString() => AbsoluteString;
    }

    public class NSUuid : NSObject
    {
        readonly Guid value;

        public NSUuid(Guid value) { this.value = value; }

        public string AsString() => value.ToString().ToUpperInvariant();
    }

    /// <summary>The app's bundle: the folder the app's files are installed in.</summary>
    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        public string BundlePath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    }

    /// <summary>The app's defaults, kept in HOME/Library/Preferences, so they outlive the process as on the phone.</summary>
    public class NSUserDefaults : NSObject
    {
        static NSUserDefaults standard;
        readonly string file;
        readonly Dictionary<string, string> strings;

        NSUserDefaults(string file)
        {
            this.file = file;
            strings = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        /// <summary>The defaults of the app installed under the current HOME.</summary>
        public static NSUserDefaults StandardUserDefaults
        {
            get
            {
                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Preferences", "NSUserDefaults.json");
                lock (typeof(NSUserDefaults)) return standard = standard?.file == file ? standard : new NSUserDefaults(file);
            }
        }

        public string StringForKey(string defaultName) { lock (strings) return strings.TryGetValue(defaultName, out string value) ? value : null; }

        public void SetString(string value, string defaultName)
        {
            lock (strings)
            {
                strings[defaultName] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(strings));
            }
        }
    }
}
