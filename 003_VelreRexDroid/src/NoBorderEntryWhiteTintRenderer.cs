/*
 * Registers a renderer for NoBorderEntry that gives the native text field a transparent
 * background, 20-pixel padding, the OpenSans Light font and white hint text.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Widget;
using VelreRex;
using VelreRex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;

[assembly: ExportRenderer (typeof (NoBorderEntry), typeof (NoBorderEntryWhiteTintRenderer))]
namespace VelreRex.Droid
{
	class NoBorderEntryWhiteTintRenderer : EntryRenderer
	{		
		protected override void OnElementChanged (ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged (e);
		
			if(Control != null)
			{
				Control.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
				Control.SetPadding (20, 20, 20, 20);
				// The one difference from NoBorderEntryRenderer: hint text is drawn in white.
				Control.SetHintTextColor(global::Android.Graphics.Color.White);
				Control.Typeface = Typeface.CreateFromAsset (Forms.Context.Assets, "OpenSans-Light.ttf");
			}
		}
	}
}
