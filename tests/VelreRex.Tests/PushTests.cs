using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Foundation;
using ME.Pushy.Sdk;
using Stubs;
using UIKit;
using VelreRex.Droid;
using VelreRex.Messages;
using Xamarin.Forms;
using Xunit;
using ContactSyncToken = global::Models.ContactSyncToken;
using UserContacts = global::Models.UserContacts;
using UserInfo = global::Models.UserInfo;
using UserLogs = global::Models.UserLogs;

namespace VelreRex.Tests
{
    /// <summary>
    /// Push handling on Android and iOS: token registration, log requests, profile pictures and the
    /// routing of each push kind.
    /// </summary>
    public class PushTests : AppTest
    {
        /// <summary>
        /// Pairs alternate key and value: Push("a", "1", "b", "2") gives {a: 1, b: 2}. An odd
        /// trailing key is dropped, and a repeated key throws.
        /// </summary>
        static Dictionary<string, string> Push(params string[] pairs) =>
            Enumerable.Range(0, pairs.Length / 2).ToDictionary(i => pairs[2 * i], i => pairs[2 * i + 1]);

        static List<UserLogs> Logs(string logEvent) => App.Database.Table<UserLogs>().ToList().Where(l => l.LogEvent == logEvent).ToList();

        /// <summary>
        /// Gives "title: text" for the notification with that id, or null when the shade has none.
        /// </summary>
        static string Shade(int id) => AndroidSystem.Notifications.TryGetValue(id, out var n) ? n.Title + ": " + n.Text : null;

        string Documents(string file) => Path.Combine(Home, "Documents", file);

        /// <summary>The app is swiped away and its process ends; a push later starts a fresh process for the receiver alone.</summary>
        static void EndApp()
        {
            AndroidSystem.Destroy();
            MainLoop.Pump();
            // Reset the static state so the next start behaves like a fresh process.
            App.AppInit = false;
            App.UserCache = null;
        }

        /// <summary>LoginAs once the device has its push token: a user cannot tap "log in" before Pushy has answered.</summary>
        void SignIn()
        {
            StartDroid();
            // Wait for the push token, then end the activity so LoginAs starts clean.
            Pump(() => !string.IsNullOrEmpty(UserInfo.GetUserInfo().DeviceToken));
            AndroidSystem.Destroy();
            MainLoop.Pump();
            LoginAs();
        }

        /// <summary>What the server would push to the member last, delivered by the push SDK.</summary>
        void DeliverLastPush() => AndroidSystem.Push(State.Pushes.Last().Data);

        [Fact]
        public void RegistrationSavesThePushyTokenAndLogsTheMemberInAgainWhenItChanged()
        {
            SignIn();
            // Registering again returns the token the app saved and sent to the server.
            string token = Pushy.Register(null);
            Assert.Equal(token, UserInfo.GetUserInfo().DeviceToken);
            Assert.Equal(token, State.FindMember(SeedUser).DeviceToken);

            var user = UserInfo.GetUserInfo();
            // A stored token that differs from Pushy's makes the next start log in again, giving a
            // new session.
            user.DeviceToken = "an-older-token";
            user.Save();
            string session = State.FindMember(SeedUser).TokenID;
            // The pictures are on the phone from an earlier start, so no start-up call with the old session races the new login.
            File.WriteAllText(Documents("brarevel.png"), "");
            File.WriteAllText(Documents("UserProfilePic.png"), "");
            AndroidSystem.Destroy();
            MainLoop.Pump();
            StartDroid();
            // Wait for both a new session on the server and the phone holding that same session.
            Pump(() => State.FindMember(SeedUser).TokenID != session && UserInfo.GetUserInfo().TokenID == State.FindMember(SeedUser).TokenID);
            Assert.Equal(token, UserInfo.GetUserInfo().DeviceToken);
            Assert.Equal(token, State.FindMember(SeedUser).DeviceToken);
            Assert.Equal(1, UserInfo.GetUserInfo().LoggedIn);

            // The server cannot be reached at that start: the phone keeps the token the server has,
            // and the next start sends the new one.
            user = UserInfo.GetUserInfo();
            user.DeviceToken = "an-older-token";
            user.Save();
            // The server holds the old token too, so the failed start below must leave both sides
            // unchanged.
            State.FindMember(SeedUser).DeviceToken = "an-older-token";
            AndroidSystem.Destroy();
            MainLoop.Pump();
            // Point the app at an unreachable server; the new Login log entry shows the attempt
            // was made.
            System.Environment.SetEnvironmentVariable("VELREREX_SERVER", Server.Url + "/missing");
            int tries = Logs("Login").Count;
            StartDroid();
            Pump(() => Logs("Login").Count > tries);
            Settle();
            Assert.Equal("an-older-token", UserInfo.GetUserInfo().DeviceToken);
            AndroidSystem.Destroy();
            MainLoop.Pump();
            // With the server back, the next start sends the new token.
            System.Environment.SetEnvironmentVariable("VELREREX_SERVER", Server.ApiUrl);
            StartDroid();
            Pump(() => State.FindMember(SeedUser).DeviceToken == token);

            AndroidSystem.Destroy();
            MainLoop.Pump();
            // Without network, registration fails and is logged with the Pushy address, and the
            // saved token is kept.
            Phone.AirplaneMode = true;
            StartDroid();
            Pump(() => Logs("Pushy Registration Token").Any());
            Assert.Contains("api.pushy.me", Logs("Pushy Registration Token").Single().LogData);
            Assert.Equal(token, UserInfo.GetUserInfo().DeviceToken);
        }

