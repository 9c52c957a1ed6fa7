// Stand-in for the Android libraries the app uses: the Pushy SDK (ME.Pushy.Sdk: a device token made
// for this device; pushes arrive through Stubs.AndroidSystem.Push), AndroidHUD (the progress overlay)
// and Xamarin.Mobile's Xamarin.Contacts (the address book, read from Stubs.Phone.AddressBook).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Stubs;

namespace ME.Pushy.Sdk
{
    public static class Pushy
    {
        /// <summary>The device token: 22 hex digits made for this device; without a network it fails.</summary>
        public static string Register(Context context) => Stubs.Phone.AirplaneMode ? throw new ME.Pushy.Sdk.Util.Exceptions.PushyException("A network error occurred.") : AndroidSystem.DeviceHex("pushy", 22);

        public static void Listen(Context context) => AndroidSystem.PushListening = true;
    }
}

namespace ME.Pushy.Sdk.Util.Exceptions
{
    public class PushyException : Java.Lang.Exception
    {
        public PushyException(string message) : base(message) { }
    }
}

namespace AndroidHUD
{
    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        public bool IsShowing { get; private set; }
        public string Status { get; private set; }

        public void Show(Context context, string status = null, int progress = -1) { Status = status; IsShowing = true; }
        public void Dismiss(Context context = null) { IsShowing = false; }
    }
}

namespace Xamarin.Contacts
{
    public class AddressBook : IEnumerable<Contact>
    {
        public AddressBook(Context context) { }

        /// <summary>Granted when the user allowed READ_CONTACTS.</summary>
        public Task<bool> RequestPermission()
        {
            lock (AndroidSystem.GrantedPermissions) return Task.FromResult(AndroidSystem.GrantedPermissions.Contains(Android.Manifest.Permission.ReadContacts));
        }

        /// <summary>One contact per name in the phone's address book, with all its numbers.</summary>
        public IEnumerator<Contact> GetEnumerator()
        {
            List<KeyValuePair<string, string>> entries;
            lock (Stubs.Phone.AddressBook) entries = Stubs.Phone.AddressBook.ToList();
            return entries.GroupBy(e => e.Key).Select((g, i) => new Contact((i + 1).ToString(), g.Key, g.Select(e => new Phone(e.Value)).ToList())).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Contact
    {
        internal Contact(string id, string name, List<Phone> phones)
        {
            Id = id;
            string[] parts = name.Split(' ');
            FirstName = parts[0];
            LastName = parts.Length > 1 ? parts[parts.Length - 1] : null;
            MiddleName = parts.Length > 2 ? string.Join(" ", parts.Skip(1).Take(parts.Length - 2)) : null;
            Phones = phones;
        }

        public string Id { get; }
        public string FirstName { get; }
        public string MiddleName { get; }
        public string LastName { get; }
        public IEnumerable<Phone> Phones { get; }

        /// <summary>No contact has a photo.</summary>
        public Android.Graphics.Bitmap GetThumbnail() => null;
        public Task SaveThumbnailAsync(string path) => Task.CompletedTask;
    }

    public class Phone
    {
        internal Phone(string number) { Number = number; }

        public string Number { get; }
    }
}
