/*
 * Runs the login screen. Two button handlers replace the app's root page with the signup or
 * password-recovery screen. doLogin checks the input, the network and the stored device
 * identifiers, then calls the login web service and picks the next root page from the response
 * code. When the code is 1, it first sends the user's language to the server and caches journey
 * progress through InitGaugeData. A progress hud is shown at the start of doLogin, and each early
 * return and the catch block dismiss it.
 */
using System;
using System.Collections.Generic;
using Utils;
using VelreRex.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Text.RegularExpressions; 
using Plugin.Connectivity;
using Utils;
using VelreRex.View;
using VelreRex.Models;
using Data;
using Models;
using VelreRex.View.BRAREVEL;



namespace VelreRex
{
	
    public partial class LoginPage : ContentPage
	{
		/// <summary>
		/// Only builds the XAML layout and does nothing else.
		/// </summary>
		public LoginPage()
		{
			InitializeComponent ();
        }

        /// <summary>
        /// With showMsg true, GeneralUtils.Logout clears the session and an error alert is queued;
        /// MainPage opens the page this way when a team request fails. With false it behaves like
        /// the default constructor.
        /// </summary>
        public LoginPage(Boolean showMsg)
        {
            InitializeComponent();

            if (showMsg)
            {
                GeneralUtils.Logout();
                // The alert is posted to the UI thread instead of being shown inside the
                // constructor, so it runs after construction has finished.
                Device.BeginInvokeOnMainThread(() =>
                {

                    
                        DisplayAlert(AppResources.err_title, AppResources.E0061, AppResources.msg_ok);

                    
                });
            }
        }

        /// <summary>
        /// Replaces the root page with the signup page, wrapped in a NavigationPage that uses the
        /// app's bar colours.
        /// </summary>
        async void RedirectTo(object sender, EventArgs e)
        {
            await GeneralUtils.SetMainPage(new NavigationPage(new SignupPage())
            {
                BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
                BarTextColor = App.BarTextColor
            });

        }
        /// <summary>
        /// Works the same way as RedirectTo, but opens the password-recovery page.
        /// </summary>
        async void ForgetPassword(object sender, EventArgs e)
        {
            await GeneralUtils.SetMainPage(new NavigationPage(new ForgetPassword())
            {
                BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
                BarTextColor = App.BarTextColor
            });

        }

        async void doLogin(object sender, EventArgs e)
        {
            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");
            string actualUsername = username.Text;
            if (!string.IsNullOrEmpty(username.Text))
            {
                // All whitespace is removed for the web call, so " jo hn " becomes "john". The
                // validator on the next line still gets the raw text.
                actualUsername = Regex.Replace(username.Text, @"\s", "");
            }
            // The login passes only when the returned dictionary has a "valid" key. Otherwise
            // every value is an error line, so two errors produce the resolve-errors header
            // followed by two lines.
            Dictionary<String, String> status = RecruitmentValidator.ValidateLogin(username.Text,password.Text);            
            if (!status.ContainsKey("valid"))
            {
                string str = AppResources.msg_resolve_errors;
                foreach (KeyValuePair<String, String> pair in status)
                {
                    str = str + "\n" + pair.Value;
                }
                hud.Dismiss();           
                await DisplayAlert(AppResources.err_title, str, AppResources.msg_ok);           
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }
            
            UserInfo user = UserInfo.GetUserInfo();

            // If the stored device token or the device id is empty, a no-permission message is
            // shown and the login stops before any network call.
            if (string.IsNullOrEmpty(user.DeviceToken) || string.IsNullOrEmpty(GeneralUtils.GetDeviceId()))
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.lbl_app_name, AppResources.msg_no_permission, AppResources.msg_ok);
                return;
            }

            // The device id is written to the user record and saved before the login request is
            // sent.
            user.DeviceID = GeneralUtils.GetDeviceId(false);
            user.Save();

