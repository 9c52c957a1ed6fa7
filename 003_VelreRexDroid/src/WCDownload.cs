/*
 * Android IWebClient implementation. On a worker thread, DownloadUrl turns the name into a path in
 * the public Downloads folder. Unless that name is already downloading, it deletes files left
 * half-done by an earlier run. It then sends "DownloadNotiBar" through MessagingCenter to start a
 * download, or opens the file if it already exists. MyShare does nothing.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Util;
using Java.Net;
using Java.Util;
using VelreRex.Interfaces;
using VelreRex.Messages;
using Console = System.Console;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;
using File = System.IO.File;
using Xamarin.Forms;
using System.Collections.Generic;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.WCDownload))]
namespace VelreRex.Droid
{
    public class WCDownload : IWebClient
    {
        string path;
        Context ctx;
        public WCDownload ()
        {
            
        }

        public void DownloadUrl (string urlToDownload, string fileName)
        {
            
            // Task.Run moves storage and preference work off the caller's thread. The caller gets
            // no task to await and no error result.
            Task.Run (() => {
                try{
                    
                    // Spaces and "%20" both become underscores, e.g. "My File%20A.pdf" becomes
                    // "My_File_A.pdf". The same cleaned name is then checked against
                    // App.downloadItem and used on disk.
                    fileName = fileName.Replace (" ", "_");
                    fileName = fileName.Replace ("%20", "_");
                    string downloadsPath = Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryDownloads).AbsolutePath;
                    path = Path.Combine (downloadsPath, fileName);
                    // A name that is already downloading is ignored: there is no message and no
                    // open.
                    if (!App.downloadItem.Contains (fileName)) {

                        ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (Xamarin.Forms.Forms.Context);
                        ICollection<string> pendingFiles = prefs.GetStringSet ("pending_files", new List<string> ());
                        // Each entry left in "pending_files" by an earlier run names a half
                        // downloaded file, which is deleted; those still downloading are kept.
                        foreach (string file in pendingFiles) {
                            System.Diagnostics.Debug.WriteLine ("Intent file :" + file);
                            if (!App.downloadItem.Contains (file))
                                File.Delete (Path.Combine (downloadsPath, file));
                        }
                        // Clears all default preferences. The service writes a new set when the
                        // next download begins.
                        prefs.Edit ().Clear ().Apply ();

                        // An existing file is taken as complete, since half-done files from
                        // earlier runs were just deleted and running downloads were skipped above.
                        if (!File.Exists (path)) {
                            DownloadMessage message = new DownloadMessage { Url = urlToDownload, FilePath = path, FileName = fileName };
                            Xamarin.Forms.Device.BeginInvokeOnMainThread (() => {
                                MessagingCenter.Send (message, "DownloadNotiBar");
                            });
                        } else {
                            OpenDownload openFile = new OpenDownload ();
                            openFile.OpenFile (path);
                        }
                    }
                }catch(Java.Lang.Exception){

                }

            });

        }

        public void MyShare (string fileName)
        {
           
        }
    }
}
