/*
 * Shows a summary of a purchased product (dates, name, seminar ticket counts, course counts and
 * coin totals), all read from the BRAREVELProducts passed to the constructor. The constructor only
 * stores the product and adds a back icon. The labels are filled each time the page appears, after
 * a connectivity check. The toolbar icon and the hardware back button both leave by swapping the
 * master-detail page's detail for a new BPpage, and UpgradeProduct opens the product's URL in the
 * device browser.
 */
using System;
using Models;
using VelreRex.Resx;
using Xamarin.Forms;
using static VelreRex.App;
using Data;
using Utils;
using Plugin.Connectivity;

namespace VelreRex.View.BRAREVEL
{
	public partial class BuyProductAfterPurchase : ContentPage
	{
		/// <summary>
		/// Read by OnAppearing and UpgradeProduct, which both dereference it, so the constructor
		/// must be given a product.
		/// </summary>
		private BRAREVELProducts _products { get; set; }

		private BRAREVELProductDetail BRAREVELProduct = new BRAREVELProductDetail();

		public BuyProductAfterPurchase(BRAREVELProducts products)
		{
			InitializeComponent();
			_products = products;	
			Title = AppResources.lbl_menu;

			ToolbarItem FinalPageMenuIcon = new ToolbarItem
			{
				Icon = "chevron_left.png",
			};

			// Going back replaces the detail page with a fresh BPpage instead of popping, so the
			// navigation stack is not used to return.
			FinalPageMenuIcon.Clicked += (sender, e) =>
			{
				var masterDetail = Application.Current.MainPage as MasterDetailPage;
				masterDetail.Detail = new NavigationPage(new BPpage())
				{
					BarTextColor = BarTextColor
				};
			};

			ToolbarItems.Add(FinalPageMenuIcon);
		}

        void UpgradeProduct(System.Object sender, System.EventArgs e)
        {
            try
            {
				// A null or malformed URL makes the Uri constructor throw; the catch then shows
				// the message in an alert instead of opening anything.
				Device.OpenUri(new Uri(_products.URL));
			}
            catch (Exception ex)
            {
				DisplayAlert(AppResources.err_title, ex.Message, AppResources.msg_ok);
            }
        }

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// When offline, the page alerts and returns before the hud is shown and before any
			// label is set, so the labels keep whatever text they already had.
			if (!CrossConnectivity.Current.IsConnected)
			{
				await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
				return;
			}

			IHud hud = DependencyService.Get<IHud>();
			hud.Show("");

			lbl_start_date.Text = GeneralUtils.GetFormattedDate(_products.StartDate);
			lbl_end_date.Text = GeneralUtils.GetFormattedDate(_products.EndDate);
			lbl_productname.Text = _products.ProductName;

			// Any Duration containing the characters "12", such as "12 months", gets an extra VIP
			// ticket row; other durations show only the regular seminar row.
			if (_products.Duration.Contains("12"))
			{
				liveSeminarGrid.RowDefinitions.Add(new RowDefinition()
				{
					Height = new GridLength(25, GridUnitType.Absolute)
				});
				
				var layout_ticket_VIP = new BrarevelFontLabel
				{
					Text = "VIP",
					TextColor = Color.FromHex("#ededed"),
					FontSize = 12,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
				};

				var lbl_seminar_activated = new BrarevelFontLabel
				{
					Text = String.Format(AppResources.lbl_tickets, _products.Seminar_VIP_Activated),
					TextColor = Color.FromHex("#ededed"),
					FontSize = 12,
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
				};

				var lbl_seminar_remaining = new BrarevelFontLabel
				{
					Text = String.Format(AppResources.lbl_tickets, _products.Seminar_VIP_Remaining),
					TextColor = Color.FromHex("#ededed"),
					FontSize = 12,
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
				};

				StackLayout layout_layout_ticket_VIP = new StackLayout
				{
					BackgroundColor = Color.Silver,
					Opacity = 0.15,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};


				// The faint silver strip is added first and spans five columns from column 0, so
				// the caption, activated and remaining labels added after it in columns 0, 2 and 4
				// sit on top of it in row index 2.
				liveSeminarGrid.Children.Add(layout_layout_ticket_VIP, 0, 2);
				Grid.SetColumnSpan(layout_layout_ticket_VIP, 5);

				liveSeminarGrid.Children.Add(layout_ticket_VIP, 0, 2);
				liveSeminarGrid.Children.Add(lbl_seminar_activated, 2, 2);
				liveSeminarGrid.Children.Add(lbl_seminar_remaining, 4, 2);
			}

			// These are the page's own labels, not the VIP locals built inside the block above,
			// and they show the regular seminar counts through the same lbl_tickets format.
			lbl_seminar_activated.Text = String.Format(AppResources.lbl_tickets, _products.Seminar_Activated);
			lbl_seminar_remaining.Text = String.Format(AppResources.lbl_tickets, _products.Seminar_Remaining);

			lbl_coreline_activated.Text = String.Format(AppResources.lbl_courses, _products.Coreline_Activated);
			lbl_coreline_completed.Text = String.Format(AppResources.lbl_courses, _products.Coreline_Completed);

			lbl_skills_activated.Text = String.Format(AppResources.lbl_courses, _products.Skills_Activated);
			lbl_skills_completed.Text = String.Format(AppResources.lbl_courses, _products.Skills_Completed);

			lbl_total_approx_coins.Text = _products.Total_ApproxCoins;
			lbl_total_coin_generated.Text = _products.Total_CoinGenerated;

            // Only the exact string "971" hides the upgrade layout and any other ID shows it; both
            // branches set it, so the state is reset on every appearance.
            if (_products.ShopProductID.Equals("971"))
            {
				layout_upgrade.IsVisible = false;
			}
			else
			{
				layout_upgrade.IsVisible = true;
			}

			hud.Dismiss();
		}

        protected override bool OnBackButtonPressed()
        {
			try
			{
				// If MainPage is not a MasterDetailPage, masterDetail is null and the assignment
				// throws; the empty catch then lets the default back handling run.
				var masterDetail = Application.Current.MainPage as MasterDetailPage;
				masterDetail.Detail = new NavigationPage(new BPpage())
				{
					BarTextColor = BarTextColor
				};
				// Returning true tells the platform the back press was handled, so the page is not
				// popped as well.
				return true;
			}
			catch (Exception e)
			{

			}

			return base.OnBackButtonPressed();
        }
    }
}
