/*
 * Shows one of two screens for a product: buying a value pack, or the details of a product already
 * owned, chosen by the page index string passed to the constructor. The constructor picks which
 * layout and which language text are visible and sizes the carousel by platform. OnAppearing loads
 * the data: for index "0" it fetches value packs from the web service into the picker, and for "1"
 * it fills the labels from the product passed in. PackChanged records the chosen pack, which
 * BuyNowBtnTapped then opens as a URL.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
    public partial class BuyProductPage : ContentPage
    {
        /// <summary>
        /// Both selection fields are written only by PackChanged; BuyNowBtnTapped reads the object.
        /// </summary>
        int selectedPickerIndex { get; set; }
        global::Models.ValuePackProductDetail selectedPickerObj { get; set; }

        global::Models.BRAREVELProducts _products { get; set; }
        String _pageIdx { get; set; }

        /// <summary>
        /// Starts empty and is replaced with the web service result in OnAppearing on the
        /// before-purchase page.
        /// </summary>
        global::Models.BRAREVELProductDetail BRAREVELProduct = new global::Models.BRAREVELProductDetail();

        /// <summary>
        /// Read once when the page is built; its CurrLang decides which text block the constructor
        /// shows.
        /// </summary>
        global::Models.UserInfo userInfo = global::Models.UserInfo.GetUserInfo();

        public BuyProductPage()
        {
        }

        /// <summary>
        /// A pageIdx of "1" shows the after-purchase layout, and any other value shows the
        /// before-purchase layout; OnAppearing loads data only for "0" and "1".
        /// </summary>
        public BuyProductPage(String pageIdx, global::Models.BRAREVELProducts products)
        {
            _pageIdx = pageIdx;
            _products = products;

            InitializeComponent();

            txt_else.IsVisible = false;
            txt_en.IsVisible = false;

            if (pageIdx.Equals("1"))
            {
                // after
                after_purchase.IsVisible = true;
                before_purchase.IsVisible = false;
            }
            else
            {
                // before
                after_purchase.IsVisible = false;
                before_purchase.IsVisible = true;
            }

            // Only the exact code "en" selects the English text; every other language shows
            // txt_else.
            if (userInfo.CurrLang.Equals("en"))
            {
                txt_en.IsVisible = true;
                txt_else.IsVisible = false;
            }
            else
            {
                txt_else.IsVisible = true;
                txt_en.IsVisible = false;
            }

            // Platforms other than iOS and Android keep the carousel size set in XAML.
            if (Device.OS == TargetPlatform.iOS)
            {
                carousel.ItemHeight = 300;
                carousel.ItemWidth = 150;
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                carousel.ItemHeight = 150;
                carousel.ItemWidth = 100;
            }

            carousel.RotationAngle = 25;
        }

        void ViewFullRangeBtnTapped(object sender, EventArgs e)
        {
            // The sender must be a BrarevelFontLabel whose BindingContext text is a full URL; this
            // cast and the Uri constructor are not wrapped in a try block.
            Device.OpenUri(new System.Uri(((BrarevelFontLabel)sender).BindingContext.ToString()));
        }

        void BackOfficeBtn(object sender, EventArgs e)
        {
            Device.OpenUri(new System.Uri(((BrarevelFontLabel)sender).BindingContext.ToString()));
        }


        void BuyNowBtnTapped(object sender, EventArgs e)
        {
            try
            {
                
                // selectedPickerObj stays null until PackChanged runs, so a tap before the pack
                // list loads throws, and the error is shown.
                Device.OpenUri(new System.Uri(selectedPickerObj.URL));
            }
            catch (Exception ex)
            {
                // The exception message is shown as it is, for example a UriFormatException when
                // the pack URL is malformed.
                DisplayAlert(VelreRex.Resx.AppResources.err_title, ex.Message, VelreRex.Resx.AppResources.msg_ok);
            }
        }

        void UpgradeProduct(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new System.Uri(_products.URL));
            }
            catch (Exception ex)
            {
                DisplayAlert(VelreRex.Resx.AppResources.err_title, ex.Message, VelreRex.Resx.AppResources.msg_ok);
            }
        }

        void OpenPicker(object sender, EventArgs e)
        {

            // iOS queues the Focus call on the main thread, while other platforms focus the picker
            // at once.
            if (Device.OS == TargetPlatform.iOS)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    picker_buyproducts.Focus();
                });
            }
            else
            {
                picker_buyproducts.Focus();
            }
        }

        void PackChanged(object sender, EventArgs e)
        {
            selectedPickerIndex = picker_buyproducts.SelectedIndex;
            // The index points into BRAREVELProduct.Products, so picker item order must match that
            // list exactly; a SelectedIndex of -1 would throw here.
            selectedPickerObj = BRAREVELProduct.Products[selectedPickerIndex];
        }

        /// <summary>
        /// Nothing here is awaited, so the method runs synchronously even though it is marked
        /// async.
        /// </summary>
        async Task FillPicker(List<global::Models.ValuePackProductDetail> data)
        {
            // The page loads again each time it appears, so the earlier names are dropped first.
            picker_buyproducts.Items.Clear();
            foreach (global::Models.ValuePackProductDetail item in data)
            {
                picker_buyproducts.Items.Add(item.ProductName);
            }

            // OnAppearing calls this only when the list has at least one item, so index 0 always
            // exists and the first pack starts selected.
            picker_buyproducts.SelectedIndex = 0;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // When offline, the page returns before the HUD is shown, so no data is loaded and the
            // picker stays as it was.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(VelreRex.Resx.AppResources.err_title, VelreRex.Resx.AppResources.err_no_internet, VelreRex.Resx.AppResources.msg_ok);
                return;
            }

            var hud = DependencyService.Get<global::Models.IHud>();
            // OnAppearing runs on the main thread, so the HUD is shown at once and every Dismiss
            // below comes after it.
            hud.Show("");

            // Before purchase
            if (_pageIdx.Equals("0"))
            {
                // This replaces the empty BRAREVELProduct created with the page, and PackChanged
                // reads Products from whatever object this field holds.
                BRAREVELProduct = await global::Data.WSGaming.GetValuePackProducts();
                // Code 1 means success; code 0 and any other code dismiss the HUD before the alert
                // and show the service message.
                switch (BRAREVELProduct.Response.Code)
                {
                    case 0:
                        hud.Dismiss();
                        await DisplayAlert(VelreRex.Resx.AppResources.err_title, BRAREVELProduct.Response.Message, VelreRex.Resx.AppResources.msg_ok);
                        break;
                    case 1:
                        // With an empty list the picker is left unfilled, so selectedPickerObj
                        // stays null.
                        if (BRAREVELProduct.Products.Count > 0)
                        {   
                            await FillPicker(BRAREVELProduct.Products);
                        }
                        hud.Dismiss();
                        break;
                    default:
                        hud.Dismiss();
                        await DisplayAlert(VelreRex.Resx.AppResources.err_title, BRAREVELProduct.Response.Message, VelreRex.Resx.AppResources.msg_ok);
                        break;
                }
            }
            else if (_pageIdx.Equals("1")) // After purchase
            {
                // ShopProductID "689" hides the upgrade section, and every other ID shows it.
                if (_products.ShopProductID.Equals("689"))
                {
                    layout_upgrade.IsVisible = false;
                }
                else {
                    layout_upgrade.IsVisible = true;
                }

                // Both dates are formatted the same way by GeneralUtils before being shown.
                lbl_start_date.Text = Utils.GeneralUtils.GetFormattedDate(_products.StartDate);
                lbl_end_date.Text = Utils.GeneralUtils.GetFormattedDate(_products.EndDate);
                lbl_productname.Text = _products.ProductName;
                // Each count is placed into a localized template through String.Format, so the
                // template text decides the wording around the number.
                lbl_seminar_activated.Text = String.Format(VelreRex.Resx.AppResources.lbl_tickets, _products.Seminar_Activated);
                lbl_seminar_remaining.Text = String.Format(VelreRex.Resx.AppResources.lbl_tickets, _products.Seminar_Remaining);

                lbl_coreline_activated.Text = String.Format(VelreRex.Resx.AppResources.lbl_courses, _products.Coreline_Activated);
                lbl_coreline_completed.Text = String.Format(VelreRex.Resx.AppResources.lbl_courses, _products.Coreline_Completed);
                lbl_skills_activated.Text = String.Format(VelreRex.Resx.AppResources.lbl_courses, _products.Skills_Activated);
                lbl_skills_completed.Text = String.Format(VelreRex.Resx.AppResources.lbl_courses, _products.Skills_Completed);

                // The coin totals are shown exactly as the product provides them, with no
                // formatting.
                lbl_total_approx_coins.Text = _products.Total_ApproxCoins;
                lbl_total_coin_generated.Text = _products.Total_CoinGenerated;

                hud.Dismiss();
            }
        }
    }
}
