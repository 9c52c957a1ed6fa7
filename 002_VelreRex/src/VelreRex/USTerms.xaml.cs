/*
 * Shows the US terms in the user's language for whichever signup or membership page built it.
 * currentPage records which one, and both the agree and disagree handlers call that page's
 * ToggleSwitch1 and then close this modal, so the two buttons act the same.
 */
using Models;
using System;
using VelreRex.View;
using Xamarin.Forms;

namespace VelreRex
{
    public partial class USTerms : ContentPage
    {
        private SignupPage supObj;
        private BrarevelMembership memberObj;
        public string currentPage { get; set; }
        public USTerms(BrarevelMembership member)
        {
            InitializeComponent();
            Title = Resx.AppResources.btn_signup_agree_txt;
            memberObj = member;
            // Routes both handlers to memberObj; a page made this way never sets supObj.
            currentPage = "BrarevelMembership";

            var url = DependencyService.Get<IBaseUrl>().Get();
            UserInfo userInfo = UserInfo.GetUserInfo();
            // With CurrLang "sv" the web view loads "Content/USTerms_sv.html" appended to the
            // IBaseUrl value.
            local.Source = url + string.Format("Content/USTerms_{0}.html",userInfo.CurrLang);
        }
        public USTerms(SignupPage sup)
        {
            InitializeComponent();
            supObj = sup;
            Title = Resx.AppResources.btn_signup_agree_txt;
            currentPage = "SignupPage";

            var url = DependencyService.Get<IBaseUrl>().Get();
            UserInfo userInfo = UserInfo.GetUserInfo();
            local.Source = url + string.Format("Content/USTerms_{0}.html", userInfo.CurrLang);
        }
        async void Agree(object sender, EventArgs e)
        {
            if (currentPage.Equals("BrarevelMembership"))
            {
                memberObj.ToggleSwitch1("NA");
            }
            else
            {
                supObj.ToggleSwitch1();
            }

           await Navigation.PopModalAsync(true);
        }
        /// <summary>
        /// Does exactly what Agree does, so only closing the page differs from staying on it.
        /// </summary>
        async void DisAgree(object sender, EventArgs e)
        {
            if (currentPage.Equals("BrarevelMembership"))

            {                
               
                memberObj.ToggleSwitch1("NA");
            }
            else
            {
               
                supObj.ToggleSwitch1();
            }
            await Navigation.PopModalAsync(true);
        }
        /// <summary>
        /// These setters replace the stored page but leave currentPage unchanged, so the handlers
        /// still follow the constructor's choice unless currentPage is set too.
        /// </summary>
        public void setSignupObj(SignupPage sup)
        {
            supObj = sup;
        }
        public SignupPage getSignupObj()
        {
            return supObj;
        }
        public void setMemberObj(BrarevelMembership member)
        {
            memberObj = member;
        }
        public BrarevelMembership getMemberObj()
        {
            return memberObj;
        }
    }
}
