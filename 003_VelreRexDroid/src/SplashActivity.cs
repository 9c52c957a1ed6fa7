/*
 * Acts as the launcher screen: it copies one group of notification extras from its own intent onto
 * a new intent for MainActivity, starts MainActivity and finishes, and NoHistory keeps it off the
 * back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Media;

namespace VelreRex.Droid
{
	[Activity (Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashActivity : AppCompatActivity
	{

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			var sendLogsignal = Intent.GetStringExtra("canSendLogs");
			var sendLogOutSignal = Intent.GetStringExtra("logout");
			var moveNumber = Intent.GetStringExtra("moveNumber");
			var moveStatus = Intent.GetStringExtra("moveStatus");
			var tokenNumber = Intent.GetStringExtra("tokenNumber");
			var Data = Intent.GetStringExtra("GcmBundleData");
			var profilePic = Intent.GetStringExtra("profilePic");

			var intent = new Intent (this, typeof (MainActivity));
			// Only the first matching extra is forwarded, in the order MainActivity checks them;
			// an intent carrying both logout and tokenNumber passes on logout only. GcmBundleData
			// goes along only when one branch matches.
			if(!string.IsNullOrEmpty(sendLogsignal))
			{
				intent.PutExtra("canSendLogs", sendLogsignal);
				intent.PutExtra("GcmBundleData", Data);
			}
			else if(!string.IsNullOrEmpty(sendLogOutSignal))
			{
				intent.PutExtra("logout", sendLogOutSignal);
				intent.PutExtra("GcmBundleData", Data);
			}
			else if (!string.IsNullOrEmpty(moveNumber) && !string.IsNullOrEmpty(moveStatus))
			{
				intent.PutExtra("moveNumber", moveNumber);
				intent.PutExtra("moveStatus", moveStatus);
				intent.PutExtra("GcmBundleData", Data);
			}
			else if(!string.IsNullOrEmpty(tokenNumber)) 
			{
				intent.PutExtra("GcmBundleData", Data);
				intent.PutExtra("tokenNumber", tokenNumber);
			}
			else if (!string.IsNullOrEmpty(profilePic))
			{
				intent.PutExtra("GcmBundleData", Data);
				intent.PutExtra("profilePic", profilePic);
			}

			// With no matching extra, MainActivity still starts, just without extras.
			StartActivity(intent);
			Finish ();

		}
	}
}
