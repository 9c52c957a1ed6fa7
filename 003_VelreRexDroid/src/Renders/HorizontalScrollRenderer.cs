/*
 * Android renderer for HorizontalScroll that keeps the scrollbar of the native view's first child
 * visible. It subscribes to the element's property changes, and each change turns on that child's
 * horizontal scrollbar and stops it from fading.
 */
using System.ComponentModel;
using Android.Content;
using VelreRex.Droid.Renders;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(VelreRex.Renders.HorizontalScroll), typeof(HorizontalScrollRenderer))]
namespace VelreRex.Droid.Renders
{
    public class HorizontalScrollRenderer : ScrollViewRenderer
    {


        protected override void OnElementChanged (VisualElementChangedEventArgs e)
        {
            base.OnElementChanged (e);
            // This returns when an old element is being replaced or no element is set, so the
            // handler is attached only on a first attach.
            if (e.OldElement != null || this.Element == null) {
                return;
            }

            e.NewElement.PropertyChanged += OnElementPropertyChanged;
        }

        protected void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            // The settings go on the first child, not on this renderer, and only once that child
            // exists. A property change before any child is added does nothing.
            if (this.ChildCount > 0) {
                this.GetChildAt (0).HorizontalScrollBarEnabled = true;
                this.GetChildAt (0).ScrollbarFadingEnabled = false;
            }
        }
    }

}
