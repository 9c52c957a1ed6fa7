using System;
using Xamarin.Forms;
using VelreRex.Messages;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Models;
using System.Linq;
using VelreRex.Resx;
using Data;
using Utils;
using Plugin.Connectivity;
using System.Threading.Tasks;

namespace VelreRex
{
	public partial class ContactNew : ContentPage
	{
		public ObservableCollection<UserContacts> contacts;
		IEnumerable<Country> countryList;
		Country countryObj;
		public int countryIndex;
		public int position = -1;


		public ContactNew()
		{
			InitializeComponent();
			var hud = DependencyService.Get<IHud>();
			Title = AppResources.contacts_new_tab;
			var date = UserSchedules.GetContactSyncedFirst().ContactSyncDtTime;
			contacts_lastsync_date.Text = String.Format("{0}-{1}-{2}", date.Year, date.Month, date.Day);
			var contactCount = UserContacts.GetUserContactsCount();
			var user = UserInfo.GetUserInfo();

			btn_sync.Clicked += async (sender, e) =>
			{
				if (countryObj == null)
				{
					await DisplayAlert(AppResources.err_title, AppResources.lbl_picker_country, AppResources.msg_ok);
					return;
				}

				// Check internet connection
				if (!CrossConnectivity.Current.IsConnected)
				{
					await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
					return;
				}

				// display permission dialog
				await DisplayAlert("VelreRex", AppResources.popup_sync_data_protection, AppResources.msg_ok);

				var isOk = await DisplayAlert(AppResources.dialog_title_confirm, String.Format(AppResources.msg_confirm_continue_with_country, countryObj.CountryName), AppResources.dialog_txt_yes, AppResources.dialog_txt_no);

				if (isOk)
				{
					// Get Contacts
					hud.ShowToast(AppResources.msg_loading_contacts);

					// The chosen country is saved before the load starts, so the preselection
					// below finds it the next time the page is built.
					user.SyncCountryCode = countryObj.CountryCode;
					user.SyncCountryID = countryObj.CountryId;
					user.Save();

					MessagingCenter.Send(new StartContactLoadTaskMessage(), "StartContactLoadTaskMessage");
					// This subscription is made on every confirmed tap, after the load task has
					// been started. Both result branches unsubscribe, so a later tap does not
					// stack a second handler.
					MessagingCenter.Subscribe<LoadMessage>(this, "LoadMessage", (message) =>
					{
						if (!message.isCompleted)
						{
							hud.ShowToast(message.Message);
						}
						else if (message.isCompleted)
						{
							// A finished load with a Total of 0 is the failure path. An empty
							// message is shown as the no-permission alert.
							if (message.Total.Equals(0)) // Unexpected Error
							{
								MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
								MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");
								hud.Dismiss();

								if (String.IsNullOrEmpty(message.Message))
								{
									DisplayAlert(AppResources.lbl_app_name, AppResources.msg_no_permission, AppResources.msg_ok);
								}
								else
								{
									DisplayAlert(AppResources.lbl_app_name, message.Message, AppResources.msg_ok);
								}
							}
							else
							{
								if (!String.IsNullOrEmpty(message.Message))
								{
									DisplayAlert(AppResources.lbl_app_name, message.Message, AppResources.msg_ok);
								}
								// The list and settings icon are only revealed when contacts were
								// both counted and synced. The sent-to-server alert below is still
								// shown either way.
								if (message.Total > 0 && message.IsContactSynced)
								{
									contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("New"));
									contactList.ItemsSource = contacts;

									container_sync.IsVisible = false;
									contactList.IsVisible = true;

									// This shows the load time, whereas the constructor and
									// SyncContactByToken show the sync time.
									var loadDate = UserSchedules.GetContactSyncedFirst().ContactLoadDtTime;
									contacts_lastsync_date.Text = String.Format("{0}-{1}-{2}", loadDate.Year, loadDate.Month, loadDate.Day);

									UserContacts.GetUserContactsCount();
									UserContacts.GetSyncedUserContactsCount();

									// Enable the settings icon
									settings.IsVisible = true;
								}

								MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
								MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");
								user = UserInfo.GetUserInfo();
								hud.Dismiss();

								DisplayAlert(AppResources.lbl_app_name, AppResources.msg_contacts_sent_to_server, AppResources.msg_ok);
							}
						}
					});

					// One-shot handler that only dismisses the progress display and removes
					// itself.
					MessagingCenter.Subscribe<SyncPuchMessage>(this, "SyncPuchMessage", (message) =>
					{
						hud.Dismiss();
						MessagingCenter.Unsubscribe<SyncPuchMessage>(this, "SyncPuchMessage");
					});
				}
			};

			// Stored contacts skip the country picker entirely, so countryList stays null on this
			// path.
			if (contactCount > 0)
			{
				container_sync.IsVisible = false;
				contactList.IsVisible = true;
				settings.IsVisible = true;
				contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("New"));
				contactList.ItemsSource = contacts;

			}
			else
			{
				countryList = Country.GetAllCountries();
				foreach (var c in countryList)
				{
					// position starts at -1, so after this increment it equals the index of c in
					// country.Items, e.g. the third country gets 2.
					position++;
					country.Items.Add("(+" + c.CountryCode + ") " + c.CountryName);
					// Preselects the country whose code and id both match the user's saved sync
					// country; with no match countryIndex stays 0, so the first country is shown.
					if (c.CountryCode == user.SyncCountryCode && c.CountryId == user.SyncCountryID)
					{
						countryIndex = position;
					}

				}
				country.SelectedIndex = countryIndex;
				container_sync.IsVisible = true;
				contactList.IsVisible = false;
				settings.IsVisible = false;
			}

			Recruitment.AutoIgnore();

