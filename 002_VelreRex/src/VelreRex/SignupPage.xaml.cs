/*
 * A signup screen driven by a gift code. Go looks the code up through WSRecruitment and fills in
 * the inviter, the mobile number and the country picker. CountryChange copies the chosen country
 * into countryObj. The terms switch decides which signup button is visible. Signup builds userInfo
 * from the fields, validates it, posts it and, on success, moves to email verification. Signup
 * reads enteredGiftCode and countryObj, so it only has a gift code and country after Go has
 * completed a successful lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Models;
using Utils;
using Data;
using Plugin.Connectivity;
using Plugin.DeviceInfo;

namespace VelreRex
{
    public partial class SignupPage : ContentPage
    {
        /// <summary>
        /// Chosen country's id, dial code and name. Go resets it, CountryChange fills it and Signup
        /// copies it into userInfo.
        /// </summary>
        private Country countryObj;
        private bool isCountrySelected = false;
        /// <summary>
        /// True while the terms switch is on. It decides whether btn_signup or btn_signup_disabled
        /// is shown.
        /// </summary>
        private bool switch_state = false;
        /// <summary>
        /// Loaded once in the constructor. Signup overwrites its fields before every attempt and
        /// later checks its DeviceToken, which this page never sets.
        /// </summary>
        private UserInfo userInfo;
        private bool IsFilled = false;

        /// <summary>
        /// Countries from the last accepted gift code. Their order matches the picker items because
        /// Go adds both in the same loop, so a picker index is also an index into this list.
        /// </summary>
        private List<GiftCodeCountry> _countries { get; set; }
        private String _url = "https://www.signup-portal.example/About/TermsConditions";
        /// <summary>
        /// Gift code from the last Go call with every whitespace character removed. Signup sends
        /// this value, not the text currently in the field.
        /// </summary>
        private String enteredGiftCode = string.Empty;

        /// <summary>
        /// The page starts with the enabled signup button hidden and the country picker disabled.
        /// Only an accepted gift code enables the picker, and only the terms switch shows the
        /// button.
        /// </summary>
        public SignupPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            this.countryObj = new Country();

            this.userInfo = UserInfo.GetUserInfo();

            // Both platforms get the same width; any other platform keeps the width set in the
            // markup.
            if (Device.RuntimePlatform == "Android")
                this.switch_toggle.WidthRequest = 40;
            else if (Device.RuntimePlatform == "iOS")
                this.switch_toggle.WidthRequest = 40;

            this.btn_signup.IsVisible = false;
            this.btn_signup_disabled.IsVisible = true;
            this.picker_country.IsEnabled = false;
            this.picker_country_lbl.IsVisible = true;
        }

        /// <summary>
        /// Clears the results of any earlier lookup before asking the server, so an inviter or
        /// country from a previous code cannot be sent with a new one.
        /// </summary>
        async void Go(object sender, EventArgs e)
        {
            // Blank or whitespace-only input returns silently, with no alert and no reset of the
            // fields.
            if (String.IsNullOrEmpty(this.gift_code.Text) || String.IsNullOrWhiteSpace(this.gift_code.Text))
                return;


            this.invited_by.Text = VelreRex.Resx.AppResources.placeholder_invitedby;
            this.mobile_no.Text = VelreRex.Resx.AppResources.placeholder_mobile_no;
            this.picker_country.SelectedIndex = -1;
            this.picker_country_lbl.Text = VelreRex.Resx.AppResources.placeholder_country_name;
            this.countryObj = new Country();
            this.picker_country.IsEnabled = false;


            // For example " AB 12 " becomes "AB12".
            enteredGiftCode = Regex.Replace(this.gift_code.Text, @"\s", "");

            if (String.IsNullOrEmpty(enteredGiftCode))
            {
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, VelreRex.Resx.AppResources.err_gift_code, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, VelreRex.Resx.AppResources.err_no_internet, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            // Each failure branch dismisses the hud itself, and the final call after the branches
            // dismisses it on every path, including success.
            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");

            GiftCode data = await WSRecruitment.GetSignupDetail(enteredGiftCode);

            // A response code of 1 means the code was accepted; 0 and any other code only show the
            // server's message.
            if (data.Response.Code.Equals(0))
            {
                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, data.Response.Message, VelreRex.Resx.AppResources.msg_ok);
            }
            else if (data.Response.Code.Equals(1))
            {
                this.mobile_no.Text = data.MobileNumber;
                this.invited_by.Text = String.Format("{0} {1} ({2})", data.FirstName, data.LastName, data.UserName);

                this._countries = data.Countries;

                this.picker_country.Items.Clear();

                // With one or more countries the picker itself is hidden and its label stands in
                // for it; OpenCountryPicker focuses the hidden picker when the label is tapped.
                if (_countries.Count() >= 1)
                {
                    this.picker_country.IsVisible = false;
                    this.picker_country_lbl.IsVisible = true;
                }

                foreach (GiftCodeCountry o in _countries)
                {
                    GeneralUtils.AddCountryIfNotExist(o);
                    this.picker_country.Items.Add(o.CountryName);
                }

                // Selecting the first entry raises CountryChange, which copies that country into
                // countryObj. With no country the label keeps its placeholder.
                this.picker_country.SelectedIndex = 0;
                this.picker_country_lbl.Text = this.picker_country.SelectedItem?.ToString() ?? VelreRex.Resx.AppResources.placeholder_country_name;

                // Until this point OpenCountryPicker ignores taps, so no country can be chosen
                // without an accepted code.
                this.picker_country.IsEnabled = true;
            }
            else
            {
                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, data.Response.Message, VelreRex.Resx.AppResources.msg_ok);
            }

            hud.Dismiss();
        }

        /// <summary>
        /// Any failure to open the terms link is swallowed, so the tap simply does nothing.
        /// </summary>
        async void TermsOnClicked(object sender, EventArgs e)
        {
            try { Device.OpenUri(new Uri(this._url)); }
            catch (Exception) { }
        }

        /// <summary>
        /// On iOS the focus call is queued on the main thread with BeginInvokeOnMainThread; other
        /// platforms focus the picker at once.
        /// </summary>
        void OpenCountryPicker(object sender, EventArgs e) {
            if (!this.picker_country.IsEnabled) return;

            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(() => this.picker_country.Focus());
                return;
            }
            this.picker_country.Focus();
            
        }

        void CountryChange(object sender, EventArgs e)
        {
            int index = picker_country.SelectedIndex;

            // When nothing is selected, SelectedItem is null, so the label text becomes null.
            picker_country_lbl.Text = this.picker_country.SelectedItem?.ToString();

            // The index is -1 after the reset in Go. In that case countryObj keeps what it holds,
            // which Go has emptied.
            if (!index.Equals(-1))
            {
                // The picker index selects the matching entry because picker items and _countries
                // were filled in the same order.
                GiftCodeCountry obj = this._countries.ElementAtOrDefault(index);
                this.countryObj.CountryId = obj.CountryId;
                this.countryObj.CountryCode = obj.DialCode;
                this.countryObj.CountryName = obj.CountryName;
            }
        }

        /// <summary>
        /// Steps run in a fixed order: connectivity, copying the fields into userInfo, field
        /// validation, password validation, device check, then the server call. Each failing step
        /// dismisses the hud, shows an alert and stops.
        /// </summary>
        async void Signup(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, VelreRex.Resx.AppResources.err_no_internet, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");


            // A null or empty username is stored as it is; otherwise all whitespace is removed,
            // for example "jo hn" becomes "john".
            if (String.IsNullOrEmpty(this.username.Text))
            {
                userInfo.UserName = this.username.Text;
            }
            else
            {
                userInfo.UserName = Regex.Replace(this.username.Text, @"\s", "");
            }




            userInfo.FirstName = this.first_name.Text;
            userInfo.LastName = this.last_name.Text;

            userInfo.DeviceID = GeneralUtils.GetDeviceId(true);

            userInfo.Email = this.email.Text;
            userInfo.LoggedIn = 0;
            userInfo.Verified = 0;

            userInfo.GiftCode = enteredGiftCode;

            userInfo.Password = this.password.Text;
            // Without a successful Go these come from the empty Country built in the constructor
            // or in Go.
            userInfo.CountryCode = this.countryObj.CountryCode;
            userInfo.CountryName = this.countryObj.CountryName;
            userInfo.CountryID = this.countryObj.CountryId;
            userInfo.MobileNumber = this.mobile_no.Text;
            userInfo.DeviceName = CrossDeviceInfo.Current.Version;
            userInfo.DeviceModel = CrossDeviceInfo.Current.Model;
            userInfo.SystemName = CrossDeviceInfo.Current.Platform.ToString();
            userInfo.CurrLang = App.CurLangCode;
            userInfo.InvitedBy = this.invited_by.Text;

            // perform validations
            Dictionary<string, string> response = RecruitmentValidator.ValidateSignup(userInfo, this.password_confirm.Text);
            // Each validation message is added on its own line under this heading, for example
            // "heading\nerr1\nerr2".
            string err_msg = VelreRex.Resx.AppResources.msg_resolve_errors;

            // A "valid" key marks success. Any dictionary without it is treated as a list of
            // errors, and every value in it is shown.
            if (!response.ContainsKey("valid"))
            {

                foreach (KeyValuePair<string, string> kv in response)
                {
                    err_msg += "\n" + kv.Value;
                }

                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, err_msg, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            Dictionary<string, string> password_response = RecruitmentValidator.ValidatePassword(this.password.Text, this.password_confirm.Text);

            if (!password_response.ContainsKey("valid"))
            {
                // Password errors replace the heading; each message is followed by a newline.
                err_msg = string.Empty;
                foreach (KeyValuePair<string, string> kv in password_response)
                {
                    err_msg += kv.Value + "\n";
                }

                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, err_msg, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            // Signup is blocked when the device token or the device id is empty, and the
            // permission message is shown.
            if (string.IsNullOrEmpty(userInfo.DeviceToken) || string.IsNullOrEmpty(GeneralUtils.GetDeviceId()))
            {
                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.lbl_app_name, VelreRex.Resx.AppResources.msg_no_permission, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            ResponseStatus _response = await WSRecruitment.Signup(userInfo);

            if (_response.Code.Equals(1))
            {

                hud.Dismiss();
                // The bar text colour is set to white before the page is replaced.
                App.BarTextColor = Color.White;
                // The server message is used as a format string, with "BRAREVEL" filling {0}.
                await this.DisplayAlert(VelreRex.Resx.AppResources.msg_title_congrats, String.Format(_response.Message, "BRAREVEL"), VelreRex.Resx.AppResources.msg_ok);
                // Email verification replaces the main page, so this page is no longer the root.
                await GeneralUtils.SetMainPage(new EmailVerificationPage());
            }
            else if (_response.Code.Equals(2))
            {

                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, _response.Message, VelreRex.Resx.AppResources.msg_ok);
                return;
            }
            else
            {
                hud.Dismiss();
                await this.DisplayAlert(VelreRex.Resx.AppResources.err_title, _response.Message, VelreRex.Resx.AppResources.msg_ok);
                return;
            }
        }

        /// <summary>
        /// Replaces the main page with the login page.
        /// </summary>
        private async void RedirectTo(Object sender, EventArgs e)
        {
            await GeneralUtils.SetMainPage(new LoginPage());
        }

        /// <summary>
        /// "A" forces the switch on, "D" forces it off and any other value flips it. The default
        /// "NA" therefore flips.
        /// </summary>
        public async void ToggleSwitch1(String s = "NA")
        {
            if (s.Equals("A"))
            {
                this.switch_toggle.Source = ImageSource.FromFile("switch_on.png");
                this.switch_state = true;
                this.btn_signup.IsVisible = true;
                this.btn_signup_disabled.IsVisible = false;
            }
            else if (s.Equals("D"))
            {
                this.switch_toggle.Source = ImageSource.FromFile("switch_off.png");
                this.switch_state = false;
                this.btn_signup.IsVisible = false;
                this.btn_signup_disabled.IsVisible = true;
            }
            else
            {
                if (this.switch_state)
                {
                    this.switch_toggle.Source = ImageSource.FromFile("switch_off.png");
                    this.switch_state = false;
                    this.btn_signup.IsVisible = false;
                    this.btn_signup_disabled.IsVisible = true;
                }
                else
                {
                    this.switch_toggle.Source = ImageSource.FromFile("switch_on.png");
                    this.switch_state = true;
                    this.btn_signup.IsVisible = true;
                    this.btn_signup_disabled.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Flips the switch. It has the same effect as the default branch of the overload that
        /// takes a string.
        /// </summary>
        public async void ToggleSwitch1()
        {
            if (this.switch_state)
            {
                this.switch_toggle.Source = ImageSource.FromFile("switch_off.png");
                this.switch_state = false;
                this.btn_signup.IsVisible = false;
                this.btn_signup_disabled.IsVisible = true;
            }
            else
            {
                this.switch_toggle.Source = ImageSource.FromFile("switch_on.png");
                this.switch_state = true;
                this.btn_signup.IsVisible = true;
                this.btn_signup_disabled.IsVisible = false;
            }
        }

        /// <summary>
        /// C# overload resolution picks the parameterless ToggleSwitch1 here, not the string
        /// overload with its default value, so each tap flips the switch.
        /// </summary>
        public void ToggleSwitch(Object sender, EventArgs e)
        {
            this.ToggleSwitch1();
        }
    }
}
