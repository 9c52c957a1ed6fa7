using System;
using System.Collections.Generic;
using System.Linq;
using Stubs;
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
            // The book is given as name, number pairs, and an odd last element is ignored.
            for (int i = 0; i + 1 < book.Length; i += 2) Phone.AddressBook.Add(new KeyValuePair<string, string>(book[i], book[i + 1]));
            // As LoginAs, once the push registration has given the device its token (the login needs it).
            Page first = StartDroid();
            Pump(() => global::Models.UserInfo.GetUserInfo().DeviceToken != null);
            // When the started page is wrapped, the login button is searched from its parent.
            Click(ButtonWithText(first.Parent as Page ?? first, Text("lbl_login")));
            LoginPage login = WaitForPage<LoginPage>();
            Find<Entry>(login, "username").Text = SeedUser;
            Find<Entry>(login, "password").Text = SeedPassword;
            Click(ButtonWithText(login, Text("login_enter_btn")));
            Click(ButtonWithText(WaitForPage<Welcome>(), Text("pg_add_member")));
            ContactsMainPage page = WaitForPage<ContactsMainPage>();
            Settle(0.5);
            return page;
        }

        /// <summary>Picks the country in the picker, taps sync and waits for the load's last alert.</summary>
        Dialog Sync(ContactsMainPage page, string country = "United Kingdom", string awaited = "msg_contacts_sent_to_server")
        {
            Picker picker = Find<Picker>(page, "countryPicker");
            // The first picker item containing the country text is selected.
            picker.SelectedIndex = picker.Items.IndexOf(picker.Items.First(i => i.Contains(country)));
            // Only dialogs shown after this point can end the wait, so an earlier alert with the
            // same message is not matched.
            int seen = FormsPlatform.Dialogs.Count;
            Click(ButtonWithText(page, Text("lbl_contact_sync")));
            return WaitForDialog(d => FormsPlatform.Dialogs.IndexOf(d) >= seen && d.Message == Text(awaited));
        }

        static List<Contacts> Items(ContactsMainPage page, string list) => ((System.Collections.IEnumerable)Find<ListView>(page, list).ItemsSource).Cast<Contacts>().ToList();

        static List<Contacts> Stored() => Contacts.GetAllUserContacts().ToList();

        /// <summary>
        /// Single() means contact names must be unique within a test.
        /// </summary>
        static Contacts Row(string name) => Stored().Single(c => c.ContactName == name);

        /// <summary>Stores a contact as the load and the earlier invitations would have left it.</summary>
        internal static void Seed(string name, string number, string status, double daysAgo = 7e5, int invitations = 0, string ignoreType = null) =>
            new Contacts { ContactName = name, MobileNumber = number, OriginalNumber = "0" + number.Substring(2), Status = status, Synced = 1, InviteDateTime = DateTime.Now.AddDays(-daysAgo), InvitationCount = invitations, IngoreType = ignoreType }.Save();

        /// <summary>Taps a tab and returns the dialogs it showed.</summary>
        List<Dialog> Tab(ContactsMainPage page, string handler)
        {
            int seen = FormsPlatform.Dialogs.Count;
            TapHandler(page, handler);
            Settle(0.3);
            return FormsPlatform.Dialogs.Skip(seen).ToList();
        }

        static Button RowButton(ContactsMainPage page, string list, string name)
        {
            ITemplatedItemsList<Cell> cells = ((ITemplatedItemsView<Cell>)Find<ListView>(page, list)).TemplatedItems;
            ViewCell cell = Enumerable.Range(0, cells.Count).Select(i => (ViewCell)cells[i]).First(c => ((Contacts)c.BindingContext).ContactName == name);
            // Each row template is expected to hold exactly one button.
            return All(cell.View).OfType<Button>().Single();
        }

        /// <summary>Taps the button of a contact's row in a list, answering its action sheet and the dialogs after it; returns the dialog that follows.</summary>
        Dialog TapRow(ContactsMainPage page, string list, string name, params object[] answers)
        {
            // The answers are queued before the tap so the action sheet and the dialogs after it
            // take them in order.
            foreach (object answer in answers) FormsPlatform.Answers.Enqueue(answer);
            int seen = FormsPlatform.Dialogs.Count;
            Click(RowButton(page, list, name));
            // The dialogs answered from the queue are skipped, and the one after them is returned.
            return DialogAfter(seen + answers.Length);
        }

        [Fact]
        public void J18_FirstSyncWithTheChosenCountryFillsTheNewListAndAReSyncSendsOnlyTheNewContacts()
        {
            // The two numbers are in different formats and must both end up as 4477009001xx.
            ContactsMainPage page = OpenContacts("Ana Maria Pop", "07700 900123", "Bob Lee Stone", "+44 7700 900456");
            Assert.True(Find<StackLayout>(page, "countrySyncContainer").IsVisible);
            Dialog last = Sync(page);

            List<Dialog> shown = FormsPlatform.Dialogs.TakeWhile(d => d != last).ToList();
            Assert.Contains(shown, d => d.Message == Text("popup_sync_data_protection"));
            Assert.Contains(shown, d => d.Title == Text("dialog_title_confirm") && d.Message.Contains("United Kingdom"));
            Assert.Equal("44", global::Models.UserInfo.GetUserInfo().SyncCountryCode);
            Assert.Equal(new[] { "447700900123", "447700900456" }, Items(page, "new_tab_list").Select(c => c.MobileNumber));
            Assert.All(Stored(), c => Assert.True(c.Status == "New" && c.Synced == 1));
            // OriginalNumber keeps the address book text exactly as entered.
            Assert.Equal("07700 900123", Stored()[0].OriginalNumber);
            Assert.True(Find<Image>(page, "icn_re_sync").IsVisible);
            Assert.False(Find<StackLayout>(page, "countrySyncContainer").IsVisible);
            // The date is written without zero padding.
            Assert.Equal(DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day, Find<Label>(page, "contacts_lastsync_date").Text);
            Settle();
            // When the load has finished, no background service is left running.
            Assert.Empty(AndroidSystem.Services);
            ContactUpload upload = State.ContactUploads.Single();
            Assert.Equal(new[] { "447700900123", "447700900456" }, upload.Contacts.Select(c => c.Number));
            Assert.Equal(upload.Token, global::Models.ContactSyncToken.GetContactSyncTokens().Single().ContactToken);

            // A re-sync must upload only the contact added since the last upload, while the list
            // shows all three.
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
            Tab(page, "NewTab");
            Picker countries = Find<Picker>(page, "countryPicker");
            Assert.Equal(countries.Items.Distinct().Count(), countries.Items.Count);
            // With the permission removed, the load must stop at the permission alert. With it
            // restored but an empty book, the load must stop at the empty-book alert, and nothing
            // is stored either way.
            AndroidSystem.GrantedPermissions.Remove(Android.Manifest.Permission.ReadContacts);
            Sync(page, awaited: "msg_no_permission");
            Settle();
            AndroidSystem.GrantedPermissions.Add(Android.Manifest.Permission.ReadContacts);
            Sync(page, awaited: "msg_no_addressbook_contact");
            Settle();
            Assert.Empty(Stored());

            Phone.AddressBook.Add(new KeyValuePair<string, string>("Ana Maria Pop", "07700 900123"));
            // The same name with two numbers gives two rows. The contact named "Spam" is skipped
            // and logged.
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Ana Maria Pop", "07700 900124"));
            Phone.AddressBook.Add(new KeyValuePair<string, string>("Spam", "07700 900999"));
            var progress = new List<string>();
            MessagingCenter.Subscribe<LoadMessage>(this, "LoadMessage", m => { if (!m.isCompleted) progress.Add(m.Message); });
            Sync(page);
            Assert.Equal(new[] { "447700900123", "447700900124" }, Stored().Select(c => c.MobileNumber).OrderBy(n => n));
            // The progress total is two, so the skipped contact is not counted.
            Assert.Equal(Text("msg_loading_contacts") + " (2/2)", progress.Last());
            Assert.Contains(global::Models.UserLogs.GetAllUserLogs(), l => l.LogType == "Spam Contact");
            Settle();
            Assert.Empty(AndroidSystem.Services);
        }

        [Fact]
        public void J20_J21_EachTabShowsItsListAndHelpAndTheSearchFiltersTheInviteList()
        {
            ContactsMainPage page = OpenContacts();
            Seed("Ana Maria Pop", "447700900101", "New"); Seed("Bob Lee Stone", "447700900102", "Brarevel");
            Seed("Cara Jo Lane", "447700900103", "Invite"); Seed("Dan Al Reed", "447700900104", "Invite");
            // One contact is seeded per status, with two in Invite, so each tab's list can be told
            // apart.
            Seed("Eve Lu Hart", "447700900105", "Pending", 2, 1); Seed("Fay Mo Dale", "447700900106", "Team"); Seed("Gus Bo Kerr", "447700900107", "Ignore", ignoreType: "O");
            var tabs = new[] { ("NewTab", "new_tab_list", null), ("BRAREVELTab", "brarevel_tab_list", "tab_brarevel_title"), ("InviteTab", "invite_tab_list", "tab_invite_title"),
                               ("FollowUpTab", "follow_up_tab_list", "tab_followup_title"), ("JoinedTab", "joined_tab_list", "tab_joined_title"), ("IgnoreTab", "ignore_tab_list", "tab_ignore_title") };
            var expected = new[] { "Ana Maria Pop", "Bob Lee Stone", "Cara Jo Lane,Dan Al Reed", "Eve Lu Hart", "Fay Mo Dale", "Gus Bo Kerr" };
            for (int i = 0; i < tabs.Length; i++)
            {
                List<Dialog> help = Tab(page, tabs[i].Item1);
                // Every tab but New shows a help dialog titled for that tab.
                Assert.Equal(tabs[i].Item3 == null ? new string[0] : new[] { Text(tabs[i].Item3) }, help.Select(d => d.Title));
                // Exactly one list is visible after each tap.
                Assert.Equal(new[] { tabs[i].Item2 }, tabs.Select(t => t.Item2).Where(l => Find<ListView>(page, l).IsVisible));
                Assert.Equal(expected[i], string.Join(",", Items(page, tabs[i].Item2).Select(c => c.ContactName)));
            }

            Tab(page, "InviteTab");
            // The one Pending contact counts against the limit of ten.
            Assert.Equal("1/10", Find<Label>(page, "invite_count").Text);
            SearchBar search = Find<SearchBar>(page, "searchBar");
            Assert.True(search.IsVisible && Find<StackLayout>(page, "inviteTabContainer").IsVisible);
            // The search ignores case on the name and matches the number. "0770" appears only in
            // the original numbers, such as 07700900103, so it shows the original number is
            // searched too. An empty query restores the whole list.
            foreach (var (query, found) in new[] { ("CARA", "Cara Jo Lane"), ("900104", "Dan Al Reed"), ("0770", "Cara Jo Lane,Dan Al Reed"), ("zed", ""), ("", "Cara Jo Lane,Dan Al Reed") })
            {
                search.Text = query;
                Assert.Equal(found, string.Join(",", Items(page, "invite_tab_list").Select(c => c.ContactName)));
            }

            // A contact the address book gave no name is passed over by the search.
            new Contacts { MobileNumber = "447700900199", Status = "Invite", Synced = 1 }.Save();
            // The tab is reopened so the list includes the row saved above.
            Tab(page, "InviteTab");
            search.Text = "CARA";
            Assert.Equal("Cara Jo Lane", string.Join(",", Items(page, "invite_tab_list").Select(c => c.ContactName)));
        }

        [Fact]
        public void J22_InvitingAContactGetsAGiftCodeRecordsTheInviteAndHandsTheSmsToTheMessagingApp()
        {
            ContactsMainPage page = OpenContacts();
            Seed("Cara Jo Lane", "447700900103", "Invite"); Seed("Dan Al Reed", "447700900104", "Invite");
            Tab(page, "InviteTab");
            Dialog done = TapRow(page, "invite_tab_list", "Cara Jo Lane", Text("txt_invite"));

            Assert.Equal(Text("msg_send_sms"), done.Message);
            GiftCode code = State.GiftCodes.Single(g => g.MobileNumber == "447700900103");
            // The SMS goes to the original number and carries the gift code issued for the
            // normalized one.
            Assert.Equal(new KeyValuePair<string, string>("07700900103", string.Format(Text("msg_brarevel_join"), "Cara Jo Lane", code.Code)), Phone.SentSms.Single());
            Invitation sent = State.Invitations.Single();
            Assert.Equal(("447700900103", 1, SeedUser), (sent.MobileNumber, sent.Count, sent.Inviter));
            Contacts cara = Row("Cara Jo Lane");
            Assert.Equal(("Pending", 1, 1), (cara.Status, cara.InvitationCount, cara.CanDelete));
            // The counter stays at 1/10 because the newly invited contact is now the one Pending
            // row.
            Assert.Equal("1/10", Find<Label>(page, "invite_count").Text);
            Assert.Equal(new[] { "Dan Al Reed" }, Items(page, "invite_tab_list").Select(c => c.ContactName));
        }

        [Fact]
        public void J22_J23_InvitesAndFollowUpsAreRefusedOfflineTooSoonTooOftenAndAtTenSent()
        {
            ContactsMainPage page = OpenContacts();
            // Ona was invited 0.1 days ago, which is too soon. Pat has never been invited and is
            // refused only when offline or at the limit.
            Seed("Ona Li Park", "447700900110", "Invite", 0.1, 1); Seed("Pat Ko Lin", "447700900111", "Invite");
            // Quin is too soon for a follow-up, and Rex already has three invitations. Sam is
            // allowed until the ten-sent limit is reached.
            Seed("Quin Bo Yu", "447700900112", "Pending", 0.1, 1); Seed("Rex Ta Moe", "447700900113", "Pending", 5, 3); Seed("Sam Di Fox", "447700900114", "Pending", 5, 1);
            Tab(page, "InviteTab");
            // The offline refusal comes even for a contact that could otherwise be invited.
            Phone.AirplaneMode = true;
            Assert.Equal(Text("err_no_internet"), TapRow(page, "invite_tab_list", "Pat Ko Lin", Text("txt_invite")).Message);
            Phone.AirplaneMode = false;
            Assert.Equal(Text("err_cannot_invite"), TapRow(page, "invite_tab_list", "Ona Li Park", Text("txt_invite")).Message);

            Tab(page, "FollowUpTab");
            Assert.Equal(Text("err_invite_possible"), TapRow(page, "follow_up_tab_list", "Quin Bo Yu", Text("msg_resend")).Message);
            Assert.Equal(Text("msg_cant_follow_twice"), TapRow(page, "follow_up_tab_list", "Rex Ta Moe", Text("msg_resend")).Message);
            // These seven rows plus Quin, Rex and Sam make ten Pending contacts.
            for (int i = 0; i < 7; i++) Seed("Sent " + i, "4477009002" + i, "Pending", 1, 1);
            Assert.Equal(Text("msg_cant_invite_ten"), TapRow(page, "follow_up_tab_list", "Sam Di Fox", Text("msg_resend")).Message);
            Tab(page, "InviteTab");
            Assert.Equal(Text("msg_invite_count"), TapRow(page, "invite_tab_list", "Pat Ko Lin", Text("txt_invite")).Message);

            Assert.Empty(State.Invitations);
            Assert.Single(State.GiftCodes);
            Assert.Empty(Phone.SentSms);
            Assert.Equal(("Invite", "Invite", 3), (Row("Pat Ko Lin").Status, Row("Ona Li Park").Status, Row("Rex Ta Moe").InvitationCount));
        }

        [Fact]
        public void J23_AFollowUpResendsTheInvitationAfterADay()
        {
            ContactsMainPage page = OpenContacts();
            Seed("Eve Lu Hart", "447700900105", "Pending", 9, 1);
            // The follow-up needs the server's record of the first invitation.
            lock (State) State.Invitations.Add(new Invitation { Inviter = SeedUser, MobileNumber = "447700900105", Count = 1, FirstAt = DateTime.UtcNow.AddDays(-9), LastAt = DateTime.UtcNow.AddDays(-9) });
            Tab(page, "FollowUpTab");
            FormsPlatform.Answers.Enqueue(Text("msg_resend"));
            Click(RowButton(page, "follow_up_tab_list", "Eve Lu Hart"));
            Pump(() => Phone.SentSms.Count == 1);
            GiftCode code = State.GiftCodes.Single(g => g.MobileNumber == "447700900105");
            Assert.Equal(new KeyValuePair<string, string>("07700900105", string.Format(Text("msg_brarevel_join"), "Eve Lu Hart", code.Code)), Phone.SentSms.Single());
            // The server counts the resend both as an invitation and as a follow-up.
            Assert.Equal((2, 1), (State.Invitations.Single().Count, State.Invitations.Single().FollowUps));
            Contacts eve = Row("Eve Lu Hart");
            Assert.Equal(("Pending", 2), (eve.Status, eve.InvitationCount));
            Assert.True((DateTime.Now - eve.InviteDateTime).TotalMinutes < 1);

            // The server takes the follow-up, then the gift code cannot be had: no SMS goes out.
            Seed("Hal Jo Moss", "447700900108", "Pending", 9, 1);
            lock (State) State.Invitations.Add(new Invitation { Inviter = SeedUser, MobileNumber = "447700900108", Count = 1, FirstAt = DateTime.UtcNow.AddDays(-9), LastAt = DateTime.UtcNow.AddDays(-9) });
            Tab(page, "FollowUpTab");
            string api = App.server_uri;
            System.Threading.Tasks.Task.Run(() =>
            {
                // The URI is switched only once the server has counted the follow-up, so the gift
                // code request that comes next fails. If the count does not reach two within Wait,
                // the URI is left alone.
                if (System.Threading.SpinWait.SpinUntil(() => { lock (State) return State.Invitations.Last().Count == 2; }, Wait)) App.server_uri = Server.Url + "/missing";
            });
            Dialog refused = TapRow(page, "follow_up_tab_list", "Hal Jo Moss", Text("msg_resend"));
            // The URI is restored before asserting, so a failure does not leave later requests
            // pointed at the missing path.
            App.server_uri = api;
            Assert.Equal((Text("err_title"), Text("msg_not_sent_request")), (refused.Title, refused.Message));
            Assert.Single(Phone.SentSms);
            // The local count stays at 1 even though the server took the follow-up.
            Assert.Equal(1, Row("Hal Jo Moss").InvitationCount);
        }

        [Fact]
        public void J24_RemovedAndDeletedContactsGoToIgnoredAndOnlyThoseComeBackToInvite()
        {
            ContactsMainPage page = OpenContacts();
            Seed("Dan Al Reed", "447700900104", "Invite"); Seed("Eve Lu Hart", "447700900105", "Pending", 2, 1);
            lock (State) State.Invitations.Add(new Invitation { Inviter = SeedUser, MobileNumber = "447700900105", Count = 1, FirstAt = DateTime.UtcNow.AddDays(-2), LastAt = DateTime.UtcNow.AddDays(-2) });
            // A gift code is issued so that deleting the Pending contact can be seen to expire it.
            GiftCode code = State.IssueGiftCode(SeedUser, "447700900105");

            Tab(page, "InviteTab");
            // The true answers the confirmation that follows the action sheet.
            Assert.Equal(Text("dialog_title_success"), TapRow(page, "invite_tab_list", "Dan Al Reed", Text("txt_remove"), true).Title);
            Assert.Equal(("Ignore", "O"), (Row("Dan Al Reed").Status, Row("Dan Al Reed").IngoreType));
            Assert.Empty(Items(page, "invite_tab_list"));

            Tab(page, "FollowUpTab");
            Assert.Equal(Text("dialog_title_success"), TapRow(page, "follow_up_tab_list", "Eve Lu Hart", Text("msg_delete"), true).Title);
            Assert.Equal(("Ignore", "O"), (Row("Eve Lu Hart").Status, Row("Eve Lu Hart").IngoreType));
            Assert.True(code.Expired && State.Invitations.Single().Withdrawn);

            Tab(page, "IgnoreTab");
            Dialog moved = TapRow(page, "ignore_tab_list", "Dan Al Reed", Text("txt_move"), true);
            Assert.Equal(string.Format(Text("msg_contact_move"), "Dan Al Reed", "447700900104"), moved.Message);
            Assert.Equal("Invite", Row("Dan Al Reed").Status);
            Assert.Equal(new[] { "Eve Lu Hart" }, Items(page, "ignore_tab_list").Select(c => c.ContactName));
        }

        [Fact]
        public void J25_PendingInvitationsAgeIntoResendAfterEightDaysAndIntoAnUnrestorableIgnoreAfterSixteen()
        {
            ContactsMainPage page = OpenContacts();
            Seed("Hal Jo Moss", "447700900108", "Pending", 9, 1); Seed("Ivy Su Ward", "447700900109", "Pending", 17, 1);
            // Opening a tab runs the aging. Nine days makes a contact resendable, and seventeen
            // days moves it to Ignore "E" with CanDelete 0.
            Tab(page, "NewTab");
            Assert.Equal(("Pending", 1), (Row("Hal Jo Moss").Status, Row("Hal Jo Moss").CanResend));
            Assert.Equal(("Ignore", "E", 0), (Row("Ivy Su Ward").Status, Row("Ivy Su Ward").IngoreType, Row("Ivy Su Ward").CanDelete));

            Tab(page, "IgnoreTab");
            // No confirmation is queued, because the refusal comes straight after the action
            // sheet.
            Dialog refused = TapRow(page, "ignore_tab_list", "Ivy Su Ward", Text("txt_move"));
            Assert.Equal(string.Format(Text("err_contact_move"), "447700900109"), refused.Message);
            Assert.Equal("Ignore", Row("Ivy Su Ward").Status);
        }

        /// <summary>Adds a member who signed up with the given number under the given sponsor.</summary>
        void Member(string userName, string number, string sponsor)
        {
            lock (State) State.Members.Add(new Member { UserName = userName, MobileNumber = number, Sponsor = sponsor, Leg = "Left" });
        }

        [Fact]
        public void J26_TheTokenPushSyncsTheStatusesInTheBackgroundAndOpensTheInviteTabAndStillSyncsFromAColdStart()
        {
            ContactsMainPage page = OpenContacts("Ana Maria Pop", "07700 900123", "Bob Lee Stone", "07700 900456", "Cara Jo Lane", "07700 900789");
            Sync(page);
            // Ana's sponsor is the seed user, so she becomes Team. Bob's sponsor is someone else,
            // so he becomes Brarevel. Cara has no member and stays in Invite.
            Member("anapop", "447700900123", SeedUser);
            Member("bobstone", "447700900456", "someoneelse");
            Settle();

            // This replays the push the server queued for the upload's token.
            AndroidSystem.Push(State.Pushes.Single(p => p.Data.ContainsKey("tokenNumber")).Data);
            Pump(() => FormsPlatform.VisiblePages.OfType<ContactsMainPage>().Any(p => p != page));
            ContactsMainPage invite = FormsPlatform.VisiblePages.OfType<ContactsMainPage>().Single();
            Assert.True(Find<ListView>(invite, "invite_tab_list").IsVisible);
            Assert.Equal(new[] { "Cara Jo Lane" }, Items(invite, "invite_tab_list").Select(c => c.ContactName.Replace("  ", " ")));
            Assert.Equal(new[] { "Team", "Brarevel", "Invite" }, new[] { "447700900123", "447700900456", "447700900789" }.Select(n => Contacts.GetUserContactsByNumber(n).Single().Status));
            Assert.Equal(1, global::Models.ContactSyncToken.GetContactSyncByTokens(State.ContactUploads.Single().Token).Single().TokenResponse);
            Assert.True(AndroidSystem.Notifications.ContainsKey(0));
            Settle();
            Assert.Empty(AndroidSystem.Services);
            // The sync lock must be released once the push has been handled.
            Assert.False(App.SyncLock);

            // A token the server refuses updates nothing: no redirect, and the next sync is not locked out;
            // nor is it after a sync made while the app is in the background.
            int redirects = 0;
            MessagingCenter.Subscribe<Messages.MoveMessage>(this, "RedirectToContactPage", m => redirects++);
            int Asked() => global::Models.UserLogs.GetAllUserLogs().Count(l => l.LogEvent == "Contact Sync After Token");
            int asked = Asked();
            // A token the server does not know must still be logged, so the wait can end on the
            // log.
            AndroidSystem.Push(new Dictionary<string, string> { ["tokenNumber"] = "unknown-token" });
            Pump(() => Asked() > asked);
            Settle();
            Assert.Equal((0, false), (redirects, App.SyncLock));
            Assert.Empty(AndroidSystem.Services);
            // With the app paused, the valid token must not redirect either.
            AndroidSystem.Pause();
            asked = Asked();
            AndroidSystem.Push(State.Pushes.Single(p => p.Data.ContainsKey("tokenNumber")).Data);
            Pump(() => Asked() > asked);
            Settle();
            Assert.Equal((0, false), (redirects, App.SyncLock));
            MessagingCenter.Unsubscribe<Messages.MoveMessage>(this, "RedirectToContactPage");

            // The app's process ends; a later push starts it from its notification.
            Member("carajo", "447700900789", SeedUser);
            // The destroyed activity's StartMoveMessage subscription is dropped and AppInit is
            // reset, so the push below is handled as in a fresh process.
            Android.App.Activity gone = AndroidSystem.Foreground;
            AndroidSystem.Destroy();
            MainLoop.Pump();
            MessagingCenter.Unsubscribe<Messages.MoveMessage>(gone, "StartMoveMessage");
            App.AppInit = false;
            // The notifications are cleared so the wait below can only see the one the new push
            // posts.
            AndroidSystem.Notifications.Clear();
            AndroidSystem.Push(State.Pushes.Single(p => p.Data.ContainsKey("tokenNumber")).Data);
            Pump(() => AndroidSystem.Notifications.ContainsKey(0));
            AndroidSystem.TapNotification(0);
            Pump(() => Contacts.GetUserContactsByNumber("447700900789").Single().Status == "Team");
        }

        [Theory]
        [InlineData("Team", "joined_tab_list", "tab_joined_title")]
        [InlineData("Brarevel", "brarevel_tab_list", "tab_brarevel_title")]
        public void J27_AStatusPushMovesTheContactAndOpensItsTab(string status, string list, string help)
        {
            ContactsMainPage page = OpenContacts();
            Seed("Eve Lu Hart", "447700900105", "Pending", 2, 1);
            int seen = FormsPlatform.Dialogs.Count;
            AndroidSystem.Push(new Dictionary<string, string> { ["number"] = "447700900105", ["status"] = status, ["title"] = "VelreRex", ["message"] = "Eve Hart joined." });
            Pump(() => FormsPlatform.VisiblePages.OfType<ContactsMainPage>().Any(p => p != page));
            ContactsMainPage tab = FormsPlatform.VisiblePages.OfType<ContactsMainPage>().Single();
            Assert.True(Find<ListView>(tab, list).IsVisible);
            Assert.Equal(new[] { "Eve Lu Hart" }, Items(tab, list).Select(c => c.ContactName));
            Assert.Equal(status, Row("Eve Lu Hart").Status);
            // The notification text is the title and the message joined by ": ".
            Assert.Equal("VelreRex: Eve Hart joined.", Phone.Notifications.Last());
            // The help dialog of the opened tab must follow the push.
            Assert.Equal(Text(help), DialogAfter(seen).Title);
        }

        [Fact]
        public void J27_AStatusPushWhenSignedOutMovesTheContactAndOpensTheLoginAndOnAColdStartItsTab()
        {
            ContactsMainPage page = OpenContacts();
            Seed("Eve Lu Hart", "447700900105", "Pending", 2, 1);
            Seed("Fay Mo Dale", "447700900106", "Pending", 2, 1);
            var user = global::Models.UserInfo.GetUserInfo();
            // Signed out, the push must still update the contact, open the login page and keep no
            // notification.
            user.LoggedIn = 0;
            user.Save();
            AndroidSystem.Push(new Dictionary<string, string> { ["number"] = "447700900105", ["status"] = "Team" });
            WaitForPage<LoginPage>();
            Assert.Equal("Team", Row("Eve Lu Hart").Status);
            Assert.Empty(AndroidSystem.Notifications);

            user.LoggedIn = 1;
            user.Save();
            AndroidSystem.Destroy();
            MainLoop.Pump();
            // AppInit is reset so the push below starts the app from its notification, with id 1.
            App.AppInit = false;
            AndroidSystem.Push(new Dictionary<string, string> { ["number"] = "447700900106", ["status"] = "Team", ["message"] = "Fay Dale joined." });
            Pump(() => AndroidSystem.Notifications.ContainsKey(1));
            AndroidSystem.TapNotification(1);
            ContactsMainPage joined = WaitForPage<ContactsMainPage>();
            Assert.True(Find<ListView>(joined, "joined_tab_list").IsVisible);
            // The contact moved while signed out stays in the Joined list beside the new one.
            Assert.Equal(new[] { "Eve Lu Hart", "Fay Mo Dale" }, Items(joined, "joined_tab_list").Select(c => c.ContactName));
        }
    }
}
