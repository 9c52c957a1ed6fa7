/*
 * Welcome carousel that binds to itself and exposes the platform to its XAML as isAndroid ("1" on
 * Android, "0" otherwise). It keeps a don't-show-again switch image in step with the stored user's
 * DontShowWelcome flag. The Home handler replaces the application's main page with a MainPage
 * whose detail shows ContactsMainPage for "New".
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Welcome : CarouselPage
    {
        UserInfo user = UserInfo.GetUserInfo();
        /// <summary>
        /// Starts false, so the first tap shows switch_on.png and saves DontShowWelcome as 1.
        /// </summary>
        bool switch_state;
        public string isAndroid
        {
            set;
            get;
        }
        public Welcome ()
		{
            isAndroid = Device.OS == TargetPlatform.Android ? "1" : "0";
            InitializeComponent();
            title_else.IsVisible = false;
            UserContacts.GetUserContactsCount();
            if (Device.OS == TargetPlatform.Android)
            {
                switch_toggle.WidthRequest = 40;
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                switch_toggle.WidthRequest = 40;
            }

            if (user.CurrLang.Equals("ar"))
            {
                title_else.IsVisible = false;
            }
            else
            {
                title_else.IsVisible = true;
            }
            // This second check makes title_else visible in both branches, so it ends visible for
            // every language, "ar" included.
            if (user.CurrLang.Equals("ru"))
            {
                title_else.IsVisible = true;
            }
            else
            {
                title_else.IsVisible = true;
            }
            // isAndroid raises no change notification, so it is assigned before the binding
            // context is set, which lets bindings read its value.
            BindingContext = this;
        }

        void Home(object sender, EventArgs e)
        {
            var mainPg = new MainPage();
            Xamarin.Forms.Application.Current.MainPage = mainPg;

            mainPg.Detail = new NavigationPage(new ContactsMainPage("New"));
            mainPg.IsPresented = false;

        }

        /// <summary>
        /// Each call flips the state, swaps the image and saves the user at once, so every tap is
        /// written to storage.
        /// </summary>
        public void ToggleSwitch1()
        {
            if (switch_state)
            {
                switch_toggle.Source = "switch_off.png";
                switch_state = false;
                user.DontShowWelcome = 0;
                user.Save();
            }
            else
            {
                switch_toggle.Source = "switch_on.png";
                switch_state = true;
                user.DontShowWelcome = 1;
                user.Save();
            }
        }

        public void ToggleSwitch(object sender, EventArgs e)
        {
            ToggleSwitch1();
        }
    }
}
