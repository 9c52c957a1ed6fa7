// Start routing, sign-up, log-in, password reset, welcome slider, log-out and forced sign-out (jobs J1-J4, J6-J11),
// driven from the Android head's start through the real pages against the server replacement.
using System;
using System.IO;
using System.Linq;
using Stubs;
using VelreRexServer;
using Xamarin.Forms;
using Xunit;
using UserInfo = global::Models.UserInfo;
using XView = Xamarin.Forms.View;

namespace VelreRex.Tests
{
    public class AccountTests : AppTest
    {
        /// <summary>
        /// Stops the app and starts it again from the Android head; the tests rely on the stored
        /// user and app data surviving it.
        /// </summary>
        void Restart()
        {
            AndroidSystem.Destroy();
            MainLoop.Pump();
            StartDroid();
        }

        /// <summary>
        /// Single throws unless exactly one visible page is the marketing page.
        /// </summary>
        static Page Marketing() => FormsPlatform.VisiblePages.OfType<MarketingPage>().Single();

        LoginPage OpenLogin()
        {
            Click(ButtonWithText(Marketing(), Text("lbl_login")));
            return WaitForPage<LoginPage>();
        }

        /// <summary>A start as a new user, a moment for the push registration, and a tap on Sign up.</summary>
        SignupPage OpenSignup()
        {
            StartDroid();
            // Sign-up sends the push token, and the gift code test checks it on the new member, so
            // this waits until registration has stored one.
            Pump(() => !string.IsNullOrEmpty(UserInfo.GetUserInfo().DeviceToken));
            Click(ButtonWithText(Marketing(), Text("lbl_signup")));
            return WaitForPage<SignupPage>();
        }

        static void Enter(Page page, params (string Name, string Text)[] entries)
        {
            // Each entry is found by its name on the page, and its text is set directly.
            foreach (var (name, text) in entries) Find<Entry>(page, name).Text = text;
        }

        void LogIn(string user, string password)
        {
            // Waiting for the page first lets this follow a navigation that has not finished yet.
            LoginPage login = WaitForPage<LoginPage>();
            Enter(login, ("username", user), ("password", password));
            Click(ButtonWithText(login, Text("login_enter_btn")));
        }

        /// <summary>Clicks and returns the alert that follows.</summary>
        Dialog AlertAfter(Action action)
        {
            // Counting the dialogs first means DialogAfter returns only an alert raised by the
            // action, not one left over from earlier steps.
            int seen = FormsPlatform.Dialogs.Count;
            action();
            return DialogAfter(seen);
        }

        static void TapMenu(string key)
        {
            // The row is found by its translated text, so the key must match the menu label
            // exactly.
            Label row = All(FormsPlatform.VisiblePages.OfType<Menu>().Single()).OfType<Label>().First(l => l.Text == Text(key));
            Element e = row;
            while (!(e is XView v && v.GestureRecognizers.Count > 0)) e = e.Parent;
            Tap((XView)e);
        }

        /// <summary>
        /// The page must have exactly one toolbar item, the back item.
        /// </summary>
        static void Back(Page page) => ((IMenuItemController)page.ToolbarItems.Single()).Activate();

        // J1 ------------------------------------------------------------------------------------------

        [Fact]
        public void ARootedPhoneStopsOnTheRootedMessage()
        {
            // This path alone makes the phone count as rooted.
            AndroidSystem.SystemFiles.Add("/system/xbin/su");
            StartDroid();
            Assert.IsType<RootedMsgPage>(FormsPlatform.VisiblePages.Single());
        }