        [Fact]
        public void ALogRequestPushedWhileTheAppRunsEnablesLogsAtOnce()
        {
            SignIn();
            State.RequestLogs(SeedUser);
            DeliverLastPush();
            Pump(() => UserInfo.GetUserInfo().CanSendLog == 1);
            // Notification id 3 is the log request.
            Assert.Equal("Logs Enabled: Please send your app logs.", Shade(3));
            Assert.Contains("canSendLogs=true", Logs("Pushy Data").Single().LogData);
            // The app stays on Welcome; a log request navigates nowhere.
            Assert.IsType<Welcome>(FormsPlatform.VisiblePages.First());
        }

        [Fact]
        public void ALogRequestPushedWhileTheAppIsNotRunningActsWhenTheNotificationIsOpened()
        {
            SignIn();
            EndApp();
            State.RequestLogs(SeedUser);
            DeliverLastPush();
            Pump(() => Shade(3) != null);
            Assert.Equal("Logs Enabled: Please send your app logs.", Shade(3));
            // With no activity in front, nothing acts on the request until the notification is
            // tapped.
            Assert.Equal(0, UserInfo.GetUserInfo().CanSendLog);
            Assert.Null(AndroidSystem.Foreground);

            AndroidSystem.TapNotification(3);
            WaitForPage<Welcome>();
            // Tapping starts SplashActivity, which hands the push to MainActivity.
            Assert.Equal(new[] { typeof(SplashActivity), typeof(MainActivity) }, AndroidSystem.StartedActivities.TakeLast(2).Select(i => i.ComponentType));
            Assert.Equal(1, UserInfo.GetUserInfo().CanSendLog);
            Assert.Contains("message=Please send your app logs.", Logs("GCM Data").Single().LogData);
        }

