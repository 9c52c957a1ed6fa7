/*
 * Shows the details of an already purchased gold pack from the BRAREVELProducts object passed in:
 * its dates, product name, and counts of seminar tickets and courses. A toolbar chevron and the
 * back button both return to BPpage, and the upgrade handler opens the product's URL outside the
 * app.
 */
using System;
using Xamarin.Forms;
using Plugin.Connectivity;
using Models;
using Data;
using Utils;

namespace VelreRex.View.BRAREVEL
{
    public partial class BuyProductGoldAfterPurchase : ContentPage
    {
        BRAREVELProducts _products { get; set; }

        BRAREVELProductDetail BRAREVELProduct = new BRAREVELProductDetail();

        public BuyProductGoldAfterPurchase(BRAREVELProducts products)
		{
            InitializeComponent();

            _products = products;

            Title = Resx.AppResources.lbl_menu;

            ToolbarItem ii = new ToolbarItem();
            ii.Icon = "chevron_left.png";
            // Replaces the detail with a new BPpage instead of popping, because this page is the
            // root of its own NavigationPage.
            ii.Clicked += (sender, e) =>
            {
                ((MasterDetailPage)Application.Current.MainPage).Detail = new NavigationPage(new BPpage()) { BarTextColor = App.BarTextColor };

            };

            ToolbarItems.Add(ii);
        }
        void UpgradeProduct(object sender, EventArgs e)
        {
            try
            {
                // A null or malformed URL makes the Uri constructor throw, and the message appears
                // in an alert instead of the handler failing.
                Device.OpenUri(new Uri(_products.URL));
            }
            catch (Exception ex)
            {
                DisplayAlert(Resx.AppResources.err_title, ex.Message, Resx.AppResources.msg_ok);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // When offline, the alert is shown and the labels stay empty, even though the data to
            // fill them is already held in _products.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
                return;
            }
            var hud = DependencyService.Get<IHud>();
            hud.Show("");

			// All values come from the object given to the constructor, and no request is made
			// here, so the overlay shows only briefly.
			lbl_start_date.Text = GeneralUtils.GetFormattedDate (_products.StartDate);
			lbl_end_date.Text = GeneralUtils.GetFormattedDate (_products.EndDate);

            lbl_productname.Text = _products.ProductName;

            // Counts are inserted into localized format strings, with tickets for seminars and
            // courses for the other two groups.
            lbl_seminar_activated.Text = string.Format (Resx.AppResources.lbl_tickets, _products.Seminar_Activated);
            lbl_seminar_remaining.Text = string.Format(Resx.AppResources.lbl_tickets, _products.Seminar_Remaining);

            lbl_coreline_activated.Text =string.Format(Resx.AppResources.lbl_courses, _products.Coreline_Activated);
            lbl_coreline_completed.Text = string.Format(Resx.AppResources.lbl_courses, _products.Coreline_Completed);

            lbl_skills_activated.Text = string.Format(Resx.AppResources.lbl_courses, _products.Skills_Activated);
            lbl_skills_completed.Text = string.Format(Resx.AppResources.lbl_courses, _products.Skills_Completed);

            hud.Dismiss();
        }

        protected override bool OnBackButtonPressed()
        {

            try
            {
                ((MasterDetailPage)Application.Current.MainPage).Detail = new NavigationPage(new BPpage()) { BarTextColor = App.BarTextColor };
                return true;
            }
            catch (Exception)
            {
            }
            return base.OnBackButtonPressed();
        }
	}
}
