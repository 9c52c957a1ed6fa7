/*
 * Lets the user pick one of three gold packs and open its purchase page. The packs come from
 * WSGaming.GetGoldPackProducts, which the constructor calls through OnAppearing1 when the page
 * index is "0". Their names fill a picker whose index matches the fetched product list. A carousel
 * of three pack images is kept in step with the picker, and its selection decides which of three
 * description texts is visible. BuyNowBtn_Tapped opens the URL of the pack last chosen in the
 * picker, and the back icon and the back button both swap the master-detail detail for a new
 * BPpage.
 */
using System;
using System.Collections.Generic;
using Models;
using VelreRex.Resx;
using Xamarin.Forms;
using static VelreRex.App;
using System.Threading.Tasks;
using Data;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using Syncfusion.SfCarousel.XForms;
using Xamarin.Forms.Xaml;

namespace VelreRex.View.BRAREVEL
{
    public partial class BuyProductGoldBeforePurchase : ContentPage
    {
        /// <summary>
        /// Index shared by the picker, the product list and the carousel; PackChanged sets it from
        /// the picker.
        /// </summary>
        private int selectedPickerIndex { get; set; }
        /// <summary>
        /// The pack whose URL BuyNowBtn_Tapped opens; it stays null until PackChanged runs.
        /// </summary>
        private ValuePackProductDetail selectedPickerObj { get; set; }
        private BRAREVELProducts _products { get; set; }

        private string _pageIdx { get; set; }

        /// <summary>
        /// OnAppearing1 replaces this with the fetched result; when the page index is not "0" it
        /// keeps this empty instance.
        /// </summary>
        private BRAREVELProductDetail BRAREVELGoldProduct = new BRAREVELProductDetail();

        public BuyProductGoldBeforePurchase(string pageIdx, BRAREVELProducts products)
        {
            InitializeComponent();
            _pageIdx = pageIdx;
            _products = products;
            BindingContext = _products;

            Title = AppResources.lbl_menu;

            ToolbarItem FinalPageMenuIcon = new ToolbarItem
            {
                Icon = "chevron_left.png",
            };

            FinalPageMenuIcon.Clicked += (sender, e) =>
            {
                var masterDetail = Application.Current.MainPage as MasterDetailPage;
                masterDetail.Detail = new NavigationPage(new BPpage())
                {
                    BarTextColor = BarTextColor
                };
            };

            ToolbarItems.Add(FinalPageMenuIcon);

            // Item sizes differ per platform; on any other platform the carousel keeps its own
            // defaults.
            if (Device.RuntimePlatform == Device.iOS)
            {
                carousel.ItemHeight = 225;
                carousel.ItemWidth = 200;
                carousel.Offset = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                carousel.ItemWidth = 225;
                carousel.ItemHeight = 250;
                carousel.Offset = 0;
            }

            // OnAppearing1 is async void, so the constructor resumes at its first await. The
            // carousel items below can therefore be added before the fetch finishes and FillPicker
            // sets the selection.
            OnAppearing1();

            ObservableCollection<SfCarouselItem> ItemsSource_1 = new ObservableCollection<SfCarouselItem>();

            // The carousel order is the index used everywhere: 0 is the one-month image, 1 the
            // four-month, 2 the twelve-month, matching the three texts toggled in
            // Carousel_SelectionChanged.
            ItemsSource_1.Add(new SfCarouselItem()
            {
                ItemContent = new Image()
                {
                    Source = "leogold_month_pack_one.png",
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.Transparent,
                },
            });
            ItemsSource_1.Add(new SfCarouselItem()
            {
                ItemContent = new Image()
                {
                    Source = "leogold_month_pack_four.png",
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.Transparent,
                },
            });
            ItemsSource_1.Add(new SfCarouselItem()
            {
                ItemContent = new Image()
                {
                    Source = "leogold_month_pack_twelve.png",
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.Transparent,
                },
            });

            carousel.DataSource = ItemsSource_1;
        }

        /// <summary>
        /// Builds no view: InitializeComponent is not called, so the named controls are never
        /// created.
        /// </summary>
        public BuyProductGoldBeforePurchase()
        {
        }

        private void OpenPicker(object sender, EventArgs e)
        {
            // On iOS the focus call is queued on the main thread instead of run inline; on other
            // platforms it runs at once.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() => { picker_buyproducts.Focus(); });
                return;
            }

            picker_buyproducts.Focus();
        }