        [Fact]
        public void TheProfilePictureComesDownAtStartAndAgainWithAPush()
        {
            SignIn();
            // A downline member with a picture, which the start-up download saves under that
            // member's name.
            lock (State) State.Members.Add(new VelreRexServer.Member { UserName = "anna", Sponsor = SeedUser, Leg = "Left", ProfilePic = "thumb.png" });
            var user = UserInfo.GetUserInfo();
            user.DontShowWelcome = 1;
            user.Save();
            AndroidSystem.Destroy();
            MainLoop.Pump();

            StartDroid();
            Dashboard dashboard = WaitForPage<Dashboard>();
            Pump(() => UserInfo.GetUserInfo().ProfilePic == Documents("UserProfilePic.png") && JourneyProfilePic.GetProfileByUserName("anna").ImageUrl != null);
            // Five levels up from the test output reach the stub server's image folder.
            byte[] images(string file) => File.ReadAllBytes(Path.Combine("..", "..", "..", "..", "..", "stubs", "Server", "files", "images", file));
            Assert.Equal(images("profile.png"), File.ReadAllBytes(Documents("UserProfilePic.png")));
            Assert.Equal(Documents("anna.png"), JourneyProfilePic.GetProfileByUserName("anna").ImageUrl);
            Assert.Equal(images("thumb.png"), File.ReadAllBytes(Documents("anna.png")));
            Image picture = Find<Image>(dashboard, "profile_pic");
            Pump(() => (picture.Source as FileImageSource)?.File == Documents("UserProfilePic.png"));

            Settle(); // the destroyed activity still answers "Download" too, so the start-up picture may come down twice
            ImageSource shown = picture.Source;
            int notifications = AndroidSystem.Notifications.Count;
            AndroidSystem.Push(Push("profilePic", Server.Url + "/images/thumb.png"));
            // Wait until the page shows a new source and the saved file holds the pushed image.
            Pump(() => picture.Source != shown && File.ReadAllBytes(Documents("UserProfilePic.png")).SequenceEqual(images("thumb.png")));
            Assert.Equal(Documents("UserProfilePic.png"), ((FileImageSource)picture.Source).File);
            Assert.Equal(Documents("UserProfilePic.png"), UserInfo.GetUserInfo().ProfilePic);
            Assert.False(File.Exists(Documents(".png")));
            // A profile-picture push updates the image without posting a notification.
            Assert.Equal(notifications, AndroidSystem.Notifications.Count);
        }

        [Fact]
        public void WhileTheAppRunsThePushTakesTheBranchOfItsFirstKey()
        {
            SignIn();
            var moves = new List<string>();
            var redirections = new List<string>();
            MessagingCenter.Subscribe<MoveMessage>(this, "StartMoveMessage", m => moves.Add(m.TokenNumber));
            MessagingCenter.Subscribe<JoinedRedirectionMessage>(this, "JoinedRedirectionMessage", m => redirections.Add(m.TabPage));

            // Only the first key counts: canSendLogs wins, so the logout in the same push is
            // ignored.
            AndroidSystem.Push(Push("canSendLogs", "1", "logout", "1", "message", "m1"));
            Pump(() => Shade(3) == "Logs Enabled: m1");
            Assert.Equal(1, UserInfo.GetUserInfo().LoggedIn);

            lock (State) State.ContactUploads.Add(new VelreRexServer.ContactUpload { Token = "T-1", UserName = SeedUser });
            // A tokenNumber push sends a move message and posts notification 0, with no
            // redirection.
            AndroidSystem.Push(Push("tokenNumber", "T-1", "number", "447700900002", "status", "Team", "message", "m0"));
            Pump(() => moves.Count == 1);
            Assert.Equal("T-1", moves.Single());
            Assert.Equal("VelreRex: m0", Shade(0));
            Assert.Empty(redirections);

            // Led by number, the push redirects to its status tab under id 1; the profilePic key
            // is ignored.
            AndroidSystem.Push(Push("number", "447700900002", "status", "Team", "profilePic", "x", "message", "m1"));
            Pump(() => redirections.Count == 1);
            Assert.Equal("Team", redirections.Single());
            Assert.Equal("VelreRex: m1", Shade(1));

            AndroidSystem.Push(Push("bonustype", "1", "title", "Bonus", "message", "m12"));
            Pump(() => Shade(12) != null);
            Assert.Equal("Bonus: m12", Shade(12));

            // A number push without a status leaves no notification or redirection to check, but
            // is still logged.
            AndroidSystem.Push(Push("number", "447700900002", "message", "incomplete"));
            AndroidSystem.Push(Push("logout", "1", "message", "m4"));
            WaitForPage<LoginPage>();
            Assert.Equal(0, UserInfo.GetUserInfo().LoggedIn);
            Assert.Equal("VelreRex: m4", Shade(4));
            // One Pushy Data entry for each of the six pushes so far.
            Assert.Equal(6, Logs("Pushy Data").Count);

            // When logged out, a move push redirects to login and posts no new notification, so id
            // 1 still shows m1.
            AndroidSystem.Push(Push("number", "447700900002", "status", "Team", "message", "hidden"));
            Pump(() => redirections.Count == 2);
            Assert.Equal("LoginRedirection", redirections.Last());
            Assert.Equal("VelreRex: m1", Shade(1));
        }

