/*
 * Registers OpenDownloadRenderer for the shared OpenDownload element, with UIWebView as its native
 * view type; element changes go straight to the ViewRenderer base handling.
 */
using Foundation;
using VelreRex.iOS.Renders;
using VelreRex.Models;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(OpenDownload), typeof(OpenDownloadRenderer))]
namespace VelreRex.iOS.Renders
{
    public class OpenDownloadRenderer : ViewRenderer<OpenDownload, UIWebView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<OpenDownload> e)
        {
            base.OnElementChanged(e);
        }
    }
}