            try
            {                   
                global::Models.ResponseStatus response = await global::Data.WSRecruitment.Login(actualUsername, password.Text);
                // Code 0 and any unknown code show the server's message and keep the user on this
                // page. Code 1 logs in, and code -1 opens email verification.
                if (response.Code.Equals(0))
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, response.Message, AppResources.msg_ok);
                }
                else if (response.Code.Equals(1))
                {
                    // The steps run in order: language, then cached gauge data, then the hud is
                    // dismissed and the page changes. An exception in either call ends up in the
                    // catch below.
                    await global::Data.WSRecruitment.SetUserLanguage(user.CurrLang);
                    await InitGaugeData();
                    hud.Dismiss();
                    // A DontShowWelcome value of exactly 1 goes straight to a new MainPage with
                    // the Dashboard as its detail. Any other value shows the Welcome page.
                    if (user.DontShowWelcome == 1 ){                        
                        MainPage mp = new MainPage();
                        mp.Detail = new NavigationPage(new Dashboard())
                        {
                            BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
                            BarTextColor = App.BarTextColor
                        };
                        mp.IsPresented = false;
                        await GeneralUtils.SetMainPage(mp);
                    }
                    else
                    {                                      
                        await GeneralUtils.SetMainPage(new Welcome());
                    }
                }
                else if (response.Code.Equals(-1))
                {
                    // This sets the shared App.BarTextColor to white, so the verification page and
                    // every later page built from App.BarTextColor use white bar text.
                    App.BarTextColor = Color.White;
                    hud.Dismiss();
                    await GeneralUtils.SetMainPage(new NavigationPage(new EmailVerificationPage())
                    {
                        BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
                        BarTextColor = App.BarTextColor
                    });
                }
                else
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title,response.Message, AppResources.msg_ok);
                }

                hud.Dismiss();
            }
            catch (Exception er)
            {
                // Any exception from the web calls or from navigation only dismisses the hud; no
                // message is shown and the page stays as it is.
                hud.Dismiss();
            }
        }

        /// <summary>
        /// Fetches the journey with an empty argument, loads the stored GaugeData, overwrites its
        /// fields from the parsed string values and saves it. If any parse or null access throws,
        /// the exception is swallowed and Save is never reached, so the previously stored data
        /// stays unchanged.
        /// </summary>
        public async Task InitGaugeData()
        {
            try
            {
                BRAREVELJourney MyBrarevelJourney = await global::Data.WSGaming.GetBrarevelJourney("");
                GaugeData gd = GaugeData.GetGaugeData();
                gd.Gl = int.Parse(MyBrarevelJourney.Parent.Get_VelreRex);
                gd.Ve = int.Parse(MyBrarevelJourney.Parent.Email_Verified);
                // The comparison is exact and case-sensitive: "Customer" stores 0, and any other
                // string, including "customer", stores 1.
                if (MyBrarevelJourney.Parent.CustomerType.Equals("Customer"))
                {
                    gd.Lm = 0;
                }
                else
                {
                    gd.Lm = 1;
                }

                gd.Inv = int.Parse(MyBrarevelJourney.Parent.Invite);

                // The team count is reduced to a flag. A count of 0 stores 0, and a count such as
                // 7 stores 1. A negative count matches neither branch and leaves the old value in
                // place.
                if (int.Parse(MyBrarevelJourney.Parent.MyTeamCount) == 0)
                {
                    gd.Mt = 0;
                }
                else if (int.Parse(MyBrarevelJourney.Parent.MyTeamCount) >= 1)
                {
                    gd.Mt = 1;
                }

                gd.Inv10 = int.Parse(MyBrarevelJourney.Parent.Invite_10);
                gd.Fu = int.Parse(MyBrarevelJourney.Parent.FollowUp);
                gd.Inv100 = int.Parse(MyBrarevelJourney.Parent.Invite_100);
                gd.Br = int.Parse(MyBrarevelJourney.Parent.Bronze);
                gd.Sl = int.Parse(MyBrarevelJourney.Parent.Silver);
                gd.Go = int.Parse(MyBrarevelJourney.Parent.Gold);
                gd.Pl = int.Parse(MyBrarevelJourney.Parent.Platinum);

                gd.CurrentRank = MyBrarevelJourney.Parent.RankTitle;
                gd.Save();
            }
            catch (Exception er)
            {
                
            }
        }

    }
}
