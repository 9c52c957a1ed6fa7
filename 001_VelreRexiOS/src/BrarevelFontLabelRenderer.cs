using Foundation;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Renders;

[assembly: ExportRenderer(typeof(BrarevelFontLabel), typeof(VelreRex.iOS.BrarevelFontLabelRenderer))]
namespace VelreRex.iOS
{
    public class BrarevelFontLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // Runs only when the renderer is first attached, not when the element is swapped, so
            // scaling is turned on once.
            if (e.OldElement == null)
            {
                var label = Element as BrarevelFontLabel;
                if (!label.WantsScaling)
                    label.WantsScaling = true;
            }
        }
    }
}
