/*
 * Lists the user's contacts whose status is "Pending" and lets the user re-invite or delete each
 * one from an action sheet opened by its row button. Each action reads the tapped contact from the
 * button's CommandParameter and checks connectivity first. It then calls a WSRecruitment web
 * service and updates local state through Recruitment. After each successful change, and on every
 * appearance, the public contacts collection is rebuilt from
 * UserContacts.GetUserContactsByStatus("Pending") and reassigned to contactList.ItemsSource
 * instead of being edited in place.
 */
using Data;
using Models;

using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using VelreRex.Resx;
using Plugin.Connectivity;
using Plugin.Messaging;
using Utils;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPending : ContentPage
    {
        public ObservableCollection<UserContacts> contacts;
        public ContactPending()
        {
            InitializeComponent();
            this.Title = AppResources.contacts_pending_tab;
            contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("Pending"));
            contactList.ItemsSource = contacts;
            Recruitment.AutoIgnore();
        }

        public ListView getContactListView()
        {
            return contactList;
        }

        /// <summary>
        /// Re-invites a pending contact, with the local Recruitment.CheckInvite result choosing the
        /// branch. Only status 1 reaches the server and the SMS. The progress hud is shown before
        /// the check and dismissed in each of the handled branches.
        /// </summary>
        private async void Resend(object sender, EventArgs e)
        {
            if(!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }
            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");

            //Data
            Button button = (Button)sender;
            UserContacts contact = (UserContacts)button.CommandParameter;
            int status = Recruitment.CheckInvite(contact.MobileNumber);

            UserInfo user = UserInfo.GetUserInfo();

            if (status == 1)
            {
                var smsMessenger = MessagingPlugin.SmsMessenger;
                // When the device cannot send SMS, the hud is dismissed with no alert and no
                // server call is made.
                if (smsMessenger.CanSendSms)
                {
                    // The server invite comes first. The SMS is composed only once the server
                    // returns code 1 and MarkInvite returns 1 for the local record.
                    ResponseStatus response = await WSRecruitment.ContactInvite(contact);
                    hud.Dismiss();
                    
                    switch (response.Code)
                    {
                        case 1:
                            if (Recruitment.MarkInvite(contact.MobileNumber) == 1)
                            {
                                // The list is reloaded before the SMS composer is opened, so the
                                // page already reflects the marked invite.
                                contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("Pending"));
                                contactList.ItemsSource = contacts;
                                // The text goes to OriginalNumber, while the checks above use
                                // MobileNumber. It is filled with the contact's name and the
                                // current user's CustomerId.
                                smsMessenger.SendSms(contact.OriginalNumber, string.Format(AppResources.msg_brarevel_join, contact.ContactName, user.CustomerId));
                            }
                            else
                            {
                                await DisplayAlert(AppResources.err_title, AppResources.err_exception, AppResources.msg_ok);
                            }
                            break;
                    }
                }
                else
                {
                    hud.Dismiss();
                }
            }
            else if (status == 0)
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.err_invite_possible, AppResources.msg_ok);
            }
            else if (status == -1) // already been invited
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.msg_cant_follow_twice, AppResources.msg_ok);
            }
            else if (status == -2)
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.msg_cant_invite_ten, AppResources.msg_ok);
            }
            
        }
        /// <summary>
        /// Moves a pending contact to the ignored list after the user answers yes to the
        /// confirmation. The server gift-code expiration call must return 1 before Recruitment.Move
        /// is tried, and the list is reloaded only when Move also returns 1.
        /// </summary>
        private async void Delete(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }
            IHud hud = DependencyService.Get<IHud>();
            //Data
            Button button = (Button)sender;
            UserContacts contact = (UserContacts)button.CommandParameter;
            // Set before the confirmation dialog, so the value is on the object that
            // GiftCodeExpiration and Move receive, and it stays on the contact whichever answer is
            // given.
            contact.IngoreType = "O";

            var answer = await DisplayAlert(AppResources.dialog_title_confirm, String.Format(AppResources.msg_confirm_delete, contact.ContactName,contact.MobileNumber), AppResources.dialog_txt_yes, AppResources.dialog_txt_no);
            if (answer == true)
            {
                hud.Show("");
                //Gift Code expiration call
                ResponseStatus result = await WSRecruitment.GiftCodeExpiration(contact);
                // Codes other than 0 and 1 show the server message.
                if(result.Code == 0)
                {
                    // Code 0 reports a failed delete with the number and leaves local data
                    // untouched.
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, string.Format(AppResources.msg_delete_contact,contact.MobileNumber), AppResources.msg_ok);
                }
                else if(result.Code == 1)
                {
                    if (Recruitment.Move(contact, "Ignore") == 1)
                    {
                        hud.Dismiss();
                        contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("Pending"));
                        contactList.ItemsSource = contacts;
                        await DisplayAlert(AppResources.dialog_title_success, String.Format(AppResources.msg_move_ignore,contact.ContactName,contact.MobileNumber), AppResources.msg_ok);
                    }
                    else
                    {
                        hud.Dismiss();
                        await DisplayAlert(AppResources.err_title, string.Format(AppResources.msg_delete_contact, contact.MobileNumber), AppResources.msg_ok);
                    }
                }
                else
                {
                    hud.Dismiss();
                    await DisplayAlert(AppResources.err_title, result.Message, AppResources.msg_ok);
                }
            }
        }

        /// <summary>
        /// Handles the row button. The chosen text is compared with the same resource strings used
        /// to build the sheet. The original sender is passed on so Delete and Resend can read the
        /// contact from its CommandParameter. Choosing cancel gives text that matches neither
        /// option.
        /// </summary>
        private async void DisplayActionSheet(object sender, EventArgs e)
        {
            string action = await DisplayActionSheet(AppResources.txt_select_option, AppResources.txt_cancel, AppResources.msg_delete, AppResources.msg_resend);

            if (String.IsNullOrEmpty(action))
            {
                return;
            }

            if (action.Equals(AppResources.msg_delete))
            {
                // Delete and Resend are async void, so they start without being awaited and this
                // handler returns at once.
                Delete(sender, e);
            }
            else if (action.Equals(AppResources.msg_resend))
            {
                Resend(sender, e);
            }
        }

        /// <summary>
        /// Reloads from storage each time the page shows, picking up status changes made by other
        /// pages. On first display this repeats the constructor's load.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("Pending"));
            contactList.ItemsSource = contacts;
        }
    }
}