        void PackChanged(System.Object sender, System.EventArgs e)
        {
            selectedPickerIndex = picker_buyproducts.SelectedIndex;

            // The picker index goes straight into the fetched list, which lines up because
            // FillPicker adds names in list order. With no fetched list, the null-conditionals
            // give null.
            selectedPickerObj = BRAREVELGoldProduct?.Products?[selectedPickerIndex];

            lbl_picker_buyproducts.Text = picker_buyproducts.SelectedItem?.ToString();
            carousel.SelectedIndex = selectedPickerIndex;
        }

        void Carousel_SelectionChanged(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            carousel.SelectedIndex = e.SelectedIndex;
            // Mirrors the carousel into the picker, so both controls and the label show the same
            // pack.
            picker_buyproducts.SelectedIndex = e.SelectedIndex;
            lbl_picker_buyproducts.Text = picker_buyproducts.SelectedItem?.ToString();

            // Index 0 shows the one-month text, 1 the four-month text, and any other index,
            // including 2, the twelve-month text.
            if (carousel.SelectedIndex.Equals(0))
            {
                txtFourMonths.IsVisible = false;
                txtTwelveMonths.IsVisible = false;
                txtOneMonths.IsVisible = true;
            }
            else if (carousel.SelectedIndex.Equals(1))
            {
                txtOneMonths.IsVisible = false;
                txtTwelveMonths.IsVisible = false;
                txtFourMonths.IsVisible = true;
            }
            else
            {
                txtOneMonths.IsVisible = false;
                txtFourMonths.IsVisible = false;
                txtTwelveMonths.IsVisible = true;
            }
        }

        /// <summary>
        /// Contains no await, so it runs to completion synchronously before its returned task is
        /// awaited.
        /// </summary>
        async Task FillPicker(List<ValuePackProductDetail> data)
        {
            foreach (var value in data)
            {
                picker_buyproducts.Items.Add(value.ProductName);
            }

            // After filling, the picker starts on item 1 and the carousel on item 2, and the label
            // shows the picker's item.
            picker_buyproducts.SelectedIndex = 1;
            carousel.SelectedIndex = 2;

            lbl_picker_buyproducts.Text = picker_buyproducts.SelectedItem?.ToString();
        }

        void BuyNowBtn_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A null selection or a bad URL throws here, so nothing opens and the error is
                // shown.
                Device.OpenUri(new Uri(selectedPickerObj.URL));
            }
            catch (Exception ex)
            {
                DisplayAlert(AppResources.err_title, ex.Message, AppResources.msg_ok);
            }
        }

        void ViewFullRangeBtn_Tapped(System.Object sender, System.EventArgs e)
        {
            // The address is the ToString of the tapped label's BindingContext.
            Device.OpenUri(new Uri(((BrarevelFontLabel)sender).BindingContext?.ToString()));
        }

        protected async void OnAppearing1()
        {
            // Calls base.OnAppearing itself. Because it is a separate method, it runs once from
            // the constructor rather than on each appearance.
            base.OnAppearing();

            // When offline, it alerts and returns without fetching, which leaves the picker empty.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            IHud hud = DependencyService.Get<IHud>();

            // The hud is shown only while packs are fetched, for the page index "0".
            if (_pageIdx.Equals("0"))
            {
                Device.BeginInvokeOnMainThread(() => { hud.Show(""); });
                BRAREVELGoldProduct = await WSGaming.GetGoldPackProducts();
                // Code 1 means success; 0 and any other code both dismiss the hud and show the
                // response message.
                switch (BRAREVELGoldProduct.Response.Code)
                {
                    case 0:
                        {
                            hud.Dismiss();
                            await DisplayAlert(AppResources.err_title, BRAREVELGoldProduct.Response.Message, AppResources.msg_ok);
                            break;
                        }
                    case 1:
                        {
                            // An empty list leaves the picker empty, but the hud is still
                            // dismissed.
                            if (BRAREVELGoldProduct.Products.Count > 0)
                            {
                                await FillPicker(BRAREVELGoldProduct.Products);
                            }

                            hud.Dismiss();
                            break;
                        }
                    default:
                        {
                            hud.Dismiss();
                            await DisplayAlert(AppResources.err_title, BRAREVELGoldProduct.Response.Message, AppResources.msg_ok);
                            break;
                        }
                }

            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning true after swapping the detail marks the press as handled. If MainPage
                // is not a MasterDetailPage, the null reference is caught and the default back
                // handling runs.
                var masterDetail = Application.Current.MainPage as MasterDetailPage;
                masterDetail.Detail = new NavigationPage(new BPpage())
                {
                    BarTextColor = BarTextColor
                };
                return true;
            }
            catch (Exception e)
            {

            }

            return base.OnBackButtonPressed();
        }

    }
}
