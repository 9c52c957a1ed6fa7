/*
 * A membership page where a customer accepts terms with an image toggle and asks the server to
 * switch their status to member. switch_state and the toggle image are always changed together.
 * BecomeMember refuses to run until switch_state is true. HandleGamingVisibility reads the cached
 * customer type to decide whether the customer or member section shows, and it forces the toggle
 * on for members. It runs both at construction and after a successful status change. The back
 * button rebuilds the main page around a fresh Gamification detail instead of popping the
 * navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using Utils;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BrarevelMembership : ContentPage
	{
        /// <summary>
        /// Holds whether the terms are accepted. Only ToggleSwitch1 and HandleGamingVisibility
        /// change it.
        /// </summary>
        private bool switch_state;

        public bool isNotMember { get; set; }
        public bool isAgree { get; set; }
        public bool reloadGamingScreen { get; set; }

        /// <summary>
        /// The terms page opened by OnClickHereTap.
        /// </summary>
        string _url = "https://www.vendor-site.example/about/TermsConditions";

        public BrarevelMembership()
		{
			InitializeComponent ();

            Title = Resx.AppResources.lbl_menu;

            var backButton = new ToolbarItem() { Icon = new FileImageSource() { File = "chevron_left.png" } };
            // Builds a new MainPage with a NavigationPage detail wrapping Gamification(false),
            // copies the bar colours from App and closes the flyout before swapping the root page.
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

            HandleGamingVisibility();
        }
        async void BecomeMember(object sender, EventArgs e)
        {
            // The terms check comes before the HUD is shown, so this early return has nothing to
            // dismiss. Every later exit dismisses the HUD before its alert.
            if (!switch_state)
            {
                await DisplayAlert("VelreRex", Resx.AppResources.err_accept_terms_membership, Resx.AppResources.msg_ok);
                return;
            }
            IHud _hud = Xamarin.Forms.DependencyService.Get<IHud>();
            _hud.Show("");

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                _hud.Dismiss();
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
                return;
            }

            // "M" is the status requested. Code 1 counts as success. Code 2 and any other code
            // both show the server message under the error title.
            var status = await global::Data.WSGaming.ChangeCustomerStatus("M");

            if (status.Code.Equals(1))
            {
                // Re-reads JourneyCacheData, so the member section appears only if the cached
                // customer type is no longer "Customer" or "0".
                HandleGamingVisibility();
             
                _hud.Dismiss();
                await DisplayAlert("VelreRex", status.Message, Resx.AppResources.msg_ok);
            }
            else if (status.Code.Equals(2))
            {
                _hud.Dismiss();
                await DisplayAlert(Resx.AppResources.err_title, status.Message, Resx.AppResources.msg_ok);
            }
            else
            {
                _hud.Dismiss();
                await DisplayAlert(Resx.AppResources.err_title, status.Message, Resx.AppResources.msg_ok);
            }
        }

        async void OnClickHereTap(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from building or opening the URI is swallowed, so the tap simply
                // does nothing.
                Device.OpenUri(new Uri(_url));
            }
            catch (Exception)
            {
            }
        }

        void HandleGamingVisibility()
        {
            // Only "Customer" or "0" counts as a non-member. Any other value shows the member
            // section, and a null CustomerType throws on Equals.
            if (JourneyCacheData.Parent.CustomerType.Equals("Customer") || JourneyCacheData.Parent.CustomerType.Equals("0"))
            {

                isNotMember = true;

                userCustomer.IsVisible = true;
                userMember.IsVisible = false;
            }
            else
            {
                isNotMember = false;

                userMember.IsVisible = true;
                userCustomer.IsVisible = false;

                switch_toggle.Source = "switch_on.png";
                switch_state = true;
            }
            // Reassigning BindingContext makes the bindings re-read isNotMember, which raises no
            // change notification of its own.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refreshes the bindings each time the page appears, for the same reason.
            BindingContext = this;
        }

        /// <summary>
        /// "A" forces the toggle on, "D" forces it off, and anything else, including the default
        /// "NA", flips it. For example, with switch_state false a call with no argument sets
        /// switch_on.png and true. Passing null throws on Equals.
        /// </summary>
        public void ToggleSwitch1(string s = "NA")
        {
            if (s.Equals("A"))
            {
                switch_toggle.Source = "switch_on.png";
                switch_state = true;
                return;
            }
            if (s.Equals("D"))
            {
                switch_toggle.Source = "switch_off.png";
                switch_state = false;
                return;
            }
            if (switch_state)
            {
                switch_toggle.Source = "switch_off.png";
                switch_state = false;
            }
            else
            {
                switch_toggle.Source = "switch_on.png";
                switch_state = true;
            }
        }

        public void ToggleSwitch(object sender, EventArgs e)
        {
            ToggleSwitch1();
        }

        public void FindOutMore(object sender, EventArgs e)
        {
            // The link target comes from the tapped label's BindingContext as a string. An empty
            // string is skipped, but a null BindingContext throws before that check.
            String url = ((BrarevelFontLabel)sender).BindingContext.ToString();

            if (!String.IsNullOrEmpty(url))
                Device.OpenUri(new Uri(url));
        }
	}
}
