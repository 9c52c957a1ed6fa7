using System;
using System.Collections.Generic;
using System.Linq;
using Stubs;
using VelreRex.Droid;
using VelreRexServer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Contacts = global::Models.UserContacts;

namespace VelreRex.Tests
{
    public class ContactsTests : AppTest
    {
        /// <summary>Logs in, fills the address book and opens the contacts page from the welcome slider.</summary>
        ContactsMainPage OpenContacts(params string[] book)
        {
            for (int i = 0; i + 1 < book.Length; i += 2) Phone.AddressBook.Add(new KeyValuePair<string, string>(book[i], book[i + 1]));
            LoginAs();
            Click(ButtonWithText(WaitForPage<Welcome>(), Text("pg_add_member")));
            ContactsMainPage page = WaitForPage<ContactsMainPage>();
            Settle(0.5);
            return page;
        }

        /// <summary>Picks the country in the picker, taps sync and waits for the load's last alert.</summary>
        Dialog Sync(ContactsMainPage page, string country = "United Kingdom", string awaited = "msg_contacts_sent_to_server")
        {
            Picker picker = Find<Picker>(page, "countryPicker");
            picker.SelectedIndex = picker.Items.IndexOf(picker.Items.First(i => i.Contains(country)));
            int seen = FormsPlatform.Dialogs.Count;
            Click(ButtonWithText(page, Text("lbl_contact_sync")));
            return WaitForDialog(d => FormsPlatform.Dialogs.IndexOf(d) >= seen && d.Message == Text(awaited));
        }

        static List<Contacts> Items(ContactsMainPage page, string list) => ((System.Collections.IEnumerable)Find<ListView>(page, list).ItemsSource).Cast<Contacts>().ToList();

        static List<Contacts> Stored() => Contacts.GetAllUserContacts().ToList();

        [Fact]
        public void J18_FirstSyncWithTheChosenCountryFillsTheNewListAndAReSyncSendsOnlyTheNewContacts()
        {
            ContactsMainPage page = OpenContacts("Ana Maria Pop", "07700 900123", "Bob Lee Stone", "+44 7700 900456");
            Assert.True(Find<StackLayout>(page, "pbtContainer").IsVisible);
            Dialog last = Sync(page);

            List<Dialog> shown = FormsPlatform.Dialogs.TakeWhile(d => d != last).ToList();
            Assert.Contains(shown, d => d.Message == Text("popup_sync_data_protection"));
            Assert.Contains(shown, d => d.Title == Text("dialog_title_confirm") && d.Message.Contains("United Kingdom"));
            Assert.Equal("44", global::Models.UserInfo.GetUserInfo().SyncCountryCode);
            Assert.Equal(new[] { "447700900123", "447700900456" }, Items(page, "new_tab_list").Select(c => c.MobileNumber));
            Assert.All(Stored(), c => Assert.True(c.Status == "New" && c.Synced == 1));
            Assert.Equal("07700 900123", Stored()[0].OriginalNumber);
            Assert.True(Find<Image>(page, "icn_re_sync").IsVisible);
            Assert.False(Find<StackLayout>(page, "pbtContainer").IsVisible);
            Assert.Equal(DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day, Find<Label>(page, "contacts_lastsync_date").Text);
            Settle();
            Assert.Empty(AndroidSystem.Services);
            ContactUpload upload = State.ContactUploads.Single();
            Assert.Equal(new[] { "447700900123", "447700900456" }, upload.Contacts.Select(c => c.Number));
            Assert.Equal(upload.Token, global::Models.ContactSyncToken.GetContactSyncTokens().Single().ContactToken);

            Phone.AddressBook.Add(new KeyValuePair<string, string>("Cara Jo Lane", "07700 900789"));
            int seen = FormsPlatform.Dialogs.Count;
            TapHandler(page, "ReSyncContacts");
            WaitForDialog(d => FormsPlatform.Dialogs.IndexOf(d) >= seen && d.Message == Text("msg_contacts_sent_to_server"));
            Assert.Equal(3, Items(page, "new_tab_list").Count);
            Assert.Equal(new[] { "447700900789" }, State.ContactUploads.Last().Contacts.Select(c => c.Number));
            Settle();
            Assert.Empty(AndroidSystem.Services);
        }

        [Fact]
        public void J19_TheBackgroundLoadReportsProgressSkipsSpamKeepsEveryNumberAndEndsOnDeniedOrEmptyBooks()
        {
            ContactsMainPage page = OpenContacts();
            AndroidSystem.GrantedPermissions.Remove(Android.Manifest.Permission.ReadContacts);
            Sync(page, awaited: "msg_no_permission");
            Settle();
            AndroidSystem.GrantedPermissions.Add(Android.Manifest.Permission.ReadContacts);
            Sync(page, awaited: "msg_no_addressbook_contact");
            Settle();
            Assert.Empty(Stored());

            Phone.AddressBook.Add(new KeyValuePair<string, string>("Ana Maria Pop", "07700 900123"));
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Ana Maria Pop", "07700 900124"));
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Spam", "07700 900999"));
            var progress = new List<string>();
            MessagingCenter.Subscribe<LoadMessage>(this, "LoadMessage", m => { if (!m.isCompleted) progress.Add(m.Message); });
            Sync(page);
            Assert.Equal(new[] { "447700900123", "447700900124" }, Stored().Select(c => c.MobileNumber).OrderBy(n => n));
            Assert.Equal(Text("msg_loading_contacts") + " (2/2)", progress.Last());
            Assert.Contains(global::Models.UserLogs.GetAllUserContacts(), l => l.LogType == "Spam Contact");
            Settle();
            Assert.Empty(AndroidSystem.Services);
        }
    }
}
