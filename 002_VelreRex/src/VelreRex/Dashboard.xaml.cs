/*
 * Builds the home screen: it shows the user's name, rank and profile picture, drives a circular
 * gauge from stored gauge data, and fills mainLayout with one tappable row for each menu entry.
 * FillData adds ten entries whose pg_name comes from localized resources, and FillList builds the
 * row for each one. The tap handler on each row passes its entry to OnListItemTapped, which
 * matches the name against the same resource strings to pick a destination. Most destinations
 * replace the Detail of the application's MainPage with a new NavigationPage, and one opens
 * another app through DependencyService. The profile picture can also change through a
 * MessagingCenter message, and on Android it is reloaded from user info each time the page
 * appears.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using VelreRex.Models;
using VelreRex.Messages;
using VelreRex.Resx;
using VelreRex.Controls;
using VelreRex.View.BRAREVEL;
using VelreRex.Interfaces;

namespace VelreRex
{
    public partial class Dashboard : ContentPage
    {
        /// <summary>
        /// Holds the menu entries in the order FillData adds them, which is also the order their
        /// rows appear in mainLayout.
        /// </summary>
        List<BRAREVELDashboardM> dashboard = new List<BRAREVELDashboardM>();

        /// <summary>
        /// FillList reassigns this for every row, so after construction it refers only to the
        /// recognizer of the last row added.
        /// </summary>
        public TapGestureRecognizer tapGestureRecognizer;

        public string UserProfilePic { get; set; }
        public string UserProfilePicFrame { get; set; }
        public string isIOS { get; set; }
        public Dashboard()
        {
            InitializeComponent();
            Title = AppResources.lbl_menu;
            lblTitle.Text = AppResources.lbl_home;

            UserInfo user = UserInfo.GetUserInfo();
            UserProfilePic = user.ProfilePic;
            profile_pic.IsVisible = true;
            profile_pic.Source = user.ProfilePic;

            // On iOS the picture comes from a UriImageSource with caching settings instead of the
            // plain string source set above.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // new Uri throws UriFormatException when the stored value is not an absolute URI.
                // A null or empty value skips this block and keeps the plain string source.
                if (!string.IsNullOrEmpty(UserProfilePic))
                {
                    UriImageSource uri = new UriImageSource();
                    uri.Uri = new Uri(UserProfilePic);
                    uri.CacheValidity = App.CacheValidity;
                    uri.CachingEnabled = true;
                    profile_pic.Source = uri;
                }
               
            }
            
            circularGauge.Margin = new Thickness(-38,-58,0,-52);

            // A message with a null or empty Url leaves the current picture unchanged; otherwise
            // the Url is loaded as a local file path.
            MessagingCenter.Subscribe<DownloadMessage>(this, "UpdateProfilePicMessage", (message) => {
                if(!string.IsNullOrEmpty(message.Url))
                    profile_pic.Source = ImageSource.FromFile(message.Url);
            });

            // The gauge gets its data and its control before Proceed runs. currentRank below reads
            // gauge.Data, so the label shows the rank from the same data the gauge draws.
            LEOSFGauge gauge = new LEOSFGauge();
            gauge.Data = InitGaugeData();
            gauge.circulargauge = this.circularGauge;
            gauge.Proceed();

            // A null name part concatenates as empty, so a first name of "Ann" with a null last
            // name shows "Ann ".
            firstLastName.Text = user.FirstName + " " + user.LastName;
            currentRank.Text = gauge.Data.CurrentRank;
            
            // This must run after InitializeComponent because FillList adds rows to mainLayout,
            // which comes from the XAML.
            FillData();

            this.BindingContext = this;
        }

        /// <summary>
        /// Each call appends ten entries and then builds a row for every entry in the list. A
        /// second call would therefore add twenty more rows: thirty rows in total, with the first
        /// ten entries shown three times.
        /// </summary>
        public void FillData()
        {
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.lbl_account_summary });
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.lbl_business_summary });
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.lbl_buy_products });
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.lbl_brarevel_ecosystem });
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.lbl_leocoin_ecosystem });
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.pg_add_member });
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.pg_brarevel_tv});
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.pg_renrotor});
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.pg_download});
            dashboard.Add(new BRAREVELDashboardM { pg_name = AppResources.pg_feedback_title });
            foreach (BRAREVELDashboardM data in dashboard)
            {
                FillList(data);
            }
        }

        /// <summary>
        /// Each row is an AbsoluteLayout that holds a translucent black BoxView as a background,
        /// with a horizontal StackLayout on top containing the label and the arrow image.
        /// </summary>
        private void FillList(BRAREVELDashboardM item)
        {
            AbsoluteLayout parent = new AbsoluteLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

            var bv = new BoxView { BackgroundColor = Color.Black, Opacity = 0.15 };
            AbsoluteLayout.SetLayoutFlags(bv, AbsoluteLayoutFlags.All);
            // The All flags make the bounds proportional, so (0, 0, 1, 1) stretches the box over
            // the whole row. The same bounds are used for the stack laid over it.
            AbsoluteLayout.SetLayoutBounds(bv, new Rectangle(0, 0, 1, 1));
            parent.Children.Add(bv);

            StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(15, 0, 0, 0) };
            AbsoluteLayout.SetLayoutFlags(layout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(layout, new Rectangle(0, 0, 1, 1));
            parent.Children.Add(layout);

            BrarevelFontLabel lblKey = new BrarevelFontLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#ededed"),
                Text = item.pg_name,
                FontSize = 13
            };
            layout.Children.Add(lblKey);

            Image img = new Image() { Source = "btn_up.png", Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.End, HeightRequest = 40 };

            layout.Children.Add(img);

            mainLayout.Children.Add(parent);

            tapGestureRecognizer = new TapGestureRecognizer();
            // The lambda captures this call's item, so a tap on any row passes that row's own
            // entry.
            tapGestureRecognizer.Tapped += (s, e) => OnListItemTapped(item);
            parent.GestureRecognizers.Add(tapGestureRecognizer);

        }


        /// <summary>
        /// Picks the destination by comparing the entry's display text with the resource strings
        /// FillData used. Both sides are read from AppResources, so they match in any culture. An
        /// entry that matches no branch does nothing. If two resource strings were equal, the
        /// earlier branch would win.
        /// </summary>
        private void OnListItemTapped(BRAREVELDashboardM item)
        {
            if(item != null)
            {
                if (item.pg_name.Equals(AppResources.lbl_account_summary))
                {
                    AccountSummary();
                }
                else if (item.pg_name.Equals(AppResources.lbl_business_summary))
                {
                    BusinessSummary();
                }
                else if (item.pg_name.Equals(AppResources.lbl_buy_products))
                {
                    BuyProducts();
                }
                else if (item.pg_name.Equals(AppResources.lbl_brarevel_ecosystem))
                {
                    Brarevel_EcoSystem();
                }
                else if (item.pg_name.Equals(AppResources.lbl_leocoin_ecosystem))
                {
                    CoinEcoSystem();
                }
                else if (item.pg_name.Equals(AppResources.pg_add_member))
                {
                    // The add-member entry is routed through Home, which opens the contacts page
                    // filtered to "New".
                    Home();
                }
                else if (item.pg_name.Equals(AppResources.pg_brarevel_tv))
                {
                    BRAREVEL_Tv();
                }
                else if (item.pg_name.Equals(AppResources.pg_renrotor))
                {
                    RenroTor();
                }
                else if (item.pg_name.Equals(AppResources.pg_download))
                {
                    Downloads();
                }
                else if (item.pg_name.Equals(AppResources.pg_feedback_title))
                {
                    Feedbck();
                }
            }
            
        }

        void BuyProducts()
        {
            // The cast throws InvalidCastException if the application's main page is not a
            // MainPage. Assigning Detail swaps out the whole detail navigation stack instead of
            // pushing onto it.
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page =  new NavigationPage(new BPpage());
            master.Detail = page;
        }

        void BrarevelBalance()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new Balance());
            master.Detail = page;
        }

        void AccountSummary()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new AccountSummaryPage());
            master.Detail = page;
        }

        void BusinessSummary()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new BusinessSummaryPage());
            master.Detail = page;
        }

        void CoinEcoSystem()
        {
          
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            // Every platform other than iOS gets the Droid variant of the page.
            if (Device.OS == TargetPlatform.iOS)
            {
                var page = new NavigationPage(new BRAREVELCoin_EcosystemPage());
                master.Detail = page;
            }
            else
            {
                var page = new NavigationPage(new BRAREVELCoin_EcosystemPage_Droid());
                master.Detail = page;
            }

        }

        void Brarevel_EcoSystem()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            if (Device.OS == TargetPlatform.iOS)
            {
                var page = new NavigationPage(new BRAREVEL_EcosystemPage());
                master.Detail = page;
            }
            else
            {
                var page = new NavigationPage(new BRAREVEL_EcosystemPage_Droid());
                master.Detail = page;
            }
        }

        async void Home()
        {
            // Both counts are read and dropped before the contacts page opens.
            UserContacts.GetUserContactsCount();
            UserContacts.GetContactsCountByStatus("New");
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new ContactsMainPage("New"));
            master.Detail = page;
        }
        /// <summary>
        /// Unlike the menu destinations, this pushes onto this page's own navigation stack rather
        /// than replacing Detail.
        /// </summary>
        async void Gamification(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Gamification(true));
        }

        void RedirectTo(object sender, EventArgs e)
        { }

        /// <summary>
        /// Every space becomes a line break, so "Buy products" becomes "Buy" and "products" on two
        /// lines. Other whitespace is left as it is.
        /// </summary>
        public string formattedText(string str)
        {
            return str.Replace(" ", Environment.NewLine);
        }


        void Feedbck()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new Feedback());
            master.Detail = page;
        }

        void Downloads()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new DownloadsPage());
            master.Detail = page;
        }

        void BRAREVEL_Tv()
        {
            var master = ((MainPage)Xamarin.Forms.Application.Current.MainPage);
            var page = new NavigationPage(new VelreRex.View.BRAREVEL.LEOTVPage());
            master.Detail = page;
        }

        void RenroTor ()
        {
            // Throws if no platform implementation of IOpenRenroTorApp is registered.
            DependencyService.Get<IOpenRenroTorApp>().OpenVelreRex();
        }  

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On Android the picture is reset from stored user info on every appearance, which
            // replaces any file path set earlier by the update message.
            if (Device.OS == TargetPlatform.Android)
            {
                UserInfo user = UserInfo.GetUserInfo();
                profile_pic.Source = user.ProfilePic;
            }
        }

        public GaugeData InitGaugeData()
        {
            return  GaugeData.GetGaugeData();
        }
    }
}
