using Data;
using Models;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace VelreRex
{
    public partial class AccountSummaryPage : ContentPage
    {
        public AccountSummaryPage()
        {
            InitializeComponent();

            Title = Resx.AppResources.lbl_account_summary;
            // The balances show "0.00" until the server answers.
            BindingContext = new AccountSummary();

            // GetData is async void and finishes after construction, so the placeholder is shown
            // first.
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

            BRAREVELSummary summary = await WSSummary.GetBrarevelSummary();

            // Dismissed before any alert, so the progress view does not cover it.
            hud.Dismiss();
            if (!summary.Response.Code.Equals(1))
            {
                await DisplayAlert(Resx.AppResources.err_title, summary.Response.Message, Resx.AppResources.msg_ok);
                return;
            }
            // Only the first account is shown. An empty list keeps the placeholder values.
            if (summary.BRAREVELAccount.Count > 0)
            {
                BindingContext = summary.BRAREVELAccount[0];
            }
        }

        /// <summary>
        /// Handle back button click of hardware / software
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Back swaps in a fresh Dashboard instead of popping. If MainPage is not a
            // MasterDetailPage, the throw falls through to the default back handling.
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