			// Redirect to Contact List Page
			MessagingCenter.Subscribe<MoveMessage>(this, "RedirectToContactPage", async (message) =>
			{
				try
				{
					if (message.isCompleted && message.IsRedirecting.Equals("1"))
					{
						// This trick made to display Contact Sync sync button properly
						App.ContactSyncPrompt = false;

						// SyncLock is cleared before the awaited page switch, so a repeated
						// RedirectToContactPage message that arrives meanwhile does not navigate a
						// second time.
						if (App.SyncLock)
						{
							App.SyncLock = false;
							await GeneralUtils.SetMainPage(new NavigationPage(new ContactsMainPage("Invite"))
							{
								BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
								BarTextColor = App.BarTextColor
							});

							// Restore the default value
							App.ContactSyncPrompt = true;

							/*
							 * Need to stop MoveMessageTask, due to:
							 * When contact synchronization completed, background task starts to check & show dialog when contact synchronization prompt needed
							 * when users press OK, it redirects to Contact list page
							 * After the redirect there will be a repeatative message when Android enable the "Move contacts to BRAREVEL app" required
							 * So, to prevent, we need stop the background task, after the first message appeared
							 */
							Device.BeginInvokeOnMainThread(() =>
							{
								MessagingCenter.Send(new StopMoveTaskMessage(), "StopMoveMessage");
							});

							// If iOS, show additional message
							if (Device.OS == TargetPlatform.iOS)
							{
								Device.BeginInvokeOnMainThread(() =>
								{
									DisplayAlert("VelreRex", AppResources.msg_sync_complete, AppResources.msg_ok);
								});
							}
						}
					}


				}
				catch (System.Exception ex)
				{
					// Failures while redirecting are written to the local log instead of being
					// thrown out of the messaging callback.
					new UserLogs
					{
						LogData = ex.Message,
						LogType = "Contacts New - Redirect To Invite Tab",
						LogEvent = "RedirectToContactPage"
					}.Save();
				}
			});
		}

		public ListView getContactListView()
		{
			return contactList;
		}

		public Label getSyncCountLabel()
		{
			return null;
		}

		void CountrySelected(object sender, EventArgs e)
		{
			// A cleared selection is forced back to the first entry; that assignment raises this
			// handler again, which then sets countryObj.
			if (country.SelectedIndex == -1)
			{
				country.SelectedIndex = 0;
				return;
			}
			// Items were filled from countryList in the same order, so the picker index maps
			// directly onto the list.
			countryObj = countryList.ToList()[this.country.SelectedIndex];
		}


		/// <summary>
		/// Returns 1 after refreshing the date and list, or 0 when the token is rejected (code 2).
		/// </summary>
		async public Task<int> SyncContactByToken(string token)
		{
			var response = await WSRecruitment.ContactSyncAfterToken(token);
			if (response.Code.Equals(-1))
			{
				// Code -1 retries three seconds later, with no limit, so the call only finishes
				// once another code comes back.
				await Task.Delay(3000);
				return await SyncContactByToken(token);
			}
			else if (response.Code.Equals(2)) // invalid token
			{
				return 0;
			}
			else
			{
				var date = UserSchedules.GetContactSyncedFirst().ContactSyncDtTime;
				contacts_lastsync_date.Text = String.Format("{0}-{1}-{2}", date.Year, date.Month, date.Day);

				contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("New"));
				contactList.ItemsSource = contacts;

				return 1;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			contactList.ItemsSource = UserContacts.GetUserContactsByStatus("New");

			UserContacts.GetUserContactsCount();
			UserContacts.GetSyncedUserContactsCount();



		}

		/// <summary>
		/// Reload without the country picker or the confirmation dialogs. The LoadMessage handling
		/// mirrors the constructor's, except the list is refreshed on any nonzero Total.
		/// </summary>
		async void SyncContacts(object sender, EventArgs e)
		{

			UserInfo.GetUserInfo();

			// Check internet connection
			if (!CrossConnectivity.Current.IsConnected)
			{
				await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
				return;
			}

			// Get Contacts
			var hud = DependencyService.Get<IHud>();
			hud.ShowToast(AppResources.msg_loading_contacts);

			MessagingCenter.Send(new StartContactLoadTaskMessage(), "StartContactLoadTaskMessage");
			MessagingCenter.Subscribe<LoadMessage>(this, "LoadMessage", (message) =>
			{
				if (!message.isCompleted)
				{
					hud.ShowToast(message.Message);
				}
				else if (message.isCompleted)
				{
					if (message.Total.Equals(0)) // Unexpected Error
					{
						MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
						MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");
						hud.Dismiss();

						// An empty message means no contacts permission, as on the first sync.
						DisplayAlert("VelreRex", string.IsNullOrEmpty(message.Message) ? AppResources.msg_no_permission : message.Message, AppResources.msg_ok);
					}
					else
					{
						if (!String.IsNullOrEmpty(message.Message))
						{
							DisplayAlert("VelreRex", message.Message, AppResources.msg_ok);
						}
						else
						{
							DisplayAlert("VelreRex", AppResources.msg_contacts_sent_to_server, AppResources.msg_ok);
						}

						contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("New"));
						contactList.ItemsSource = contacts;

						MessagingCenter.Unsubscribe<LoadMessage>(this, "LoadMessage");
						MessagingCenter.Send(new StopContactLoadTaskMessage(), "StopContactLoadTaskMessage");
						hud.Dismiss();
					}
				}
			});

			MessagingCenter.Subscribe<SyncPuchMessage>(this, "SyncPuchMessage", (message) =>
			{
				hud.Dismiss();
				MessagingCenter.Unsubscribe<SyncPuchMessage>(this, "SyncPuchMessage");
			});
		}
	}
}
