using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Foundation;
using UIKit;

[assembly: ExportRenderer(typeof(NoBorderEntry), typeof(VelreRex.iOS.NoBorderEntryRenderer))]
namespace VelreRex.iOS
{
    public class NoBorderEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// Only calls the base renderer, so RowEntry looks like a standard Entry.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
        }
    }

    /// <summary>
    /// Setting EdgeInsets stores nothing, so assigning it has no effect.
    /// </summary>
    public class BrarevelUIEntry : UITextField
    {
        UIEdgeInsets EdgeInsets
        {
            set
            {
            }
        }
    }
}
