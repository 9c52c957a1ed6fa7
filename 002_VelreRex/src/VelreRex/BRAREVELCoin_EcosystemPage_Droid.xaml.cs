using Xamarin.Forms;

namespace VelreRex
{
    public partial class BRAREVELCoin_EcosystemPage_Droid : ContentPage
    {
        public BRAREVELCoin_EcosystemPage_Droid()
        {
            InitializeComponent();

            var url = DependencyService.Get<IBaseUrl>().Get();
            local.Source = url + "Content/BRAREVELCoin_Ecosystem.html";
        }

        /// <summary>
        /// Handle back button click of hardware / software
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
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
