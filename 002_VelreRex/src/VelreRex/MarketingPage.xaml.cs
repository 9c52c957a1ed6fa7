/*
 * Carousel of marketing slides whose visible sections depend on the stored user's language, with
 * buttons that replace the app's main page with signup, login or a privacy page inside a
 * navigation page. Both constructors build the view and choose the language section. They then
 * subscribe this instance to "RedirectToMarketing" messages, so a non-empty CancelledMessage text
 * appears as an error alert on the main thread.
 */
using VelreRex.Messages;
using VelreRex.Resx;
using Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketingPage : CarouselPage
    {
        private async void signup(object sender, EventArgs e)
        {
            await Utils.GeneralUtils.SetMainPage(new SignupPage());
        }

        private async void login(object sender, EventArgs e)
        {
            await Utils.GeneralUtils.SetMainPage(new LoginPage());
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the user is loaded by the time
        /// FillMarketingData reads CurrLang.
        /// </summary>
        UserInfo userInfo = UserInfo.GetUserInfo();
        // isDashBoard: passed true by the privacy pages' back buttons; the slider shows the same either way.
        public MarketingPage(bool isDashBoard = false)
        {
            InitializeComponent();
            FillMarketingData();
            GetWebserviceResponse();
        }

        /// <summary>
        /// pgID must be a valid index into Children. The slide is selected after setup, so the
        /// carousel opens on it.
        /// </summary>
        public MarketingPage(int pgID)
        {
            InitializeComponent();
            FillMarketingData();
            GetWebserviceResponse();
            CurrentPage = this.Children[pgID];
        }
        /// <summary>
        /// Hides everything, then shows exactly one stack. "ru" gets stck_ru with lbl_ru, and "vi",
        /// "fr" and "sv" get stck_vi with lbl_else. Any other code gets stck_else with lbl_else,
        /// including a different case such as "RU", because string Equals is ordinal.
        /// </summary>
        private void FillMarketingData()
        {
            stck_else.IsVisible = false;
            stck_ru.IsVisible = false;
            stck_vi.IsVisible = false;
            lbl_ru.IsVisible = false;
            lbl_else.IsVisible = false;
            if (userInfo.CurrLang.Equals("ru"))
            {
                stck_ru.IsVisible = true;
                lbl_ru.IsVisible = true;
                lbl_else.IsVisible = false;
                stck_else.IsVisible = false;
                stck_vi.IsVisible = false;
            }
            else if (userInfo.CurrLang.Equals("vi") || userInfo.CurrLang.Equals("fr") || userInfo.CurrLang.Equals("sv"))
            {
                stck_vi.IsVisible = true;
                lbl_else.IsVisible = true;
                lbl_ru.IsVisible = false;
                stck_ru.IsVisible = false;
                stck_else.IsVisible = false;
            }
            else
            {
                stck_else.IsVisible = true;
                lbl_else.IsVisible = true;
                lbl_ru.IsVisible = false;
                stck_ru.IsVisible = false;
                stck_vi.IsVisible = false;
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
        }

        private async void PrivacyAndPolicy(object sender, EventArgs e)
        {
            await Utils.GeneralUtils.SetMainPage(new NavigationPage(new PrivacyAndPolicy()) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = App.BarTextColor });
        }

        private async void DataProtection(object sender, EventArgs e)
        {
            await Utils.GeneralUtils.SetMainPage(new NavigationPage(new DataProtection()) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = App.BarTextColor });
        }

        protected void GetWebserviceResponse()
        {
            MessagingCenter.Subscribe<CancelledMessage>(this, "RedirectToMarketing", (message) =>
            {
                if (!string.IsNullOrEmpty(message.Message))
                {
                    // Messages may arrive off the UI thread, so the alert is marshalled onto it
                    // and is not awaited.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert(AppResources.err_title, message.Message, AppResources.msg_ok);
                    });


                }
            }
            );
        }
    }
}
