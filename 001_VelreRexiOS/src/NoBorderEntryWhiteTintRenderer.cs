using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Renders;




[assembly: ExportRenderer(typeof(NoBorderEntry), typeof(VelreRex.iOS.NoBorderEntryWhiteTintRenderer))]
namespace VelreRex.iOS
{
    public class NoBorderEntryWhiteTintRenderer : EntryRenderer
    {
        /// <summary>
        /// Only calls the base renderer, so RowEntryForFilter looks like a standard Entry.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
        }
    }
}
