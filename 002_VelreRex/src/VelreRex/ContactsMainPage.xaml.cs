/*
 * Drives a six-tab contact recruitment screen in which each tab handler recolours the tab headers,
 * shows one list and binds it to stored contacts of one status (New, Brarevel, Invite, Pending,
 * Team or Ignore). Each handler also stores that collection in the shared contacts field, which
 * the search filter reads. When no contacts are stored yet, the New tab shows a country picker
 * instead. Its selection (countryObj) must be set before LoadAndSyncContacts saves it on the user,
 * starts a background load through MessagingCenter and reacts to LoadMessage progress and
 * completion. Invite, Resend, Delete, DeleteInvite and Move act on the contact in the tapped
 * Button's CommandParameter, combining WSRecruitment server calls with local Recruitment state
 * changes and sending the invitation SMS by platform. Most actions check connectivity first and
 * keep the hud up while they wait on the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Data;
using Models;
using Utils;
using VelreRex.Resx;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using Plugin.Messaging;
using VelreRex.Messages;

namespace VelreRex
{
    public partial class ContactsMainPage : ContentPage
    {
        /// <summary>
        /// Platform progress and toast service from DependencyService; handlers show it around
        /// server calls and contact loads, and dismiss it before showing result alerts.
        /// </summary>
        IHud hud;
        /// <summary>
        /// Platform SMS sender, used only on Android to send invitations; other platforms go
        /// through the messaging plugin's SMS composer instead.
        /// </summary>
        VelreRex.Interfaces.ISendSmsToInvite smsToInvite;
        /// <summary>
        /// Collection of the tab opened or refreshed last. Every tab handler and refresh replaces
        /// it, and the search filter reads it, so a search filters whichever status was loaded most
        /// recently.
        /// </summary>
        public ObservableCollection<UserContacts> contacts;
        /// <summary>
        /// Local user record; read for the interface language and the saved sync country, and
        /// updated with the chosen country before a first contact load.
        /// </summary>
        UserInfo user;
        /// <summary>
        /// Countries in the order they were added to the picker, so a picker index maps directly to
        /// an element of this sequence.
        /// </summary>
        IEnumerable<Country> countryList;
        /// <summary>
        /// Country chosen in the picker. It stays null until CountrySelected runs with a valid
        /// index, and LoadAndSyncContacts will not start a load while it is null.
        /// </summary>
        Country countryObj;
        /// <summary>
        /// Picker index of the user's saved sync country; it keeps its previous value, 0 at first,
        /// when no listed country matches the saved one.
        /// </summary>
        public int countryIndex;
        /// <summary>
        /// Running index while the picker is filled; starting at -1 gives the first added country
        /// index 0, and NewTab resets it before each fill.
        /// </summary>
        public int position = -1;

        /// <summary>
        /// Does no setup: no InitializeComponent and no services, so the tabName constructor below
        /// is the one that prepares the fields the handlers use.
        /// </summary>
        public ContactsMainPage()
        {
        }

        /// <summary>
        /// Resolves services, sets padding and hides every list, then opens the tab named by
        /// tabName by calling its handler with null sender and args. A name that is not one of the
        /// six opens no tab and leaves all lists hidden.
        /// </summary>
        public ContactsMainPage(string tabName)
        {
            InitializeComponent();

            Title = AppResources.lbl_menu;

            hud = DependencyService.Get<IHud>();

            user = UserInfo.GetUserInfo();

            smsToInvite = DependencyService.Get<VelreRex.Interfaces.ISendSmsToInvite>();

            // Arabic, Chinese and any iOS device get no bottom padding under the tab headers;
            // every other case gets 8.
            if (user.CurrLang.Equals("ar") || user.CurrLang.Equals("zh") || Device.RuntimePlatform.Equals("iOS"))
            {
                tabHeaderStack.Padding = new Thickness(0, 0, 0, 0);
            }
            else
            {
                tabHeaderStack.Padding = new Thickness(0, 0, 0, 8);
            }

            // All lists start hidden so that only the list the chosen tab handler shows ends up
            // visible.
            new_tab_list.IsVisible = false;
            brarevel_tab_list.IsVisible = false;
            invite_tab_list.IsVisible = false;
            follow_up_tab_list.IsVisible = false;
            joined_tab_list.IsVisible = false;
            ignore_tab_list.IsVisible = false;

            if (tabName.Equals("New"))
            {
                NewTab(null, null);
            }
            else if (tabName.Equals("Brarevel"))
            {
                BRAREVELTab(null, null);
            }
            else if (tabName.Equals("Invite"))
            {
                InviteTab(null, null);
            }
            else if(tabName.Equals("FollowUp"))
            {
                FollowUpTab(null, null);
            }
            else if(tabName.Equals("Joined"))
            {
                JoinedTab(null, null);
            }
            else if(tabName.Equals("Ignore"))
            {
                IgnoreTab(null, null);
            }

            // Android gets light search text and iOS black; other platforms keep whatever colour
            // the layout defines.
            if (Device.RuntimePlatform == "Android")
            {
                searchBar.TextColor = Color.FromHex("#ededed");
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                searchBar.TextColor = Color.Black;
            }
        }

        /// <summary>
        /// Shows the New tab. If any contacts are stored it lists those with status New; otherwise
        /// it shows the country picker so a first load can be started. It also runs the automatic
        /// ignore step and registers for the redirect to the Invite tab after a sync.
        /// </summary>
        public async void NewTab(object sender, EventArgs e)
        {
            // Reset so the picker fill below numbers countries from 0 again.
            position = -1;
            searchBar.Text = string.Empty;

            newTabStack.BackgroundColor = Color.FromHex("#D288B6");
            brarevelTabStack.BackgroundColor = Color.Transparent;
            inviteTabStack.BackgroundColor = Color.Transparent;
            followUpTabStack.BackgroundColor = Color.Transparent;
            joinedTabStack.BackgroundColor = Color.Transparent;
            ignoredTabStack.BackgroundColor = Color.Transparent;
            inviteTabContainer.IsVisible = false;
            new_tab_list.IsVisible = true;
            brarevel_tab_list.IsVisible = false;
            invite_tab_list.IsVisible = false;
            follow_up_tab_list.IsVisible = false;
            joined_tab_list.IsVisible = false;
            ignore_tab_list.IsVisible = false;

            // Bound once here, then rebound below to an ObservableCollection that also becomes the
            // shared contacts list.
            new_tab_list.ItemsSource = UserContacts.GetUserContactsByStatus("New");
            // The count this returns is not used here.
            UserContacts.GetSyncedUserContactsCount();

            var last_data_sync = global::Models.UserSchedules.GetContactSyncedFirst().ContactSyncDtTime;
            // Built without zero padding, so the seventh day of the third month shows month and
            // day as 3 and 7, not 03 and 07.
            contacts_lastsync_date.Text = last_data_sync.Year + "-" + last_data_sync.Month + "-" + last_data_sync.Day;

            // The count of all stored contacts, not only New ones, decides between showing the
            // list and showing the country picker.
            int total_count = global::Models.UserContacts.GetUserContactsCount();

            if (total_count > 0)
            {
                countrySyncContainer.IsVisible = false;
                new_tab_list.IsVisible = true;
                icn_re_sync.IsVisible = true;

                contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("New"));
                new_tab_list.ItemsSource = contacts;
            }
            else
            {
                // No contacts are stored yet, so the user is offered a country for the first load.
                countryList = Country.GetAllCountries();
                // The picker is refilled on every visit, so the earlier entries go first, without
                // CountrySelected reacting to the emptied picker.
                countryPicker.SelectedIndexChanged -= CountrySelected;
                countryPicker.Items.Clear();
                countryPicker.SelectedIndexChanged += CountrySelected;

                foreach (Country country in countryList)
                {
                    position++;
                    // Each entry reads "(+code) name", and the label below copies the selected
                    // entry's text.
                    countryPicker.Items.Add("(+" + country.CountryCode + ") " + country.CountryName);

                    // Code and ID must both match, so countries that share a dialling code are
                    // told apart by their ID.
                    if (country.CountryCode == user.SyncCountryCode && country.CountryId == user.SyncCountryID)
                    {
                        countryIndex = position;
                    }
                }

                // When this changes the index, the picker raises CountrySelected, which sets
                // countryObj from countryList, so the saved country is preselected for
                // LoadAndSyncContacts.
                countryPicker.SelectedIndex = countryIndex;
                lblCountryPicker.Text = countryPicker.SelectedItem.ToString();

                countrySyncContainer.IsVisible = true;
                new_tab_list.IsVisible = false;
                icn_re_sync.IsVisible = false;
            }

            // Runs on every visit to the New tab, whether or not contacts are stored.
            Recruitment.AutoIgnore();

            // Subscribed each time the New tab is opened, with this page as subscriber; the
            // earlier subscription of this page is removed first.
            MessagingCenter.Unsubscribe<VelreRex.Messages.MoveMessage>(this, "RedirectToContactPage");
            MessagingCenter.Subscribe<VelreRex.Messages.MoveMessage>(this, "RedirectToContactPage", async (message) =>
            {
                try
                {
                    // Only a completed move with IsRedirecting set to "1" leads anywhere; any
                    // other message returns at once.
                    if (!message.isCompleted || !message.IsRedirecting.Equals("1"))
                    {
                        return;
                    }

                    // Cleared while the replacement page is built: the Invite tab opened in its
                    // constructor reads ContactSyncPrompt and so skips its help alert. The flag is
                    // set back once the main page has been replaced.
                    App.ContactSyncPrompt = false;

                    // SyncLock gates the redirect, and clearing it first means later redirect
                    // messages do nothing until the flag is set again.
                    if (App.SyncLock)
                    {
                        App.SyncLock = false;

                        // A fresh master-detail page, with a new ContactsMainPage opened on the
                        // Invite tab as its detail, replaces the current main page.
                        MainPage main_page = new MainPage();
                        NavigationPage nav_pg = new NavigationPage(new ContactsMainPage("Invite"))
                        {
                            BarTextColor = App.BarTextColor
                        };
                        main_page.Detail = nav_pg;
                        main_page.IsPresented = false;

                        await GeneralUtils.SetMainPage(main_page);

                        App.ContactSyncPrompt = true;

                        // Once the redirect is done, the move task is told to stop; the send is
                        // queued on the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MessagingCenter.Send(new StopMoveTaskMessage(), "StopMoveMessage");
                        });

                        // iOS also shows an alert about the move after the redirect.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                DisplayAlert("VelreRex", AppResources.E0048, AppResources.msg_ok);
                            });
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Failures are written to the local log with the exception message and are not
                    // shown to the user.
                    new UserLogs()
                    {
                        LogData = ex.Message,
                        LogType = "Contacts New - Redirect To Invite Tab",
                        LogEvent = "RedirectToContactPage"
                    }.Save();
                }
            });
        }

        /// <summary>
        /// Starts the first contact load for the chosen country. It checks the selection and
        /// connectivity, shows the data-protection notice, asks for confirmation, saves the country
        /// on the user and starts the background load task. Progress and completion come back as
        /// LoadMessage messages handled below.
        /// </summary>
        async void LoadAndSyncContacts(object sender, EventArgs e)
        {
            if (countryObj == null)
            {
                await DisplayAlert(AppResources.err_title, AppResources.lbl_picker_country, AppResources.msg_ok);
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            // Awaited, so the confirmation appears only after the notice is closed.
            await DisplayAlert("VelreRex", AppResources.popup_sync_data_protection, AppResources.msg_ok);

            bool result = await DisplayAlert(AppResources.dialog_title_confirm, 
                                             string.Format(AppResources.msg_confirm_continue_with_country, 
                                                           countryObj.CountryName), 
                                             AppResources.dialog_txt_yes, 
                                             AppResources.dialog_txt_no);

            if (result == true)
            {
                hud.ShowToast(AppResources.msg_loading_contacts);
                // Saved before the load starts, so a later visit to the New tab preselects this
                // country.
                user.SyncCountryCode = countryObj.CountryCode;
                user.SyncCountryID = countryObj.CountryId;
                user.Save();

                // Starts the background load; its reports reach this page through the LoadMessage
                // handler registered next.
                MessagingCenter.Send(new StartContactLoadTaskMessage(), "StartContactLoadTaskMessage");

                MessagingCenter.Subscribe<LoadMessage>(this, "LoadMessage", (message) =>
                {
                    // Progress reports only update the toast; the hud stays up until a completed
                    // report arrives.
                    if (!message.isCompleted)
                    {
                        hud.ShowToast(message.Message);
                    }
                    else
                    {
                        if (message.isCompleted)
                        {
                            // A completed load with zero contacts stops the task. An empty message
                            // is shown as the no-permission alert; any other message is shown as
                            // sent, and the list is hidden.
                            if (message.Total.Equals(0))
                            {
                                // Each completed branch unsubscribes and stops the task, so this
                                // handler ends with the load it belongs to.
                                MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
                                MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");

                                hud.Dismiss();

                                if (string.IsNullOrEmpty(message.Message))
                                {
                                    DisplayAlert(AppResources.lbl_app_name, AppResources.msg_no_permission, AppResources.msg_ok);
                                }
                                else
                                {
                                    DisplayAlert("VelreRex", message.Message, AppResources.msg_ok);
                                    new_tab_list.IsVisible = false;
                                }
                            }
                            else
                            {
                                // A message from a nonzero load is shown and hides the list; the
                                // block below can show the list again.
                                if (!string.IsNullOrEmpty(message.Message))
                                {
                                    DisplayAlert("VelreRex", message.Message, AppResources.msg_ok);
                                    new_tab_list.IsVisible = false;
                                }

                                // Only a positive total that is also marked as synced rebinds the
                                // New list and replaces the country picker with the list.
                                if (message.Total > 0 && message.IsContactSynced)
                                {                                                                       
                                    contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("New"));                
                                    new_tab_list.ItemsSource = contacts;  
                                    countrySyncContainer.IsVisible = false;
                                    new_tab_list.IsVisible = true;

                                    // This date is read from ContactLoadDtTime, while NewTab and
                                    // SyncContactByToken show ContactSyncDtTime.
                                    var last_data_sync = global::Models.UserSchedules.GetContactSyncedFirst().ContactLoadDtTime;
                                    contacts_lastsync_date.Text = last_data_sync.Year + "-" + last_data_sync.Month + "-" + last_data_sync.Day;

                                    // Both counts are called and their results discarded.
                                    global::Models.UserContacts.GetUserContactsCount();
                                    global::Models.UserContacts.GetSyncedUserContactsCount();

                                    icn_re_sync.IsVisible = true;                                    
                                }

                                MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
                                MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");

                                // Reloads the user so this page holds the record as stored after
                                // the load.
                                user = UserInfo.GetUserInfo();

                                hud.Dismiss();

                                // Shown after every nonzero completion, including one where the
                                // message alert above was also shown.
                                DisplayAlert("VelreRex", AppResources.msg_contacts_sent_to_server, AppResources.msg_ok);
                            }
                        }
                    }
                });



                // One-shot handler: the first SyncPuchMessage dismisses the hud and then removes
                // this subscription.
                MessagingCenter.Subscribe<SyncPuchMessage>(this, "SyncPuchMessage", (message) =>
                {
                    hud.Dismiss();

                    MessagingCenter.Unsubscribe<SyncPuchMessage>(this, "SyncPuchMessage");
                });
            }
        }

        /// <summary>
        /// Keeps countryObj and the label in step with the picker's selection.
        /// </summary>
        void CountrySelected(object sender, EventArgs e)
        {
            // With no selection it falls back to the first country. Setting the index raises this
            // handler again, and that second pass sets countryObj through the branch below.
            if (countryPicker.SelectedIndex == -1)
            {
                countryPicker.SelectedIndex = 0;
                lblCountryPicker.Text = countryPicker.SelectedItem.ToString();
            }
            else
            {
                // Ignores an index beyond the list; ToList copies the sequence on each call, so
                // the index relies on countryList yielding the same order used to fill the picker.
                if (countryPicker.SelectedIndex < countryList.Count())
                {
                    countryObj = countryList.ToList()[countryPicker.SelectedIndex];

                    lblCountryPicker.Text = countryPicker.SelectedItem.ToString();
                }
            }
        }

        /// <summary>
        /// Opens the picker's chooser by giving it focus, while lblCountryPicker shows the
        /// selection; on iOS the focus call is queued on the main thread.
        /// </summary>
        void OpenPicker(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    countryPicker.Focus();
                });
            }
            else
            {
                countryPicker.Focus();
            }
        }

        /// <summary>
        /// Asks the server to sync contacts for a token. A code of -1 calls this method again with
        /// the same token three seconds later, with no retry limit, so a server that keeps
        /// answering -1 keeps this awaiting. Code 2 shows the server message and returns 0. Any other code refreshes
        /// the last-sync date and the New list and returns 1.
        /// </summary>
        public async Task<int> SyncContactByToken(string token)
        {
            ResponseStatus response = await WSRecruitment.ContactSyncAfterToken(token);
            if (response.Code.Equals(-1))
            {
                // Recursive retry after a pause: each -1 response adds one more await level until
                // some other code comes back.
                await Task.Delay(3000);
                return await SyncContactByToken(token);
            }
            else if (response.Code.Equals(2))
            {
                await DisplayAlert(AppResources.err_title, response.Message, AppResources.msg_ok);
                return 0;
            }
            else
            {
                // Any code other than -1 and 2 is handled as success, including 0.
                var last_data_sync = global::Models.UserSchedules.GetContactSyncedFirst().ContactSyncDtTime;
                contacts_lastsync_date.Text = last_data_sync.Year + "-" + last_data_sync.Month + "-" + last_data_sync.Day;

                contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("New"));
                new_tab_list.ItemsSource = contacts;
                return 1;
            }
        }

        /// <summary>
        /// Reloads contacts after the first load, with no country check or confirmation. It uses
        /// the same start message, LoadMessage handling and one-shot SyncPuchMessage dismissal as
        /// LoadAndSyncContacts.
        /// </summary>
        public async void ReSyncContacts(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            hud.ShowToast(AppResources.msg_loading_contacts);

            MessagingCenter.Send(new StartContactLoadTaskMessage(), "StartContactLoadTaskMessage");

            MessagingCenter.Subscribe<LoadMessage>(this, "LoadMessage", (message) =>
            {
                if (!message.isCompleted)
                {
                    hud.ShowToast(message.Message);
                }
                else
                {
                    if (message.isCompleted)
                    {
                        // A completed load with zero contacts shows its message, which may be
                        // empty, stops the task and hides the New list.
                        if (message.Total.Equals(0))
                        {
                            MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
                            MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");

                            hud.Dismiss();

                            DisplayAlert("VelreRex", message.Message, AppResources.msg_ok);

                            new_tab_list.IsVisible = false;
                        }
                        else
                        {
                            // Whichever alert is shown, the rebind below makes the list visible
                            // again, so the list ends visible in both branches.
                            if (!string.IsNullOrEmpty(message.Message))
                            {                                
                                DisplayAlert("VelreRex", message.Message, AppResources.msg_ok);
                            }
                            else
                            {                                
                                DisplayAlert("VelreRex", AppResources.msg_contacts_sent_to_server, AppResources.msg_ok);
                                new_tab_list.IsVisible = false;
                            }
                            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("New"));
                            new_tab_list.ItemsSource = contacts;
                            new_tab_list.IsVisible = true;

                            MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
                            MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");

                            hud.Dismiss();
                        }
                    }
                }
            });

            // Same one-shot hud dismissal as in LoadAndSyncContacts.
            MessagingCenter.Subscribe<SyncPuchMessage>(this, "SyncPuchMessage", (message) =>
            {
                hud.Dismiss();

                MessagingCenter.Unsubscribe<SyncPuchMessage>(this, "SyncPuchMessage");
            });
        }

        /// <summary>
        /// Shows the Brarevel tab with its help alert and the contacts of status Brarevel.
        /// </summary>
        public async void BRAREVELTab(object sender, EventArgs e)
        {
            searchBar.Text = string.Empty;

            // Both branches queue the alert on the main thread, so it appears only after the tab
            // switch below has run.
            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(AppResources.tab_brarevel_title, AppResources.msg_tab_brarevel, AppResources.msg_ok);
                });
            }
            else
            {
                ShowAlertAndroid("BRAREVELTab");
            }

            newTabStack.BackgroundColor = Color.Transparent;
            brarevelTabStack.BackgroundColor = Color.FromHex("#D288B6");
            inviteTabStack.BackgroundColor = Color.Transparent;
            followUpTabStack.BackgroundColor = Color.Transparent;
            joinedTabStack.BackgroundColor = Color.Transparent;
            ignoredTabStack.BackgroundColor = Color.Transparent;
            icn_re_sync.IsVisible = false;
            countrySyncContainer.IsVisible = false;
            inviteTabContainer.IsVisible = false;
            new_tab_list.IsVisible = false;
            brarevel_tab_list.IsVisible = true;
            invite_tab_list.IsVisible = false;
            follow_up_tab_list.IsVisible = false;
            joined_tab_list.IsVisible = false;
            ignore_tab_list.IsVisible = false;

            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Brarevel"));
            brarevel_tab_list.ItemsSource = contacts;
        }

        /// <summary>
        /// Shows the Invite tab, its help alert when ContactSyncPrompt allows, the contacts of
        /// status Invite and the invitation count.
        /// </summary>
        public void InviteTab(object sender, EventArgs e)
        {          
            searchBar.Text = string.Empty;

            // On iOS with a pending sync notification, the plain tab-help alert is skipped here.
            // DisplayNotification shows the notification first and then the tab help, in that
            // order.
            bool iosSyncMsgs = !string.IsNullOrEmpty(App.SyncNotifyTitle) && !string.IsNullOrEmpty(App.SyncNotifyMsg) && Device.RuntimePlatform.Equals("iOS");

            // Cleared while the post-sync redirect builds this page, which suppresses the help
            // alert for that one opening.
            if (App.ContactSyncPrompt)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!iosSyncMsgs)
                    {
                        await DisplayAlert(AppResources.tab_invite_title, AppResources.msg_tab_invite, AppResources.msg_ok);
                    }
                });
            }

            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Invite"));
            // The list gets its own copy of contacts, so an empty search binds the shared
            // collection again, a different object holding the same items.
            invite_tab_list.ItemsSource = new ObservableCollection<UserContacts>(contacts);

            // Shown as sent over limit, for example 3/10; the 10 is the same cap Invite checks
            // before sending.
            invite_count.Text = UserContacts.GetInvitationSentCount() + "/10";

            newTabStack.BackgroundColor = Color.Transparent;
            brarevelTabStack.BackgroundColor = Color.Transparent;
            inviteTabStack.BackgroundColor = Color.FromHex("#D288B6");
            followUpTabStack.BackgroundColor = Color.Transparent;
            joinedTabStack.BackgroundColor = Color.Transparent;
            ignoredTabStack.BackgroundColor = Color.Transparent;
            icn_re_sync.IsVisible = false;
            countrySyncContainer.IsVisible = false;
            inviteTabContainer.IsVisible = true;
            new_tab_list.IsVisible = false;
            brarevel_tab_list.IsVisible = false;
            invite_tab_list.IsVisible = true;
            follow_up_tab_list.IsVisible = false;
            joined_tab_list.IsVisible = false;
            ignore_tab_list.IsVisible = false;

            if(iosSyncMsgs)
            {
                Device.BeginInvokeOnMainThread(() => {
                    DisplayNotification();
                });
            }

            if (Device.RuntimePlatform == "Android")
            {
                // Android gets a fixed search bar height on this tab.
                searchBar.HeightRequest = 40;
            }
        }

        /// <summary>
        /// Clearing both values after the two alerts means the next InviteTab finds no pending
        /// notification and shows the plain help alert.
        /// </summary>
        async void DisplayNotification()
        {
            await DisplayAlert(App.SyncNotifyTitle, App.SyncNotifyMsg, AppResources.msg_ok);
            await DisplayAlert(AppResources.tab_invite_title, AppResources.msg_tab_invite, AppResources.msg_ok);

            App.SyncNotifyTitle = string.Empty;
            App.SyncNotifyMsg = string.Empty;
        }

        /// <summary>
        /// Routes the chosen option to DeleteInvite or Invite and passes the original sender,
        /// because both read the contact from that Button's CommandParameter. Cancel returns the
        /// cancel text, which matches neither option, so it does nothing; a dismissed sheet returns
        /// empty.
        /// </summary>
        async void DisplayActionSheetInvite(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet(AppResources.txt_select_option, AppResources.txt_cancel, null, AppResources.txt_invite, AppResources.txt_remove);
            if (string.IsNullOrEmpty(action))
            {
                return;
            }

            if (action.Equals(AppResources.txt_remove))
            {
                DeleteInvite(sender, e);
            }
            else if (action.Equals(AppResources.txt_invite))
            {
                Invite(sender, e);
            }
        }

        /// <summary>
        /// Sends an invitation: it checks the cap and the local invite state, gets a gift code from
        /// the server, registers the invite on the server, marks it locally, refreshes the Invite
        /// tab and then sends the SMS with the gift code. Each exit after the hud is shown
        /// dismisses it before any alert.
        /// </summary>
        async void Invite(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            hud.Show("");

            // The sender must be a Button whose CommandParameter holds the contact; the action
            // sheet passes its own sender through.
            Button buttonItem = (Button)sender;
            UserContacts item = (UserContacts)buttonItem.CommandParameter;

            // Ten sent invitations is the cap: with 10 already counted, no further invitation is
            // sent.
            if (UserContacts.GetInvitationSentCount() >= 10)
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.msg_invite_count, AppResources.msg_ok);
                return;
            }

            // 1 allows an invitation, 2 ends silently, and any other value shows the cannot-invite
            // error.
            int status = Utils.Recruitment.CheckInvite(item.MobileNumber);
            UserInfo user = UserInfo.GetUserInfo();
            if (status.Equals(1))
            {
                // The gift code is requested before the server invite, and its Message is the text
                // placed into the SMS.
                ResponseStatus giftcode = await WSRecruitment.GetNewGiftCode(user, item.MobileNumber);

                if (giftcode.Code.Equals(1))
                {
                    // Without SMS support the flow stops silently here, after the gift code has
                    // been requested.
                    if (MessagingPlugin.SmsMessenger.CanSendSms)
                    {
                        ResponseStatus response = await WSRecruitment.ContactInvite(item);
                        if (response.Code.Equals(1))
                        {

                            hud.Dismiss();

                            // The local mark must return 1; any other value shows a generic error
                            // and sends no SMS.
                            if (Utils.Recruitment.MarkInvite(item.MobileNumber).Equals(1))
                            {
                                // The success alert is awaited, so the count and list refresh and
                                // the SMS follow only after it is closed.
                                await DisplayAlert(AppResources.txt_information, AppResources.msg_send_sms, AppResources.msg_ok);

                                invite_count.Text = UserContacts.GetInvitationSentCount() + "/10";

                                contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Invite"));
                                invite_tab_list.ItemsSource = contacts;

                                string firstName = string.Empty;

                                // firstName is the first word of the contact name; for "Ana Maria Pop"
                                // it is "Ana". The try block sets it to empty if reading the name
                                // throws, for example when the name is null.
                                try
                                {
                                    firstName = item.ContactName.Split(' ')[0];
                                }
                                catch (Exception)
                                {
                                    firstName = string.Empty;
                                }

                                // Android sends through the platform ISendSmsToInvite service with
                                // the full contact name. Other platforms open the plugin SMS
                                // composer with only the first name.
                                if (Device.RuntimePlatform.Equals("Android"))
                                {
                                    string formattedMsg = string.Format(AppResources.msg_brarevel_join, item.ContactName, giftcode.Message);
                                    smsToInvite.SendSMStoInvite(item.OriginalNumber, formattedMsg);
                                }
                                else
                                {
                                    MessagingPlugin.SmsMessenger.SendSms(item.OriginalNumber, 
                                                                                string.Format(AppResources.msg_brarevel_join, firstName, giftcode.Message));
                                }

                            }
                            else
                            {
                                await DisplayAlert(AppResources.err_title, AppResources.err_exception, AppResources.msg_ok);
                            }

                        }
                        else
                        {
                            // Code 2 shows the server message under the error title; any other
                            // code uses the server's Status as the alert title.
                            if (response.Code.Equals(2))
                            {
                                hud.Dismiss();
                                await DisplayAlert(AppResources.err_title, response.Message, AppResources.msg_ok);
                            }
                            else
                            {
                                hud.Dismiss();
                                await DisplayAlert(response.Status, response.Message, AppResources.msg_ok);                                
                            }
                        }
                    }
                    else
                    {
                        hud.Dismiss();
                    }
                } else
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, giftcode.Message, AppResources.msg_ok);
                }
            }
            else if (status.Equals(2))
            {
                hud.Dismiss();
            } else
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.err_cannot_invite, AppResources.msg_ok);
            }
        }

        /// <summary>
        /// Moves an invited contact to the Ignore tab after confirmation and refreshes the Invite
        /// list.
        /// </summary>
        async void DeleteInvite(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            Button buttonItem = (Button)sender;
            UserContacts item = (UserContacts)buttonItem.CommandParameter;
            // Set before the confirmation, so the in-memory item carries "O" even if the user
            // answers no; Move on the Ignore tab only moves back contacts whose IngoreType is "O".
            item.IngoreType = "O";            

            bool result = await DisplayAlert(AppResources.dialog_title_confirm, string.Format(AppResources.msg_confirm_delete, item.ContactName, item.MobileNumber), AppResources.dialog_txt_yes, AppResources.dialog_txt_no);
            if (result == true)
            {
                hud.Show("");

                // Recruitment.Move returning 1 counts as success; any other value shows the delete
                // error with the contact's number.
                if (Utils.Recruitment.Move(item, "Ignore").Equals(1))
                {
                    contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Invite"));
                    invite_tab_list.ItemsSource = contacts;
                    hud.Dismiss();
                    await DisplayAlert(AppResources.dialog_title_success, string.Format(AppResources.msg_move_ignore, item.ContactName, item.MobileNumber), AppResources.msg_ok);
                }
                else
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, string.Format(AppResources.msg_delete_contact, item.MobileNumber), AppResources.msg_ok);
                }

            }
        }

        void SearchBtnPressed(object sender, EventArgs e)
        {
            GetUserContactByQuery(searchBar.Text);
        }

        /// <summary>
        /// Filters on each text change, using the new text carried by the event.
        /// </summary>
        void SearchTxtChanged(object sender, TextChangedEventArgs e)
        {
            GetUserContactByQuery(e.NewTextValue);
        }

        /// <summary>
        /// Filters the shared contacts into the Invite list, whichever tab is open; a null, empty
        /// or whitespace query binds the unfiltered contacts again.
        /// </summary>
        public void GetUserContactByQuery(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrEmpty(text))
            {
                invite_tab_list.ItemsSource = contacts;
                return;
            }

            if (text == null || text == "")
            {
                invite_tab_list.ItemsSource = contacts;
                return;
            }

            // Only the query and the names are lowercased; numbers are matched as raw substrings.
            // For example, "0722" matches any MobileNumber or OriginalNumber containing it. A
            // missing name or number matches nothing.
            text = text.ToLower();
            IEnumerable<UserContacts> userContacts = contacts.Where(contact => contact.ContactName?.ToLower().Contains(text) == true
                                                                          || contact.MobileNumber?.Contains(text) == true
                                                                          || contact.OriginalNumber?.Contains(text) == true);
            // Bound as a deferred LINQ query over the collection held when the query was built, so
            // it is evaluated when the list enumerates it.
            invite_tab_list.ItemsSource = userContacts;
        }

        /// <summary>
        /// Shows the Follow up tab with the contacts of status Pending, then its help alert.
        /// </summary>
        public async void FollowUpTab(object sender, EventArgs e)
        {
            searchBar.Text = string.Empty;

            newTabStack.BackgroundColor = Color.Transparent;
            brarevelTabStack.BackgroundColor = Color.Transparent;
            inviteTabStack.BackgroundColor = Color.Transparent;
            followUpTabStack.BackgroundColor = Color.FromHex("#D288B6");
            joinedTabStack.BackgroundColor = Color.Transparent;
            ignoredTabStack.BackgroundColor = Color.Transparent;
            icn_re_sync.IsVisible = false;
            countrySyncContainer.IsVisible = false;
            inviteTabContainer.IsVisible = false;
            new_tab_list.IsVisible = false;
            brarevel_tab_list.IsVisible = false;
            invite_tab_list.IsVisible = false;
            follow_up_tab_list.IsVisible = true;
            joined_tab_list.IsVisible = false;
            ignore_tab_list.IsVisible = false;

            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Pending"));
            follow_up_tab_list.ItemsSource = contacts;

                // On iOS the alert is queued on the main thread; elsewhere it is awaited directly,
                // after the list is already bound.
                if (Device.RuntimePlatform == "iOS")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(AppResources.tab_followup_title, AppResources.msg_tab_follow, AppResources.msg_ok);
                    });
                } else
                {
                    await DisplayAlert(AppResources.tab_followup_title, AppResources.msg_tab_follow, AppResources.msg_ok);
                }
        }

        /// <summary>
        /// msg_delete is the sheet's destructive button and msg_resend its only other option; the
        /// chosen text routes to Delete or Resend with the original Button sender.
        /// </summary>
        async void DisplayActionSheetFollow(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet(AppResources.txt_select_option, AppResources.txt_cancel, AppResources.msg_delete, AppResources.msg_resend);

            if (string.IsNullOrEmpty(action))
            {
                return;
            }

            if (action.Equals(AppResources.msg_delete))
            {
                Delete(sender, e);
            }
            else if(action.Equals(AppResources.msg_resend))
            {
                Resend(sender, e);
            }
        }

        /// <summary>
        /// Expires the contact's gift code on the server, then moves the contact to Ignore and
        /// refreshes the Pending list.
        /// </summary>
        async void Delete(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            Button buttonItem = (Button)sender;
            UserContacts item = (UserContacts)buttonItem.CommandParameter;
            // As in DeleteInvite, set before the confirmation, so the Ignore tab can later move
            // this contact back.
            item.IngoreType = "O";

            bool result = await DisplayAlert(AppResources.dialog_title_confirm, string.Format(AppResources.msg_confirm_delete, item.ContactName, item.MobileNumber), AppResources.dialog_txt_yes, AppResources.dialog_txt_no);
            if (result == true)
            {
                hud.Show("");

                ResponseStatus status = await WSRecruitment.GiftCodeExpiration(item);
                // Code 0 shows the delete error, 1 allows the local move, and any other code shows
                // the server message.
                if (status.Code.Equals(0))
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, string.Format(AppResources.msg_delete_contact, item.MobileNumber), AppResources.msg_ok);
                } else
                {
                    if(status.Code.Equals(1))
                    {
                        if (Utils.Recruitment.Move(item, "Ignore").Equals(1))
                        {
                            hud.Dismiss();

                            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Pending"));
                            follow_up_tab_list.ItemsSource = contacts;
                            await DisplayAlert(AppResources.dialog_title_success, string.Format(AppResources.msg_move_ignore, item.ContactName, item.MobileNumber), AppResources.msg_ok);
                        }
                        else
                        {
                            hud.Dismiss();
                            await DisplayAlert(AppResources.err_title, string.Format(AppResources.msg_delete_contact, item.MobileNumber), AppResources.msg_ok);
                        }
                    } else
                    {
                        hud.Dismiss();
                        await DisplayAlert(AppResources.err_title, status.Message, AppResources.msg_ok);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a follow-up invitation for a Pending contact: it checks the local state, repeats
        /// the server invite, gets a new gift code, marks the invite locally, refreshes the Pending
        /// list and sends the SMS.
        /// </summary>
        async void Resend(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            hud.Show("");

            Button buttonItem = (Button)sender;
            UserContacts item = (UserContacts)buttonItem.CommandParameter;

            // 1 allows a resend, while 0, -1 and -2 map to the three error alerts at the end of
            // this method.
            int status = Utils.Recruitment.CheckInvite(item.MobileNumber);
            UserInfo user = UserInfo.GetUserInfo();
            if (status.Equals(1))
            {
                if (MessagingPlugin.SmsMessenger.CanSendSms)
                {                    
                    ResponseStatus inviteResponse = await WSRecruitment.ContactInvite(item);
                    // Dismissed as soon as the server answers, so the gift code request below runs
                    // without the hud.
                    hud.Dismiss();
                    if (inviteResponse.Code.Equals(1))
                    {
                        // On resend, the gift code is fetched after the server invite. A failed
                        // fetch shows its message and sends no SMS.
                        ResponseStatus giftcode = await WSRecruitment.GetNewGiftCode(user, item.MobileNumber);

                        if (!giftcode.Code.Equals(1))
                        {
                            await DisplayAlert(AppResources.err_title, giftcode.Message, AppResources.msg_ok);
                        }
                        else if (Utils.Recruitment.MarkInvite(item.MobileNumber).Equals(1))
                        {
                            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Pending"));
                            follow_up_tab_list.ItemsSource = contacts;

                            if (Device.RuntimePlatform.Equals("Android"))
                            {
                                string formattedMsg = string.Format(AppResources.msg_brarevel_join, item.ContactName, giftcode.Message);
                                smsToInvite.SendSMStoInvite(item.OriginalNumber, formattedMsg);
                            }
                            else
                            {
                                // Unlike Invite, both platforms put the full contact name into the
                                // message.
                                MessagingPlugin.SmsMessenger.SendSms(item.OriginalNumber, string.Format(AppResources.msg_brarevel_join, item.ContactName, giftcode.Message));
                            }
                        }
                        else
                        {
                            await DisplayAlert(AppResources.err_title, AppResources.err_exception, AppResources.msg_ok);
                        }
                    } else if(inviteResponse.Code.Equals(2))
                    {
                        // Code 2 shows the server message; codes other than 1 and 2 end without an
                        // alert.
                        await DisplayAlert(AppResources.err_title, inviteResponse.Message, AppResources.msg_ok);
                    }
                }
                else
                {
                    hud.Dismiss();
                }
            }
            else if (status.Equals(0))
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.err_invite_possible, AppResources.msg_ok);
            } else if(status.Equals(-1))
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.msg_cant_follow_twice, AppResources.msg_ok);
            } else if(status.Equals(-2))
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.msg_cant_invite_ten, AppResources.msg_ok);
            }
        }

        /// <summary>
        /// Shows the Joined tab with the contacts of status Team, after queuing its help alert on
        /// the main thread.
        /// </summary>
        public void JoinedTab(object sender, EventArgs e)
        {
            searchBar.Text = string.Empty;

                if (Device.RuntimePlatform == "iOS")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(AppResources.tab_joined_title, AppResources.msg_tab_joined, AppResources.msg_ok);
                    });
                } else
                {
                    ShowAlertAndroid("JoinedTab");
                }                

            newTabStack.BackgroundColor = Color.Transparent;
            brarevelTabStack.BackgroundColor = Color.Transparent;
            inviteTabStack.BackgroundColor = Color.Transparent;
            followUpTabStack.BackgroundColor = Color.Transparent;
            joinedTabStack.BackgroundColor = Color.FromHex("#D288B6");
            ignoredTabStack.BackgroundColor = Color.Transparent;
            icn_re_sync.IsVisible = false;
            countrySyncContainer.IsVisible = false;
            inviteTabContainer.IsVisible = false;
            new_tab_list.IsVisible = false;
            brarevel_tab_list.IsVisible = false;
            invite_tab_list.IsVisible = false;
            follow_up_tab_list.IsVisible = false;
            joined_tab_list.IsVisible = true;
            ignore_tab_list.IsVisible = false;

            // Any exception while loading is swallowed, leaving the list visible with its previous
            // items.
            try
            {
                contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Team"));
                // The Joined list is made visible and bound in both branches, so an empty result
                // clears it.
                if (contacts.Count() > 0)
                {                    
                    joined_tab_list.IsVisible = true;
                    joined_tab_list.ItemsSource = contacts;
                }
                else
                {
                    joined_tab_list.IsVisible = true;
                    joined_tab_list.ItemsSource = contacts;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the Ignore tab with the contacts of status Ignore, then its help alert, which is
        /// awaited directly on platforms other than iOS.
        /// </summary>
        public async void IgnoreTab(object sender, EventArgs e)
        {
            searchBar.Text = string.Empty;

            newTabStack.BackgroundColor = Color.Transparent;
            brarevelTabStack.BackgroundColor = Color.Transparent;
            inviteTabStack.BackgroundColor = Color.Transparent;
            followUpTabStack.BackgroundColor = Color.Transparent;
            joinedTabStack.BackgroundColor = Color.Transparent;
            ignoredTabStack.BackgroundColor = Color.FromHex("#D288B6");
            icn_re_sync.IsVisible = false;
            countrySyncContainer.IsVisible = false;
            inviteTabContainer.IsVisible = false;
            new_tab_list.IsVisible = false;
            brarevel_tab_list.IsVisible = false;
            invite_tab_list.IsVisible = false;
            follow_up_tab_list.IsVisible = false;
            joined_tab_list.IsVisible = false;
            ignore_tab_list.IsVisible = true;

            contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Ignore"));
            ignore_tab_list.ItemsSource = contacts;

            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(AppResources.tab_ignore_title, AppResources.msg_tab_ignore, AppResources.msg_ok);
                });
            } else
            {
                await DisplayAlert(AppResources.tab_ignore_title, AppResources.msg_tab_ignore, AppResources.msg_ok);
            }            
        }

        /// <summary>
        /// The sheet shows AppResources.txt_move, but Move runs only when the chosen text equals
        /// GeneralUtils.GetTranslatedText("txt_move"); cancel or dismissal does nothing.
        /// </summary>
        async void DisplayActionSheetIgnore(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet(AppResources.txt_select_option, AppResources.txt_cancel, null, AppResources.txt_move);
            if (string.IsNullOrEmpty(action))
            {
                return;
            }

            if (action.Equals(GeneralUtils.GetTranslatedText("txt_move")))
            {
                Move(sender, e);
            }
        }

        /// <summary>
        /// Moves an ignored contact back to Invite after confirmation. Only contacts whose
        /// IngoreType is "O", the value DeleteInvite and Delete assign, are accepted; others get
        /// the move error.
        /// </summary>
        async void Move(object sender, EventArgs e)
        {
            Button buttonItem = (Button)sender;
            UserContacts item = (UserContacts)buttonItem.CommandParameter;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            // The hud is dismissed straight away in both branches, before any dialog is shown.
            hud.Show("");

            if (item.IngoreType.Equals("O"))
            {
                hud.Dismiss();
                bool result = await DisplayAlert(AppResources.dialog_title_confirm,
                                                 string.Format(AppResources.msg_confirm_move,
                                                               item.ContactName),
                                                 AppResources.dialog_txt_yes,
                                                 AppResources.dialog_txt_no);
                if (result == true)
                {
                    // 1 means the move succeeded; the Ignore list is refreshed only after the
                    // success alert is closed.
                    if (Utils.Recruitment.Move(item, "Invite").Equals(1))
                    {
                        await DisplayAlert(AppResources.dialog_title_success, string.Format(AppResources.msg_contact_move, item.ContactName, item.MobileNumber), AppResources.msg_ok);
                        contacts = new ObservableCollection<UserContacts>(global::Models.UserContacts.GetUserContactsByStatus("Ignore"));
                        ignore_tab_list.ItemsSource = contacts;
                    }
                    else
                    {
                        await DisplayAlert(AppResources.err_title, string.Format(AppResources.err_contact_move, item.MobileNumber), AppResources.msg_ok);
                    }
                }
            }
            else
            {
                hud.Dismiss();

                await DisplayAlert(AppResources.err_title, string.Format(AppResources.err_contact_move, item.MobileNumber), AppResources.msg_ok);
            }
        }

        /// <summary>
        /// Back puts a new Dashboard into the master-detail Detail and returns true, so the
        /// platform does not navigate further. If the main page is not a MasterDetailPage, the
        /// as-cast gives null, the assignment throws, and the catch falls through to the default
        /// back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                var mainPage = Application.Current.MainPage as MasterDetailPage;

                NavigationPage pg = new NavigationPage(new VelreRex.Dashboard())
                {
                    BarTextColor = App.BarTextColor
                };

                mainPage.Detail = pg;

                return true;
            } catch(Exception)
            {
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Queues the help alert for JoinedTab or BRAREVELTab on the main thread and returns at
        /// once; any other name shows nothing.
        /// </summary>
        public async void ShowAlertAndroid(string tabName)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (tabName.Equals("JoinedTab"))
                {
                    await DisplayAlert(AppResources.tab_joined_title, AppResources.msg_tab_joined, AppResources.msg_ok);
                }
                else if(tabName.Equals("BRAREVELTab"))
                {
                    await DisplayAlert(AppResources.tab_brarevel_title, AppResources.msg_tab_brarevel, AppResources.msg_ok);
                }
            });
        }
    }
}
