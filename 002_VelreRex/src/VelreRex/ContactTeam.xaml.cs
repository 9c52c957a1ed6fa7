/*
 * Shows the user's contacts with status "Team", rebuilding the collection and rebinding
 * contactList each time the page appears. On iOS every appearance also shows the joined-tab alert,
 * which is awaited only after the list is bound.
 */
using System;
using System.Collections.ObjectModel;
using VelreRex.Resx;
using Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactTeam : ContentPage
    {
        public ObservableCollection<UserContacts> contacts;
        public ContactTeam()
        {
            InitializeComponent();
            this.Title = AppResources.contacts_team_tab;
        }

        public ListView getContactListView()
        {
            return contactList;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            contacts = new ObservableCollection<UserContacts>(UserContacts.GetUserContactsByStatus("Team"));
            contactList.ItemsSource = contacts;
            if (Device.OS == TargetPlatform.iOS)
            {
                await DisplayAlert(AppResources.tab_joined_title, AppResources.msg_tab_joined, AppResources.msg_ok);
            }
        }
    }
}
