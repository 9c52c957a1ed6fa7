using Data;
using Models;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace VelreRex
{
    /// <summary>
    /// The business figures are those of the member's journey (JourneyCacheData.Parent), which is
    /// refreshed when the page opens.
    /// </summary>
    public partial class BusinessSummaryPage : ContentPage
    {
        public BusinessSummaryPage()
        {
            InitializeComponent();

            Title = Resx.AppResources.lbl_business_summary;
            // JourneyCacheData.Parent must already be set when the page is built, since
            // ShowSummary reads it directly.
            ShowSummary();

            GetData();
        }

        async void GetData()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
                return;
            }
            var hud = DependencyService.Get<IHud>();
            hud.Show("");

            // An empty TargetUserName is sent. On success the call also replaces
            // JourneyCacheData.Parent.
            BRAREVELJourney journey = await WSGaming.GetBrarevelJourney("");

            hud.Dismiss();
            if (!journey.Response.Code.Equals(1))
            {
                await DisplayAlert(Resx.AppResources.err_title, journey.Response.Message, Resx.AppResources.msg_ok);
                return;
            }
            // Redraws from the cache that the call just refreshed.
            ShowSummary();
        }

        void ShowSummary()
        {
            BRAREVELParent parent = JourneyCacheData.Parent;
            // A new BusinessSummary replaces the BindingContext, so every figure is re-read from
            // Parent.
            BindingContext = new BusinessSummary { LeftTeamSize = parent.LeftCount, RightTeamSize = parent.RightCount, LeftRankPoints = parent.Left_RP, RightRankPoints = parent.Right_RP, CurrentRank = parent.RankTitle };
        }

        /// <summary>
        /// Handle back button click of hardware / software
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Back swaps in a fresh Dashboard. Without a MasterDetailPage, the default handling
            // runs.
            try
            {
                (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail = new NavigationPage(new Dashboard()) { BarTextColor = App.BarTextColor };
                return true;
            }
            catch (System.Exception)
            {
            }

            return base.OnBackButtonPressed();
        }
    }
}
