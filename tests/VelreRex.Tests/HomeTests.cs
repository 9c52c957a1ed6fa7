// Jobs J12-J17 and J28-J31: the dashboard, the menu, the information pages, the journey and
// membership, driven from the Android head's start as a logged-in member against the server replacement.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Stubs;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xunit;
using UserInfo = global::Models.UserInfo;

namespace VelreRex.Tests
{
    public abstract class HomeTest : AppTest
    {
        int numbers;

        /// <summary>A new member under the inviter: the gift code is issued, the sign-up goes through the server's endpoint, the e-mail is verified.</summary>
        protected void SignUp(string inviter, string user)
        {
            // `numbers` counts per test instance, giving each gift code its own two-digit suffix:
            // the first call adds "00", the second "01".
            string code = State.IssueGiftCode(inviter, "4477009002" + (numbers++).ToString("00")).Code;
            string body = System.Text.Json.JsonSerializer.Serialize(new { GiftCode = code, UserName = user, FirstName = "F" + user, LastName = "L" + user, Email = user + "@mail.example", CountryID = "826", Password = "Passw0rd#" });
            using var http = new HttpClient();
            // Sign-up goes straight to the server over HTTP, so the member exists before the app
            // starts.
            string answer = http.PostAsync(Server.ApiUrl + "/login/Signup", new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("msg_success_signup", answer);
            // Verification is set in the server state directly; the app plays no part in it.
            State.VerifyEmail(user);
        }

        /// <summary>
        /// LoginAs, once the app has its push token: the login page refuses to sign in without one
        /// (msg_no_permission), and the head registers for pushes in the background at start.
        /// </summary>
        protected void Login(string user = SeedUser, string password = SeedPassword)
        {
            Page first = StartDroid();
            Pump(() => !string.IsNullOrEmpty(UserInfo.GetUserInfo().DeviceToken));
            Click(ButtonWithText(first.Parent as Page ?? first, Text("lbl_login")));
            LoginPage login = WaitForPage<LoginPage>();
            Find<Entry>(login, "username").Text = user;
            Find<Entry>(login, "password").Text = password;
            Click(ButtonWithText(login, Text("login_enter_btn")));
            // Unlike LoginAs, this expects the Welcome slides, i.e. a member who has not switched
            // them off.
            WaitForPage<Welcome>();
        }

        /// <summary>Logs in and leaves the welcome slides through their button: the main page with its menu.</summary>
        protected MainPage Start(string user = SeedUser, string password = SeedPassword)
        {
            Login(user, password);
            // Leaving the slides goes through the button showing the pg_add_member text.
            Click(ButtonWithText(FormsPlatform.VisiblePages.OfType<Welcome>().Single(), Text("pg_add_member")));
            return WaitForPage<MainPage>();
        }

        /// <summary>A tap on the row (menu or dashboard) that shows the text of the key.</summary>
        protected static void TapRow(Element root, string key)
        {
            // The label carries no tap itself. The row is its nearest ancestor with a gesture
            // recognizer.
            Element row = All(root).OfType<BrarevelFontLabel>().First(l => l.Text == Text(key));
            while (!(row is Xamarin.Forms.View v && v.GestureRecognizers.Count > 0)) row = row.Parent;
            Tap((Xamarin.Forms.View)row);
        }

        protected T FromMenu<T>(string key) where T : Page
        {
            // Captured so that a page of the same type already on screen does not satisfy the
            // wait; a new instance is required.
            Page before = FormsPlatform.CurrentPage;
            TapRow(FormsPlatform.VisiblePages.OfType<Menu>().Last(), key);
            Pump(() => FormsPlatform.CurrentPage is T && FormsPlatform.CurrentPage != before);
            return (T)FormsPlatform.CurrentPage;
        }

        /// <summary>Opens the journey from the menu and lets it load the server's journey.</summary>
        protected Gamification Journey()
        {
            Gamification journey = FromMenu<Gamification>("pg_gamification_title");
            // The short settle lets the load start and show the HUD. Without it, the HUD check
            // could pass before the HUD ever appeared.
            Settle(0.5);
            Pump(() => !AndroidHUD.AndHUD.Shared.IsShowing);
            return journey;
        }

        /// <summary>The page's own back button (the chevron in its toolbar).</summary>
        protected static void BackButton(Page page) => ((IMenuItemController)page.ToolbarItems[0]).Activate();

        /// <summary>The first dialog the action brings up, with the given message if one is named.</summary>
        protected Dialog DialogOf(Action action, string message = null)
        {
            // The count is taken before the action, so a dialog the action raises synchronously is
            // still caught.
            int seen = FormsPlatform.Dialogs.Count;
            action();
            Pump(() => FormsPlatform.Dialogs.Skip(seen).Any(d => message == null || d.Message == message));
            return FormsPlatform.Dialogs.Skip(seen).First(d => message == null || d.Message == message);
        }

        /// <summary>
        /// A list with no ItemsSource yet counts as empty.
        /// </summary>
        protected static IList Items(ListView list) => (IList)list.ItemsSource ?? new object[0];

        /// <summary>
        /// A tile counts as ticked only when it shows the tick image at full opacity.
        /// </summary>
        protected static bool Ticked(Page page, string image) =>
            ((FileImageSource)Find<Image>(page, image).Source).File == "icn_tick" && Find<Image>(page, image).Opacity == 1;
    }

