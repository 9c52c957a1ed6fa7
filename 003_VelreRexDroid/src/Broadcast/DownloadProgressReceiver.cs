/*
 * Relays download commands sent by in-app broadcast, chosen by the "SerSignal" extra. "Start"
 * copies the URL, target path and file name into an intent for DownloadNotificationService and
 * starts it. "Stop" posts one plain notification for each name in the shared App.downloadItem
 * list, which the service fills and empties. The receiver itself holds no state.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Runtime;
using Android.Util;
using Java.Util;
using Java.Lang;
using VelreRex.Droid.Services;
using File = System.IO.File;
using NotificationCompat = Android.Support.V4.App.NotificationCompat;
using Path = System.IO.Path;
using VelreRex.Messages;
using Xamarin.Forms;
using Uri = Android.Net.Uri;


namespace VelreRex.Droid.Broadcast
{
    /// <summary>
    /// With Exported = false, other apps cannot deliver broadcasts to it. The filter lists the
    /// single action it answers.
    /// </summary>
    [BroadcastReceiver (Enabled = true, Exported = false)]
    [IntentFilter (new[] { "com.eltevik.velrerex.DBC" })]
    public class DownloadProgressReceiver : BroadcastReceiver
    {
        public DownloadProgressReceiver ()
        {
        }

        public override void OnReceive (Context context, Intent intent)
        {
            try{
                string ser = intent.GetStringExtra ("SerSignal");
                // A missing extra leaves ser null, so Equals throws and the empty catch drops the
                // broadcast. Any value other than "Start" or "Stop" does nothing.
                if (ser.Equals ("Start")) {
                    ForStart (context, intent);

                } else if (ser.Equals ("Stop")) {
                    ForStop (context, intent);
                }
            }catch(System.Exception){
                
            }
            
        }
        void ForStart (Context context, Intent intent)
        {
            try{
                string url, filePath, fileName;
                url = intent.GetStringExtra ("Url");
                filePath = intent.GetStringExtra ("FilePath");
                fileName = intent.GetStringExtra ("FileName");

                // The three extras are copied one for one. The service reads them back under the
                // same keys, so a renamed key must be renamed in both places.
                Intent serviceIntent = new Intent (context, typeof (DownloadNotificationService));
                serviceIntent.PutExtra ("Url", url);
                serviceIntent.PutExtra ("FilePath", filePath);
                serviceIntent.PutExtra ("FileName", fileName);
                context.StartService (serviceIntent);
            }catch(System.Exception){
                
            }
            
        }

        void ForStop (Context context, Intent intent)
        {
            Log.Info ("VelreRex 4", "broadcast ForStop :");
            foreach (string fileName in App.downloadItem) {
                // The ID is the current 12-hour time read as a hhmmssfff number plus the name's
                // index. For example, 3:04:05.678 with index 2 gives 30405678 + 2 = 30405680, so
                // names handled in the same millisecond differ only by their index.
                int NotificationId = int.Parse (DateTime.Now.ToString ("hhmmssfff")) + App.downloadItem.IndexOf (fileName);
                var notificationBuilder = new Android.App.Notification.Builder (context)
                    .SetSmallIcon (Resource.Drawable.logo)
                    .SetContentTitle (fileName)
                    .SetContentText ("OnReceive")
                    .SetAutoCancel (true)
                    .SetSound (null)
                    .SetVibrate (new long[] { 0L });
                if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) {
                    notificationBuilder.SetColor (unchecked((int)0xFF284A8E));
                }
                var notificationManager = context.GetSystemService (global::Android.Content.Context.NotificationService) as Android.App.NotificationManager;
                // SetProgress(0, 0, false) shows no progress bar, so the notification is plain
                // text.
                notificationBuilder.SetProgress (0, 0, false);
                notificationManager.Notify (NotificationId, notificationBuilder.Build ());
            };
        }
    }
}
