/*
 * Lists downloadable files fetched from a web service and lets the user filter them by file type,
 * language and date range. A chosen file goes either to a platform download helper or to the share
 * sheet. The constructor sets up the filter toggle and, on iOS, a download-complete subscription,
 * then starts GetData. GetData loads the file list, narrows the first view to the user's language
 * when any file matches, and fills the language and file-type pickers, each with an All entry at
 * index 0. FilterFiles always starts again from the full downloadsData list rather than from what
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using VelreRex.Data;
using Models;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.Connectivity;
using VelreRex.Resx;
using VelreRex.Models;
using VelreRex.Interfaces;
using VelreRex.Messages;
using VelreRex.View.BRAREVEL;

namespace VelreRex
{
    public partial class DownloadsPage : ContentPage
    {
        /// <summary>
        /// Base that every download and share link is built on; each file path from the data is
        /// appended directly, and the default already ends with a slash. The environment variable
        /// overrides that default.
        /// </summary>
        readonly string DownloadBaseUrl = Environment.GetEnvironmentVariable("VELREREX_FILES") ?? "https://www.files-portal.example/assets/Stuff/";

        /// <summary>
        /// Full file list from the service, sorted newest first once loaded; both the default
        /// language view and every filter read from it.
        /// </summary>
        List<DownloadsData> downloadsData = new List<DownloadsData>();
        List<LanguageFilterData> languageFilterData = new List<LanguageFilterData>();
        /// <summary>
        /// Picker source: a synthetic All entry followed by the service's languages, so a picker
        /// index above 0 means a real language.
        /// </summary>
        List<LanguageFilterData> allLanguageFilterData = new List<LanguageFilterData>();
        List<FileTypeFilterData> fileTypeFilterData = new List<FileTypeFilterData>();
        /// <summary>
        /// Same layout as allLanguageFilterData: an All entry first, then the service's file types.
        /// </summary>
        List<FileTypeFilterData> allFileTypeFilterData = new List<FileTypeFilterData>();

        /// <summary>
        /// Details of the most recently tapped list row; url already has spaces encoded and is
        /// relative to DownloadBaseUrl, and the iOS fallback download reads it.
        /// </summary>
        string title, desc, url, fileSize, titleToShare;
        /// <summary>
        /// These start as the user's language code, then GetData replaces them with the English
        /// name used to match the data and a native-script label for display.
        /// </summary>
        string FullCurrLangName, FullCurrLangSymbol;
        global::Models.IHud hud = DependencyService.Get<global::Models.IHud>();
        UserInfo userInfo = UserInfo.GetUserInfo();
        // The one subscriber of "CompleteDownloadFile" for all instances of the page.
        static readonly object downloadSubscriber = new object();

        #region OnLoad
        public DownloadsPage()
        {
            InitializeComponent();

            Title = AppResources.lbl_menu;
            FullCurrLangName = userInfo.CurrLang;
            // GetData is async void, so the constructor continues once the first await is reached
            // and the lines below run before any result arrives.
            GetData();

            title = desc = url = fileSize = FullCurrLangSymbol = string.Empty;

            // The default range covers the last 17 years up to today, so the filter includes
            // almost everything until the user narrows it.
            FromDatePicker.Date = DateTime.Now.AddYears(-17);
            ToDatePicker.Date = DateTime.Now;

            // The funnel button swaps the filter panel and the page heading; each opening copies
            // the picker dates into the labels in day/month/year form.
            ToolbarItem toolbarItem_filter = new ToolbarItem { Icon = "icn_filter_funnel.png" };
            toolbarItem_filter.Clicked += (sender, e) =>
            {
                if (filterLayout.IsVisible)
                {
                    filterLayout.IsVisible = false;
                    pgHeading.IsVisible = true;
                }
                else
                {
                    filterLayout.IsVisible = true;
                    pgHeading.IsVisible = false;
                    lblFromDatePicker.Text = FromDatePicker.Date.ToString("dd/MM/yyyy");
                    lblToDatePicker.Text = ToDatePicker.Date.ToString("dd/MM/yyyy");
                }
            };
            ToolbarItems.Add(toolbarItem_filter);

            BindingContext = this;

            #region iOS WebView

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Unsubscribing first drops the handler of an earlier page instance, which would
                // open the viewer a second time, from a page no longer shown.
                MessagingCenter.Unsubscribe<DownloadMessage>(downloadSubscriber, "CompleteDownloadFile");

                // When the native side reports a finished download, the saved file is shown in a
                // modal web view, with the push posted to the main thread.
                MessagingCenter.Subscribe<DownloadMessage>(downloadSubscriber, "CompleteDownloadFile", (sender) =>
                {
                    try
                    {
                        var page = new WebViewIOS(sender.FilePath);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushModalAsync(page);
                        });
                    }
                    catch (Exception)
                    {
                        // If creating the viewer throws, the file is requested again using the
                        // last tapped row's url rather than anything carried in the message.
                        var nativeFileHelper = DependencyService.Get<IWebClient>();
                        string downloadUrl = DownloadBaseUrl + this.url;
                        nativeFileHelper.DownloadUrl(downloadUrl, this.url);
                    }
                });
            }

            #endregion 
        }
        #endregion OnLoad

        #region Get Data
        /// <summary>
        /// Makes three service calls in order: files, then languages, then file types. A code of 1
        /// marks success, and any other code shows the service's message. The picker lists are
        /// requested only when the file request succeeds, even if it returned no files. Without a
        /// connection it alerts and returns early, leaving every list empty.
        /// </summary>
        public async void GetData()
        {
            hud.Show("");

            if (!CrossConnectivity.Current.IsConnected)
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            ResponseStatusGen<List<DownloadsData>> resultList = await WSTvAndDownload.DownloadsFiles();

            if (resultList.Code.Equals(1))
            {
                downloadsData = resultList.GenProp;

                // An empty result only shows the no-results label; the picker lists are still
                // loaded below.
                if (downloadsData.Count.Equals(0))
                {
                    hud.Dismiss();
                    lbl_No_results.Text = AppResources.lbl_no_results;
                    lbl_No_results.IsVisible = true;
                }
                else
                {
                    #region Get Current Language Name

                    // Maps the stored code to the English name used in the data and to the native
                    // label shown on the language button; any unlisted code falls back to English.
                    if (FullCurrLangName.Equals("en"))
                    {
                        FullCurrLangName = ("English");
                        FullCurrLangSymbol = ("English");
                    }
                    else if (FullCurrLangName.Equals("ar"))
                    {
                        FullCurrLangName = ("Arabic");
                        FullCurrLangSymbol = ("العربية");
                    }
                    else if (FullCurrLangName.Equals("de"))
                    {
                        FullCurrLangName = ("German");
                        FullCurrLangSymbol = ("Deutsch");
                    }
                    else if (FullCurrLangName.Equals("fr"))
                    {
                        FullCurrLangName = ("French");
                        FullCurrLangSymbol = ("Français");
                    }
                    else if (FullCurrLangName.Equals("ru"))
                    {
                        FullCurrLangName = ("Russian");
                        FullCurrLangSymbol = ("русский");
                    }
                    else if (FullCurrLangName.Equals("sv"))
                    {
                        FullCurrLangName = ("Swedish");
                        FullCurrLangSymbol = ("Svenska");
                    }
                    else if (FullCurrLangName.Equals("tr"))
                    {
                        FullCurrLangName = ("Turkish");
                        FullCurrLangSymbol = ("Türkçe");
                    }
                    else if (FullCurrLangName.Equals("ur"))
                    {
                        FullCurrLangName = ("Urdu");
                        FullCurrLangSymbol = ("اردو");
                    }
                    else if (FullCurrLangName.Equals("vi"))
                    {
                        FullCurrLangName = ("Vietnamese");
                        FullCurrLangSymbol = ("Tiếng Việt");
                    }
                    else if (FullCurrLangName.Equals("zh"))
                    {
                        FullCurrLangName = ("Chinese");
                        FullCurrLangSymbol = ("中国 - 简体");
                    }
                    else
                    {
                        FullCurrLangName = ("English");
                        FullCurrLangSymbol = ("English");
                    }

                    #endregion 

                    // Sorting newest first here means both the default view and later filters list
                    // recent files on top.
                    downloadsData = downloadsData.OrderByDescending(o => o.UpdatedDate).ToList();
                    // Keeps items whose language name contains the current name (Contains already
                    // covers equality), so with "English" a combined name that includes it also
                    // matches. If nothing matches, the whole list is shown instead of an empty
                    // page.
                    var maybeMyCurrentLanguageData = downloadsData.Where(lq => lq.LanguageName.Equals(FullCurrLangName) || lq.LanguageName.Contains(FullCurrLangName));
                    if (!maybeMyCurrentLanguageData.Count().Equals(0))
                    {
                        lvDownloadList.ItemsSource = maybeMyCurrentLanguageData;
                    }
                    else
                    {
                        lvDownloadList.ItemsSource = downloadsData;
                    }

                    lblLanguageDropdown.Text = FullCurrLangName;
                    lblLanguageDropdown2.Text = FullCurrLangSymbol;

                }

                ResponseStatusGen<List<LanguageFilterData>> languagesResults = await WSTvAndDownload.Languages();

                if (languagesResults.Code.Equals(1))
                {
                    // Placeholder with id -1 and the localized All text, added first so it sits at
                    // picker index 0.
                    var all = new LanguageFilterData();
                    all.LanguageId = -1;
                    all.LanguageName = AppResources.lbl_all;
                    all.Symbol = AppResources.lbl_all;
                    allLanguageFilterData.Add(all);

                    languageFilterData = languagesResults.GenProp;

                    foreach (var item in languageFilterData)
                    {
                        allLanguageFilterData.Add(item);
                    }

                    languageDropdown.ItemsSource = allLanguageFilterData;
                }
                else
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, languagesResults.Message, AppResources.msg_ok);
                }

                ResponseStatusGen<List<FileTypeFilterData>> fileTypeResults = await WSTvAndDownload.FileTypes();

                if (fileTypeResults.Code.Equals(1))
                {
                    // The file-type All entry, likewise added first so it sits at picker index 0.
                    var all = new FileTypeFilterData();
                    all.FileType = AppResources.lbl_all;
                    allFileTypeFilterData.Add(all);

                    fileTypeFilterData = fileTypeResults.GenProp;

                    foreach (var item in fileTypeFilterData)
                    {
                        allFileTypeFilterData.Add(item);
                    }

                    fileTypeDropdown.ItemsSource = allFileTypeFilterData;
                }
                else
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, fileTypeResults.Message, AppResources.msg_ok);
                }
            }
            else
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, resultList.Message, AppResources.msg_ok);
            }

            hud.Dismiss();
        }
        #endregion 

        #region List Download Item Selected
        /// <summary>
        /// Tapping a row starts its download: spaces in the stored path become %20 before being
        /// appended to the base, and the same encoded path is passed as the file name. Setting
        /// SelectedItem to null at the end raises this event again with null, which the first check
        /// ignores, and lets the same row be tapped again.
        /// </summary>
        private void Download_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var item = e.SelectedItem as DownloadsData;

            title = item.File_Name;
            fileSize = item.FileSize;
            url = item.Download_File.Replace(" ", "%20");

            // On iOS a progress hud is shown while the native download runs.
            if (Device.RuntimePlatform == Device.iOS)
            {
                hud.Show("");
            }

            var nativeFileHelper = DependencyService.Get<IWebClient>();
            string downloadUrl = DownloadBaseUrl + this.url;
            nativeFileHelper.DownloadUrl(downloadUrl, this.url);

            lvDownloadList.SelectedItem = null;
        }
        #endregion 

        #region Share Url
        /// <summary>
        /// Handler for a row's share icon; the row's item comes from the icon's BindingContext. The
        /// encoded path is written back into the item, so a later replace finds no spaces and
        /// changes nothing.
        /// </summary>
        private void ShareUrl(object sender, EventArgs e)
        {
            var image = (Image)sender;
            DownloadsData download = (DownloadsData)image.BindingContext;
            download.Download_File = download.Download_File.Replace(" ", "%20");

            if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS puts title, size and full link in the text, while Android sends title and
                // size as text and the link in the Url field, still prefixed with "Link: ". No
                // other platform shares anything.
                CrossShare.Current.Share(new ShareMessage { Text = "Title: " + download.File_Name + "\n\n File Size: " + download.FileSize + "\n\n Link: " + DownloadBaseUrl + download.Download_File }, null);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                CrossShare.Current.Share(new ShareMessage { Text = "Title: " + download.File_Name + "\n File Size: " + download.FileSize + "\n", Url = "Link: " + DownloadBaseUrl + download.Download_File }, null);
            }
        }
        #endregion Share Url

        #region Filter Downloads Files
        /// <summary>
        /// Filtering always starts from the full list. File-type index 0 is the All entry and
        /// leaves the type unfiltered. The language comes from the language button's label, set by
        /// LanguageChanged, which replaces the value read from the dropdown; All, in English or in
        /// the localized text, clears the language filter.
        /// </summary>
        private void FilterFiles(object sender, EventArgs e)
        {
            hud.Show("");

            string selectedFileType = string.Empty;
            string selectedLanguage = string.Empty;
            string selectedLanguageName = lblLanguageDropdown.Text;

            DateTime fromDate = FromDatePicker.Date;
            DateTime toDate = ToDatePicker.Date;

            if (fileTypeDropdown.SelectedIndex > 0)
            {
                selectedFileType = fileTypeDropdown.Items[fileTypeDropdown.SelectedIndex];
            }

            if (languageDropdown.SelectedIndex > 0)
            {
                selectedLanguage = languageDropdown.Items[languageDropdown.SelectedIndex];
            }

            if (selectedLanguageName.Equals("All") || selectedLanguageName.Equals(AppResources.lbl_all))
            {
                selectedLanguage = string.Empty;
            }
            else
            {
                selectedLanguage = selectedLanguageName;
            }

            // The date check includes the whole To day. With To set to 10/03 the upper bound is
            // midnight starting 11/03, so a file updated on 10/03 at 18:00 passes. Type and
            // language must match exactly, unlike the Contains match of the default view.
            var list = downloadsData.Where(lq => (string.IsNullOrEmpty(selectedFileType) || lq.FileType == selectedFileType) && (string.IsNullOrEmpty(selectedLanguage) || lq.LanguageName == selectedLanguage) && (lq.UpdatedDate >= fromDate && lq.UpdatedDate < toDate.AddDays(1)));

            // With no match the filter panel stays open and the list is hidden so the user can
            // adjust the filter; with matches the panel closes and the results replace the list.
            if (list.Count().Equals(0))
            {
                hud.Dismiss();
                lbl_No_results.Text = AppResources.lbl_no_results;
                lbl_No_results.IsVisible = true;
                filterLayout.IsVisible = true;
                pgHeading.IsVisible = false;
                lvDownloadList.IsVisible = false;

            }
            else
            {
                lvDownloadList.ItemsSource = list;
                lbl_No_results.IsVisible = false;
                lvDownloadList.IsVisible = true;
                filterLayout.IsVisible = false;
                pgHeading.IsVisible = true;
            }

            hud.Dismiss();
        }
        #endregion

        #region Download Files
        /// <summary>
        /// Same download path as tapping a row, but for a row's download icon. The encoded path is
        /// written back into the item, and this.url is left unchanged.
        /// </summary>
        public void DownloadFiles(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                hud.Show("");
            }

            var image = (Image)sender;
            DownloadsData download = (DownloadsData)image.BindingContext;
            download.Download_File = download.Download_File.Replace(" ", "%20");

            var nativeFileHelper = DependencyService.Get<IWebClient>();
            string downloadUrl = DownloadBaseUrl + download.Download_File;
            nativeFileHelper.DownloadUrl(downloadUrl, download.Download_File);
        }
        #endregion

        #region Date Picker
        /// <summary>
        /// On iOS the focus call is posted to the main thread; elsewhere the picker is unfocused
        /// first, then focused again.
        /// </summary>
        private void OpenFromDatePicker(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FromDatePicker.Focus();
                });
            }
            else
            {
                FromDatePicker.Unfocus();
                FromDatePicker.Focus();
            }
        }

        /// <summary>
        /// Hides the picker after a choice and shows the date in the same day/month/year form the
        /// filter toggle uses.
        /// </summary>
        private void ChangeFromDateSelected(object sender, DateChangedEventArgs e)
        {
            FromDatePicker.IsVisible = false;
            lblFromDatePicker.Text = FromDatePicker.Date.ToString("dd/MM/yyyy");
        }

        private void OpenToDatePicker(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ToDatePicker.Focus();
                });
            }
            else
            {
                ToDatePicker.Unfocus();
                ToDatePicker.Focus();
            }
        }

        private void ChangeToDateSelected(object sender, DateChangedEventArgs e)
        {
            ToDatePicker.IsVisible = false;
            lblToDatePicker.Text = ToDatePicker.Date.ToString("dd/MM/yyyy");
        }
        #endregion 

        #region Language Picker
        private void OpenLanguagePicker(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    languageDropdown.Focus();
                });
            }
            else
            {
                languageDropdown.Focus();
            }
        }

        /// <summary>
        /// The button labels take the English name and native symbol of the picked entry. For All
        /// both are the localized All text, which FilterFiles treats as no language filter.
        /// </summary>
        private void LanguageChanged(object sender, EventArgs e)
        {
            lblLanguageDropdown.Text = (languageDropdown.SelectedItem as LanguageFilterData)?.LanguageName;
            lblLanguageDropdown2.Text = (languageDropdown.SelectedItem as LanguageFilterData)?.Symbol;
        }
        #endregion 

        #region File-Type Picker
        private void OpenFileTypePicker(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    fileTypeDropdown.Focus();
                });
            }
            else
            {
                fileTypeDropdown.Focus();
            }
        }

        private void FileTypeChanged(object sender, EventArgs e)
        {
            // The conditional access leaves the label empty when nothing is selected.
            lblFileTypeDropdown.Text = (fileTypeDropdown.SelectedItem as FileTypeFilterData)?.FileType;
        }
        #endregion 

        #region On Disappearing and Back Button-Pressed Event
        /// <summary>
        /// Releases focus from every picker as the page goes away.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            fileTypeDropdown.Unfocus();
            languageDropdown.Unfocus();
            FromDatePicker.Unfocus();
            ToDatePicker.Unfocus();
        }

        /// <summary>
        /// Back replaces the detail with a new Dashboard and consumes the press. If the main page
        /// is not a MasterDetailPage, the cast gives null and the assignment throws. The default
        /// back handling then runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                var mdp = Application.Current.MainPage as MasterDetailPage;
                mdp.Detail = new NavigationPage(new Dashboard()) { BarTextColor = App.BarTextColor };
                return true;
            }
            catch (Exception)
            {
            }
            return base.OnBackButtonPressed();
        }
        #endregion 
    }
}
