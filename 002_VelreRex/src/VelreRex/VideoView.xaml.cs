/*
 * Displays a page whose web_video element is loaded from the given URI. It sets the shared
 * App.VideoRotate flag while the page is visible, clears it on leaving, and then forces portrait.
 */
using Xamarin.Forms;

namespace VelreRex
{
    public partial class VideoView : ContentPage
    {
        public VideoView(string VideoUri)
        {
            InitializeComponent();
            web_video.Source = VideoUri;
        }

        protected override void OnAppearing()
        {
            App.VideoRotate = true;
            base.OnAppearing();
        }

        protected async override void OnDisappearing()
        {
            App.VideoRotate = false;
            // Clearing the flag alone does not change the current orientation, so the platform
            // handler from DependencyService puts the device back in portrait.
            DependencyService.Get<IOrientationHandler>().ForcePortrait();

            base.OnDisappearing();
        }
    }
}
