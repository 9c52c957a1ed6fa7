using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using Models;
using VelreRex.Interfaces;
using Newtonsoft.Json;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.WCDownload))]
namespace VelreRex.iOS
{
    public class WCDownload : VelreRex.Interfaces.IWebClient
    {
        string path;
        IHud hud;

        public WCDownload()
        {
            path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            hud = new Hud();
        }

        public void DownloadUrl(string urlToDownload, string fileName)
        {
            hud.Show();
            string localPath = path + "/";

            // Combining a single path returns it unchanged, so the save location is Documents with
            // a trailing slash.
            string saveLocation = System.IO.Path.Combine(localPath);
            if (!Directory.Exists(saveLocation))
                Directory.CreateDirectory(saveLocation);

            var client = new MyWebClient();
            {
                var pref = NSUserDefaults.StandardUserDefaults;
                string prefFileName = "pendingDonwload";
                var pending = pref.StringForKey(prefFileName);
                // A missing preference is read as an empty list. Downloads that are still pending
                // survive restarts, stored as a JSON array of file names.
                var pendingList = JsonConvert.DeserializeObject<List<string>>(pending ?? "[]") ?? new List<string>();

                client.DownloadFileCompleted += (sender, args) =>
                {
                    // Completion runs whether or not the download succeeded, so a failed download
                    // also clears its pending entry and closes the HUD.
                    pendingList.Remove(fileName);
                    pref.SetString(JsonConvert.SerializeObject(pendingList), prefFileName);

                    hud.Dismiss();
                    if (args.Error == null)
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Xamarin.Forms.MessagingCenter.Send(new VelreRex.Messages.DownloadMessage { FilePath = Path.Combine(saveLocation, fileName), FileName = fileName, IsCompleted = true }, "CompleteDownloadFile"));
                };

                // Fire-and-forget: DownloadUrl returns at once, and any exception in the task is
                // not seen here.
                Task.Run(async () =>
                {
                    await client.DownloadFileTaskAsync(urlToDownload, Path.Combine(saveLocation, fileName));
                });
            }
        }
        public void MyShare(string filePath)
        {
        }
    }
}
