using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Renders;




[assembly: ExportRenderer(typeof(BrarevelEditor), typeof(VelreRex.iOS.BrarevelEditorRenderer))]
namespace VelreRex.iOS
{
    public class BrarevelEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // Text is forced to black, whatever TextColor the Editor sets.
                Control.TextColor = UIColor.Black;
            }
        }
    }
}
