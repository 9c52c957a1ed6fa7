/*
 * Shows a fixed list of eleven languages. When one is tapped, it asks the server to switch the
 * user's language, logs in again with the stored credentials and refreshes the locally saved gauge
 * data, then decides where to go. A tap flows from Language_ItemTapped to ChangeLang, which calls
 * InitGaugeData. The languages field is both the source of the list view and the table the tap
 * handler reads codes from. Back navigation swaps the master-detail page's detail to the dashboard
 * rather than popping this page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Data;
using Models;
using VelreRex.Models;
using Utils;

namespace VelreRex
{
    public partial class ChangeLanguage : ContentPage
    {
        /// <summary>
        /// Filled once by FillData in the constructor and then set as ItemsSource, so the list view
        /// and the tap handler index the same list object.
        /// </summary>
        List<ChangeLanguageM> languages = new List<ChangeLanguageM>();
        public ChangeLanguage()
        {
            InitializeComponent();
            Title = Resx.AppResources.lbl_menu;
            FillData();
            lvLanguage.ItemsSource = languages;
            
           
        }

        /// <summary>
        /// Being async void, it returns to the tap handler at its first await; the try block below
        /// catches failures from everything after the connectivity check.
        /// </summary>
        private async void ChangeLang(string languageCode)
        {

            // Without a connection nothing is sent to the server and no progress indicator is
            // shown.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
                return;
            }


              global::Models.IHud hud = DependencyService.Get<global::Models.IHud>();
              hud.Show("");

            try
            {
                // The re-login and gauge refresh below run whatever code the server returns, so
                // the session and cached gauge values are renewed even when the language change is
                // refused.
                ResponseStatus response = await WSRecruitment.SetUserLanguage(languageCode);

               
                var user = UserInfo.GetUserInfo();
                await WSRecruitment.Login(user.UserName, user.Password);

                // InitGaugeData swallows its own errors, so execution reaches the dismiss here
                // even if the gauge refresh failed.
                await InitGaugeData();
                hud.Dismiss();


                // Code 1 rebuilds the main page so the new language takes effect; 0 and any other
                // code show the server's message and stay on this page.
                if (response.Code.Equals(0)) //Failed
                {
                    await DisplayAlert(Resx.AppResources.err_title,response.Message, Resx.AppResources.msg_ok);
                    return;
                }else if(response.Code.Equals(1)) //Sucess
                {
                    await GeneralUtils.SetMainPage(new MainPage());
                    return;
                }
                else //Any other code
                {
                    await DisplayAlert(Resx.AppResources.err_title, response.Message, Resx.AppResources.msg_ok);
                    return;
                }
            }
           catch (Exception e)
            {
                // Reached when the server call, the re-login or reading the stored user throws;
                // the indicator is closed so it does not stay on screen.
                hud.Dismiss();
                await DisplayAlert(Resx.AppResources.err_title,e.Message, Resx.AppResources.msg_ok);
            }
           
        }

        /// <summary>
        /// Rebuilds the main page without sending any language change.
        /// </summary>
        private async void RedirectTo(object sender, EventArgs e)
        {
            await GeneralUtils.SetMainPage(new MainPage());
        }

        /// <summary>
        /// The order here is the display order, and each CountryCode is the value sent to the
        /// server when that row is tapped.
        /// </summary>
        private void FillData()
        {
            languages.Add(new ChangeLanguageM() {CountryFlag= "img_flag_en.png", CountryName= "UK English", CountryCode="en" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_fr.png", CountryName = "French" ,CountryCode = "fr" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_sv.png", CountryName = "Swedish", CountryCode = "sv" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_tk.png", CountryName = "Turkish" ,CountryCode = "tr" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_ru.png", CountryName = "Russian",CountryCode = "ru" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_zh.png", CountryName = "Chinese",CountryCode = "zh" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_vi.png", CountryName = "Vietnamese",CountryCode = "vi" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_ar.png", CountryName = "Arabic", CountryCode = "ar" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_pk.png", CountryName = "Urdu", CountryCode = "ur" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_gr.png", CountryName = "German", CountryCode = "de" });
            languages.Add(new ChangeLanguageM() { CountryFlag = "img_flag_fi.png", CountryName = "Finnish", CountryCode = "fi" });
        }

        private void Language_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is located in the bound list and its position is used against
            // languages, which is the same list, so tapping the third row yields "sv".
            int index = (lvLanguage.ItemsSource as List<ChangeLanguageM>).IndexOf(e.Item as ChangeLanguageM);

            String languageCode = languages[index].CountryCode;
            ChangeLang(languageCode); 
        }

        /// <summary>
        /// Fetches the journey record and copies its string fields into the gauge data as integers.
        /// Any failed call or parse jumps to the empty catch before Save is reached, so the stored
        /// gauge data keeps its earlier values.
        /// </summary>
        public async Task InitGaugeData()
        {
            try
            {
                global::Models.BRAREVELJourney brareVelJourney = await WSGaming.GetBrarevelJourney("");

                Models.GaugeData gd = VelreRex.Models.GaugeData.GetGaugeData();
                gd.Gl = Int32.Parse(brareVelJourney.Parent.Get_VelreRex);
                gd.Ve = Int32.Parse(brareVelJourney.Parent.Email_Verified);
                // Lm is 0 only for the exact, case-sensitive value "Customer"; any other customer
                // type gives 1.
                if (brareVelJourney.Parent.CustomerType.Equals("Customer"))
                    gd.Lm = 0;
                else
                    gd.Lm = 1;
                gd.Inv = Int32.Parse(brareVelJourney.Parent.Invite);

                // The team count collapses to a flag: "0" gives 0 and "3" gives 1, while a
                // negative count matches neither branch and leaves Mt as it was loaded.
                if(Int32.Parse(brareVelJourney.Parent.MyTeamCount)==0)
                    gd.Mt = 0;
                else if (Int32.Parse(brareVelJourney.Parent.MyTeamCount) >= 1)
                    gd.Mt = 1;

                gd.Inv10 = Int32.Parse(brareVelJourney.Parent.Invite_10);
                gd.Fu = Int32.Parse(brareVelJourney.Parent.FollowUp);
                gd.Inv100 = Int32.Parse(brareVelJourney.Parent.Invite_100);
                gd.Br = Int32.Parse(brareVelJourney.Parent.Bronze);
                gd.Sl = Int32.Parse(brareVelJourney.Parent.Silver);
                gd.Go = Int32.Parse(brareVelJourney.Parent.Gold);
                gd.Pl = Int32.Parse(brareVelJourney.Parent.Platinum);
                gd.CurrentRank = brareVelJourney.Parent.RankTitle;
                gd.Save();
            }
            catch (Exception)
            {

               
            }
          
        }

        /// <summary>
        /// When the app's main page is a MasterDetailPage, its detail becomes a fresh Dashboard and
        /// returning true stops the default back action. If the cast fails, the exception is caught
        /// and the platform default runs instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                MasterDetailPage masterDetailPage = (MasterDetailPage)Application.Current.MainPage;
                masterDetailPage.Detail = new NavigationPage(new Dashboard()) {BarTextColor = App.BarTextColor };
                return true;
            }
            catch (Exception)
            {

                
            }
            return base.OnBackButtonPressed();
        }
    }
}
