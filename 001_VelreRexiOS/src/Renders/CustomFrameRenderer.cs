/*
 * Registers CustomFrameRenderer for Frame; it adds no members, so Frames get
 * VisualElementRenderer's base behaviour.
 */
using VelreRex.iOS.Renders;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(Frame), typeof(CustomFrameRenderer))]
namespace VelreRex.iOS.Renders
{
    public class CustomFrameRenderer : VisualElementRenderer<Frame>
    {
    }
}
