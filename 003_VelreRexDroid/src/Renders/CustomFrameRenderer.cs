/*
 * Android renderer for CustomFrame. Each time the element changes, it replaces the native view's
 * background with the customFrameShape drawable, so the frame's look comes from that resource and
 * not from the Frame's own colour properties.
 */
using Android.Content;
using Android.Views;
using VelreRex.Droid.Renders;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(VelreRex.Renders.CustomFrame), typeof(CustomFrameRenderer))]
namespace VelreRex.Droid.Renders
{
	public class CustomFrameRenderer : VisualElementRenderer<Frame> {
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            
			SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.customFrameShape));
   

		}


	}
}