        [Fact]
        public void ANewerServerVersionPastItsRestrictedDateShowsTheUpdatePageWhoseButtonOpensTheStoreOfTheDevice()
        {
            // A newer version whose restricted date is still ahead lets the app start as usual.
            lock (State) State.Versions = State.Versions.Select(v => v with { VersionNumber = "4.0.18", RestrictedDate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") }).ToList();
            StartDroid();
            Assert.IsType<MarketingPage>(FormsPlatform.VisiblePages.First());

            // 4.1.0 is newer than 4.0.17 part by part, though "410" is less than "4017".
            lock (State) State.Versions = State.Versions.Select(v => v with { VersionNumber = "4.1.0", RestrictedDate = "2024-01-01" }).ToList();
            Restart();
            UpdateAppPage update = Assert.IsType<UpdateAppPage>(FormsPlatform.VisiblePages.Single());
            Click(ButtonWithText(update, Text("btn_update")));
            Assert.Equal(3, UserInfo.GetUserInfo().DeviceTypeId);
            Assert.Equal(new[] { "http://shouji.baidu.com/software/00000000.html" }, Phone.OpenedUris);
        }

        [Fact]
        public void AfterAnUpdateASavedMemberIsLoggedOutOnceAndTheInstallIsReported()
        {
            LoginAs();
            Assert.IsType<Welcome>(FormsPlatform.VisiblePages.First());
            var info = global::Models.AppInfo.GetAppInfo();
            // Saving an older version makes the next start look like the first after an update.
            info.Verion = "4.0.16";
            info.Save();

            Restart();
            Assert.IsType<LoginPage>(FormsPlatform.VisiblePages.Single());
            UserInfo user = UserInfo.GetUserInfo();
            // The update logs the member out and clears the password but keeps the user name for
            // the login page.
            Assert.Equal((0, "", SeedUser), (user.LoggedIn, user.Password, user.UserName));
            Assert.Equal(App._version, global::Models.AppInfo.GetAppInfo().Verion);
            // The install is reported in the background, so the test waits for it.
            Pump(() => { lock (State) return State.Installs.Any(); });
            lock (State) Assert.Equal((SeedUser, "4.0.17"), (State.Installs.Single().UserName, State.Installs.Single().VersionNumber));

            LogIn(SeedUser, SeedPassword);
            WaitForPage<Welcome>();
            // A second restart without a version change keeps the member logged in and sends no
            // second install report.
            Restart();
            Assert.IsType<Welcome>(FormsPlatform.VisiblePages.First());
            lock (State) Assert.Single(State.Installs);
        }

        // J3, J4 --------------------------------------------------------------------------------------

        [Fact]
        public void TheMarketingSliderLeadsToSignUpAndBothLeadToLogIn()
        {
            SignupPage signup = OpenSignup();
            TapHandler(signup, "RedirectTo");
            LoginPage login = WaitForPage<LoginPage>();
            TapHandler(login, "RedirectTo");
            WaitForPage<SignupPage>();
        }

        [Theory]
        [InlineData("PrivacyAndPolicy", "PrivacyPolicy_en.html", "<h1>Privacy policy</h1>")]
        [InlineData("DataProtection", "DataProtection_en.html", "<h1>Data protection</h1>")]
        public void ThePrivacyPagesShowTheirBundledContentAndGoBackToTheSlider(string handler, string file, string heading)
        {
            StartDroid();
            // Each page is left once by its own back button and once by the toolbar back item.
            foreach (Action<Page> back in new Action<Page>[] { page => Click(ButtonWithText(page, Text("lbl_back"))), Back })
            {
                TapHandler(Marketing(), handler);
                // The opened page's type has the same name as the handler.
                Pump(() => FormsPlatform.CurrentPage.GetType().Name == handler);
                Page page = FormsPlatform.CurrentPage;
                string url = ((UrlWebViewSource)Find<WebView>(page, "local").Source).Url;
                Assert.Equal("file:///android_asset/Content/" + file, url);
                Assert.Contains(heading, File.ReadAllText(Asset(url)));

                back(page);
                WaitForPage<MarketingPage>();
            }
        }

        /// <summary>The head's bundled file behind a file:///android_asset/ url.</summary>
        static string Asset(string url)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "003_VelreRexDroid"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "003_VelreRexDroid", "Assets", url.Substring("file:///android_asset/".Length));
        }

        // J6 ------------------------------------------------------------------------------------------

