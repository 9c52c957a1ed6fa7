using Android.App;
using Android.Content;
using Android.OS;
using VelreRex.Messages;
using Xamarin.Forms;

namespace VelreRex.Droid
{
    /// <summary>
    /// Started by MainActivity on "Download" with the extras url, ImageName, UserName and IsUserPic.
    /// Keeps the picture as &lt;Documents&gt;/ImageName.png through ImageHelper and, once the file is
    /// there, tells App with "DownloadFinishedMessage".
    /// </summary>
    [Service]
    public class DownloaderService : Service
    {
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var helper = new ImageHelper { ImageName = intent.GetStringExtra("ImageName"), IsUserPic = intent.GetStringExtra("IsUserPic") };
            var userName = intent.GetStringExtra("UserName");

            helper.DownloadImageAsync(intent.GetStringExtra("url")).ContinueWith(task => {
                if (!System.IO.File.Exists(task.Result))
                    return;
                var message = new DownloadFinishedMessage { Url = intent.GetStringExtra("url"), FilePath = task.Result, UserName = userName, IsUserPic = helper.IsUserPic };
                Device.BeginInvokeOnMainThread(() => {
                    MessagingCenter.Send(message, "DownloadFinishedMessage");
                });
            });

            return StartCommandResult.NotSticky;
        }
    }
}
