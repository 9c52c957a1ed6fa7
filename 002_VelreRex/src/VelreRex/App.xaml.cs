/*
 * Starts the Xamarin.Forms application and keeps app-wide settings in static properties that other
 * pages read and write. The parameterless constructor sets server and UI defaults and loads the
 * stored user. It gives that user a device ID if none is stored, applies the user's language, logs
 * the user out when the installed version changed, and subscribes to download messages. It then
 * stops on a rooted Android device or when the server reports an outdated app. Otherwise it picks
 * the first page from the user's login state and registers the redirection handler. The SQLite
 * connection is shared through the lazily created Database property.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Data;
using Models;
using SQLite;
using Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using VelreRex.Messages;
using System.Threading;
using System.Net.Http;

namespace VelreRex
{
    public partial class App : Application
    {
        /// <summary>
        /// Set in the parameterless constructor from the VELREREX_SERVER environment variable,
        /// falling back to the built-in address when the variable is unset.
        /// </summary>
        public static string server_uri { get; set; }
        public static string BarBackgroundColor { get; set; }
        public static string SyncNotifyMsg { get; set; }
        public static string SyncNotifyTitle { get; set; }
        /// <summary>
        /// The AppName variable stores the app name of the project.
        /// </summary>
        /// <value>The application name.</value>
        public static string AppName
        {
            get { return "VelreRex"; }
        }
        /// <summary>
		///The UserAccessToken variable is a global variable
		///to get the access token of users from the login page.
		/// </summary>
        /// <value>The user access token.</value>
        public static string UserAccessToken { get; set; }
        public static string CurLangCode { get; set; }
        /// <summary>
        /// Compared at startup with the version stored in AppInfo; on a mismatch for a user with
        /// saved credentials, this value and _build_date are saved to AppInfo and the user is
        /// logged out.
        /// </summary>
        public static string _version = "4.0.17";
        public static string _build_date = "2019-07-24";
        /// <summary>
        /// Starts true and is set false only by CheckAppVersion when the server answers with code
        /// 10; the constructor reads it right after that check.
        /// </summary>
        private Boolean IsVersionUpdated = true;
        public static List<string> downloadItem = new List<string>();
        public static List<string> inCompDownloadItem = new List<string>();
        public static int timer_minutes { get; set; }
        /// <summary>
        /// The arguments are days, hours, minutes and seconds, so the default is 12 hours.
        /// </summary>
        public static TimeSpan CacheValidity { get; set; } = new TimeSpan(0, 12, 0, 0);
        public static bool ContactSyncPrompt { get; set; } = true;
        public static bool SyncLock { get; set; } = false;
        /// <summary>
        /// Set while a JoinedRedirectionMessage is handled, so messages that arrive meanwhile are
        /// dropped rather than queued.
        /// </summary>
        public static bool RedirectionLock { get; set; } = false;
        public static bool TrainingLock { get; set; } = false;
        public static bool VideoRotate { get; set; } = false;
        public static bool AppInit { get; set; }
        public static bool IsRunningOnBackground { get; set; }
        public static Color BarTextColor { get; set; }
        public static UserInfo UserCache { get; set; }
        public static string ResourceId = "VelreRex.Resx.AppResources";


        /// <summary>
        /// Backing field for Database; null until that property is first read.
        /// </summary>
        private static SQLiteConnection database;

        /// <summary>
        /// This constructor and the next only set MainPage; they skip InitializeComponent and the
        /// setup done by the parameterless constructor, so static settings such as server_uri are
        /// not set by them.
        /// </summary>
        public App(NavigationPage page)
        {

            MainPage = page;
        }
        public App(MainPage page)
        {
            MainPage = page;
        }
        public App()
        {
            InitializeComponent();
            server_uri = Environment.GetEnvironmentVariable("VELREREX_SERVER") ?? "https://beta.app.example/api"; // live server
            timer_minutes = 30;
            BarBackgroundColor = "#365991";
            BarTextColor = Color.White;
            SyncNotifyMsg = string.Empty;
            SyncNotifyTitle = string.Empty;
            AppInit = true;
            IsRunningOnBackground = false;

            UserInfo user = UserInfo.GetUserInfo();

            // A device ID is generated and saved only when none is stored; later launches reuse
            // it.
            if (string.IsNullOrEmpty(user.DeviceID))
            {
                user.DeviceID = Utils.GeneralUtils.GetDeviceId();
                user.Save();
            }

            App.SetUserCulture(user.CurrLang);
            GeneralUtils.LoadCountries();
            AppInfo appInfo = AppInfo.GetAppInfo();

            // A changed version logs the user out, so the user is read again and the routing below
            // works from the logged-out state.
            if (UpdateCustomerVersion(appInfo, user))
            {
                user = UserInfo.GetUserInfo();
            }

            // Registered before the rooted and version checks, so it is active even when startup
            // stops early.
            MessagingCenter.Subscribe<DownloadFinishedMessage>(this, "DownloadFinishedMessage", (message) =>
            {
                // "1" marks the user's own picture: its path goes on UserInfo and is broadcast as
                // UpdateProfilePicMessage. Any other value stores the image as a downloaded
                // JourneyProfilePic for message.UserName.
                if (message.IsUserPic.Equals("1"))
                {
                    string path = DependencyService.Get<IMergeImage>().NewImagePath(message.FilePath);
                    user = UserInfo.GetUserInfo();
                    user.ProfilePic = path;
                    user.Save();

                    DownloadMessage downloadMessage = new DownloadMessage();
                    downloadMessage.Url = path;
                    MessagingCenter.Send<DownloadMessage>(downloadMessage, "UpdateProfilePicMessage");

                }
                else
                {
                    DependencyService.Get<IMergeImage>().SetImageName(message.UserName + "_brarevel.png");
                    string url = DependencyService.Get<IMergeImage>().NewImagePath(message.FilePath);

                    JourneyProfilePic profilePic = new JourneyProfilePic
                    {
                        UserName = message.UserName,
                        IsDownloaded = 1,
                        ImageUrl = url
                    };
                    profilePic.Save();
                }
            });

            // On a rooted Android device only RootedMsgPage is shown, and the constructor returns
            // before the version check, the routing and the redirection subscription.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (DependencyService.Get<IDevice>().IsRooted())
                {
                    GeneralUtils.SetMainPage(new RootedMsgPage());
                    return;
                }
            }
            // Blocks the constructor until the server check finishes, because the next line reads
            // IsVersionUpdated.
            Task.Run(async () => await CheckAppVersion()).Wait();
            if (!IsVersionUpdated)
            {
                MainPage = new UpdateAppPage();
                return;
            }

            // An empty username goes to MarketingPage on both branches. Logged in and verified
            // goes to Welcome when DontShowWelcome is 0 and to MainPage when it is 1. Anything
            // else, for example LoggedIn 1 with Verified 0, goes to LoginPage.
            if (string.IsNullOrEmpty(user.UserName))
            {


                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    GeneralUtils.SetMainPage(new MarketingPage());
                }
                else
                {
                    GeneralUtils.SetMainPage(new MarketingPage());
                }
            }
            else if (user.LoggedIn == 1 && user.Verified == 1 && user.DontShowWelcome == 0)
            {
                CheckUserProfilePic();
                GeneralUtils.SetMainPage(new Welcome());
            }
            else if (user.LoggedIn == 1 && user.Verified == 1 && user.DontShowWelcome == 1)
            {
                CheckUserProfilePic();
                GeneralUtils.SetMainPage(new MainPage());
            }
            else
            {
                GeneralUtils.SetMainPage(new LoginPage());
            }

            // Removing this instance's earlier subscription first leaves a single handler, so one
            // message does not navigate twice.
            MessagingCenter.Unsubscribe<JoinedRedirectionMessage>(this, "JoinedRedirectionMessage");

            MessagingCenter.Subscribe<JoinedRedirectionMessage>(this, "JoinedRedirectionMessage", async (message) =>
            {
                if (RedirectionLock)
                {
                    return;
                }
                RedirectionLock = true;

                // A null message or TabPage becomes "Joined", which matches none of the branches
                // below, so such a message only toggles the lock and writes the log entry.
                string tabPage = message?.TabPage ?? "Joined";

                MainPage mainPage = new MainPage();

                string tabName = "New";

                // "Team" opens the contacts page on its "Joined" tab inside a new MainPage; errors
                // while building or showing it are swallowed, so the lock below is still released.
                if (tabPage.Equals("Team"))
                {
                    try
                    {
                        tabName = "Joined";
                        ContactsMainPage contactsPage = new ContactsMainPage(tabName);
                        NavigationPage np = new NavigationPage(contactsPage);
                        np.BarTextColor = BarTextColor;
                        mainPage.Detail = np;
                        await GeneralUtils.SetMainPage(mainPage);
                        contactsPage.ShowAlertAndroid("JoinedTab");
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (tabPage.Equals("Brarevel"))
                {
                    try
                    {
                        tabName = "Brarevel";
                        ContactsMainPage contactsPage = new ContactsMainPage(tabName);
                        NavigationPage np = new NavigationPage(contactsPage);
                        np.BarTextColor = BarTextColor;
                        mainPage.Detail = np;
                        await GeneralUtils.SetMainPage(mainPage);
                        contactsPage.ShowAlertAndroid("BRAREVELTab");
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (tabPage.Equals("LoginRedirection"))
                {
                    await GeneralUtils.SetMainPage(new LoginPage());
                }

                // Released only after the navigation above has been awaited, so a second
                // redirection cannot start during the first page change.
                RedirectionLock = false;

                UserLogs log = new UserLogs
                {
                    LogData = "123",
                    LogType = "False Redirection Lock",
                    LogEvent = "RedirectionLock"
                };
                log.Save();
            });
          
        }

        protected override void OnStart()
        {
            // Clears the icon badge on launch; OnResume does the same when the app returns to the
            // foreground.
            Badge.Plugin.CrossBadge.Current.ClearBadge();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            Badge.Plugin.CrossBadge.Current.ClearBadge();
        }

        /// <summary>
        /// Every caller gets the same connection, created from VelreRexDB on first access.
        /// </summary>
        public static SQLiteConnection Database
        {
            get
            {
                if (database == null)
                {
                    database = new VelreRexDB().getDB();
                }
                return database;
            }
        }

        /// <summary>
        /// Runs on Android and only while connected. If either image is missing, a download starts
        /// without being awaited. ProfilePic is repointed only when the "brarevel" image already
        /// exists.
        /// </summary>
        private static void CheckUserProfilePic()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (CrossConnectivity.Current.IsConnected)
                {

                    Boolean isExist = GeneralUtils.IsExistImage("brarevel");
                    Boolean isProfilePicExist = GeneralUtils.IsExistImage("UserProfilePic");
                    UserInfo user = UserInfo.GetUserInfo();
                    if (!isExist || !isProfilePicExist)
                    {
                        Task.Run(async () => await WSGaming.GetCustomerProfileImages(true));
                    }
                    if (isExist)
                    {
                        if (!user.ProfilePic.Equals(GeneralUtils.GetImagePathByName("brarevel")))
                        {
                            user.ProfilePic = GeneralUtils.GetImagePathByName("brarevel");
                            user.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the language to GeneralUtils and to the resource strings' culture, and records
        /// the code in CurLangCode.
        /// </summary>
        public static void SetUserCulture(string code)
        {
            GeneralUtils.SetUserLanguage(code);
            Resx.AppResources.Culture = DependencyService.Get<ILocalize>().GetCultureInfoByLangCode(code);
            CurLangCode = code;
        }

        /// <summary>
        /// Sends the user to MarketingPage and posts a RedirectToMarketing message. With no
        /// connection the message carries the no-internet text; when the service check returns code
        /// 0 it carries the server's message.
        /// </summary>
        private async Task<bool> CheckWebServices()
        {
            CancelledMessage message = new CancelledMessage();
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    await GeneralUtils.SetMainPage(new MarketingPage());
                }
                else
                {
                    await GeneralUtils.SetMainPage(new MarketingPage());
                }
                message.Message = Resx.AppResources.err_no_internet;
                SendCancelMessage(message);
                return false;
            }
            ResponseStatus res = await WSUtils.IsWebservicesRunning();
            if (res.Code.Equals(0))
            {
                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    await GeneralUtils.SetMainPage(new MarketingPage());
                }
                else
                {
                    await GeneralUtils.SetMainPage(new MarketingPage());
                }
                message.Message = res.Message;
                SendCancelMessage(message);
                return false;
            }
            return false;
        }

        private void SendCancelMessage(CancelledMessage message)
        {
            // Posting on the UI thread lets this be called from code running after an await.
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<CancelledMessage>(message, "RedirectToMarketing");
            });
        }

        private Boolean UpdateCustomerVersion(AppInfo appInfo, UserInfo user)
        {
            bool res = false;
            // All three must hold: a stored version different from _version, a non-empty username
            // and a non-empty password.
            if (!appInfo.Verion.Equals(_version) && !string.IsNullOrEmpty(user.UserName) && !string.IsNullOrEmpty(user.Password))
            {
                res = true;
                appInfo.Verion = _version;
                appInfo.BuildDate = _build_date;
                appInfo.Save();
                // logout user from device
                GeneralUtils.Logout();

                // A failure while reporting the version is ignored, so startup continues with the
                // user already logged out.
                try
                {
                    WSRecruitment.CustomerVersion();
                }
                catch (Exception)
                {
                }
            }
            return res;
        }

        public async Task<bool> CheckAppVersion()
        {
            ResponseStatus response = await WSUtils.CustomerAppVersionStatus();
            // Only code 10 marks the app as outdated; any other code returns true and leaves
            // IsVersionUpdated unchanged.
            if (response.Code.Equals(10))
            {
                IsVersionUpdated = false;
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
