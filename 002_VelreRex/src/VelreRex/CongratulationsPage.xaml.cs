/*
 * A confirmation page whose back toolbar button rebuilds the main page around a fresh Gamification
 * detail with App's bar colours. Its one handler opens an external website in the system browser.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using Utils;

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

            var backButton = new ToolbarItem() { Icon = new FileImageSource() { File = "chevron_left.png" } };
            // Replaces the whole main page instead of popping, so the user always lands on
            // Gamification(false) with the flyout closed.
            backButton.Clicked += async (sender, e) =>
            {
                var mainPage = new MainPage();

                NavigationPage detail = new NavigationPage(new Gamification(false));

                detail.BarBackgroundColor = Color.FromHex(App.BarBackgroundColor);
                detail.BarTextColor = App.BarTextColor;

                mainPage.Detail = detail;
                mainPage.IsPresented = false;

                await GeneralUtils.SetMainPage(mainPage);
            };

            ToolbarItems.Add(backButton);
        }
        void GoToBackOffice(object sender, EventArgs e)
        {
            // Hands the address to the platform, which leaves the app for the browser.
            Device.OpenUri(new Uri("http://www.vendor-site.example/"));
        }
    }
}