        [Fact]
        public void ANewUserSignsUpWithAnInvitersGiftCodeAndIsAskedToVerifyTheEmail()
        {
            SignupPage page = OpenSignup();
            // The spaces and lower case check that the code still matches: the used-by assertion
            // at the end shows it found the seed code.
            Enter(page, ("gift_code", " WELCOME 1 "));
            Click(ButtonWithText(page, "Go"));
            // Go fills the mobile number, inviter and country from the code, in the background.
            Pump(() => Find<Label>(page, "mobile_no").Text == "447700900123");
            Assert.Equal("Vera Rex (velrerex)", Find<Label>(page, "invited_by").Text);
            Assert.Equal("United Kingdom", Find<Label>(page, "picker_country_lbl").Text);

            // The space in the user name is dropped; the member is later found as ninanova.
            Enter(page, ("first_name", "Nina"), ("last_name", "Nova"), ("username", "nina nova"), ("email", "nina@example.com"), ("password", "Nova#2024"), ("password_confirm", "Nova#2024"));
            // The sign-up button appears only once the switch is on.
            Assert.False(Find<Button>(page, "btn_signup").IsVisible);
            TapHandler(page, "ToggleSwitch");
            Assert.True(Find<Button>(page, "btn_signup").IsVisible);
            Dialog done = AlertAfter(() => Click(Find<Button>(page, "btn_signup")));
            Assert.Equal((Text("msg_title_congrats"), string.Format(Text("msg_success_signup"), "BRAREVEL")), (done.Title, done.Message));
            WaitForPage<EmailVerificationPage>();

            Member nina = State.FindMember("ninanova");
            Assert.Equal(("velrerex", "826", "447700900123", false), (nina.Sponsor, nina.CountryID, nina.MobileNumber, nina.EmailVerified));
            Assert.True(nina.CheckPassword("Nova#2024"));
            Assert.Equal(UserInfo.GetUserInfo().DeviceToken, nina.DeviceToken);
            lock (State) Assert.Equal("ninanova", State.GiftCodes.Single(g => g.Code == SeedGiftCode).UsedBy);
        }

        [Fact]
        public void SignUpReportsEachInvalidFieldAndTheServersRefusals()
        {
            SignupPage page = OpenSignup();
            TapHandler(page, "ToggleSwitch");
            Button signup = Find<Button>(page, "btn_signup");
            // The expected alert is the heading and then one line per error, joined by newlines
            // with no trailing one.
            string Errors(params string[] keys) => string.Join("\n", new[] { Text("msg_resolve_errors") }.Concat(keys.Select(Text)));

            Assert.Equal(Errors("err_gift_code", "err_first_name", "err_last_name", "err_username", "err_enter_valid_email", "err_password", "err_confirm_password", "err_country"),
                AlertAfter(() => Click(signup)).Message);

            // An unknown code is refused by the server with E0002.
            Assert.Equal(Text("E0002"), AlertAfter(() => { Enter(page, ("gift_code", "NOPE99")); Click(ButtonWithText(page, "Go")); }).Message);
            // "x" brings no password error in this round; the mismatch and pattern messages come
            // only in the rounds below, each reported alone with a trailing newline.
            Enter(page, ("first_name", "Nina"), ("last_name", "Nova"), ("username", "ni_a"), ("email", "nina@"), ("password", "x"), ("password_confirm", "x"));
            Assert.Equal(Errors("err_username_lenght", "err_username_pattern", "err_email_pattern", "err_country"), AlertAfter(() => Click(signup)).Message);

            Enter(page, ("gift_code", SeedGiftCode));
            Click(ButtonWithText(page, "Go"));
            Pump(() => Find<Label>(page, "picker_country_lbl").Text == "United Kingdom");
            Enter(page, ("username", "ninanova"), ("email", "nina@example.com"), ("password", "Nova#2024"), ("password_confirm", "Nova#2025"));
            Assert.Equal(Text("err_password_nomatch") + "\n", AlertAfter(() => Click(signup)).Message);
            Enter(page, ("password", "Nova2024"), ("password_confirm", "Nova2024"));
            Assert.Equal(Text("err_confirm_password_pattern") + "\n", AlertAfter(() => Click(signup)).Message);

            // A taken user name is refused with E0004; the page stays and no member is added.
            Enter(page, ("username", "velrerex"), ("password", "Nova#2024"), ("password_confirm", "Nova#2024"));
            Assert.Equal(Text("E0004"), AlertAfter(() => Click(signup)).Message);
            Assert.IsType<SignupPage>(FormsPlatform.CurrentPage);
            lock (State) Assert.Single(State.Members);

            // A lookup that brings no country keeps the placeholder.
            lock (State) State.Countries.Clear();
            Enter(page, ("gift_code", SeedGiftCode));
            Click(ButtonWithText(page, "Go"));
            Pump(() => Find<Label>(page, "mobile_no").Text == "447700900123");
            // Settle lets the remaining work finish, so the placeholder is checked after any late
            // update.
            Settle();
            Assert.Equal(Text("placeholder_country_name"), Find<Label>(page, "picker_country_lbl").Text);
        }

