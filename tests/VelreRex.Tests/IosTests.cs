using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Stubs;
using Xamarin.Forms;
using Xunit;
using XView = Xamarin.Forms.View;

namespace VelreRex.Tests
{
    // The jobs that run through the iOS head: the bundled privacy pages, the contact load and a download opened on the phone.
    public class IosTests : AppTest
    {
        /// <summary>As LoginAs, through the iOS head, once the push registration has given the device its token.</summary>
        Page LoginOnIos()
        {
            StartIos();
            // Wait for a real page rather than the NavigationPage wrapper, and for the device
            // token; a login sent before the token exists would carry none.
            Pump(() => FormsPlatform.CurrentPage != null && !(FormsPlatform.CurrentPage is NavigationPage) && global::Models.UserInfo.GetUserInfo().DeviceToken != null);
            Page first = FormsPlatform.CurrentPage;
            Assert.IsType<MarketingPage>(FormsPlatform.VisiblePages.First());
            // The login button sits on the parent page when the first page is nested in one,
            // otherwise on the first page itself.
            Click(ButtonWithText(first.Parent as Page ?? first, Text("lbl_login")));
            LoginPage login = WaitForPage<LoginPage>();
            Find<Entry>(login, "username").Text = SeedUser;
            Find<Entry>(login, "password").Text = SeedPassword;
            Click(ButtonWithText(login, Text("login_enter_btn")));
            Pump(() => FormsPlatform.VisiblePages.Any(p => p is Welcome || p is MainPage));
            // The server's copy of the token must be exactly 64 uppercase hex characters.
            Assert.Matches("^[0-9A-F]{64}$", State.FindMember(SeedUser).DeviceToken);
            return FormsPlatform.CurrentPage;
        }

        [Fact]
        public void OnIosThePrivacyPagesLoadTheContentShippedInTheAppBundle()
        {
            StartIos();
            foreach (var (handler, heading) in new[] { ("PrivacyAndPolicy", "<h1>Privacy policy</h1>"), ("DataProtection", "<h1>Data protection</h1>") })
            {
                TapHandler(WaitForPage<MarketingPage>(), handler);
                Pump(() => FormsPlatform.CurrentPage.GetType().Name == handler);
                // The source is a local file path, so reading it from disk proves the heading came
                // from the bundled page.
                Assert.Contains(heading, File.ReadAllText(((UrlWebViewSource)Find<WebView>(FormsPlatform.CurrentPage, "local").Source).Url));
                // Going back returns to MarketingPage, which the next pass of the loop waits for.
                Click(ButtonWithText(FormsPlatform.CurrentPage, Text("lbl_back")));
            }
        }

        [Fact]
        public void OnIosTheContactsPageLoadsAndSyncsThePhoneBookAtOnceAndOnceOnlyAfterTheAppWasInTheBackground()
        {
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Ana Pop", "07700 900123"));
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Bob Stone", "+44 7700 900456"));
            LoginOnIos();
            Click(ButtonWithText(WaitForPage<Welcome>(), Text("pg_add_member")));
            ContactsMainPage page = WaitForPage<ContactsMainPage>();
            Settle(0.5);
            Picker picker = Find<Picker>(page, "countryPicker");
            // With United Kingdom chosen, "07700 900123" loses its leading zero and gains 44,
            // giving "447700900123"; "+44 7700 900456" loses the plus and spaces.
            picker.SelectedIndex = picker.Items.IndexOf(picker.Items.First(i => i.Contains("United Kingdom")));
            Click(ButtonWithText(page, Text("lbl_contact_sync")));
            WaitForDialog(d => d.Message == Text("msg_contacts_sent_to_server"));
            var listed = ((IEnumerable)Find<ListView>(page, "new_tab_list").ItemsSource).Cast<global::Models.UserContacts>();
            Assert.Equal(new[] { "447700900123", "447700900456" }, listed.Select(c => c.MobileNumber));
            Assert.Equal(new[] { "447700900123", "447700900456" }, State.ContactUploads.Single().Contacts.Select(c => c.Number));

            // The background and foreground round trip comes before the new contact, so the
            // re-sync below must pick it up exactly once.
            IOSSystem.Background();
            IOSSystem.Foreground();
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Cara Lane", "07700 900789"));
            TapHandler(page, "ReSyncContacts");
            WaitForDialog(d => d.Message == Text("msg_contacts_sent_to_server"));
            Settle(2);
            // The second upload holds only the contact added since the first; numbers already sent
            // are not sent again.
            Assert.Equal(new[] { "447700900789" }, State.ContactUploads.Skip(1).Single().Contacts.Select(c => c.Number));
            // Three stored contacts means the re-sync added Cara and duplicated no one.
            Assert.Equal(3, global::Models.UserContacts.GetAllUserContacts().Count());
        }

        [Fact]
        public void OnIosAFinishedDownloadOpensInTheViewerAndAFailedOneOpensNothing()
        {
            // An entry the test expects to fail; the list then holds it and one other, so the
            // count below is 2.
            State.Downloads.Add(new System.Text.Json.Nodes.JsonObject
            {
                ["Download_id"] = 3, ["Icon_file"] = "icn-pdf.png", ["Download_File"] = "Gone.pdf", ["File_Name"] = "Gone", ["Thumbnail"] = "thumb.png",
                ["UpdatedDate"] = "2024-04-01T00:00:00", ["FileType"] = "PDF", ["LanguageId"] = 1, ["LanguageName"] = "English",
            });
            LoginOnIos();
            Welcome welcome = FormsPlatform.VisiblePages.OfType<Welcome>().FirstOrDefault();
            // The Welcome page may or may not be shown after login; leave it only if it is there.
            if (welcome != null) Click(ButtonWithText(welcome, Text("pg_add_member")));
            MainPage main = WaitForPage<MainPage>();
            Pump(() => All(main.Master).OfType<Label>().Any(l => l.Text == Text("pg_download")));
            // The tap goes to the label's grandparent, the menu row.
            Tap((XView)All(main.Master).OfType<Label>().First(l => l.Text == Text("pg_download")).Parent.Parent);
            DownloadsPage page = WaitForPage<DownloadsPage>();
            ListView list = Find<ListView>(page, "lvDownloadList");
            Pump(() => (list.ItemsSource as IEnumerable)?.Cast<DownloadsData>().Count() == 2);
            DownloadsData Item(string name) => ((IEnumerable)list.ItemsSource).Cast<DownloadsData>().Single(d => d.File_Name == name);

            list.SelectedItem = Item("Gone");
            // The HUD must show as soon as the item is selected, before any download finishes.
            Assert.True(BigTed.BTProgressHUD.IsVisible);
            Pump(() => !BigTed.BTProgressHUD.IsVisible);
            Settle();
            // Once the HUD has gone, the failed download must have pushed no viewer page.
            Assert.DoesNotContain(FormsPlatform.VisiblePages, p => p is WebViewIOS);

            list.SelectedItem = Item("VelreRex Guide");
            WebViewIOS viewer = WaitForPage<WebViewIOS>();
            Assert.False(BigTed.BTProgressHUD.IsVisible);
            string shown = new Uri(((UrlWebViewSource)Find<WebView>(viewer, "web_file").Source).Url).LocalPath;
            // The viewer shows a local copy whose bytes equal the server's file.
            Assert.Equal(File.ReadAllBytes(Path.Combine(State.FilesDir, "Stuff", "VelreRex Guide.pdf")), File.ReadAllBytes(shown));
        }
    }
}
