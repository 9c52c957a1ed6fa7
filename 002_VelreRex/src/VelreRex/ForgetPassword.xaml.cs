/*
 * Handles a password reset request by username. The handler checks that a username was entered,
 * strips all whitespace from it, and checks connectivity. It then calls
 * WSRecruitment.ForgetPassword and shows the server's status and message in an alert. The back
 * toolbar button and RedirectTo both replace the main page with a new LoginPage.
 */
using System;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;

using Newtonsoft.Json;
using VelreRex.Resx;
using Plugin.Connectivity;
using Data;
using Utils;

namespace VelreRex
{
    public partial class ForgetPassword : ContentPage
    {
        public ForgetPassword()
        {
            InitializeComponent();

            ToolbarItem btn_back = new ToolbarItem();
            btn_back.Icon = "chevron_left.png";
            btn_back.Clicked += async (object sender, EventArgs e) => {
                await GeneralUtils.SetMainPage(new LoginPage()); 
            };

            this.ToolbarItems.Add(btn_back);
        }
        async void RedirectTo(object sender, EventArgs e)
        {
            await GeneralUtils.SetMainPage(new LoginPage());
        }

       

        async void SendEmail(object sender, EventArgs e)
        {
            // IsNullOrWhiteSpace also returns true for null and empty input, so blank or
            // space-only usernames all take this branch.
            if (String.IsNullOrEmpty(username.Text) || String.IsNullOrWhiteSpace(username.Text))
            {
                await DisplayAlert(AppResources.err_title, AppResources.placeholder_enter_username, AppResources.msg_ok);
            }
            else
            {
                // \s removes whitespace everywhere in the text, including inside it, so " jo hn "
                // becomes "john".
                string user_name = Regex.Replace(username.Text, @"\s", "");

                IHud hud = DependencyService.Get<IHud>();
                hud.Show("");

                if (!CrossConnectivity.Current.IsConnected)
                {
                    // The HUD is dismissed before every alert, on both the offline path and the
                    // reply path.
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                    return;
                }

                ResponseStatus response = await WSRecruitment.ForgetPassword(user_name);
                hud.Dismiss();
                // The server's Status string is used as the alert title.
                await DisplayAlert(response.Status, response.Message, AppResources.msg_ok);


            }
        }

    }
}
