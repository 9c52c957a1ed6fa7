/*
 * Builds a two-tab terms screen: each constructor wraps a GlobalTerms page and a USTerms page in
 * their own NavigationPage, titles and colors them from AppResources and App, and adds them as
 * tabs. One constructor passes a BrarevelMembership to both terms pages, the other passes a
 * SignupPage. The order in which the tabs are added fixes the indexes that the tab-change handler
 * checks.
 */
using VelreRex.Resx;
using System;
using Xamarin.Forms;

namespace VelreRex
{
    public partial class TermsPage : TabbedPage
    {
        /// <summary>
        /// Set only by the SignupPage constructor, while memberObj is set only by the membership
        /// constructor, so one of the two always stays null.
        /// </summary>
        SignupPage supObj;
        BrarevelMembership memberObj;
        public TermsPage(BrarevelMembership member)
        {
            InitializeComponent();
            // On Android the tabbed bar takes the reverse of the nested bars' colors: its text
            // uses the bar-background hex and its background uses the text color.
            if (Device.OS == TargetPlatform.Android) {
                BarTextColor = Color.FromHex(App.BarBackgroundColor);
                BarBackgroundColor = App.BarTextColor;
            }
            memberObj = member;
            // Each tab is its own NavigationPage, so pages pushed inside one tab keep their own
            // stack and bar.
            NavigationPage navGlobal = new NavigationPage(new GlobalTerms(member));
            NavigationPage navUs = new NavigationPage(new USTerms(memberObj));
            navGlobal.Title = AppResources.lbl_global_members;
            navGlobal.BarBackgroundColor = Color.FromHex(App.BarBackgroundColor);
            navGlobal.BarTextColor = App.BarTextColor;

            navUs.Title = AppResources.lbl_us_members;
            navUs.BarTextColor = App.BarTextColor;
            navUs.BarBackgroundColor = Color.FromHex(App.BarBackgroundColor);

            // Tab icons are set only on iOS, and both tabs share the same image.
            if (Device.OS == TargetPlatform.iOS)
            {
                navUs.Icon = "tab_tnc.png";
                navGlobal.Icon = "tab_tnc.png";
            }
            // Adding the global tab first makes it index 0 and the US tab index 1, which the
            // handler below relies on.
            this.Children.Add(navGlobal);
            this.Children.Add(navUs);

            this.CurrentPageChanged += (sender, e) =>
            {
                // Position of the newly selected tab among the two children.
                var index = this.Children.IndexOf(this.CurrentPage);
                Page currentPage = new Page();

        if (index.Equals(0))
                {
                    currentPage = this.Children[index] as GlobalTerms;
                    
                }
                else if (index.Equals(1))
                {
                    currentPage = this.Children[index] as USTerms;
                    
                }
            };
        }

        /// <summary>
        /// Same tab setup as the membership constructor, but both terms pages receive the signup
        /// page.
        /// </summary>
        public TermsPage(SignupPage sup)
        {
            InitializeComponent();
            if (Device.OS == TargetPlatform.Android)
            {
                BarTextColor = Color.FromHex(App.BarBackgroundColor);
                BarBackgroundColor = App.BarTextColor;
            }
            supObj = sup;
            NavigationPage navGlobal = new NavigationPage(new GlobalTerms(sup));
            NavigationPage navUs = new NavigationPage(new USTerms(sup));
            navGlobal.Title = AppResources.lbl_global_members;
            navGlobal.BarBackgroundColor = Color.FromHex(App.BarBackgroundColor);
            navGlobal.BarTextColor = App.BarTextColor;

            navUs.Title = AppResources.lbl_us_members;
            navUs.BarTextColor = App.BarTextColor;
            navUs.BarBackgroundColor = Color.FromHex(App.BarBackgroundColor);
            if (Device.OS == TargetPlatform.iOS)
            {
                navUs.Icon = "tab_tnc.png";
                navGlobal.Icon = "tab_tnc.png";
            }
            this.Children.Add(navGlobal);
            this.Children.Add(navUs);

            this.CurrentPageChanged += (sender, e) =>
            {
                // Same index mapping as in the other constructor: 0 for global, 1 for US.
                var index = this.Children.IndexOf(this.CurrentPage);
                Page currentPage = new Page();

                if (index.Equals(0))
                {
                    currentPage = this.Children[index] as GlobalTerms;
                }
                else if (index.Equals(1))
                {
                    currentPage = this.Children[index] as USTerms;
                }
            };
        }
    }
}
