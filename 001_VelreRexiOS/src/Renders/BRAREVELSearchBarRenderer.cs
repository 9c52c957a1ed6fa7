using System.ComponentModel;
using Renders;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(SearchBar), typeof(BRAREVELSearchBarRenderer))]

namespace Renders
{
    public class BRAREVELSearchBarRenderer : SearchBarRenderer
    {
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // The search field background image is loaded from the app bundle by name. Control
                // is null until the native search bar exists, which is why the null check comes
                // first.
                Control.SetSearchFieldBackgroundImage(UIImage.FromBundle("leosearchbar"), UIControlState.Normal);
            }
        }
    }
}