        [Fact]
        public void WhileTheAppIsNotRunningTheSplashHandsEachPushToMainActivity()
        {
            SignIn();
            lock (State) State.ContactUploads.Add(new VelreRexServer.ContactUpload { Token = "T-1", UserName = SeedUser });
            string picture = Server.Url + "/images/profile.png";
            // Each push carries the notification id it should post and the extras MainActivity's
            // intent must hold.
            var pushes = new (Dictionary<string, string> data, int id, string[] extras)[]
            {
                (Push("tokenNumber", "T-1", "message", "m0"), 0, new[] { "tokenNumber", "T-1" }),
                (Push("number", "447700900002", "status", "Team", "message", "m1"), 1, new[] { "moveNumber", "447700900002", "moveStatus", "Team" }),
                (Push("profilePic", picture, "message", "m2"), 2, new[] { "profilePic", picture }),
                (Push("bonustype", "1", "message", "m12"), 12, new string[0]),
                (Push("logout", "1", "message", "m4"), 4, new[] { "logout", "1" }),
            };
            foreach (var (data, id, extras) in pushes)
            {
                EndApp();
                AndroidSystem.Push(data);
                Pump(() => Shade(id) == "VelreRex: " + data["message"]);
                AndroidSystem.TapNotification(id);
                Pump(() => AndroidSystem.Foreground is MainActivity && App.AppInit);
                var opened = AndroidSystem.Foreground.Intent;
                Assert.Equal(Push(extras), Push(extras).ToDictionary(p => p.Key, p => opened.GetStringExtra(p.Key)));
                // The whole push bundle travels in GcmBundleData only when the push has extras;
                // the bonus push has none.
                Assert.Equal(extras.Length > 0, opened.GetStringExtra("GcmBundleData")?.Contains("message=" + data["message"]) ?? false);
                // Only the logout push leaves the member signed out.
                Assert.Equal(data.ContainsKey("logout") ? 0 : 1, UserInfo.GetUserInfo().LoggedIn);
            }
            Settle(2);
            Assert.IsType<LoginPage>(FormsPlatform.CurrentPage);
            // Four of the five taps log GCM Data.
            Assert.Equal(4, Logs("GCM Data").Count);
        }

        [Fact]
        public void OnIosAPushBecomesALocalNotificationAndABackgroundFetchRunsThePendingContactSync()
        {
            StartIos();
            Pump(() => FormsPlatform.CurrentPage != null);
            // Builds the {"aps": {"alert": text}} payload.
            NSDictionary push(string alert) => NSDictionary.FromObjectAndKey(NSDictionary.FromObjectAndKey(new NSString(alert), new NSString("alert")), new NSString("aps"));

            // In the foreground the push becomes a local notification and the badge is cleared to
            // 0.
            Phone.Badge = 3;
            IOSSystem.RemoteNotification(push("Anna joined your team"));
            Pump(() => Phone.Notifications.Contains("Anna joined your team"));
            Assert.Equal(0, Phone.Badge);

            IOSSystem.Background();
            // In the background the same push sets the badge to 1.
            IOSSystem.RemoteNotification(push("Your bonus is ready"));
            Pump(() => Phone.Notifications.Contains("Your bonus is ready"));
            Assert.Equal(1, Phone.Badge);

            // A pending sync: a token saved on the phone that matches a server upload, plus a
            // contact still marked New.
            lock (State) State.ContactUploads.Add(new VelreRexServer.ContactUpload { Token = "sync-1", UserName = SeedUser, Contacts = { ("447700900001", "Vera") } });
            new UserContacts { MobileNumber = "447700900001", ContactName = "Vera", Status = "New" }.Save();
            new ContactSyncToken { ContactToken = "sync-1" }.Save();
            UIBackgroundFetchResult? result = null;
            IOSSystem.BackgroundFetch(r => result = r);
            Pump(() => result != null);
            // The fetch reports NewData, takes the contact's status from the server and removes
            // the finished token.
            Assert.Equal(UIBackgroundFetchResult.NewData, result);
            Assert.Equal("Brarevel", UserContacts.GetUserContactsByNumber("447700900001").Single().Status);
            Assert.Empty(ContactSyncToken.GetContactSyncTokens());
        }
    }
}
