// Each test gets its own HOME, a fresh server replacement on 127.0.0.1 (port 0) and the app started
// the way the phone starts it, through the head; the process-wide state a previous test left behind
// (the app's statics, MessagingCenter, DependencyService, the device record) is cleared first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Stubs;
using VelreRexServer;
using Xamarin.Forms;
using Xunit;
using XView = Xamarin.Forms.View;

namespace VelreRex.Tests
{
    /// <summary>
    /// Parallel runs are off because every test rewrites process-wide state (HOME, the server
    /// variables, the app's statics, MessagingCenter). Two tests at once would read each other's
    /// server and files.
    /// </summary>
    [CollectionDefinition("app", DisableParallelization = true)]
    public class AppCollection { }

    /// <summary>
    /// Joining the "app" collection is what places every derived test under the no-parallel rule
    /// above.
    /// </summary>
    [Collection("app")]
    public abstract class AppTest : IDisposable
    {
        /// <summary>
        /// Upper bound for every Pump. A condition still false after it fails the test with the
        /// screen contents.
        /// </summary>
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        protected readonly RunningServer Server;
        protected readonly string Home;
        protected ServerState State => Server.State;
        protected const string SeedUser = "velrerex", SeedPassword = "Velre#2024", SeedGiftCode = "WELCOME1";

        protected AppTest()
        {
            // A new temporary directory per test, so the files the app keeps under HOME start
            // empty.
            Home = Directory.CreateTempSubdirectory("velrerex-").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            // The server starts before its variables are set because its URLs carry the port
            // picked by binding to port 0.
            Server = ServerHost.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("VELREREX_SERVER", Server.ApiUrl);
            Environment.SetEnvironmentVariable("VELREREX_FILES", Server.Url + "/assets/Stuff/");
            // Runs after HOME and the server variables are set, so anything the app reopens
            // afterwards sees this test's values.
            ResetProcess();
        }

