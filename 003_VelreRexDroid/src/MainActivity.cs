/*
 * Hosts the Xamarin.Forms app on Android: OnCreate loads the shared App, starts push registration
 * in the background and acts on extras passed on by the splash screen, such as a log flag, a
 * logout or a contact move. Long-running work is driven through MessagingCenter: subscriptions
 * made here turn messages into starting or stopping Android services or sending a broadcast, and
 * OnDestroy sends the stop messages and removes subscriptions. Pushy device tokens are stored in
 * the user record and, when they change, a login is made again. Missing runtime permissions are
 * requested at startup.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;

using VelreRex.Droid.Broadcast;
using VelreRex.Messages;
using ME.Pushy.Sdk;
using ME.Pushy.Sdk.Util.Exceptions;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VelreRex.Droid
{
    using Models = global::Models;
    using Data = global::Data;
    [Activity (Icon = "@drawable/icon", Theme = "@style/MyTheme",MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize)]
	public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity 
	{
		/// <summary>
		/// Request code sent with the runtime permission request.
		/// </summary>
		private readonly int PERMISSION_ALL = 1;
		/// <summary>
		/// Permissions checked at startup; on API 23 and later, those not yet granted are requested
		/// together in one call.
		/// </summary>
		private readonly string[] PERMISSIONS = {
				global::Android.Manifest.Permission.ReadContacts,
				global::Android.Manifest.Permission.AccessNetworkState,
				global::Android.Manifest.Permission.AccessNotificationPolicy,
				global::Android.Manifest.Permission.AccessWifiState,
				global::Android.Manifest.Permission.StatusBar,
				global::Android.Manifest.Permission.WakeLock,
				global::Android.Manifest.Permission.BindNotificationListenerService,
				global::Android.Manifest.Permission.Internet,
				global::Android.Manifest.Permission.ReadExternalStorage,
				global::Android.Manifest.Permission.WriteExternalStorage,
				global::Android.Manifest.Permission.SendSms,
				global::Android.Manifest.Permission.BroadcastSms,
				global::Android.Manifest.Permission.KillBackgroundProcesses,
				global::Android.Manifest.Permission.ReadPhoneState,
				global::Android.Manifest.Permission.AccessFineLocation,
				global::Android.Manifest.Permission.AccessCoarseLocation,
		};
		/// <summary>
		/// async void because it overrides a lifecycle method; code after the first await runs
		/// after OnCreate has returned to Android.
		/// </summary>
		protected override async void OnCreate (Bundle bundle)
        {
			Instance = this;
			// Replaces the VM policy with one built from an empty builder, so no VM-level
			// StrictMode checks are active.
			StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
            // The layout resources must be assigned before base.OnCreate so FormsAppCompatActivity
            // can use them.
            TabLayoutResource = Resource.Layout.Tabbar;
		    ToolbarResource = Resource.Layout.Toolbar;
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            base.OnCreate(bundle);

			// Forms must be initialised before App is constructed; the download subscription is
			// made first so Download messages sent while App starts are handled.
			global::Xamarin.Forms.Forms.Init (this, bundle);

			WireUpLongDownloadTask();
			app = new App();

			receiver = new DownloadProgressReceiver ();

			// Not awaited: push listening and registration run on a pool thread alongside the rest
			// of startup.
			Task.Run(async () =>
			{
				//Listen for incoming notifications
				Pushy.Listen(this);

				//Register for push notifications
				await RegisterForPushNotifications();
			});

			var moveNumber = Intent.GetStringExtra("moveNumber");
			var moveStatus = Intent.GetStringExtra("moveStatus");
			var tokenNumber = Intent.GetStringExtra("tokenNumber");
			var profilePic = Intent.GetStringExtra("profilePic");

			// A push payload passed on by the splash screen is written to the user log, whatever
			// else the intent carries.
			var data = Intent.GetStringExtra("GcmBundleData");
			if (!string.IsNullOrEmpty(data))
			{
				var userInfo = Models.UserInfo.GetUserInfo();
				var log = new Models.UserLogs();
				log.LogData = data;
				log.LogDate = DateTime.Now;
				log.LogEvent = "GCM Data";
				log.LogType = "Push Notification";
				log.UserName = userInfo.UserName;
				log.Save();
			}

			// Extras are handled by precedence: canSendLogs, then logout, then moveNumber with
			// moveStatus, then tokenNumber; only the first one present acts.
			var sendLogSignal = Intent.GetStringExtra("canSendLogs");
			if(!string.IsNullOrEmpty(sendLogSignal))
			{
				var userInfo = Models.UserInfo.GetUserInfo();
				userInfo.CanSendLog = 1;
				userInfo.Save();
			}
			else 
			{
                var sendLogOutSignal = Intent.GetStringExtra("logout");
                if (!string.IsNullOrEmpty(sendLogOutSignal))
                {
                    Utils.GeneralUtils.Logout();
                    Utils.GeneralUtils.SetMainPage(new LoginPage());
                }
                else if (!string.IsNullOrEmpty(moveNumber) && !string.IsNullOrEmpty(moveStatus))
                {
                    var contacts = Models.UserContacts.GetUserContactsByNumber(moveNumber);
                    foreach (var contact in contacts)
                    {
                        Utils.Recruitment.Move(contact, moveStatus);
                    }

                    var appPage = new MainPage();
                    var mainTab = "New";

                    // Example: moveStatus "Team" opens the "Joined" tab, "Brarevel" opens
                    // "Brarevel", and any other status opens "New".
                    if (moveStatus.Equals("Team"))
                    {
                        mainTab = "Joined";
                    }
                    else if (moveStatus.Equals("Brarevel"))
                    {
                        mainTab = "Brarevel";
                    }

                    // The app is loaded here so the contacts page can replace its main page;
                    // ForJoinedTab keeps the later block from loading it a second time.
                    base.LoadApplication(app);
                    ForJoinedTab = true;

                    // Only a user whose LoggedIn equals 1 is taken to the contacts tab; anyone
                    // else gets the login page.
                    if (Models.UserInfo.GetUserInfo().LoggedIn.Equals(1))
                    {
                        global::Android.Util.Log.Info("VelreRex 4", mainTab + " " + moveStatus);
                        NavigationPage secondPage = new NavigationPage(new ContactsMainPage(mainTab));
                        secondPage.BarTextColor = App.BarTextColor;

                        appPage.Detail = secondPage;
                        appPage.IsPresented = false;

                        Utils.GeneralUtils.SetMainPage(appPage);
                    }
                    else
                    {
                        Utils.GeneralUtils.SetMainPage(new LoginPage());
                    }

                }

				//Tab selection from top bar tokennumber...
				else if(!string.IsNullOrEmpty(tokenNumber))
                {
					MoveMessage Message = new MoveMessage();
					Message.TokenNumber = tokenNumber;

					// Queued on the UI thread, so it runs only after OnCreate reaches its first
					// await, by which time WireUpContactTask has subscribed to StartMoveMessage
					// and can start the move service.
					Device.BeginInvokeOnMainThread(() =>
					{
						MessagingCenter.Send<MoveMessage>(Message, "StartMoveMessage");
					});

				}
			}            

			try
			{
				if (!ForJoinedTab) 
				{
					//form application start
					base.LoadApplication (app);
					ForJoinedTab = false;
				}

				WireUpContactTask();
				// Permissions are requested from a pool thread; an exception anywhere in this
				// block is written to the console and finishes the activity.
				await Task.Run(async () =>
				{
					await FirePermissionDialog();
				});				

				// The splash screen forwards profilePic only when none of the other extras is set;
				// the image is downloaded under the key UserProfilePic.
				if (!string.IsNullOrEmpty(profilePic))
				{
					Utils.GeneralUtils.DownloadProfileImage("UserProfilePic", profilePic, "1");
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(string.Format("Error : {0}", ex.Message));
				Finish();
			}
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			// Cleared again in OnResume, so it is true only between a pause and the next resume.
			App.IsRunningOnBackground = true;
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			App.IsRunningOnBackground = false;
		}

		public bool IsPlayServicesAvailable ()
		{
			// Reports availability unconditionally; nothing is checked.
			return true;
		}

		#region Contact Sync AAT
		async Task<int> ContactSync()
		{
			var syncResponseComplete = false;
			// Re-reads the stored tokens on each pass and sends each to the server; the loop ends
			// only when the token list comes back empty, so it repeats while any token remains
			// stored.
			while (!syncResponseComplete) 
			{
				var tokens = Models.ContactSyncToken.GetContactSyncTokens ();
				foreach (var contactToken in tokens) 
				{
					await Data.WSRecruitment.ContactSyncAfterToken (contactToken.ContactToken);
				}

				if (System.Linq.Enumerable.Count(tokens).Equals(0))
				{
					syncResponseComplete = true;
					break;
				}
			}

			return 1;
		}
		#endregion
		#region Background task
		private void WireUpContactTask()
		{
			// Each subscription turns a Forms message into starting or stopping an Android
			// service, so shared code can drive services without Android types.
			MessagingCenter.Subscribe<StartContactLoadTaskMessage>(this, "StartContactLoadTaskMessage", (message) =>
			{
				var intent = new global::Android.Content.Intent (this, typeof (LongRunningContactLoadService));
				StartService (intent);
			});
			MessagingCenter.Subscribe<StopContactLoadTaskMessage>(this, "StopContactLoadTaskMessage", (message) =>
			{
				var intent = new global::Android.Content.Intent (this, typeof (LongRunningContactLoadService));
				StopService (intent);
			});

			MessagingCenter.Subscribe<MoveMessage>(this, "StartMoveMessage", message =>
			{
				var intent = new global::Android.Content.Intent(this, typeof(LongRunningContactMoveService));
				// The token number reaches LongRunningContactMoveService as the TokenNumber extra.
				intent.PutExtra("TokenNumber", message.TokenNumber);
				StartService(intent);
			});
			MessagingCenter.Subscribe<StopMoveTaskMessage>(this, "StopMoveMessage", message =>
			{
				var intent = new global::Android.Content.Intent(this, typeof(LongRunningContactMoveService));
				// Removes this activity's RedirectToContactPage subscription for MoveMessage
				// before stopping the service.
				MessagingCenter.Unsubscribe<MoveMessage> (this, "RedirectToContactPage");
				StopService(intent);
			});
		}

		private void WireUpLongDownloadTask()
		{
			// The message fields go to DownloaderService as intent extras; any failure to start
			// the service is swallowed.
			MessagingCenter.Subscribe<DownloadMessage>(this, "Download", (message) =>
			{
				try
				{
					var intent = new global::Android.Content.Intent (this, typeof (DownloaderService));
					intent.PutExtra ("url", message.Url);
					intent.PutExtra ("ImageName", message.ImageName);
					intent.PutExtra ("UserName", message.UserName);
					intent.PutExtra ("IsUserPic", message.IsUserPic);


					StartService (intent);
				}
				catch (Exception)
				{

				}
			});


			// Stops the download service and drops this activity's profile-picture and
			// finished-download subscriptions.
			MessagingCenter.Subscribe<DownloadMessage>(this, "CancelledDownloadTask", (message) =>
			{
				var intent = new global::Android.Content.Intent (this, typeof (DownloaderService));
				StopService (intent);
				MessagingCenter.Unsubscribe<DownloadMessage> (this, "UpdateProfilePicMessage");
				MessagingCenter.Unsubscribe<DownloadFinishedMessage> (this, "DownloadFinishedMessage");
			});


			MessagingCenter.Subscribe<DownloadMessage>(this, "DownloadNotiBar", (message) =>
			{
				// Broadcast with a fixed action string, carrying the URL, target path, file name
				// and a SerSignal of "Start".
				var intent = new global::Android.Content.Intent ("com.eltevik.velrerex.DBC");
				intent.PutExtra ("Url", message.Url);
				intent.PutExtra ("FilePath", message.FilePath);
				intent.PutExtra ("FileName", message.FileName);
				intent.PutExtra ("SerSignal", "Start");
				SendBroadcast (intent);
			});
		}
		#endregion
		protected override void OnDestroy ()
		{
			try 
			{
				// Partly downloaded files are deleted first; the stop messages sent next reach the
				// subscriptions made in WireUpContactTask and WireUpLongDownloadTask, which stop
				// the services.
				foreach (string item in App.inCompDownloadItem) 
				{
					System.IO.File.Delete (item);
				}
				MessagingCenter.Unsubscribe<LoadMessage> (this, "LoadMessage");
				MessagingCenter.Send<StopContactLoadTaskMessage> (new StopContactLoadTaskMessage (), "StopContactLoadTaskMessage");
				MessagingCenter.Unsubscribe<CompleteLongRunningTaskMessage> (this, "CompleteLongRunningTaskMessage");

				// An empty DownloadMessage is enough, since the cancel handler reads none of its
				// fields.
				MessagingCenter.Send<DownloadMessage> (new DownloadMessage (), 
					"CancelledDownloadTask");

				MessagingCenter.Send<StopMoveTaskMessage> (new StopMoveTaskMessage (), "StopMoveMessage");
				MessagingCenter.Unsubscribe<MoveMessage> (this, "RedirectToContactPage");

				MessagingCenter.Unsubscribe<DownloadFinishedMessage> (this, "DownloadFinishedMessage");
				MessagingCenter.Unsubscribe<CancelledMessage> (this, "RedirectToMarketing");

				MessagingCenter.Unsubscribe<SyncPuchMessage> (this, "SyncPuchMessage");
				base.OnDestroy ();
			}
			catch (Exception ex)
			{
				System.Console.WriteLine (ex.Message);
			}
		}

		#region Fire Permission Dialog
		private async Task FirePermissionDialog()
		{
			List<string> permissions = new List<string>();
			// Runtime permissions exist from API 23; below that nothing is requested here.
			if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				foreach (var permission in PERMISSIONS)
				{
					if (CheckSelfPermission(permission) != global::Android.Content.PM.Permission.Granted)
					{
						permissions.Add(permission);
					}
				}

				// When every permission is already granted no request is made, so no dialog
				// appears.
				if(permissions.Count > 0)
				{
					RequestPermissions(permissions.ToArray(), PERMISSION_ALL);
				}
			}
		}
		#endregion
		#region Pushy Registration
		private async Task RegisterForPushNotifications()
		{
			RegistrationResult result = await RegisterForPushNotificationsAsync ();

			// Stops if the activity started finishing while registration was running.
			if (this.IsFinishing)
				return;

			// A failed registration is written to the local user log and the stored token is left
			// as it was.
			if (result.Error != null) 
			{
				//Write to logcat
				global::Android.Util.Log.Debug("RegistrationIntentService", "Failed to get a registration token");

				var log = new Models.UserLogs();
				log.LogDate = DateTime.Now;
				log.LogEvent = "Pushy Registration Token";
				log.LogType = "RegistrationIntentService";
				log.LogData = result.Error.Message;
				log.Save();

				return;
			}

			global::Android.Util.Log.Debug("SendRegistrationToAppServer", result.DeviceToken);

			try
			{
				var user = Models.UserInfo.GetUserInfo();
				// A changed token is checked for only when a user name, password and earlier token
				// are all stored; the new token is saved and then a login is made with the stored
				// credentials.
				if (!string.IsNullOrEmpty(user.UserName) && !string.IsNullOrEmpty(user.Password) && !string.IsNullOrEmpty(user.DeviceToken))
				{
					if (!user.DeviceToken.Equals(result.DeviceToken))
					{
						string sentToken = user.DeviceToken;
						user.DeviceToken = result.DeviceToken;
						user.Save();

						// Until the server has the new token the old one stays, so the next start
						// sends it again.
						if (!(await Data.WSRecruitment.Login(user.UserName, user.Password)).Code.Equals(1))
						{
							user = Models.UserInfo.GetUserInfo();
							user.DeviceToken = sentToken;
							user.Save();
						}
					}
				}
				else
				{
					// Without full credentials the token is only saved locally.
					user.DeviceToken = result.DeviceToken;
					user.Save();
				}
			}
			catch (Exception)
			{
			}
		}

		private async Task<RegistrationResult> RegisterForPushNotificationsAsync()
		{
			// The result object is filled from the pool-thread lambda; only a PushyException is
			// captured into Error, and other exceptions surface through the await.
			RegistrationResult result = new RegistrationResult();

			await Task.Run (() =>
			{
				try
				{
					//Register the device for notifications and retrieve device token
					result.DeviceToken = Pushy.Register (this);
				}
				catch (PushyException exc)
				{
					result.Error = exc;
				}
			});

			return result;
		}
		#endregion

		/// <summary>
		/// Set at the start of OnCreate to the latest instance.
		/// </summary>
		public static MainActivity Instance { get; private set; }
		App app { get; set; }
		/// <summary>
		/// True once the move branch of OnCreate has loaded the app.
		/// </summary>
		bool ForJoinedTab;
		DownloadProgressReceiver receiver;

	}
}
