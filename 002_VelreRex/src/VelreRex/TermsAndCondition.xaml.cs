/*
 * Modal page that shows the terms HTML for the user's current language and reports the user's
 * choice back to the page that opened it, either a SignupPage or a BrarevelMembership. The
 * constructor used sets currentPage. Agree and DisAgree check currentPage to pick the owner, call
 * its ToggleSwitch1 with "A" or "D", then close the modal.
 */
using System;
using Xamarin.Forms;

namespace VelreRex
{
    public partial class TermsAndCondition : ContentPage
    {
        SignupPage signupObj = null;
        BrarevelMembership memberObj = null;
        public string currentPage { get; set; }


        public TermsAndCondition(SignupPage page)
        {
            signupObj = page;
            currentPage = "SignupPage";
            InitializeComponent();
            Title = Resx.AppResources.lbl_terms_and_conditions;
           

            // baseUrl for phrases
            string baseUrl = DependencyService.Get<IBaseUrl>().Get();

            global::Models.UserInfo oUsr = global::Models.UserInfo.GetUserInfo();
            // The URL is built from the base URL and the stored language, so language "fr" gives
            // baseUrl + "Content/GlobalTerms_fr.html".
            local.Source = baseUrl + "Content/" + "GlobalTerms_" + oUsr.CurrLang + ".html";
        }

        public TermsAndCondition(BrarevelMembership page)
        {
            memberObj = page;
            currentPage = "BrarevelMembership";
            InitializeComponent();
            Title = Resx.AppResources.lbl_terms_and_conditions;
            // baseUrl for phrases
            string baseUrl = DependencyService.Get<IBaseUrl>().Get();

            global::Models.UserInfo oUsr = global::Models.UserInfo.GetUserInfo();
            local.Source = baseUrl + "Content/" + "GlobalTerms_" + oUsr.CurrLang + ".html";

        }

        

        /// <summary>
        /// Branches on currentPage rather than on which field is set, so the owner must match the
        /// constructor used; the setters below change the fields but not currentPage.
        /// </summary>
        async private void Agree(object sender, System.EventArgs e)
        {
            if (currentPage.Equals("BrarevelMembership"))
            {
                memberObj.ToggleSwitch1("A");
            }
            else
            {
                signupObj.ToggleSwitch1("A");
            }
            // Popping after the toggle expects this page to have been pushed modally.
            await Navigation.PopModalAsync(true);
            
        }

        async private void DisAgree(object sender, System.EventArgs e)
        {

            if (currentPage.Equals("BrarevelMembership"))
            {
                memberObj.ToggleSwitch1("D");
            }
            else
            {
                signupObj.ToggleSwitch1("D");
            }
            await Navigation.PopModalAsync(true);
        }

        public void setSignupObj(SignupPage sup)
        {
            signupObj = sup;
        }

        public SignupPage getSignupObj()
        {
            return signupObj;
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
