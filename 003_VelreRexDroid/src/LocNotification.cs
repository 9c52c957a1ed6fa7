/*
 * Posts a local notification with the given title, text and badge count and the default
 * notification sound; tapping it reopens MainActivity.
 */
using Xamarin.Forms;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Media;
using DToast = AndroidHUD.AndHUD;

[assembly: Dependency (typeof (VelreRex.Droid.LocNotification))]
namespace VelreRex.Droid
{
	using Models = global::Models;
	public class LocNotification: Models.ILocalNotification
	{
		public LocNotification()
		{
		}

		public void Notify (string action, string body,int badge)
		{
			Context context = Forms.Context.ApplicationContext;

			var resultIntent = new Intent (context, typeof (MainActivity));
			resultIntent.AddFlags (ActivityFlags.ClearTop);
			// ClearTop removes activities above an existing MainActivity; UpdateCurrent updates
			// the pending intent for request code 4 instead of making another.
			PendingIntent resultPendingIntent = PendingIntent.GetActivity (context, 4, resultIntent, PendingIntentFlags.UpdateCurrent);

			Notification.Builder mBuilder =
				new Notification.Builder (context)
					.SetSmallIcon (Resource.Drawable.Icon)
					.SetContentTitle (action)
					.SetContentText (body)
					.SetAutoCancel (true)
					.SetContentIntent (resultPendingIntent)
					.SetSound (RingtoneManager.GetDefaultUri (RingtoneType.Notification))
					.SetNumber (badge);

			// SetColor exists only from API 21; unchecked is needed because the ARGB literal is
			// above int.MaxValue.
			if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) 
			{
				mBuilder.SetColor(unchecked((int)0xFF284A8E));
			}

			NotificationManager manager = context.GetSystemService (Context.NotificationService) as NotificationManager;
			// Every call uses id 4, so a new notification replaces the one already shown rather
			// than stacking.
			manager.Notify (4, mBuilder.Build ());
		}
	}
}