    public class HomeTests : HomeTest
    {
        /// <summary>The dashboard's rows and their pages (the menu has the same rows but the business summary).</summary>
        static readonly (string Key, Type Page)[] Shortcuts =
        {
            ("lbl_account_summary", typeof(AccountSummaryPage)), ("lbl_business_summary", typeof(BusinessSummaryPage)), ("lbl_buy_products", typeof(View.BRAREVEL.BPpage)),
            ("lbl_brarevel_ecosystem", typeof(BRAREVEL_EcosystemPage_Droid)), ("lbl_leocoin_ecosystem", typeof(BRAREVELCoin_EcosystemPage_Droid)), ("pg_add_member", typeof(ContactsMainPage)),
            ("pg_brarevel_tv", typeof(View.BRAREVEL.LEOTVPage)), ("pg_download", typeof(DownloadsPage)), ("pg_feedback_title", typeof(Feedback)),
        };

        [Fact]
        public void J12_DashboardShowsTheMemberHisRankGaugeAndEachShortcutOpensItsPage()
        {
            Login();
            TapHandler(FormsPlatform.VisiblePages.OfType<Welcome>().Single(), "ToggleSwitch");   // do not show the welcome again
            // Restarting after switching the welcome off makes the dashboard the first page.
            AndroidSystem.Destroy();
            MainLoop.Pump();
            StartDroid();
            Dashboard dash = WaitForPage<Dashboard>();

            Assert.Equal("Vera Rex", Find<Label>(dash, "firstLastName").Text);
            // The member's picture: the server's image, or its downloaded copy once the download has stored it.
            string Shown() => Find<Image>(dash, "profile_pic").Source is FileImageSource file ? file.File : ((UriImageSource)Find<Image>(dash, "profile_pic").Source).Uri.ToString();
            // The picture first points at the server and moves to a local copy once downloaded.
            // The test waits until it matches whatever UserInfo currently holds.
            Pump(() => Shown() == UserInfo.GetUserInfo().ProfilePic);
            Assert.True(Shown() == Server.Url + "/images/profile.png" || File.Exists(Shown()), Shown());
            // The seed member has the app, a verified e-mail and membership: the first three of twelve steps (8 of 108 shares each).
            SfCircularGauge gauge = Find<SfCircularGauge>(dash, "circularGauge");
            // Twelve ranges, one per step; a reached step is drawn in the dark colour.
            Assert.Equal(new[] { true, true, true, false, false, false, false, false, false, false, false, false }, gauge.Ranges.Select(r => r.Color == global::Models.GaugeDetail.GaugeDarkColor));
            // Three steps of 8 shares each: 24 * 100 / 108 ≈ 22.222222 percent, compared to 6
            // decimals.
            Assert.Equal(24 * 100 / 108.0, gauge.Value, 6);
            Assert.Equal("", Find<Label>(dash, "currentRank").Text);

            foreach (var (key, page) in Shortcuts)
            {
                // Each shortcut is opened from the dashboard, then the menu leads back to it for
                // the next one.
                TapRow(FormsPlatform.VisiblePages.OfType<Dashboard>().Single(), key);
                Pump(() => FormsPlatform.CurrentPage.GetType() == page);
                FromMenu<Dashboard>("lbl_home");
            }
            // The journey is not among the shortcuts and is reached through its own tap handler.
            TapHandler(FormsPlatform.CurrentPage, "Gamification");
            WaitForPage<Gamification>();
        }

