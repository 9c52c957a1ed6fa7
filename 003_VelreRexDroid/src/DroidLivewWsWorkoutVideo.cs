/*
 * Plays a video URL by starting a full-screen landscape activity that loads the URL into a WebView
 * with JavaScript enabled. The URL travels in the intent extras under the key "url". Every way out
 * of the activity (back, pause, stop, destroy) first loads a blank page, which halts playback, and
 * then calls Finish. So the video closes as soon as the activity leaves the foreground, and
 * NoHistory keeps it off the back stack.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using Xamarin.Forms;

using VelreRex.Droid;
using Data;
using Android.Media;
using WebView = Android.Webkit.WebView;

namespace VelreRex.Droid
{
	public class WorkoutVideo_Android : Java.Lang.Object, IWorkoutVideo
	{
        public void Play(string url)
        {
            // Forms.Context supplies the context used to start the activity, so Play works without
            // a reference to the current Android activity.
            var intent = new Intent(Forms.Context, typeof(WorkoutVideoView));

            var extras = new Bundle();

            extras.PutString("url", url);

            intent.PutExtras(extras);

            Forms.Context.StartActivity(intent);
        }
    }

    [Activity(Label = "Training Products", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape, Theme = "@android:style/Theme.Black.NoTitleBar.Fullscreen", NoHistory = true)]
    public class WorkoutVideoView : Activity
    {
        WebView web_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.VIdeoWebView);

            web_view = FindViewById<WebView>(Resource.Id.webview);

            web_view.Settings.JavaScriptEnabled = true;

            // This key must match the one set in Play. The activity expects extras to be present,
            // so it should only be started through Play.
            var url = this.Intent.Extras.GetString("url");

            web_view.LoadUrl(url);
        }

        public override void OnBackPressed()
        {

            try
            {
                // Loading a blank page stops any audio or video still playing before the activity
                // closes.
                web_view.LoadUrl("about:blank");
                WSRecruitment.SetUserLanguage(App.CurLangCode);
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, so back navigation still goes ahead.
                Console.WriteLine(ex.Message);
            }
            base.OnBackPressed();
            Finish();
        }

        protected override void OnStop()
        {
            web_view.LoadUrl("about:blank");
            base.OnStop();
            Finish();
        }

        protected override void OnPause()
        {
            // Finishing on pause means turning off the screen or switching apps ends the video
            // rather than pausing it.
            web_view.LoadUrl("about:blank");
            base.OnPause();
            Finish();
        }

        protected override void OnDestroy()
        {
            web_view.LoadUrl("about:blank");
            base.OnDestroy();
            Finish();
        }
    }
}
