/*
 * Registers HorizontalScrollRenderer for HorizontalScroll, built on ScrollViewRenderer; both of
 * its methods have empty bodies.
 */
using System.ComponentModel;
using VelreRex.iOS.Renders;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(VelreRex.Renders.HorizontalScroll), typeof(HorizontalScrollRenderer))]
namespace VelreRex.iOS.Renders
{
    public class HorizontalScrollRenderer : ScrollViewRenderer
    {

        /// <summary>
        /// Overrides with an empty body that does not call base.OnElementChanged, so the
        /// ScrollViewRenderer handling for element changes is not run.
        /// </summary>
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {

        }

        void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }
    }
}
