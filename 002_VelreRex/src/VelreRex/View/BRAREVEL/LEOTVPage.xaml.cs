using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Plugin.Connectivity;
using Models;
using VelreRex.Data;
using VelreRex.Models;
using VelreRex.Resx;

namespace VelreRex.View.BRAREVEL
{
    /// <summary>
    /// The BRAREVEL TV list, filtered by language and category; a tapped video plays in VideoView.
    /// </summary>
    public partial class LEOTVPage : ContentPage
    {
        /// <summary>
        /// The full list is kept, so the filters always work from it and not from the shown source.
        /// </summary>
        List<BRAREVELTvModel> tvData = new List<BRAREVELTvModel>();

        public LEOTVPage()
        {
            InitializeComponent();

            Title = AppResources.pg_brarevel_tv;
            GetData();
        }

        public async void GetData()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }
            var hud = DependencyService.Get<IHud>();
            hud.Show("");

            ResponseStatusGen<List<BRAREVELTvModel>> resultList = await WSTvAndDownload.BrarevelTvs();
            // The hud is dismissed here because this return skips the final Dismiss.
            if (!resultList.Code.Equals(1))
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, resultList.Message, AppResources.msg_ok);
                return;
            }
            // Newest updates come first.
            tvData = resultList.GenProp.OrderByDescending(o => o.UpdatedDate).ToList();
            lvTvList.ItemsSource = tvData;
            lbl_No_results.IsVisible = tvData.Count.Equals(0);

            // "All" is placed first in each filter, with Id -1.
            ResponseStatusGen<List<LanguageFilterData>> languagesResults = await WSTvAndDownload.Languages();
            // A failed filter list leaves its dropdown empty without an alert.
            if (languagesResults.Code.Equals(1))
            {
                languagesResults.GenProp.Insert(0, new LanguageFilterData { LanguageId = -1, LanguageName = AppResources.lbl_all, Symbol = AppResources.lbl_all });
                languageDropdown.ItemsSource = languagesResults.GenProp;
            }
            ResponseStatusGen<List<CategoryFilterData>> categoriesResults = await WSTvAndDownload.Categories();
            if (categoriesResults.Code.Equals(1))
            {
                categoriesResults.GenProp.Insert(0, new CategoryFilterData { CategoryId = -1, CategoryName = AppResources.lbl_all });
                categoryDropdown.ItemsSource = categoriesResults.GenProp;
            }
            hud.Dismiss();
        }

        void FilterChanged(object sender, EventArgs e)
        {
            var language = languageDropdown.SelectedItem as LanguageFilterData;
            var category = categoryDropdown.SelectedItem as CategoryFilterData;
            // A null selection or Id -1 matches every video.
            var list = tvData.Where(tv => (language == null || language.LanguageId == -1 || tv.LanguageId == language.LanguageId)
                && (category == null || category.CategoryId == -1 || tv.CategoryId == category.CategoryId)).ToList();
            lvTvList.ItemsSource = list;
            lbl_No_results.IsVisible = list.Count.Equals(0);
        }

        async void Tv_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var item = e.SelectedItem as BRAREVELTvModel;
            // Clearing the selection lets the same row be tapped again; the null item it raises is
            // ignored above.
            lvTvList.SelectedItem = null;
            await Navigation.PushAsync(new VideoView(string.Format("https://view.vzaar.com/{0}/player", item.VZaar_ID)));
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
