/*
 * Styles native Entry controls with a transparent background, 20-pixel padding on every side and
 * the OpenSans Light font from the app's assets.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;

namespace VelreRex.Droid
{
	internal class NoBorderEntryRenderer : EntryRenderer
	{		
		protected override void OnElementChanged (ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged (e);
		
			// Control is null until a native view exists.
			if(Control != null)
			{
				Control.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
				Control.SetPadding (20, 20, 20, 20);
				Control.Typeface = Typeface.CreateFromAsset (Forms.Context.Assets, "OpenSans-Light.ttf");
			}
		}
	}
}
