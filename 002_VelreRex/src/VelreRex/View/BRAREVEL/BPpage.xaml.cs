/*
 * Menu page whose two handlers check connectivity, fetch a pack from the web service behind a
 * progress overlay, and replace the main page's detail with a before-purchase or after-purchase
 * page depending on the reply. The back button swaps the detail back to the dashboard.
 */
using System;
using Xamarin.Forms;
using Plugin.Connectivity;
using Models;
using Data;
using Utils;

namespace VelreRex.View.BRAREVEL
{
    public partial class BPpage : ContentPage
    {
		public BPpage()
		{
			InitializeComponent();

			Title = Resx.AppResources.lbl_menu;
		}

        /// <summary>
        /// Chooses the page through pageIdx: "1" means an active purchase was found and opens the
        /// after-purchase page, and anything else opens the before-purchase page with "0".
        /// </summary>
        async void OpenGoldValuePackPage(object sender, EventArgs e)
        {
			string pageIdx = "0";

			// Without a connection the user is told, and no request is made.
			if (!CrossConnectivity.Current.IsConnected)
			{
				await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
				return;
			}
			var hud = DependencyService.Get<IHud>();
			hud.Show("");

            var response = await WSGaming.GetGoldPack();
			// Status "2" is treated as an expired session: the overlay closes before the session
			// check and the alert, and no page is opened.
			if (response.Status.Equals("2")) {
				hud.Dismiss ();
				Utils.GeneralUtils.ValidateSessionExpiry(response.Status);
				await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.E0061, Resx.AppResources.msg_ok);
				return;
			}
			if (response.Status.Equals ("0")) {
				// E0062 is not shown as an error and leads to the before-purchase page, as when no
				// purchase exists; any other error code only shows the service's message.
				if ((response.ErrorCode.Equals ("E0062"))) {
					pageIdx = "0";
				} else {
					hud.Dismiss ();
					await DisplayAlert(Resx.AppResources.err_title, response.Error, Resx.AppResources.msg_ok);
					return;
				}
			}
			else if(response.Status.Equals("1"))
			{
				// Status "1" counts as purchased only with a non-empty UserName and an isActive of
				// exactly "true"; otherwise pageIdx stays "0".
				if(!String.IsNullOrEmpty(response.UserName) && response.isActive.Equals("true"))
				{
					pageIdx = "1";
				}
			}
			// Every path that reaches navigation closes the overlay here first.
			hud.Dismiss();

            if (pageIdx.Equals("1")) {
				// ContactSyncPrompt is turned off while the detail is replaced and turned on again
				// afterwards.
				App.ContactSyncPrompt = false;
                MainPage R = ((MainPage)Application.Current.MainPage);
                Page PPP = (new NavigationPage((new BuyProductGoldAfterPurchase(response))));

                R.Detail = PPP;
				App.ContactSyncPrompt = true;
            }
            else
            {
                MainPage RR = ((MainPage)Application.Current.MainPage);
                Page PPm = (new NavigationPage((new BuyProductGoldBeforePurchase(pageIdx, response))));
                RR.Detail = PPm;
            }
        }

        /// <summary>
        /// Same flow as the gold pack handler, for the BRAREVEL pack and its own before and after
        /// pages.
        /// </summary>
        async void OpenValuePackPage(object sender, EventArgs e)
		{
            string pageIdx = "0";

			if (!CrossConnectivity.Current.IsConnected)
			{
				await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
				return;
			}
			var hud = DependencyService.Get<IHud>();
			hud.Show("");

			var response = await WSGaming.GetBRAREVELPack();
			if (response.Status.Equals("2")) {
				hud.Dismiss ();
				Utils.GeneralUtils.ValidateSessionExpiry(response.Status);
				await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.E0061, Resx.AppResources.msg_ok);
				return;
			}
			if (response.Status.Equals ("0")) {
				if ((response.ErrorCode.Equals ("E0062"))) {
					pageIdx = "0";
				} else {
					hud.Dismiss ();
					await DisplayAlert(Resx.AppResources.err_title, response.Error, Resx.AppResources.msg_ok);
					return;
				}
			} else if (response.Status.Equals ("1") && !String.IsNullOrEmpty (response.UserName) && response.isActive.Equals ("true")) {
				pageIdx = "1";
			}
			hud.Dismiss();

            if (pageIdx.Equals ("1")) {
				App.ContactSyncPrompt = false;
                MainPage R = ((MainPage)Application.Current.MainPage);
                Page PPP = (new NavigationPage((new BuyProductAfterPurchase (response))));

                R.Detail = PPP;
				App.ContactSyncPrompt = true;
            } else {
                MainPage RR = ((MainPage)Application.Current.MainPage);
                Page PPm = (new NavigationPage((new BuyProductBeforePurchase (pageIdx, response))));
                RR.Detail = PPm;
            }
        }

        /// <summary>
        /// Returning true consumes the back press after showing the dashboard; if the main page is
        /// not a MasterDetailPage, the cast throws and the default handling runs instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                ((MasterDetailPage)Application.Current.MainPage).Detail = new NavigationPage(new Dashboard()) { BarTextColor = App.BarTextColor };
                return true;
            }
            catch (Exception)
            {
            }
            return base.OnBackButtonPressed();
        }
	}
}
