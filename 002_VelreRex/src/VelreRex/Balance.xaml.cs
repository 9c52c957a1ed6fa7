/*
 * Shows the user's coin balance. The constructor reads the user's settings, sizes a
 * language-dependent column and starts GetData without waiting for it. GetData checks
 * connectivity, fetches the balance from the web service, passes the coin details to FillGridData
 * to build one grid row per entry, and writes the total into the footer label. The back button
 * swaps the menu's detail page to the dashboard instead of popping.
 */
using Data;
using Models;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using VelreRex.View;
using Utils;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;


namespace VelreRex
{
    public partial class Balance : ContentPage
    {
        public string TotalCoins { get; set; }

        /// <summary>
        /// Read once when the page is created; its CurrLang chooses the cRU width below.
        /// </summary>
        UserInfo userInfo = UserInfo.GetUserInfo();

        public Balance()
        {
            this.InitializeComponent();

            TotalCoins = "0";

            Title = Resx.AppResources.lbl_menu;

            // GetData is async void, so the constructor returns before the data arrives, and
            // TotalCoins stays "0" until a fetch succeeds.
            GetData();

            // For "ru", "sv" and "vi" the cRU column gets 3 star units instead of 2. Equals is
            // case-sensitive, so "RU" takes the 2-star branch.
            if (userInfo.CurrLang.Equals("ru") || userInfo.CurrLang.Equals("sv") || userInfo.CurrLang.Equals("vi") )
            {
                cRU.Width = new GridLength(3, GridUnitType.Star);
            }
            else
            {
                cRU.Width = new GridLength(2, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Appends four star columns in the ratio 4:6:6:6, so 220 units of width give 40 to the
        /// image column and 60 to each text column. Each call adds four more columns. An empty list
        /// adds columns but no rows.
        /// </summary>
        private void FillGridData(Grid grid, List<BRAREVELCoinBalance> data)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });

            int row = 0;
            foreach (BRAREVELCoinBalance item in data)
            {
                // One auto-sized row per item, in list order; row keeps the children of this item
                // in that row.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Auto) });

                grid.RowSpacing = 2;

                BrarevelFontLabel Label_Member_Profile_Name = new BrarevelFontLabel { Text = item.MemberName, TextColor = Color.White, FontSize = 10 };
                Label_Member_Profile_Name.HorizontalOptions = LayoutOptions.StartAndExpand;
                Label_Member_Profile_Name.VerticalOptions = LayoutOptions.Center;
                Label_Member_Profile_Name.HorizontalTextAlignment = TextAlignment.Start;
                Label_Member_Profile_Name.VerticalTextAlignment = TextAlignment.Center;

                CircleImage img = new CircleImage();

                // On iOS the image is fixed at 30 by 30; on Android only the 35 by 45 stack
                // holding it limits its size; on any other platform no source is set, so the
                // circle stays empty.
                if (Device.OS == TargetPlatform.iOS)
                {
                    img.Source = item.LargeImageURL;
                    img.Aspect = Aspect.AspectFill;
                    img.HorizontalOptions = LayoutOptions.Center;
                    img.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img.WidthRequest = 30;
                    img.HeightRequest = 30;

                }
                else if (Device.OS == TargetPlatform.Android)
                {
                    img.Source = item.LargeImageURL;
                    img.Aspect = Aspect.AspectFill;
                    img.HorizontalOptions = LayoutOptions.Center;
                    img.VerticalOptions = LayoutOptions.CenterAndExpand;
                }

                BrarevelFontLabel Label_Quantity_Value = new BrarevelFontLabel { Text = item.Quantity, TextColor = Color.White, FontSize = 12 };
                Label_Quantity_Value.HorizontalOptions = LayoutOptions.CenterAndExpand;
                Label_Quantity_Value.VerticalOptions = LayoutOptions.Center;
                Label_Quantity_Value.HorizontalTextAlignment = TextAlignment.Center;
                Label_Quantity_Value.VerticalTextAlignment = TextAlignment.Center;

                BrarevelFontLabel Label_Description_Value = new BrarevelFontLabel { Text = item.Description, TextColor = Color.White, FontSize = 10 };
                Label_Description_Value.HorizontalOptions = LayoutOptions.CenterAndExpand;
                Label_Description_Value.VerticalOptions = LayoutOptions.Center;
                Label_Description_Value.HorizontalTextAlignment = TextAlignment.Center;
                Label_Description_Value.VerticalTextAlignment = TextAlignment.Center;

                StackLayout Image_Member_Profile_Logo_StackLayout = new StackLayout { WidthRequest = 35, HeightRequest = 45, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                Image_Member_Profile_Logo_StackLayout.Children.Add(img);

                #region Solid Under Line

                // Added first and spanned over all four columns, so the image and labels added
                // after it draw on top of this faint strip.
                Xamarin.Forms.StackLayout underlineStackLayout = new Xamarin.Forms.StackLayout { BackgroundColor = Xamarin.Forms.Color.Black, Opacity = 0.15, HorizontalOptions = LayoutOptions.FillAndExpand };
                grid.Children.Add(underlineStackLayout, 0, row);
                Grid.SetColumnSpan(underlineStackLayout, 4);
                #endregion

                grid.Children.Add(Image_Member_Profile_Logo_StackLayout, 0, row);
                grid.Children.Add(Label_Member_Profile_Name, 1, row);
                grid.Children.Add(Label_Quantity_Value, 2, row);
                grid.Children.Add(Label_Description_Value, 3, row);

                row++;
            }
        }
        /// <summary>
        /// The hud shown here is dismissed on every way out: offline, a status of "2" from the
        /// service, or success.
        /// </summary>
        protected async void GetData()
        {

            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");

            if (!CrossConnectivity.Current.IsConnected)
            {
                hud.Dismiss();
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
                return;
            }

            UserBalance balance = await WSRecruitment.GetBrarevelCoins();

            // Status "2" counts as failure: the E0061 message is shown and neither the grid nor
            // the footer changes.
            if (balance.Status.Equals("2"))
            {
               
                hud.Dismiss();
                
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.E0061, Resx.AppResources.msg_ok);
                
                return;
            }

            TotalCoins = string.Format("{0}", balance.TotalCoins);
            
            FillGridData(brarevelList, balance.CoinDetails);
           
            Label_Total_Value_footer.Text = TotalCoins;

            hud.Dismiss();
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
        }

        /// <summary>
        /// Handle back button click of hardware / software
        /// </summary>
        /// <returns>The back button pressed.</returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page is neither popped nor the app
            // closed.
            try
            {
              
                // Change Main Page
                (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail = new NavigationPage(new Dashboard()) { BarTextColor = App.BarTextColor };
                return true;
            }
            catch (System.Exception)
            {
            }

            // Reached when the swap throws, for example when MainPage is not a MasterDetailPage
            // and the cast yields null; default back handling then runs.
            return base.OnBackButtonPressed();
        }

        
    }
}