        // J7 ------------------------------------------------------------------------------------------

        [Fact]
        public void AMemberLogsInWithThePushTokenAndGetsHisLanguageJourneyAndTheWelcomeSlider()
        {
            // A left-leg member with one bought pack gives the seed member a team and rank points
            // for the gauge below.
            lock (State) State.Members.Add(new Member { UserName = "teamone", Sponsor = SeedUser, Leg = "Left" });
            State.RecordPurchase("teamone", "value", "689");
            StartDroid();
            OpenLogin();
            Pump(() => !string.IsNullOrEmpty(UserInfo.GetUserInfo().DeviceToken));
            // The spaces around and inside the name still log in the seed user.
            LogIn(" velre rex ", SeedPassword);
            WaitForPage<Welcome>();

            UserInfo user = UserInfo.GetUserInfo();
            Member seed = State.FindMember(SeedUser);
            Assert.Equal((1, 1, SeedUser, seed.TokenID, "Vera"), (user.LoggedIn, user.Verified, user.UserName, user.TokenID, user.FirstName));
            Assert.Equal((user.DeviceToken, user.DeviceID), (seed.DeviceToken, seed.DeviceID));
            Assert.Contains(global::Models.UserLogs.GetAllUserLogs(), l => l.LogEvent == "Set User Language" && l.LogData.Contains("\"Status\":\"1\""));
            var gauge = global::VelreRex.Models.GaugeData.GetGaugeData();
            Assert.Equal((1, 1, 1, 0, 1, 1, 0, "Bronze"), (gauge.Gl, gauge.Ve, gauge.Lm, gauge.Inv, gauge.Mt, gauge.Br, gauge.Sl, gauge.CurrentRank));
        }

        [Fact]
        public void LogInRefusesMissingEntriesAPhoneWithoutPushTokenAWrongPasswordAndAnUnverifiedEmail()
        {
            // Airplane mode makes the push registration fail; the wait is for its log entry, after
            // which no token is stored.
            Phone.AirplaneMode = true;
            StartDroid();
            LoginPage login = OpenLogin();
            Pump(() => global::Models.UserLogs.GetAllUserLogs().Any(l => l.LogEvent == "Pushy Registration Token"));
            Dialog empty = AlertAfter(() => Click(ButtonWithText(login, Text("login_enter_btn"))));
            Assert.Equal(Text("msg_resolve_errors") + "\n" + Text("placeholder_enter_username") + "\n" + Text("err_enter_password"), empty.Message);
            // With the network back but still no push token, log-in is refused.
            Phone.AirplaneMode = false;
            Assert.Equal((Text("lbl_app_name"), Text("msg_no_permission")), Pair(AlertAfter(() => LogIn(SeedUser, SeedPassword))));

            Restart();
            OpenLogin();
            Pump(() => !string.IsNullOrEmpty(UserInfo.GetUserInfo().DeviceToken));
            Assert.Equal(Text("E0001"), AlertAfter(() => LogIn(SeedUser, "wrong")).Message);
            // A failed log-in opens no session on the server.
            Assert.Null(State.FindMember(SeedUser).TokenID);

            // A member with an unverified email is sent to the verification page and stays logged
            // out.
            lock (State) State.Members.Add(new Member { UserName = "ninanova", Password = "Nova#2024", EmailVerified = false });
            LogIn("ninanova", "Nova#2024");
            WaitForPage<EmailVerificationPage>();
            Assert.Equal(0, UserInfo.GetUserInfo().LoggedIn);
        }

