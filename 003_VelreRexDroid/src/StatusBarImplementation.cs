/*
 * Hides and restores the status bar of the current Forms activity by setting the Fullscreen window
 * flag, saving the window flags on hide and writing them back on show.
 */
using System;
using Android.App;
using Android.Views;
using Xamarin.Forms;

[assembly: Dependency(typeof(VelreRex.Droid.StatusBarImplementation))]
namespace VelreRex.Droid
{
	using Models = global::Models;
	public class StatusBarImplementation: Models.IStatusBar
	{
		public StatusBarImplementation()
		{
		}

		private WindowManagerFlags _originalFlags;

		public void HideStatusBar() 
		{
			var activity = (Activity)Forms.Context;
			var attrs = activity.Window.Attributes;
			_originalFlags = attrs.Flags;

			attrs.Flags |= WindowManagerFlags.Fullscreen;
			activity.Window.Attributes = attrs;
		}

		public void ShowStatusBar() 
		{
			var activity = (Activity)Forms.Context;
			var attrs = activity.Window.Attributes;
			// If no hide has happened yet, the saved flags are zero.
			attrs.Flags = _originalFlags;
			activity.Window.Attributes = attrs;
		}
	}
}