        public virtual void Dispose()
        {
            // Only an app that reached the foreground is destroyed. The pump then runs what the
            // destroy queued while the server is still up.
            if (AndroidSystem.Foreground != null) AndroidSystem.Destroy();
            MainLoop.Pump();
            Server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        static void ResetProcess()
        {
            FormsPlatform.Unload();
            FormsPlatform.Dialogs.Clear();
            FormsPlatform.Answers.Clear();
            FormsPlatform.QuitRequested = false;
            // MessagingCenter keeps its subscribers in a static, and ClearSubscribers is
            // non-public, hence the reflection. If the method is renamed, GetMethod returns null
            // and Invoke throws.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // Reset together with the cleared subscribers, so the flag never claims a subscription
            // that no longer exists.
            typeof(FormsPlatform).GetField("dialogsSubscribed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            // DependencyService keeps its registrations in static fields.
            ClearStatics(typeof(DependencyService));
            // The app's static database is dropped so it is not reused across tests, each of which
            // has its own HOME.
            typeof(App).GetField("database", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            App.UserCache = null;
            App.RedirectionLock = App.SyncLock = App.TrainingLock = false;
            App.ContactSyncPrompt = true;
            App.downloadItem.Clear();
            App.inCompDownloadItem.Clear();
            global::Models.JourneyCacheData.Parent = null;
            MainPage.mainPageInstance = null;
            Phone.AirplaneMode = false;
            Phone.Badge = 0;
            Phone.SentSms.Clear(); Phone.OpenedUris.Clear(); Phone.Shared.Clear(); Phone.Notifications.Clear(); Phone.Gallery.Clear(); Phone.AddressBook.Clear();
            AndroidSystem.Activities.Clear(); AndroidSystem.StartedActivities.Clear(); AndroidSystem.Services.Clear();
            AndroidSystem.Notifications.Clear(); AndroidSystem.GrantedPermissions.Clear(); AndroidSystem.SystemFiles.Clear();
            typeof(AndroidSystem).GetProperty(nameof(AndroidSystem.PushListening)).SetValue(null, false);
            // Shared preferences live for the whole process. Clear plus Apply empties them before
            // the app starts.
            Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(null).Edit().Clear().Apply();
            // The ?. lets this line do nothing when no such field exists.
            typeof(Foundation.NSUserDefaults).GetField("standard", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        }

        static void ClearStatics(Type type)
        {
            // Bools become false, and dictionaries and lists are emptied in place, so holders of
            // the same instance see them empty. A null field matches neither `is` test and is left
            // alone, as are fields of any other type.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (field.FieldType == typeof(bool)) field.SetValue(null, false);
                else if (field.GetValue(null) is IDictionary map) map.Clear();
                else if (field.GetValue(null) is IList list) list.Clear();
            }
        }

        /// <summary>The launcher icon is tapped; returns the first page the app shows.</summary>
        protected Page StartDroid()
        {
            AndroidSystem.Start(typeof(VelreRex.Droid.MainActivity).Assembly);
            // A NavigationPage only wraps the first screen, so the wait goes on until a content
            // page is current.
            Pump(() => FormsPlatform.CurrentPage != null && !(FormsPlatform.CurrentPage is NavigationPage));
            return FormsPlatform.CurrentPage;
        }

        /// <summary>The app's icon is tapped on iOS: UIApplication.Main through the head's Main.</summary>
        protected static void StartIos() =>
            typeof(VelreRex.iOS.Application).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });

        /// <summary>Pumps the main loop until the condition holds; fails with what is on screen.</summary>
        protected void Pump(Func<bool> condition)
        {
            Assert.True(MainLoop.RunUntil(condition, Wait), "timed out; on screen: " + Screen());
        }

        /// <summary>Lets the app finish what it started (answers, page changes) for a short while.</summary>
        protected void Settle(double seconds = 1) => MainLoop.RunUntil(() => false, TimeSpan.FromSeconds(seconds));

        /// <summary>
        /// Only used in failure messages: visible page types in order, then every dialog recorded
        /// so far.
        /// </summary>
        protected static string Screen() =>
            string.Join(" > ", FormsPlatform.VisiblePages.Select(p => p.GetType().Name)) + "; dialogs: " + string.Join(" | ", FormsPlatform.Dialogs);

        protected T WaitForPage<T>() where T : Page
        {
            Pump(() => FormsPlatform.VisiblePages.OfType<T>().Any());
            // Last, because several pages of the same type can be stacked.
            return FormsPlatform.VisiblePages.OfType<T>().Last();
        }

        protected Dialog WaitForDialog(Func<Dialog, bool> match = null)
        {
            // Dialogs recorded before this call are skipped. A dialog the action raised before
            // this method was called is therefore missed; DialogAfter with an earlier count covers
            // that case.
            int seen = FormsPlatform.Dialogs.Count;
            Pump(() => FormsPlatform.Dialogs.Skip(seen).Any(d => match == null || match(d)));
            return FormsPlatform.Dialogs.Skip(seen).First(d => match == null || match(d));
        }

        /// <summary>Waits for the next dialog after the given count (use FormsPlatform.Dialogs.Count before the action).</summary>
        protected Dialog DialogAfter(int seen)
        {
            Pump(() => FormsPlatform.Dialogs.Count > seen);
            // Index `seen` is the first dialog added after the count was taken.
            return FormsPlatform.Dialogs[seen];
        }

        protected static T Find<T>(Element root, string name) where T : Element
        {
            // FindByName searches one name scope, so every page under root is tried and the first
            // hit wins.
            T found = All(root).OfType<Page>().Select(p => p.FindByName<T>(name)).FirstOrDefault(x => x != null);
            Assert.True(found != null, $"no {typeof(T).Name} '{name}' on {root.GetType().Name}");
            return found;
        }

        /// <summary>The element and everything under it.</summary>
        protected static IEnumerable<Element> All(Element root)
        {
            yield return root;
            // Depth first, root before its children.
            foreach (Element child in ((IElementController)root).LogicalChildren)
                foreach (Element e in All(child)) yield return e;
        }

        /// <summary>The app's text for a resource key, in the app's language.</summary>
        protected static string Text(string key) => Utils.GeneralUtils.GetTranslatedText(key);

        protected static Button ButtonWithText(Element root, string text)
        {
            // Exact text match. Callers pass translated text, so the lookup follows the app's
            // language.
            Button button = All(root).OfType<Button>().FirstOrDefault(b => b.Text == text);
            Assert.True(button != null, $"no button '{text}' on {root.GetType().Name}");
            return button;
        }

        protected static void Click(Button button) => button.SendClicked();

        /// <summary>A tap on the view (its TapGestureRecognizers fire).</summary>
        protected static void Tap(XView view)
        {
            List<TapGestureRecognizer> taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            Assert.True(taps.Count > 0, $"{view.GetType().Name} has no tap");
            // Every tap recognizer on the view fires, in order.
            foreach (TapGestureRecognizer tap in taps) tap.SendTapped(view);
        }

        /// <summary>A tap on the first view under root whose tap fires the named handler.</summary>
        protected static void TapHandler(Element root, string handler)
        {
            XView view = All(root).OfType<XView>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => HandlerNames(t).Contains(handler)));
            Assert.True(view != null, $"nothing on {root.GetType().Name} taps {handler}");
            Tap(view);
        }

        static IEnumerable<string> HandlerNames(TapGestureRecognizer tap)
        {
            var field = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);
            // When the backing field is not found, no names are returned and TapHandler fails on
            // its assert instead of throwing.
            return (field?.GetValue(tap) as Delegate)?.GetInvocationList().Select(d => d.Method.Name) ?? Enumerable.Empty<string>();
        }

        /// <summary>Starts the app as a new user and logs in through the marketing slider and the login page.</summary>
        protected Page LoginAs(string user = SeedUser, string password = SeedPassword)
        {
            Page first = StartDroid();
            Assert.IsType<MarketingPage>(FormsPlatform.VisiblePages.First());
            // The login page refuses to sign in without a push token, so the test waits until the
            // head has stored one.
            Pump(() => !string.IsNullOrEmpty(global::Models.UserInfo.GetUserInfo().DeviceToken));
            // The button is searched from the parent page when there is one, so a button on the
            // surrounding page is found.
            Click(ButtonWithText(first.Parent as Page ?? first, Text("lbl_login")));
            LoginPage login = WaitForPage<LoginPage>();
            Find<Entry>(login, "username").Text = user;
            Find<Entry>(login, "password").Text = password;
            Click(ButtonWithText(login, Text("login_enter_btn")));
            // Depending on whether the welcome slides are still due, login ends on Welcome or
            // directly on MainPage.
            Pump(() => FormsPlatform.VisiblePages.Any(p => p is Welcome || p is MainPage));
            return FormsPlatform.CurrentPage;
        }
    }
}
