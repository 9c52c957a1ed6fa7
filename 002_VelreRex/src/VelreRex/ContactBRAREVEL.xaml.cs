/*
 * Shows the contacts stored with status "Brarevel" in a list. It loads them from UserContacts in
 * the constructor and again each time the page appears, so changes to storage since the last load
 * are picked up.
 */
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using Models;
using Utils;
using Data;
using VelreRex.Resx;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
	public partial class ContactBRAREVEL : ContentPage
	{
		public static Color BrandColor = Color.FromHex("#FAA128");

		public ObservableCollection<UserContacts> contacts;

		/// <summary>
		/// Page listing contacts that are already members, loaded with status "Brarevel".
		/// </summary>
		public ContactBRAREVEL ()
		{
			InitializeComponent ();
			Title = AppResources.contacts_brarevel_tab;

			this.contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Brarevel"));
			contactList.ItemsSource = contacts;
		}

		public ListView getContactListView(){
			return this.contactList;
		}

		protected async override void OnAppearing() {
			base.OnAppearing();

			// The list gets a new collection instead of an updated one, so ItemsSource has to be
			// assigned again or the list would keep showing the old data.
			contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus ("Brarevel"));
			contactList.ItemsSource = contacts;
		}
	}
}
