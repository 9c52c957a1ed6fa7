using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using Utils;

using kekole = Badge.Plugin;
using Xamarin.Forms.PlatformConfiguration;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CongratulationsPage : ContentPage
	{
		public CongratulationsPage ()
		{
			InitializeComponent ();

            Title = Resx.AppResources.lbl_menu;

            // Back button rebuilds the main page with Gamification as its detail page instead of
            // popping the navigation stack.
            var playBtn = new ToolbarItem() { Icon = new FileImageSource() { File = "chevron_left.png" } };
            playBtn.Clicked += async (sender, e) =>
            {
                var mainPage = new MainPage();

                NavigationPage MasterDetails = new NavigationPage(new Gamification(false));

                // Bar colours come from App settings so the rebuilt navigation page matches the
                // rest of the app.
                MasterDetails.BarBackgroundColor = Color.FromHex(App.BarBackgroundColor);
                MasterDetails.BarTextColor = App.BarTextColor;

                mainPage.Detail = MasterDetails;
                mainPage.IsPresented = false;

                await GeneralUtils.SetMainPage(mainPage);
            };

            ToolbarItems.Add(playBtn);
        }
        void GoToBackOffice(object sender, EventArgs e)
        {
            // OpenUri hands the address to the system browser.
            Device.OpenUri(new Uri("http://www.vendor-site.example/"));
        }
    }
}
