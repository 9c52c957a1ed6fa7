/*
 * Shows three pack images in a carousel beside a picker of pack names, and keeps the carousel, the
 * picker and the label under it pointing at the same pack. The constructor binds the given
 * products, adds a back toolbar item, sizes the carousel for the platform and starts the pack
 * fetch in OnAppearing1. That fetch fills the picker through FillPicker. After that, picker
 * changes and carousel swipes update each other. The buy button opens the URL of the last pack
 * chosen in the picker. Both back paths replace the master-detail Detail with a new BPpage wrapped
 * in a NavigationPage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VelreRex.Resx;
using Models;
using Data;
using Syncfusion.SfCarousel.XForms;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace VelreRex.View.BRAREVEL
{
    public partial class BuyProductBeforePurchase : ContentPage
    {
        /// <summary>
        /// Also used as the carousel position, since both controls share one order.
        /// </summary>
        private int selectedPickerIndex { get; set; }
        /// <summary>
        /// Pack whose URL the buy button opens; it stays null until PackChanged runs.
        /// </summary>
        private ValuePackProductDetail selectedPickerObj { get; set; }
        private BRAREVELProducts _products { get; set; }
        private string _pageIdx { get; set; }
        /// <summary>
        /// Starts as an empty detail object so the null-conditional reads in PackChanged work
        /// before the fetch finishes; OnAppearing1 replaces it with the service result.
        /// </summary>
        BRAREVELProductDetail BRAREVELProduct = new BRAREVELProductDetail();

        public BuyProductBeforePurchase(string pageIdx, BRAREVELProducts products)
        {
            InitializeComponent();

            _pageIdx = pageIdx;
            _products = products;
            BindingContext = _products;

            this.Title = AppResources.lbl_menu;

            var toolbarItem = new ToolbarItem
            {
                Icon = "chevron_left.png",
            };

            // Builds a fresh detail page instead of popping the stack, the same steps as
            // OnBackButtonPressed.
            toolbarItem.Clicked += (sender, e) => {
                var master = Application.Current.MainPage as MasterDetailPage;
                var bnContactPage = new BPpage();
                var nav = new NavigationPage(bnContactPage);
                nav.BarTextColor = App.BarTextColor;
                master.Detail = nav;
            };

            this.ToolbarItems.Add(toolbarItem);

            // Platforms other than iOS and Android keep the carousel's default sizes.
            if (Device.RuntimePlatform == "iOS")
            {
                carousel.ItemHeight = 225;
                carousel.ItemWidth = 200;
                carousel.Offset = 0;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                carousel.ItemWidth = 225;
                carousel.ItemHeight = 250;
                carousel.Offset = 0;
            }

            // Not awaited. It runs until its first await, and the rest finishes after the
            // constructor has returned.
            OnAppearing1();

            // Carousel positions 0, 1 and 2 are the indexes used by the picker and by
            // carousel.SelectedIndex.
            var itemsList = new ObservableCollection<SfCarouselItem>();

            itemsList.Add(new SfCarouselItem()
            {
                ItemContent = new Image() { Source = "starter_pack.png", BackgroundColor = Color.Transparent, Aspect = Aspect.AspectFit }
            });

            itemsList.Add(new SfCarouselItem()
            {
                ItemContent = new Image() { Source = "business_pack.png", BackgroundColor = Color.Transparent, Aspect = Aspect.AspectFit }
            });

            itemsList.Add(new SfCarouselItem()
            {
                ItemContent = new Image() { Source = "vip_pack.png", BackgroundColor = Color.Transparent, Aspect = Aspect.AspectFit }
            });

            carousel.DataSource = itemsList;
        }

        private void OpenPicker(object sender, EventArgs e)
        {
            // On iOS, Focus is queued onto the main thread rather than called directly.
            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(() => {
                    picker_buyproducts.Focus();
                });
            }
            else
            {
                picker_buyproducts.Focus();
            }
        }

        private void PackChanged(object sender, EventArgs e)
        {
            selectedPickerIndex = picker_buyproducts.SelectedIndex;
            // Picker positions match the order of BRAREVELProduct.Products because FillPicker adds
            // names in list order. The carousel images rely on the same order.
            selectedPickerObj = BRAREVELProduct?.Products?[selectedPickerIndex];
            lbl_picker_buyproducts.Text = picker_buyproducts.SelectedItem?.ToString();
            // Moves the carousel to the image at the picked position.
            carousel.SelectedIndex = selectedPickerIndex;
        }

        private void Carousel_SelectionChanged(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            // The swipe index is copied to the picker, so the picker follows the image shown.
            carousel.SelectedIndex = e.SelectedIndex;
            picker_buyproducts.SelectedIndex = e.SelectedIndex;
            lbl_picker_buyproducts.Text = picker_buyproducts.SelectedItem?.ToString();
        }

        /// <summary>
        /// Adds names in list order, then preselects index 1. With three packs, the second name is
        /// chosen and the carousel shows business_pack.png.
        /// </summary>
        async Task FillPicker(List<ValuePackProductDetail> data)
        {
            foreach (var item in data)
            {
                picker_buyproducts.Items.Add(item.ProductName);
            }

            picker_buyproducts.SelectedIndex = 1;
            carousel.SelectedIndex = 1;
            lbl_picker_buyproducts.Text = picker_buyproducts.SelectedItem?.ToString();
        }

        private void BuyNowBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // If no pack is selected or its URL is malformed, nothing opens and the error is
                // shown.
                Device.OpenUri(new Uri(selectedPickerObj.URL));
            }
            catch (Exception ex)
            {
                DisplayAlert(AppResources.err_title, ex.Message, AppResources.msg_ok);
            }
        }

        private void ViewFullRangeBtn_Tapped(object sender, EventArgs e)
        {
            // The tapped label's BindingContext, as a string, is used as the URL.
            Device.OpenUri(new Uri(((BrarevelFontLabel)sender).BindingContext?.ToString()));
        }
        
        protected async void OnAppearing1()
        {
            base.OnAppearing();

            // When offline, only an alert is shown; nothing is fetched and the picker stays empty.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            var hud = DependencyService.Get<IHud>();

            // Packs are fetched only when the page index is "0", and only then is the busy
            // indicator shown; for any other index the picker stays empty.
            if (_pageIdx.Equals("0"))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    hud.Show("");
                });

                BRAREVELProduct = await WSGaming.GetBRAREVELPackProducts();

                // Only code 1 fills the picker. Code 0 and any other code both show the service
                // message. Every branch dismisses the busy indicator before any alert.
                switch (BRAREVELProduct.Response.Code)
                {
                    case 0:
                        hud.Dismiss();
                        await DisplayAlert(AppResources.err_title, BRAREVELProduct.Response.Message, AppResources.msg_ok);
                        break;
                    case 1:
                        // An empty list leaves the picker empty and no pack selected.
                        if (BRAREVELProduct.Products.Count > 0)
                        {
                            await FillPicker(BRAREVELProduct.Products);
                        }

                        hud.Dismiss();

                        break;
                    default:
                        hud.Dismiss();
                        await DisplayAlert(AppResources.err_title, BRAREVELProduct.Response.Message, AppResources.msg_ok);
                        break;
                }
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the default back navigation does not
        /// run. If replacing Detail throws, the base behavior is used instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                var master = Application.Current.MainPage as MasterDetailPage;
                var bnContactPage = new BPpage();
                var nav = new NavigationPage(bnContactPage);
                nav.BarTextColor = App.BarTextColor;
                master.Detail = nav;

                return true;
            }
            catch (Exception ex)
            {
               
            }


            return base.OnBackButtonPressed();
        }
    }
}
