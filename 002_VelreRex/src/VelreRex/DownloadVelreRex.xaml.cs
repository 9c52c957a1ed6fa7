/*
 * A page that shows one of two labels depending on the user's language and offers store links. The
 * back button rebuilds the main page around Gamification(false). Each store handler opens its
 * address through the platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using Utils;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DownloadVelreRex : ContentPage
	{
        /// <summary>
        /// A field initializer, so UserInfo is read once before the constructor body runs and is
        /// never refreshed while the page exists.
        /// </summary>
        UserInfo userInfo = UserInfo.GetUserInfo();
        public DownloadVelreRex ()
		{
			InitializeComponent ();

            Title = Resx.AppResources.lbl_menu;

            var backButton = new ToolbarItem() { Icon = new FileImageSource() { File = "chevron_left.png" } };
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

            // Both labels start hidden, then exactly one is shown below.
            lbl_ru.IsVisible = false;
            lbl_else.IsVisible = false;

            // Only an exact "ru" selects the Russian label. Any other language gets lbl_else, and
            // a null CurrLang throws here.
            if (userInfo.CurrLang.Equals("ru"))
            {
                lbl_ru.IsVisible = true;
                lbl_else.IsVisible = false;

            }
            else
            {
                lbl_else.IsVisible = true;
                lbl_ru.IsVisible = false;
            }
        }

        void GoToAppStore(object sender, EventArgs e)
        {
            // The App Store link, meant for the iOS button.
            Device.OpenUri(new Uri("https://itunes.apple.com/us/app/YOUR_APP_NAME/idYOUR_APP_ID?mt=8"));
        }

        void GoToPlayStore(object sender, EventArgs e)
        {
            // The Play Store link, meant for the Android button.
            Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID&hl=en"));
        }
    }
}
