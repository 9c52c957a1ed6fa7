/*
 * Provides the master-detail shell whose menu calls NavigateTo with the selected item. Most items
 * replace Detail with a new NavigationPage and close the menu. The send-logs, external-app and
 * logout items do other work or replace the app's root page. The team-management item fetches data
 * first and then installs a fresh MainPage as root. Each constructor call stores the new instance
 * in the static mainPageInstance, so that property always points at the MainPage built most
 * recently.
 */
using Data;
using VelreRex.Interfaces;
using VelreRex.Models;
using VelreRex.Resx;
using Utils;
using VelreRex.View;
using VelreRex.View.BRAREVEL;
using Models;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VelreRex
{
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// The team-management branch builds a new MainPage, so after that branch this property
        /// refers to the new page, not the one that handled the menu tap.
        /// </summary>
        public static MainPage mainPageInstance { get; set; }
        /// <summary>
        /// This hud is used by the team-management branch. The send-logs branch declares its own
        /// local hud, which hides this field inside that branch.
        /// </summary>
        IHud hud = DependencyService.Get<IHud>();
        public MainPage()
        {
            InitializeComponent();
            Title = AppResources.lbl_menu;
            mainPageInstance = this;
            
        }


        /// <summary>
        /// A null menu item does nothing. Every other item runs exactly one of the branches below,
        /// chosen by comparing its TargetType.
        /// </summary>
        public async void NavigateTo(MenuPageItem menu)
        {
            if (menu != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor, and the cast
                // needs a Page type. Without either, this line throws for every item before any
                // branch runs, even when that branch builds its own page.
                Page displayPage = (Page)Activator.CreateInstance(menu.TargetType);

                if (menu.TargetType == typeof(SendLogs))
                {
                    // Connectivity is checked before the hud is shown, so returning here leaves
                    // nothing to dismiss.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                        return;
                    }

                    IHud hud = DependencyService.Get<IHud>();
                    hud.Show("");

                    string RequestResult = await global::Data.WSRecruitment.CheckLogEnableRequest();

                    // Only the exact string "true" enables log sending. Any other reply, such as
                    // "True" or "false", shows the log-failure message.
                    if (RequestResult.Equals("true"))
                    {
                        UserInfo user = UserInfo.GetUserInfo();
                        // The CanSendLog flag is saved before SendEmail runs and stays saved even
                        // if sending throws.
                        user.CanSendLog = 1;
                        user.Save();
                        global::Models.ResponseStatus response;
                        // Zipping the database can throw; the hud is closed and the error shown.
                        try
                        {
                            response = await SendLogs.SendEmail();
                        }
                        catch (Exception ex)
                        {
                            hud.Dismiss();
                            await DisplayAlert(AppResources.err_title, ex.Message, AppResources.msg_ok);
                            return;
                        }

                        // Code 1 shows the server message under a success title, and code 2 only
                        // dismisses the hud. Any other code shows the message under an information
                        // title.
                        if (response.Code.Equals(1))
                        {
                            hud.Dismiss();
                            await DisplayAlert(AppResources.dialog_title_success, response.Message, AppResources.msg_ok);
                        }
                        else if (response.Code.Equals(2))
                        {
                            hud.Dismiss();
                        }
                        else
                        {
                            hud.Dismiss();
                            await DisplayAlert(AppResources.txt_information, response.Message, AppResources.msg_ok);
                        }
                    }                    
                    else
                    {
                        hud.Dismiss();
                        await DisplayAlert(AppResources.txt_information, AppResources.msg_log_failure, AppResources.msg_ok);
                    }
                   
                                      
                   
                }
                else if (menu.TargetType == typeof(ContactsMainPage))
                {
                    // The contacts page is built with the "New" argument instead of the instance
                    // created by Activator.
                    Detail = new NavigationPage(new ContactsMainPage("New")) { BarTextColor = App.BarTextColor };
                    IsPresented = false;
                }
                else if (menu.TargetType == typeof(BRAREVEL_EcosystemPage))
                {

                    // Only iOS and Android are handled. On any other platform Detail stays
                    // unchanged and the menu stays open.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        Detail = new NavigationPage(new BRAREVEL_EcosystemPage()) { BarTextColor = App.BarTextColor };
                        IsPresented = false;
                    }
                    else
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            Detail = new NavigationPage(new BRAREVEL_EcosystemPage_Droid()) { BarTextColor = App.BarTextColor };
                            IsPresented = false;
                        }
                    }
                   
                    
                }

                else if (menu.TargetType == typeof(BRAREVELCoin_EcosystemPage))
                {

                    // Uses the same iOS and Android split as the ecosystem branch above, but
                    // checks Device.OS instead of Device.RuntimePlatform.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                      
                        Detail = new NavigationPage(new BRAREVELCoin_EcosystemPage()) { BarTextColor = App.BarTextColor };
                        IsPresented = false;
                        
                    }
                    else
                    {
                        if (Device.OS == TargetPlatform.Android)
                        {
                         
                            Detail = new NavigationPage(new BRAREVELCoin_EcosystemPage_Droid()) { BarTextColor = App.BarTextColor };
                            IsPresented = false;

                        }
                    }


                }
                else if (menu.TargetType == typeof(RenroTorPage))
                {
                    // A platform service opens another app. Detail is left unchanged and only the
                    // menu is closed.
                    DependencyService.Get<IOpenRenroTorApp>().OpenVelreRex();
                    IsPresented = false;

                }
                else if (menu.TargetType == typeof(Logout))
                {
                    // Clears the session first, then replaces the whole root with a fresh
                    // LoginPage, discarding this MainPage.
                    GeneralUtils.Logout();
                    await GeneralUtils.SetMainPage(new LoginPage());
                }
                else if (menu.TargetType == typeof(Gamification))
                {
                    // The Gamification page is built with true instead of the instance created by
                    // Activator.
                    Detail = new NavigationPage(new Gamification(true))
                    {
                        BarTextColor = App.BarTextColor
                    };
                    IsPresented = false;
                }
                else if (menu.TargetType == typeof(VelreRex.View.BRAREVEL.BPpage))
                {
                    Detail = new NavigationPage(new VelreRex.View.BRAREVEL.BPpage()) { BarTextColor = App.BarTextColor };
                    IsPresented = false;
                }
                else if (menu.TargetType == typeof(ManageMyTeams)) {

                    // init my team nodes.
                    hud.Show("");
                    // The hud is already showing here, so the offline path must dismiss it before
                    // returning.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        hud.Dismiss();
                        await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                        return;
                    }

                    try
                    {
                        // The journey is fetched first so that its left and right counts can be
                        // copied onto the team response before the team page is built.
                        BRAREVELJourney MyBrarevelJourney = await global::Data.WSGaming.GetBrarevelJourney("");
                        MyTeamJourney response = await global::Data.WSGaming.GetMyTeamJourney();
                        response.LeftCount = MyBrarevelJourney.Parent.LeftCount;
                        response.RightCount = MyBrarevelJourney.Parent.RightCount;

                        // Code 1 installs a new MainPage with ManageMyTeams as its detail. Any
                        // other code opens LoginPage(true), which logs the user out and shows an
                        // error alert.
                        if (response.Response.Code.Equals(1))
                        {
                            hud.Dismiss();
                            MainPage mp = new MainPage();
                            mp.Detail = new NavigationPage(new ManageMyTeams(response))
                            {
                                BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
                                BarTextColor = App.BarTextColor
                            };
                            mp.IsPresented = false;
                            await GeneralUtils.SetMainPage(mp);
                        }
                        else
                        {
                            hud.Dismiss();
                            await GeneralUtils.SetMainPage(new LoginPage(true));
                        }

                    }
                    catch (Exception er)
                    {
                        // Exceptions dismiss the hud and are shown, and the current page stays.
                        hud.Dismiss();
                        await DisplayAlert(AppResources.err_title, er.Message, AppResources.msg_ok);

                    }
                }
                else
                {
                    // Every remaining item uses the page created by Activator, wrapped in a
                    // NavigationPage with the shared bar text colour.
                    Detail = new NavigationPage(displayPage) { BarTextColor = App.BarTextColor };
                    IsPresented = false;
                }
            }
        }
    }
}
