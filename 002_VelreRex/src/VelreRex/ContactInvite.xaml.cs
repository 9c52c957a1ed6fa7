/*
 * Lists contacts stored with status "Invite", shows how many invitations have been sent out of a
 * cap of 10, and lets the user invite or remove a contact through an action sheet or filter the
 * list with search text. An invite passes checks in this order: connectivity, the sent count,
 * Recruitment.CheckInvite, a new gift code from WSRecruitment, SMS capability, the remote
 * ContactInvite call, then the local MarkInvite. The SMS with the gift code is composed only after
 * all of them succeed. Removing a contact marks it with IngoreType "O" and moves it to "Ignore".
 * The cached contacts collection is shared by the list, the reloads and the search filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using Models;
using Utils;
using Data;
using Plugin.Connectivity;
using VelreRex.Resx;
using Plugin.Messaging;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
	public partial class ContactInvite : ContentPage
	{
		public static Color BrandColor = Color.FromHex("#FAA128");
		public ObservableCollection<UserContacts> contacts;

		public ContactInvite ()
		{
			InitializeComponent ();
			Title = AppResources.contacts_invite_tab;

			// Shown as sent/10, so three invitations read "3/10"; the label is refreshed only here
			// and after a successful invite.
			invite_count.Text = string.Format("{0}/10", UserContacts.GetInvitationSentCount() );
			this.contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Invite"));
			contactList.ItemsSource = contacts;
		}

		public ListView getContactListView(){
			return this.contactList;
		}

		/// <summary>
		/// Replaces the cached collection without touching ItemsSource, so the list shows it only
		/// after a later assignment, such as an empty search query.
		/// </summary>
		public void updateContacts(IEnumerable<UserContacts> p_contacts){
			this.contacts = new ObservableCollection<UserContacts> (p_contacts);
		}

		public Label getInviteCountView(){
			return this.invite_count;
		}

		async void Invite(object sender, EventArgs e){
			if (!CrossConnectivity.Current.IsConnected) { 
				await this.DisplayAlert (AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
				return;
			}

			var hud = DependencyService.Get<IHud>();
			hud.Show ("");

			Button btn_invite = (Button)sender;
			var item = (UserContacts)btn_invite.CommandParameter;

			// The cap of 10 is checked before any server call; the HUD shown above is dismissed on
			// each exit path below.
			if (UserContacts.GetInvitationSentCount () >= 10) {
				hud.Dismiss ();
				await this.DisplayAlert (AppResources.err_title, AppResources.msg_invite_count, AppResources.msg_ok);
				return;
			}

			// Status 1 allows the invite, 2 ends without a message, and any other value shows
			// err_cannot_invite.
			int status = Recruitment.CheckInvite (item.MobileNumber);
			UserInfo user = UserInfo.GetUserInfo();

			if (status.Equals (1)) {
				ResponseStatus giftcode = await WSRecruitment.GetNewGiftCode(user, item.MobileNumber);

				// The gift code's Message is later inserted into the SMS text.
				if (giftcode.Code.Equals (1)) {

					var messenger = MessagingPlugin.SmsMessenger;

					// If the device cannot send SMS, the flow stops without a message before the
					// server is told about the invite.
					if (messenger.CanSendSms) {

						ResponseStatus result = await WSRecruitment.ContactInvite (item);
						if (result.Code.Equals (1)) {
							hud.Dismiss ();
							// The local record is written before the count and list are reloaded
							// from storage, so both already reflect this invite when the SMS
							// composer opens.
							if (Recruitment.MarkInvite (item.MobileNumber).Equals (1)) {
								await this.DisplayAlert (AppResources.txt_information, AppResources.msg_send_sms, AppResources.msg_ok);
								invite_count.Text = string.Format("{0}/10", UserContacts.GetInvitationSentCount());

								contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Invite"));
								contactList.ItemsSource = contacts;

								var contactName = item.ContactName;
								string firstName = string.Empty;

								try{
									// Takes the first word of the name, so "first last" gives
									// "first"; a null name throws and falls back to an empty
									// string.
									firstName = contactName.Split(' ')[0];
								}catch(Exception){
									firstName = string.Empty;
								}

								// The SMS goes to OriginalNumber, while the checks and server
								// calls above use MobileNumber.
								messenger.SendSms (item.OriginalNumber, string.Format(AppResources.msg_brarevel_join, firstName, giftcode.Message));
							} else {
								await this.DisplayAlert (AppResources.err_title, AppResources.err_exception, AppResources.msg_ok);
							}
						} else if (result.Code.Equals (2)) {
							hud.Dismiss ();
						} else {
							hud.Dismiss ();
							await this.DisplayAlert (result.Status, result.Message, AppResources.msg_ok);
						}
					} else {
						hud.Dismiss ();
					}
				
				}else{
					hud.Dismiss ();
					await this.DisplayAlert (AppResources.err_title, giftcode.Message, AppResources.msg_ok);
				}

			} else if (status.Equals (2)) {
				hud.Dismiss ();
			} else {
				hud.Dismiss ();
				await this.DisplayAlert (AppResources.err_title, AppResources.err_cannot_invite, AppResources.msg_ok);
			}
		}

		async void Delete(object sender, EventArgs e){
			if (!CrossConnectivity.Current.IsConnected) { 
				await this.DisplayAlert (AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
				return;
			}

			var button = (Button) sender;
			var item = (UserContacts)button.CommandParameter;
			// IngoreType is set before the confirmation, so the item is changed even if the user
			// answers no; "O" is the value ContactIgnore needs to move it back.
			item.IngoreType = "O";
			var hud = DependencyService.Get<IHud>();

			if (await this.DisplayAlert (AppResources.dialog_title_confirm, string.Format(AppResources.msg_confirm_delete, item.ContactName, item.MobileNumber), AppResources.dialog_txt_yes, AppResources.dialog_txt_no)) {
				hud.Show ("");

				if (Utils.Recruitment.Move (item, "Ignore").Equals (1)) {

					contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Invite"));
					contactList.ItemsSource = contacts;

					hud.Dismiss ();
					await this.DisplayAlert (AppResources.dialog_title_success, string.Format (AppResources.msg_move_ignore, item.ContactName, item.MobileNumber), AppResources.msg_ok);
				} else {
					hud.Dismiss ();
					await this.DisplayAlert (AppResources.err_title, string.Format (AppResources.msg_delete_contact, item.MobileNumber), AppResources.msg_ok);
				}
			}
		}

		void SearchButtonPressed(object sender, EventArgs e) {
			GetUserContactByQuery(this.search.Text);
		}

		void SearchTextChanged(object sender, TextChangedEventArgs e) {
			GetUserContactByQuery(e.NewTextValue);
		}

		public void GetUserContactByQuery(string text){
			// Empty or whitespace text restores the full cached collection.
			if ( string.IsNullOrWhiteSpace(text) || string.IsNullOrEmpty(text) ) {
				this.contactList.ItemsSource = contacts;
				return;
			}

			if (text == null || text == "") {
				this.contactList.ItemsSource = contacts;
				return;
			}


			// Lowercasing affects only the name match; numbers are compared as typed.
			text = text.ToLower ();

			// Filters the cached collection instead of storage, so results reflect the last
			// reload. A missing name or number matches nothing.
			this.contactList.ItemsSource = contacts.Where (i => (i.ContactName?.ToLower().Contains (text) == true || i.MobileNumber?.Contains (text) == true || i.OriginalNumber?.Contains (text) == true)).ToList();
		}

		async void DisplayActionSheet(object sender, EventArgs e){
			string action = await DisplayActionSheet(AppResources.txt_select_option, AppResources.txt_cancel, null, AppResources.txt_invite, AppResources.txt_remove);

			if (string.IsNullOrEmpty(action)) {
				return;
			}

			// Matched against the same resource strings that built the sheet; cancel or any other
			// result does nothing.
			if (action.Equals (AppResources.txt_remove)) {
				Delete (sender, e);
			}else if(action.Equals(AppResources.txt_invite)){
				Invite (sender, e);
			}
		}

		/// <summary>
		/// The shared App text is cleared after the alert closes, so the notification is shown
		/// once.
		/// </summary>
		async void DisplayNotification(){
			await this.DisplayAlert(App.SyncNotifyTitle, App.SyncNotifyMsg, AppResources.msg_ok);

			App.SyncNotifyTitle = string.Empty;
			App.SyncNotifyMsg = string.Empty;
		}

		protected override void OnAppearing(){
			base.OnAppearing ();

			// Shown only on iOS and only when both the title and the message are set.
			if (!string.IsNullOrEmpty (App.SyncNotifyTitle) && !string.IsNullOrEmpty (App.SyncNotifyMsg) && Device.OS == TargetPlatform.iOS) {
				DisplayNotification ();
			}
		}
	}
}
