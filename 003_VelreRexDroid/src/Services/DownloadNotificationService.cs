/*
 * Android service that runs one download per start intent and shows it in the notification shade.
 * OnStartCommand passes each intent to BRAREVELNotification, which uses MyWebClient to download
 * "Url" to "FilePath". It posts a progress notification and ends with a completed or failed one.
 * While a file downloads, its name sits in App.downloadItem, mirrored into the "pending_files"
 * string set in default shared preferences. When the system restarts the sticky service with a
 * null intent, every name in that set gets a "Download Failed" notification. OnTaskRemoved clears
 * notifications and saves the set.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Util;
using Java.Util;
using VelreRex.Messages;
using Xamarin.Forms;
using Environment = Android.OS.Environment;
using NotificationCompat = Android.Support.V4.App.NotificationCompat;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;
using System.Threading;
using System;
using System.Collections.Generic;
using Java.Lang;
using System.Net;
using File = System.IO.File;


namespace VelreRex.Droid.Services
{
    [Service]
    public class DownloadNotificationService : Service
    {
        public static string PREFS_NAME = "BRAREVELPrefsFile";
        /// <summary>
        /// A new source is made for each download, overwriting the previous one. OnDestroy cancels
        /// it, and the finally block in BRAREVELNotification checks it.
        /// </summary>
        CancellationTokenSource _cts;
        /// <summary>
        /// The Forms context taken at each download start; it builds the notification, pending
        /// intent and manager.
        /// </summary>
        Context ctx;
        /// <summary>
        /// prefs and editor are fields shared by every download's handlers and by OnTaskRemoved.
        /// Each rewrite of the set takes a fresh editor from prefs.
        /// </summary>
        ISharedPreferences prefs;
        ISharedPreferencesEditor editor;
        /// <summary>
        /// Returns null, so the service can only be started, not bound.
        /// </summary>
        public override Android.OS.IBinder OnBind (Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Sticky asks the system to recreate the service after it is killed and call this again
        /// with a null intent. BRAREVELNotification treats that null intent as the restart case.
        /// </summary>
        public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand (intent, flags, startId);
            // Being async void, the method returns at its first await, so OnStartCommand replies
            // at once while the download goes on.
            BRAREVELNotification (intent);
            return StartCommandResult.Sticky;
        }

        async void BRAREVELNotification (Intent intent)
        {
            Log.Info ("VelreRex 4", "BEGIN :");
            Log.Info ("VelreRex 4", "intent  :" + intent);
            // A null intent means the process died and was restarted, so every file still listed
            // was cut off.
            if (intent == null) {
                Log.Info ("VelreRex 4", "intent is null :");
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (this);
                // The set is read before the preferences are cleared. An empty or missing set
                // gives no notifications.
                ICollection<string> pendingFiles = prefs.GetStringSet ("pending_files", new List<string> ());
                // Clear removes every key in the default preferences, not only "pending_files".
                prefs.Edit ().Clear ().Apply ();
                foreach (string fileName in pendingFiles) {
                    Log.Info ("VelreRex 4", "foreach :");
                    // If the name is not in App.downloadItem, IndexOf gives -1 and the ID is the
                    // time value minus one.
                    int NotificationId = int.Parse (DateTime.Now.ToString ("hhmmssfff")) + App.downloadItem.IndexOf (fileName);
                    var notificationBuilder2 = new Android.App.Notification.Builder (this)
                        .SetSmallIcon (Resource.Drawable.logo)
                        .SetContentTitle (fileName)
                        .SetContentText ("Download Failed")
                        .SetAutoCancel (true)
                        .SetSound (null)
                        .SetVibrate (new long[] { 0L });
                    if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) {
                        notificationBuilder2.SetColor (unchecked((int)0xFF284A8E));
                    }
                    var notificationManager2 = GetSystemService (global::Android.Content.Context.NotificationService) as Android.App.NotificationManager;
                    notificationBuilder2.SetProgress (0, 0, false);
                    notificationManager2.Notify (NotificationId, notificationBuilder2.Build ());
                };

            } else {

                // The notification, pending intent and manager are built from the Forms context
                // rather than from this service.
                ctx = Xamarin.Forms.Forms.Context;
                Log.Info ("VelreRex 4", "CTX :" + ctx);

                //create cancellation token
                _cts = new CancellationTokenSource ();

                // notificationId also serves as PendingIntent request code, priority and sort
                // key. Time 125959999 plus random up to 99999998 gives at most 225959997, which
                // still fits in an int.
                Java.Util.Random random = new Java.Util.Random ();
                int num = random.NextInt (99999999);
                int notificationId = int.Parse (DateTime.Now.ToString ("hhmmssfff")) + num;
                Log.Info ("VelreRex 4", "CHK :" + notificationId);
                string url, filePath, fileName;
                // Read under the same keys that DownloadProgressReceiver.ForStart writes.
                url = intent.GetStringExtra ("Url");
                filePath = intent.GetStringExtra ("FilePath");
                fileName = intent.GetStringExtra ("FileName");


                try {
                    Uri uri = Android.Net.Uri.Parse ("file://" + filePath);
                    Intent openFileIntent = new Intent (Android.Content.Intent.ActionView);
                    openFileIntent.SetFlags (Android.Content.ActivityFlags.ClearTop);
                    openFileIntent.SetDataAndType (uri, "*/*");

                    // notificationId is the request code, so each download gets a pending intent
                    // kept apart from the others.
                    var pendingIntent = PendingIntent.GetActivity (ctx, notificationId, openFileIntent, PendingIntentFlags.UpdateCurrent);

                    var notificationBuilder = new NotificationCompat.Builder (ctx);
                    // SetOnlyAlertOnce keeps the many progress reposts below from alerting again.
                    // Sound is null and vibration a single zero in any case.
                    notificationBuilder
                        .SetSmallIcon (Resource.Drawable.logo)
                        .SetContentTitle (fileName)
                        .SetContentText ("Download in progress")
                        .SetAutoCancel (true)
                        .SetSound (null)
                        .SetVibrate (new long[] { 0L })
                        .SetLocalOnly (true)
                        .SetOnlyAlertOnce (true)
                        .SetPriority (notificationId)
                        .SetGroup ("BRAREVEL")
                        .SetSortKey (notificationId.ToString ())
                        .SetOngoing (false);
                    // SDK 24 and above take both: the colour and the big-text style.
                    if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) {
                        notificationBuilder.SetColor (unchecked((int)0xFF284A8E));
                    }
                    if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.N) {
                        notificationBuilder.SetStyle (new Android.Support.V4.App.NotificationCompat.BigTextStyle ().BigText ("Download in progress"));
                    }
                    // Every handler below uses this one manager and builder. Each Notify with
                    // notificationId reposts the same notification with the builder's latest
                    // state.
                    var notificationManager = ctx.GetSystemService (global::Android.Content.Context.NotificationService) as Android.App.NotificationManager;
                    using (var client = new MyWebClient ()) {
                        // The name is recorded before the download starts, so the pending set
                        // already lists it if the process dies mid-download.
                        App.downloadItem.Add (fileName);
                        App.inCompDownloadItem.Add (filePath);
                        prefs = PreferenceManager.GetDefaultSharedPreferences (this);
                        editor = prefs.Edit ();
                        // Clear and Apply wipe all default preferences. The set is then rewritten
                        // from App.downloadItem, which holds names added here and not yet removed
                        // by a completed handler.
                        editor.Clear ().Apply ();
                        editor.PutStringSet ("pending_files", App.downloadItem);
                        editor.Apply ();

                        // WebRequest.Timeout is in milliseconds, so 2000000 is about 33 minutes
                        // per request.
                        client.Timeout = 2000000;
                        client.DownloadProgressChanged += async (sender, e) => {
                            try{
                                // Reposts only when the percentage is a multiple of 3 (0, 3, …
                                // 99). The event fires many times per percent, so the same value
                                // can be posted more than once.
                                if (e.ProgressPercentage % 3 == 0) {
                                    notificationBuilder.SetProgress (100, e.ProgressPercentage, false);
                                    notificationManager.Notify (notificationId, notificationBuilder.Build ());
                                }
                            }catch(System.Exception ex){
                                // After a failed Notify, it waits 300 ms and tries once more with
                                // the same builder. A second failure is only logged.
                                await Task.Delay(300);
                                try{
                                    notificationManager.Notify (notificationId, notificationBuilder.Build ());
                                }catch(System.Exception ex2){
                                    Log.Info ("VelreRex 4", "VelreRex Notify Ex - inner: " + ex2.Message);
                                }
                                Log.Info ("VelreRex 4", "VelreRex Notify Ex: " + ex.Message);
                            }
                            
                            
                        };
                        // The completed event also fires after an error or a cancel; those are
                        // marked "Download Failed" and get no action to open the file.
                        client.DownloadFileCompleted += async (sender, e) => {
                            // e.Error covers network and file errors, and e.Cancelled covers a
                            // cancelled download. Either one gives the failed outcome.
                            bool failed = e.Error != null || e.Cancelled;
                            string outcome = failed ? "Download Failed" : "Download Completed";
                            try{
                                //start time delay before the final notification update
                                await Task.Delay(300);
                                Log.Info ("VelreRex 4", outcome + "...");
                                if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.N) {
                                    notificationBuilder.SetStyle (new Android.Support.V4.App.NotificationCompat.BigTextStyle ().BigText (outcome));
                                }
                                // These values are set again on the same builder, so the final
                                // notification stays in the "BRAREVEL" group at the same sort
                                // position.
                                notificationBuilder.SetLocalOnly (true)
                                    .SetOnlyAlertOnce (true)
                                    .SetPriority (notificationId)
                                    .SetGroup ("BRAREVEL")
                                    .SetSortKey (notificationId.ToString ());
                                // The tap action to open the file is attached only when the
                                // download ends well.
                                if (!failed)
                                    notificationBuilder.SetContentIntent (pendingIntent);
                                notificationBuilder.SetContentText (outcome);
                                notificationBuilder.SetProgress (0, 0, false);
                                notificationBuilder.SetOngoing (false);

                                // Uses the same notificationId, so it replaces the progress
                                // notification instead of adding a second one.
                                notificationManager.Notify (notificationId, notificationBuilder.Build ());

                                // Removes the file from the pending record so that a restart will
                                // not report it (again) as failed; a failed file is deleted, so the
                                // next tap fetches it again instead of opening what was left.
                                App.downloadItem.Remove (fileName);
                                App.inCompDownloadItem.Remove (filePath);
                                if (failed)
                                    File.Delete (filePath);

                                // Rewrites the set from the names that remain, so downloads still
                                // running stay listed for a restart.
                                editor = prefs.Edit ();
                                editor.Clear ().Apply ();
                                editor.PutStringSet ("pending_files", App.downloadItem);
                                editor.Apply ();
                            }catch(Java.Lang.Exception ex){
                                try{
                                    Log.Info ("VelreRex 4", "Download Completed...");
                                    //start time delay before the final notification update
                                    await Task.Delay(300);
                                    Log.Info ("VelreRex 4", "Download Completed...");
                                    if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.N) {
                                        notificationBuilder.SetStyle (new Android.Support.V4.App.NotificationCompat.BigTextStyle ().BigText (outcome));
                                    }
                                    notificationBuilder.SetLocalOnly (true)
                                        .SetOnlyAlertOnce (true)
                                        .SetPriority (notificationId)
                                        .SetGroup ("BRAREVEL")
                                        .SetSortKey (notificationId.ToString ());
                                    if (!failed)
                                        notificationBuilder.SetContentIntent (pendingIntent);
                                    notificationBuilder.SetContentText (outcome);
                                    notificationBuilder.SetProgress (0, 0, false);
                                    notificationBuilder.SetOngoing (false);

                                    notificationManager.Notify (notificationId, notificationBuilder.Build ());

                                    App.downloadItem.Remove (fileName);
                                    App.inCompDownloadItem.Remove (filePath);
                                    if (failed)
                                        File.Delete (filePath);

                                    editor = prefs.Edit ();
                                    editor.Clear ().Apply ();
                                    editor.PutStringSet ("pending_files", App.downloadItem);
                                    editor.Apply ();
                                }catch(System.Exception){
                                }
                            }

                        };
                        // The completed handler awaits its own delay, so it can still be finishing
                        // after this await returns and the using block disposes the client.
                        await client.DownloadFileTaskAsync (url, filePath);
                    }
                } catch (Android.OS.OperationCanceledException) {
                    // This throws a .NET cancellation only when _cts was cancelled. Otherwise the
                    // method returns quietly.
                    _cts.Token.ThrowIfCancellationRequested ();
                    return;
                } catch (Java.Lang.Exception) {
                    return;
                } catch (WebException) {
                    // A network error, timeout or bad address: the completed handler reports it.
                    return;
                } finally {
                    // Reads the shared _cts, which the latest start replaced. The message is sent
                    // on the main thread so subscribers may update the UI.
                    if (_cts.IsCancellationRequested) {
                        DownloadMessage message = new DownloadMessage ();
                        Xamarin.Forms.Device.BeginInvokeOnMainThread (() => {
                            MessagingCenter.Send (message, "CancelledDownloadTask");
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the most recent download's source. ThrowIfCancellationRequested runs first and
        /// throws if that source was already cancelled.
        /// </summary>
        public override void OnDestroy ()
        {

            if (_cts != null) {
                _cts.Token.ThrowIfCancellationRequested ();
                _cts.Cancel ();
            }



            base.OnDestroy ();

        }

        /// <summary>
        /// Runs when the app's task is removed. It clears all of the app's notifications and saves
        /// the names still downloading, so a null-intent restart can report them as failed.
        /// </summary>
        public override void OnTaskRemoved (Intent rootIntent)
        {
            Log.Info ("VelreRex 4", "OnTaskRemoved");

            NotificationManager manager = (NotificationManager)ApplicationContext.GetSystemService (Context.NotificationService);
            manager.CancelAll ();
            prefs = PreferenceManager.GetDefaultSharedPreferences (this);
            editor = prefs.Edit ();
            editor.PutStringSet ("pending_files", App.downloadItem);
            editor.Apply ();

            base.OnTaskRemoved (rootIntent);

        }



    }

    /// <summary>
    /// WebClient that applies its Timeout, in milliseconds, to each request as it is created.
    /// Timeout must therefore be set before a download starts.
    /// </summary>
    public class MyWebClient : WebClient
    {
        public int Timeout { get; set; }
        protected override WebRequest GetWebRequest (System.Uri address)
        {
            var result = base.GetWebRequest (address);
            result.Timeout = Timeout;
            return result;
        }
    }
}