        // J8 ------------------------------------------------------------------------------------------

        [Fact]
        public void AMemberAsksForAPasswordResetLink()
        {
            StartDroid();
            TapHandler(OpenLogin(), "ForgetPassword");
            ForgetPassword page = WaitForPage<ForgetPassword>();
            Button send = ButtonWithText(page, Text("lbl_reset_password"));

            Assert.Equal((Text("err_title"), Text("placeholder_enter_username")), Pair(AlertAfter(() => Click(send))));
            Enter(page, ("username", "nobody"));
            // An unknown user gets E0006 under the title "Error".
            Assert.Equal(("Error", Text("E0006")), Pair(AlertAfter(() => Click(send))));
            Enter(page, ("username", " velre rex "));
            // The spaced name finds the seed user, and the server stores a reset token.
            Assert.Equal(("OK", Text("msg_resent_password_link")), Pair(AlertAfter(() => Click(send))));
            Assert.NotNull(State.FindMember(SeedUser).ResetToken);

            Back(page);
            WaitForPage<LoginPage>();
        }

        static (string, string) Pair(Dialog d) => (d.Title, d.Message);

        // J9, J10 -------------------------------------------------------------------------------------

        [Fact]
        public void TheWelcomeSwitchIsSavedAndHomeOpensAddMember()
        {
            Welcome welcome = Assert.IsType<Welcome>(LoginAs().Parent);
            // Each tap flips the saved flag at once.
            TapHandler(welcome, "ToggleSwitch");
            Assert.Equal(1, UserInfo.GetUserInfo().DontShowWelcome);
            TapHandler(welcome, "ToggleSwitch");
            Assert.Equal(0, UserInfo.GetUserInfo().DontShowWelcome);
            TapHandler(welcome, "ToggleSwitch");
            Assert.Equal(1, UserInfo.GetUserInfo().DontShowWelcome);

            Click(ButtonWithText(welcome, Text("pg_add_member")));
            WaitForPage<ContactsMainPage>();
            // Add member leaves the main page at the bottom of the stack.
            Assert.IsType<MainPage>(FormsPlatform.VisiblePages.First());
        }

        [Fact]
        public void AMemberLogsOutFromTheMenuAndBackInToTheDashboard()
        {
            Welcome welcome = Assert.IsType<Welcome>(LoginAs().Parent);
            // The switch is turned on so that the log-in after the log-out goes straight to the
            // dashboard.
            TapHandler(welcome, "ToggleSwitch");
            Click(ButtonWithText(welcome, Text("pg_add_member")));
            WaitForPage<ContactsMainPage>();

            TapMenu("lbl_logout");
            WaitForPage<LoginPage>();
            UserInfo user = UserInfo.GetUserInfo();
            // Log-out clears the session and password but keeps the user name.
            Assert.Equal((0, "", "", SeedUser), (user.LoggedIn, user.Password, user.TokenID, user.UserName));

            LogIn(SeedUser, SeedPassword);
            WaitForPage<Dashboard>();
            Assert.IsType<MainPage>(FormsPlatform.VisiblePages.First());
        }

        // J11 -----------------------------------------------------------------------------------------

        [Fact]
        public void AnExpiredSessionSignsTheMemberOutToTheLoginPageWithE0061()
        {
            Welcome welcome = Assert.IsType<Welcome>(LoginAs().Parent);
            Click(ButtonWithText(welcome, Text("pg_add_member")));
            WaitForPage<ContactsMainPage>();
            // A new token on the server leaves the app's token stale, so its next call is refused
            // with E0061.
            lock (State) State.FindMember(SeedUser).TokenID = "replaced";

            Dialog expired = AlertAfter(() => TapMenu("pg_my_team"));
            Assert.Equal((Text("err_title"), Text("E0061")), Pair(expired));
            // The alert is raised on the login page, after the sign-out has already happened.
            Assert.IsType<LoginPage>(expired.Page);
            WaitForPage<LoginPage>();
            UserInfo user = UserInfo.GetUserInfo();
            Assert.Equal((0, "", ""), (user.LoggedIn, user.Password, user.TokenID));
        }
    }
}