        [Fact]
        public void J12_EveryMenuRowOpensItsPage()
        {
            Start();
            var rows = new (string Key, Type Page)[] { ("lbl_home", typeof(Dashboard)), ("pg_gamification_title", typeof(Gamification)), ("pg_my_team", typeof(ManageMyTeams)), ("pg_change_lang_setting", typeof(ChangeLanguage)) };
            // The business summary is left out because the menu has no such row.
            foreach (var (key, page) in rows.Concat(Shortcuts.Where(r => r.Key != "lbl_business_summary")))
            {
                TapRow(FormsPlatform.VisiblePages.OfType<Menu>().Last(), key);
                // Also waits for the menu to close, so the next row tap hits an open menu anew and
                // not one still sliding away.
                Pump(() => FormsPlatform.CurrentPage.GetType() == page && !FormsPlatform.VisiblePages.OfType<MainPage>().Last().IsPresented);
            }
            TapRow(FormsPlatform.VisiblePages.OfType<Menu>().Last(), "lbl_logout");
            WaitForPage<LoginPage>();
            // Logout clears the stored login flag as well as showing the login page.
            Assert.Equal(0, UserInfo.GetUserInfo().LoggedIn);
        }

        [Fact]
        public void J13_AccountAndBusinessSummariesShowTheServersFigures()
        {
            SignUp(SeedUser, "alice1");
            SignUp(SeedUser, "bobby1");
            // alice1's purchase gives the left side the 100 rank points asserted below. bobby1
            // buys nothing, so the right side stays at 0.
            State.RecordPurchase("alice1", "value", "689");
            State.FindMember(SeedUser).OnlineBalance = 12.5m;
            Start();

            AccountSummaryPage account = FromMenu<AccountSummaryPage>("lbl_account_summary");
            // The figures load asynchronously. 12.5m appears with two decimals once the server's
            // answer arrives.
            Pump(() => Find<Label>(account, "lbl_online").Text == "12.50");
            // Earnings are the coins of the two members placed directly.
            Assert.Equal(new[] { "12.50", "20.00", "0.00", "0.00" }, new[] { "lbl_online", "lbl_earning", "lbl_ownership", "lbl_bonus" }.Select(n => Find<Label>(account, n).Text));

            FromMenu<Dashboard>("lbl_home");
            TapRow(FormsPlatform.CurrentPage, "lbl_business_summary");
            BusinessSummaryPage business = WaitForPage<BusinessSummaryPage>();
            Pump(() => Find<Label>(business, "lbl_left_rank_points").Text == "100");
            Assert.Equal(new[] { "1", "1", "100", "0", "Bronze" },
                new[] { "lbl_left_team_size", "lbl_right_team_size", "lbl_left_rank_points", "lbl_right_rank_points", "lbl_current_rank" }.Select(n => Find<Label>(business, n).Text));
        }

