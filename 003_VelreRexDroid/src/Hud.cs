/*
 * Implements the shared progress-indicator interface with AndHUD, posting every show and dismiss
 * to the UI thread so callers on any thread can use it.
 */
using AndroidHUD;
using Xamarin.Forms;
using Java.Security;


[assembly: Xamarin.Forms.Dependency (typeof (VelreRex.Droid.Hud))]
namespace VelreRex.Droid
{
	using Models = global::Models;
	public class Hud: Models.IHud
	{
		public Hud()
		{
		}

		public void Show()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
					AndHUD.Shared.Show(Forms.Context);
			});
		}

		public void Show(string message)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
					AndHUD.Shared.Show(Forms.Context, message);
			});
		}

		public void ShowToast(string message)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
					// Makes the same AndHUD call as Show(message), so a toast looks the same as a
					// labelled indicator.
					AndHUD.Shared.Show(Forms.Context, message); ;
			});
		}

		public void Dismiss()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
                AndHUD.Shared.Dismiss(Forms.Context);
            });
		}
	}
}
