// Stand-in for two component libraries the iOS head uses: BTProgressHUD 1.x (namespace BigTed; the mask
// type nested in ProgressHUD; the HUD's state is kept, nothing is drawn) and Xamarin.Mobile's contacts
// (Xamarin.Contacts: the address book is Stubs.Phone.AddressBook; the user allows access).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UIKit;

namespace BigTed
{
    public static class BTProgressHUD
    {
        public static bool IsVisible => ProgressHUD.Shared.IsVisible;

        /// <summary>
        /// The progress and mask type are ignored in this stub; the library shows a progress ring
        /// when progress is zero or more and dims the screen as the mask type says.
        /// </summary>
        public static void Show(string status = null, float progress = -1, ProgressHUD.MaskType maskType = ProgressHUD.MaskType.None) => ProgressHUD.Shared.Show(status, maskType);

        /// <summary>The text shows for timeoutMs, then the HUD hides.</summary>
        public static void ShowToast(string status, bool showToastCentered = false, double timeoutMs = 1000)
        {
            ProgressHUD.Shared.Show(status, ProgressHUD.MaskType.None);
            int shown = ProgressHUD.Shared.Shown;
            Stubs.MainLoop.StartTimer(TimeSpan.FromMilliseconds(timeoutMs), () =>
            {
                if (ProgressHUD.Shared.Shown == shown) ProgressHUD.Shared.Dismiss();
                return false;
            });
        }

        public static void Dismiss() => ProgressHUD.Shared.Dismiss();
    }

    public class ProgressHUD : UIView
    {
        public enum MaskType { None = 1, Clear, Black, Gradient }

        public static ProgressHUD Shared { get; } = new ProgressHUD();

        public bool IsVisible { get; private set; }
        public string Status { get; private set; }
        internal int Shown { get; private set; }

        internal void Show(string status, MaskType maskType)
        {
            Status = status;
            IsVisible = true;
            Shown++;
        }

        public void Dismiss() => IsVisible = false;
    }
}

namespace Xamarin.Contacts
{
    /// <summary>The phone's address book (Stubs.Phone.AddressBook), read when enumerated.</summary>
    public class AddressBook : IEnumerable<Contact>
    {
        public Task<bool> RequestPermission() => Task.FromResult(true);

        public IEnumerator<Contact> GetEnumerator()
        {
            List<KeyValuePair<string, string>> entries;
            lock (Stubs.Phone.AddressBook) entries = Stubs.Phone.AddressBook.ToList();
            return entries.Select((entry, i) => new Contact(i.ToString(), entry.Key, entry.Value)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Contact
    {
        /// <summary>
        /// The id is the entry's place in the book, and LastName is the display name's last word
        /// ("Ann Lee" gives "Lee"); Xamarin.Mobile reads both from the contact's own record.
        /// </summary>
        internal Contact(string id, string displayName, string number)
        {
            Id = id;
            DisplayName = displayName;
            LastName = displayName?.Split(' ').Last();
            Phones = new[] { new Phone { Number = number } };
        }

        public string Id { get; }
        public string DisplayName { get; }
        public string LastName { get; }
        public IEnumerable<Phone> Phones { get; }
    }

    public class Phone
    {
        public string Number { get; set; }
    }
}
