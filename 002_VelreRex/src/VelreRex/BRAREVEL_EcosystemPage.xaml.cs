using Xamarin.Forms;

namespace VelreRex
{
    public partial class BRAREVEL_EcosystemPage : ContentPage
    {
        /// <summary>
        /// The default page shows BRAREVEL_Ecosystem.html.
        /// </summary>
        public BRAREVEL_EcosystemPage() : this("BRAREVEL_Ecosystem.html")
        {
        }

        /// <summary>
        /// Protected so derived pages can show another local HTML file.
        /// </summary>
        protected BRAREVEL_EcosystemPage(string content)
        {
            InitializeComponent();

            var url = DependencyService.Get<IBaseUrl>().Get();
            // "Content/" is appended directly, so the platform base URL must end with a separator.
            local.Source = url + "Content/" + content;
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
