/*
 * Shows the data protection page in the user's language inside the web view, with a toolbar back
 * item that returns to the marketing page in dashboard mode.
 */
using Models;
using System;
using VelreRex.View;
using Utils;
using Xamarin.Forms;

namespace VelreRex
{
    public partial class DataProtection : ContentPage
    {
        public DataProtection()
        {
            InitializeComponent();

            ToolbarItem backButton = new ToolbarItem { Icon = "chevron_left.png" };
           
            backButton.Clicked += async (sender, e) =>
            {

               // Both branches do the same; on any other platform the item does nothing.
               if (Device.RuntimePlatform == "Android")
               {
                    await GeneralUtils.SetMainPage(new MarketingPage(isDashBoard: true));
               }
               else if (Device.RuntimePlatform == "iOS")
               {
                    await GeneralUtils.SetMainPage(new MarketingPage(isDashBoard: true));
                }

           };

            ToolbarItems.Add(backButton);

            var url = DependencyService.Get<IBaseUrl>().Get();
            UserInfo userInfo = UserInfo.GetUserInfo();
            // With CurrLang "sv" this loads "Content/DataProtection_sv.html" appended to the
            // IBaseUrl value.
            local.Source = url + string.Format("Content/DataProtection_{0}.html",userInfo.CurrLang);

          
        }

        async void RedirectTo(object sender, EventArgs e)
        {
            await GeneralUtils.SetMainPage(new MarketingPage(isDashBoard: true));
        }
    }
}
