/*
 * Shows the user's left and right team members from a MyTeamJourney and lets them choose a joining
 * rule: automatic, left or right. The constructor turns the cached rule ("Auto", "Left" or
 * "Right") into a picker index. TeamChanged turns the chosen index back into that keyword, writes
 * it to JourneyCacheData.Parent.Joining_Rule and sends it with WSGaming.ChangeTeamRule. When the
 * device is offline or the server answers code 0 or 2, the cached rule goes back to its earlier
 * value. Tapping a member opens TeamGamingLevel, and the back item rebuilds MainPage around
 * Gamification.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using VelreRex.Models;
using Plugin.Connectivity;
using VelreRex.Resx;
using Xamarin.Forms.Xaml;
using Utils;
using Models;
using Data;

namespace VelreRex
{
    public partial class ManageMyTeams : ContentPage
    {
        public string isAndroid { get; set; }
        public string UserProfileFrame { get; set; }
        public string UserProfilePic { get; set; }
    	MainPage mp;
		/// <summary>
		/// Index of the last rule loaded from the cache or sent to the server; TeamChanged returns
		/// early when the new selection equals it, so no request goes out for an unchanged rule.
		/// </summary>
		int pickerOldValue {get;set;}
		/// <summary>
		/// The order is fixed: index 0 is "Auto", 1 is "Left" and 2 is "Right". Both the
		/// constructor and TeamChanged map keywords to these positions.
		/// </summary>
		List<string> PickerList = new List<string>() { GeneralUtils.GetTranslatedText("picker_myteam_automatic"),
		                                              GeneralUtils.GetTranslatedText("picker_myteam_legend"), 
		                                              GeneralUtils.GetTranslatedText("picker_myteam_royal") };
		List<MyTeamModel> myTeamLeft = new List<MyTeamModel>();
		List<MyTeamModel> myTeamRight = new List<MyTeamModel>();
		MyTeamJourney myteamJ = new MyTeamJourney();

		public ManageMyTeams()
		{
			
		}

		/// <summary>
		/// The journey passed in is stored in myteamJ so ImageTapped can hand it to
		/// TeamGamingLevel, whose back item passes it back here.
		/// </summary>
		public ManageMyTeams(MyTeamJourney _myteam)
    	{
    		InitializeComponent();

			Title = AppResources.lbl_menu;
			var myToolbarItem = new ToolbarItem
			{
				Icon = "chevron_left.png"
			};
			// Back navigation replaces the whole MainPage with a new Gamification detail instead
			// of popping the navigation stack.
			myToolbarItem.Clicked += async (sender, e) =>
			{
				mp = new MainPage();
				mp.Detail = new NavigationPage(new Gamification(true))
                {
                    BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
                    BarTextColor = App.BarTextColor
                };
				mp.IsPresented = false;

                await GeneralUtils.SetMainPage(mp);
			};
			ToolbarItems.Add(myToolbarItem);
            
			myteamJ = _myteam;
			var userInfo = UserInfo.GetUserInfo();
			UserProfilePic = userInfo.ProfilePic;
			UserProfileFrame = userInfo.FrameName;

			var TeamLeft = myteamJ.Left;
			var TeamRight = myteamJ.Right;
			teamLegendMembers.Text = myteamJ.LeftCount + " " + AppResources.lbl_members;
			teamRoyalMembers.Text = myteamJ.RightCount + " " + AppResources.lbl_members;

            // Smaller fonts for Russian (11/10) and for Vietnamese or Swedish (12/12) than the
            // default 13.
            if (userInfo.CurrLang.Equals("ru")) {
				picker_myteam_lbl.FontSize = 11;
                lbl_team_rule.FontSize = 10;
			} else if (userInfo.CurrLang.Equals("vi") || userInfo.CurrLang.Equals("sv")) {
                picker_myteam_lbl.FontSize = 12;
                lbl_team_rule.FontSize = 12;
			} else {
				picker_myteam_lbl.FontSize = 13;
                lbl_team_rule.FontSize = 13;
            }

			// Both pickers get the same items, so one index means the same rule on either
			// platform.
			foreach (var items in PickerList)
			{
                picker_myteam.Items.Add(items);
				picker_myteam_android.Items.Add(items);
			}

            string joiningRule = JourneyCacheData.Parent.Joining_Rule;
			int selectedPickerIndex = 0;

			if (string.IsNullOrEmpty(joiningRule) == false) {
                
                // Cached keywords are turned into picker text so IndexOf can find them; for
                // example "Right" becomes PickerList[2], which gives index 2. An unknown keyword
                // is left as it is, IndexOf returns -1 and no item is selected. An empty rule
                // keeps index 0.
                if (joiningRule.Equals("Auto")) joiningRule = PickerList[0];
				else if (joiningRule.Equals("Left")) joiningRule = PickerList[1];
				else if (joiningRule.Equals("Right")) joiningRule = PickerList[2];

				selectedPickerIndex = PickerList.IndexOf(joiningRule);

			}

			pickerOldValue = selectedPickerIndex;

			// Only the picker for the current platform gets the index; the other one keeps no
			// selection.
			if (Device.RuntimePlatform == "Android")
			{
                picker_myteam_android.SelectedIndex = selectedPickerIndex;
			} else {
				picker_myteam.SelectedIndex = selectedPickerIndex;
    			var profile = new UriImageSource
    			{
    				Uri = new Uri(userInfo.ProfilePic),
					CacheValidity = App.CacheValidity,
					CachingEnabled = true
    			};
				pickerStack.HeightRequest = 80;
			}
			

			// A side with no members hides its list instead of showing an empty one.
			if (TeamLeft.Count == 0) lvMyTeamLeft.IsVisible = false;
			else if (TeamLeft.Count >= 1) {
				lvMyTeamLeft.ItemsSource = TeamLeft;
			}

			if (TeamRight.Count == 0) lvMyTeamRight.IsVisible = false;
			else if (TeamRight.Count >= 1){
				lvMyTeamRight.ItemsSource = TeamRight;
			}

			// Set last, after the profile fields are filled, so XAML bindings to this page's
			// properties read the assigned values.
			BindingContext = this;
    	}

		void OpenPicker(object sender, EventArgs e) {
			if (Device.OS == TargetPlatform.iOS)
			{
				// On iOS, focus is queued on the main thread to open the picker; other platforms
				// focus the Android picker directly.
				Device.BeginInvokeOnMainThread(() =>
				{
					picker_myteam.Focus();
				});
			} else {
				picker_myteam_android.Focus();
			}
		}

		async void ImageTapped(object sender, EventArgs e) {
			var stackLayout = (StackLayout)sender;
			mp = new MainPage();
			mp.Detail = new NavigationPage(new TeamGamingLevel((BRAREVELSide)stackLayout.BindingContext, myteamJ)) 
			{
				BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
				BarTextColor = App.BarTextColor
			};
			mp.IsPresented = false;

            await GeneralUtils.SetMainPage(mp);
		}

		async void TeamChanged(object sender, EventArgs e) {
			int pickerIndex = 0;
			string _teamSideSelected = string.Empty;
			// The rule the server holds, put back when the change does not reach it.
			string serverRule = JourneyCacheData.Parent.Joining_Rule;

			if (Device.RuntimePlatform == "iOS")
			{
				picker_myteam_lbl.Text = picker_myteam.SelectedItem.ToString();
                pickerIndex = picker_myteam.SelectedIndex;
                _teamSideSelected = picker_myteam.Items[pickerIndex];

				// The cache is written before the change check and the server call. serverRule is
				// what gets restored when the change does not go through.
				if (pickerIndex.Equals(0)) JourneyCacheData.Parent.Joining_Rule = "Auto";
                else if (pickerIndex.Equals(1)) JourneyCacheData.Parent.Joining_Rule = "Left";
                else if (pickerIndex.Equals(2)) JourneyCacheData.Parent.Joining_Rule = "Right";

			} else if (Device.RuntimePlatform == "Android") {
				picker_myteam_lbl.Text = picker_myteam_android.SelectedItem.ToString();
				pickerIndex = picker_myteam_android.SelectedIndex;
                _teamSideSelected = picker_myteam_android.Items[pickerIndex];

                if (pickerIndex.Equals(0)) JourneyCacheData.Parent.Joining_Rule = "Auto";
                else if (pickerIndex.Equals(1)) JourneyCacheData.Parent.Joining_Rule = "Left";
                else if (pickerIndex.Equals(2)) JourneyCacheData.Parent.Joining_Rule = "Right";
			}

			// Picking the current rule again does nothing more; the cache write above just wrote
			// the same keyword.
			if(pickerIndex.Equals(pickerOldValue)) return;
			pickerOldValue = pickerIndex;
			var hud = DependencyService.Get<IHud>();
            hud.Show("");
			if (!CrossConnectivity.Current.IsConnected)
			{
				JourneyCacheData.Parent.Joining_Rule = serverRule;
				hud.Dismiss();
				await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
				return;
			}

			// Turns the translated item text back into the server keyword; the texts match because
			// PickerList was built from the same translation keys.
			if (_teamSideSelected.Equals(GeneralUtils.GetTranslatedText("picker_myteam_automatic"))) _teamSideSelected = "Auto";
			else if(_teamSideSelected.Equals(GeneralUtils.GetTranslatedText("picker_myteam_legend"))) _teamSideSelected = "Left";
			else if (_teamSideSelected.Equals(GeneralUtils.GetTranslatedText("picker_myteam_royal"))) _teamSideSelected = "Right";

			var updateTeamSideStatus = await WSGaming.ChangeTeamRule(_teamSideSelected);
			// Codes 0 and 2 both show the server message and keep the server's rule. Any other
			// code is taken as success.
			if (updateTeamSideStatus.Code.Equals(0))
			{
				JourneyCacheData.Parent.Joining_Rule = serverRule;
				hud.Dismiss();
				await DisplayAlert(AppResources.err_title, updateTeamSideStatus.Message, GeneralUtils.GetTranslatedText("msg_ok"));
                return;
			} else if (updateTeamSideStatus.Code.Equals(2)) {
				JourneyCacheData.Parent.Joining_Rule = serverRule;
				hud.Dismiss();
				await DisplayAlert(AppResources.err_title, updateTeamSideStatus.Message, GeneralUtils.GetTranslatedText("msg_ok"));
                return;
			} else {
                // On success the cache keeps the new rule and pickerOldValue keeps the new index.
                BindingContext = this;
				hud.Dismiss();
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			BindingContext = this;
		}
    }
}
