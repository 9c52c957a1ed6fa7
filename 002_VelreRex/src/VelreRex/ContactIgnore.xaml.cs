/*
 * Lists contacts stored with status "Ignore" and lets the user move one back to "Invite" through
 * an action sheet. A move needs a network connection and the user's confirmation, and it only goes
 * ahead for items whose IngoreType is "O". The list is reloaded from storage each time the page
 * appears and after each successful move.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Plugin.Connectivity;
using Xamarin.Forms.Xaml;
using VelreRex.Resx;
using Models;

namespace VelreRex
{
	public partial class ContactIgnore : ContentPage
	{
		public ObservableCollection<UserContacts> contacts;
		public string btn_move;

		public ContactIgnore ()
		{
			InitializeComponent ();

			Title = AppResources.contacts_ignore_tab;
		}

		public ListView getContactListView(){
			return this.contactList;
		}

		/// <summary>
		/// Called from a button or from DisplayActionSheet, and in both cases the sender's
		/// CommandParameter must hold the UserContacts item, or the cast fails.
		/// </summary>
		async void Move(object sender, EventArgs e){
			var button = (Button) sender;
			var item = (UserContacts)button.CommandParameter;

			if (!CrossConnectivity.Current.IsConnected) { 
				await this.DisplayAlert (AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
				return;
			}

			var hud = DependencyService.Get<IHud>();
			hud.Show ("");


			// Only contacts marked "O", the mark that ContactInvite.Delete sets before moving a
			// contact here, can be moved back; any other type shows the move error.
			if (item.IngoreType.Equals ("O")) {
				// The HUD is dismissed before any dialog on both branches, so no dialog opens
				// while it is showing.
				hud.Dismiss();

				if( await this.DisplayAlert(AppResources.dialog_title_confirm, string.Format(AppResources.msg_confirm_move, item.ContactName), AppResources.dialog_txt_yes, AppResources.dialog_txt_no)){
					// A return value of 1 counts as success, and only then is the list reloaded so
					// the moved contact drops out of it.
					if (Utils.Recruitment.Move (item, "Invite").Equals(1)) {
						await this.DisplayAlert (AppResources.dialog_title_success, string.Format (AppResources.msg_contact_move, item.ContactName, item.MobileNumber), AppResources.msg_ok);
						contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Ignore"));
						contactList.ItemsSource = contacts;
					} else {
						await this.DisplayAlert (AppResources.err_title, string.Format (AppResources.err_contact_move, item.MobileNumber), AppResources.msg_ok);
					}	
				}
			} else {
				hud.Dismiss();

				await this.DisplayAlert (AppResources.err_title, string.Format (AppResources.err_contact_move, item.MobileNumber), AppResources.msg_ok);
			}
		}

		protected async override void OnAppearing() {
			base.OnAppearing();

			contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Ignore"));
			contactList.ItemsSource = contacts;

			// On iOS this explanatory alert appears every time the tab appears, after the list has
			// been loaded.
			if (Device.OS == TargetPlatform.iOS) {
				await this.DisplayAlert (AppResources.tab_ignore_title, AppResources.msg_tab_ignore, AppResources.msg_ok);
			}
		}

		async void DisplayActionSheet(object sender, EventArgs e){
			string action = await DisplayActionSheet(AppResources.txt_select_option, AppResources.txt_cancel, null, AppResources.txt_move);

			if (string.IsNullOrEmpty(action)) {
				return;
			}


			// The choice is compared with GeneralUtils' translated "txt_move" text, not with the
			// resource used to build the sheet, so any other text does nothing.
			if (action.Equals (Utils.GeneralUtils.GetTranslatedText ("txt_move"))) {
				Move (sender, e);
			}
		}
	}
}