        [Fact]
        public void J14_TheEcosystemPagesShowTheHeadsBundledContent()
        {
            Start();
            foreach (var (key, file) in new[] { ("lbl_brarevel_ecosystem", "BRAREVEL_Ecosystem.html"), ("lbl_leocoin_ecosystem", "BRAREVELCoin_Ecosystem.html") })
            {
                FromMenu<Dashboard>("lbl_home");
                TapRow(FormsPlatform.CurrentPage, key);
                Pump(() => FormsPlatform.CurrentPage is BRAREVEL_EcosystemPage_Droid || FormsPlatform.CurrentPage is BRAREVELCoin_EcosystemPage_Droid);
                Assert.Equal("file:///android_asset/Content/" + file, ((UrlWebViewSource)Find<WebView>(FormsPlatform.CurrentPage, "local").Source).Url);
                // Beyond the URL, the bundled file must exist in the Android project. The path
                // walks five levels up from the test output directory.
                Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "../../../../../003_VelreRexDroid/Assets/Content", file)), file);
            }
        }

        [Fact]
        public void J16_TvListsTheVideosNewestFirstFiltersThemAndPlaysOneInVideoView()
        {
            Start();
            var tv = FromMenu<View.BRAREVEL.LEOTVPage>("pg_brarevel_tv");
            ListView list = Find<ListView>(tv, "lvTvList");
            // Both the videos and the categories must have loaded before the filters are touched.
            Pump(() => Items(list).Count == 2 && Find<Picker>(tv, "categoryDropdown").ItemsSource != null);
            // 1002 is listed before 1001: newest first.
            Assert.Equal(new[] { "1002", "1001" }, Items(list).Cast<Models.BRAREVELTvModel>().Select(v => v.VZaar_ID));

            Find<Picker>(tv, "languageDropdown").SelectedIndex = 1;   // English (after "All")
            Assert.Equal(new[] { "1001" }, Items(list).Cast<Models.BRAREVELTvModel>().Select(v => v.VZaar_ID));
            Find<Picker>(tv, "categoryDropdown").SelectedIndex = 2;   // Events: none in English
            Assert.True(Items(list).Count == 0 && Find<Label>(tv, "lbl_No_results").IsVisible);
            // Back to "All" so both videos are listed again and the first item is 1002.
            Find<Picker>(tv, "languageDropdown").SelectedIndex = 0;

            list.SelectedItem = Items(list)[0];
            VideoView video = WaitForPage<VideoView>();
            Assert.Equal("https://view.vzaar.com/1002/player", ((UrlWebViewSource)Find<WebView>(video, "web_video").Source).Url);
            // The video page sets this flag so the video can rotate.
            Assert.True(App.VideoRotate);
        }

        [Fact]
        public void J17_RenroTorOpensItsStorePageFromTheDashboardAndTheMenu()
        {
            Start();
            FromMenu<Dashboard>("lbl_home");
            TapRow(FormsPlatform.CurrentPage, "pg_renrotor");
            // The second tap comes from the menu while the dashboard is still current.
            TapRow(FormsPlatform.VisiblePages.OfType<Menu>().Last(), "pg_renrotor");
            Settle();
            // No RenroTor app is installed on this phone: both taps open its store page, the dashboard stays.
            Assert.Equal(new[] { "market://details?id=com.renrotor", "market://details?id=com.renrotor" }, Phone.OpenedUris);
            // Every activity started with a data URI must carry NewTask.
            Assert.All(AndroidSystem.StartedActivities.Where(i => i.Data != null), i => Assert.True(i.Flags.HasFlag(Android.Content.ActivityFlags.NewTask)));
            Assert.IsType<Dashboard>(FormsPlatform.CurrentPage);
        }

        /// <summary>
        /// The order here matches the characters of the ticks strings below.
        /// </summary>
        static readonly string[] Tiles = { "imgleoMember", "imgInvite", "imgLevel1", "imgMyTeam", "imgInvite10", "imgFollowUp", "imgInvite100", "imgLevel2", "imgBronze", "imgSilver" };

        [Theory]
        [InlineData(false, "----------")]
        [InlineData(true, "++++++--+-")]
        public void J28_JourneyTilesAndGaugeFollowTheJourneyTheServerComputed(bool builder, string ticks)
        {
            SignUp(SeedUser, "alice1");
            string user = "alice1", password = "Passw0rd#";
            if (builder)
            {
                // The seed member: his team's 100 rank points, ten invitations, one of them followed up.
                State.RecordPurchase("alice1", "value", "689");
                // The server runs on other threads and reads the invitations, so changes go
                // through the State lock.
                lock (State)
                    for (int i = 0; i < 10; i++)
                        State.Invitations.Add(new VelreRexServer.Invitation { Inviter = SeedUser, MobileNumber = "4477009009" + i, Count = 1, FollowUps = i == 0 ? 1 : 0, FirstAt = DateTime.UtcNow, LastAt = DateTime.UtcNow });
                (user, password) = (SeedUser, SeedPassword);
            }
            Start(user, password);
            Gamification journey = Journey();
            Assert.Equal(ticks, new string(Tiles.Select(t => Ticked(journey, t) ? '+' : '-').ToArray()));
            Assert.Equal(builder ? "Bronze" : "", Find<Label>(journey, "gCurrentRank").Text);
            Assert.Equal(user, Find<Label>(journey, "gUsername").Text);
            // The gauge is drawn from the stored gauge record, which now holds the journey's steps.
            var gauge = Models.GaugeData.GetGaugeData();
            // Builder: eight of the nine listed steps, all but Inv100. A new customer: only the
            // first two.
            Assert.Equal(builder ? new[] { 1, 1, 1, 1, 1, 1, 1, 0, 1 } : new[] { 1, 1, 0, 0, 0, 0, 0, 0, 0 }, new[] { gauge.Gl, gauge.Ve, gauge.Lm, gauge.Inv, gauge.Mt, gauge.Inv10, gauge.Fu, gauge.Inv100, gauge.Br });
            // Eight steps give 64 * 100 / 108 ≈ 59.259259; two steps give 16 * 100 / 108 ≈
            // 14.814815.
            Assert.Equal((builder ? 8 * 8 : 2 * 8) * 100 / 108.0, Find<SfCircularGauge>(journey, "circularGauge").Value, 6);
        }

        [Fact]
        public void J28_TilesOpenTheirDetailPanelsAndASecondTapClosesThem()
        {
            SignUp(SeedUser, "alice1");
            State.RecordPurchase("alice1", "value", "689");
            lock (State) State.Invitations.Add(new VelreRexServer.Invitation { Inviter = SeedUser, MobileNumber = "447700900999", Count = 1, FirstAt = DateTime.UtcNow, LastAt = DateTime.UtcNow });
            Start();
            Gamification journey = Journey();
            bool Shown(string panel) => Find<StackLayout>(journey, panel).IsVisible;

            TapHandler(journey, "LevelOne");                              // level 1 reached
            Assert.True(Shown("stkAfterLevel1") && !Shown("stkUserInfo") && !Shown("stkBeforeLevel1"));
            TapHandler(journey, "LevelOne");
            Assert.True(Shown("stkUserInfo") && !Shown("stkAfterLevel1"));
            TapHandler(journey, "LevelTwo");                              // level 2 not reached
            Assert.True(Shown("stkBeforeLevel2") && !Shown("stkAfterLevel2") && !Shown("stkUserInfo"));
            TapHandler(journey, "AchieveBronze");                          // bronze reached
            Assert.True(Shown("stkAfterBronze") && !Shown("stkBeforeLevel2") && !Shown("stkDetailBronze"));
            TapHandler(journey, "AchieveGold");                            // gold not reached: its row opens with the rank points of each side
            Assert.True(Shown("stkDetailGold") && Shown("stkBAGold") && !Shown("stkAfterBronze"));
            // An open detail row is sized Star; once another opens it drops back to a fixed 35.
            Assert.Equal(GridUnitType.Star, ((RowDefinition)journey.FindByName("rowGold")).Height.GridUnitType);
            Assert.Equal(("100 RP", "0 RP"), (Find<Label>(journey, "GoldLegendRP").Text, Find<Label>(journey, "GoldRoyalRP").Text));
            TapHandler(journey, "AchievePlatinum");
            Assert.True(Shown("stkDetailPlatinum") && !Shown("stkDetailGold"));
            Assert.Equal(35, ((RowDefinition)journey.FindByName("rowGold")).Height.Value);
            Assert.Equal("100 RP", Find<Label>(journey, "PlatinumLegendRP").Text);
            TapHandler(journey, "AchievePlatinum");
            Assert.True(Shown("stkUserInfo") && !Shown("stkDetailPlatinum"));
        }

        [Fact]
        public void J28_AReachedLevelsPanelClosesTheOpenPanelsOfAnUnreachedBronze()
        {
            SignUp(SeedUser, "alice1");                                   // a team without rank points: both levels, no bronze
            lock (State)
                for (int i = 0; i < 100; i++)
                    State.Invitations.Add(new VelreRexServer.Invitation { Inviter = SeedUser, MobileNumber = "447700910" + i.ToString("000"), Count = 1, FollowUps = i == 0 ? 1 : 0, FirstAt = DateTime.UtcNow, LastAt = DateTime.UtcNow });
            Start();
            Gamification journey = Journey();
            bool Shown(string panel) => Find<StackLayout>(journey, panel).IsVisible;
            foreach (string level in new[] { "LevelOne", "LevelTwo" })
            {
                TapHandler(journey, "AchieveBronze");
                Assert.True(Shown("stkBABronze") && Shown("stkDetailBronze"));
                TapHandler(journey, level);
                Assert.True(Shown(level == "LevelOne" ? "stkAfterLevel1" : "stkAfterLevel2") && !Shown("stkBABronze") && !Shown("stkDetailBronze"));
            }
        }

        [Fact]
        public void J28_InviteAndFollowUpShortcutsOpenTheContactsTabTheStoredContactsCallFor()
        {
            Start();
            string Opened(string shortcut)
            {
                TapHandler(Journey(), shortcut);
                ContactsMainPage contacts = WaitForPage<ContactsMainPage>();
                return new[] { "newTabStack", "inviteTabStack", "followUpTabStack" }.Single(t => Find<Xamarin.Forms.View>(contacts, t).BackgroundColor == Color.FromHex("#D288B6"));   // the highlighted tab
            }
            // With no stored contacts, both shortcuts land on the new-contacts tab.
            Assert.Equal("newTabStack", Opened("InviteAFriend"));
            Assert.Equal("newTabStack", Opened("RedirectToFollowUp"));
            // A contact with Status "Invite" moves both shortcuts to the invite tab. A "Pending"
            // contact with an invite time then sends only the follow-up shortcut to its own tab.
            new global::Models.UserContacts { MobileNumber = "447700900301", ContactName = "Ina", Status = "Invite" }.Save();
            Assert.Equal("inviteTabStack", Opened("InviteAFriend"));
            Assert.Equal("inviteTabStack", Opened("RedirectToFollowUp"));
            new global::Models.UserContacts { MobileNumber = "447700900302", ContactName = "Pia", Status = "Pending", InviteDateTime = DateTime.Now }.Save();
            Assert.Equal("inviteTabStack", Opened("InviteAFriend"));
            Assert.Equal("followUpTabStack", Opened("RedirectToFollowUp"));
        }

        [Fact]
        public void J29_GetTheAppOpensBothStorePagesAndGoesBackToTheJourney()
        {
            Start();
            TapHandler(Journey(), "GetVelreRexApp");
            DownloadVelreRex download = WaitForPage<DownloadVelreRex>();
            Assert.True(Find<BrarevelFontLabel>(download, "lbl_else").IsVisible && !Find<BrarevelFontLabel>(download, "lbl_ru").IsVisible);
            TapHandler(download, "GoToAppStore");
            TapHandler(download, "GoToPlayStore");
            // Order matters: App Store first, then Play Store, matching the taps.
            Assert.Collection(Phone.OpenedUris, u => Assert.StartsWith("https://itunes.apple.com/", u), u => Assert.StartsWith("https://play.google.com/store/apps/", u));
            BackButton(download);
            WaitForPage<Gamification>();
        }

        [Fact]
        public void J30_CongratulationsOpenTheBackOfficeAndGoBackToTheJourney()
        {
            Start();
            TapHandler(Journey(), "VerifyEmail");
            CongratulationsPage congratulations = WaitForPage<CongratulationsPage>();
            Assert.Equal(Text("lbl_congrats_tiltle"), Find<BrarevelFontLabel>(congratulations, "lbl_msg_title_congrats").Text);
            TapHandler(congratulations, "GoToBackOffice");
            Assert.Equal(new[] { "http://www.vendor-site.example/" }, Phone.OpenedUris);
            BackButton(congratulations);
            WaitForPage<Gamification>();
        }

        [Fact]
        public void J31_ACustomerAcceptsTheTermsBecomesAMemberAndTheLayoutFollows()
        {
            SignUp(SeedUser, "alice1");
            Start("alice1", "Passw0rd#");
            Gamification journey = Journey();
            Assert.False(Ticked(journey, "imgleoMember"));
            TapHandler(journey, "BecomeMember");
            BrarevelMembership membership = WaitForPage<BrarevelMembership>();
            Assert.True(Find<AbsoluteLayout>(membership, "userCustomer").IsVisible && !Find<AbsoluteLayout>(membership, "userMember").IsVisible);

            TapHandler(membership, "ToggleSwitch");
            // The switch was turned on just before, so this time membership is granted.
            Dialog done = DialogOf(() => TapHandler(membership, "BecomeMember"));
            Assert.Equal(("VelreRex", Text("msg_success_membership")), (done.Title, done.Message));
            Assert.Equal("Member", State.FindMember("alice1").CustomerType);
            Assert.True(Find<AbsoluteLayout>(membership, "userMember").IsVisible && !Find<AbsoluteLayout>(membership, "userCustomer").IsVisible);
            Assert.Equal("switch_on.png", ((FileImageSource)Find<Image>(membership, "switch_toggle").Source).File);

            BackButton(membership);
            Pump(() => FormsPlatform.CurrentPage is Gamification g && Ticked(g, "imgleoMember"));
        }

        [Fact]
        public void J31_BecomingAMemberIsRefusedWhileTheTermsSwitchIsOffAndFailsWithAReplacedSession()
        {
            SignUp(SeedUser, "alice1");
            Start("alice1", "Passw0rd#");
            TapHandler(Journey(), "BecomeMember");
            BrarevelMembership membership = WaitForPage<BrarevelMembership>();
            foreach (int taps in new[] { 0, 2 })                          // never switched on; switched on and off again
            {
                for (int i = 0; i < taps; i++) TapHandler(membership, "ToggleSwitch");
                Assert.Equal(Text("err_accept_terms_membership"), DialogOf(() => TapHandler(membership, "BecomeMember")).Message);
            }
            Assert.Equal("Customer", State.FindMember("alice1").CustomerType);

            TapHandler(membership, "ToggleSwitch");
            State.FindMember("alice1").TokenID = "another-phone";        // the member logged in elsewhere
            // The wait names the E0061 message, so any other dialog raised meanwhile does not
            // satisfy it.
            Dialog error = DialogOf(() => TapHandler(membership, "BecomeMember"), Text("E0061"));
            Assert.Equal(Text("err_title"), error.Title);
            // A replaced session logs the app out and returns to the login page, with the server
            // record unchanged.
            WaitForPage<LoginPage>();
            Assert.Equal(0, UserInfo.GetUserInfo().LoggedIn);
            Assert.Equal("Customer", State.FindMember("alice1").CustomerType);
        }
    }
}
