/*
 * Shows one team member's name, user name, rank and photo, plus a circular progress gauge built
 * from that member's BRAREVELSide. The gauge is built once in the constructor from InitGaugeData.
 * Each time the page appears, OnAppearing fetches the member's own MyTeamJourney through
 * WSGaming.TeamMemberJourney and fills the left and right member lists. The back item rebuilds
 * MainPage around ManageMyTeams with the same MyTeamJourney that came in.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelreRex.Resx;
using VelreRex.Controls;
using Utils;
using Models;
using VelreRex.Models;

namespace VelreRex
{
    public partial class TeamGamingLevel : ContentPage
    {
        public BRAREVELSide _teamLevel { get; set; }
        public string Get_VelreRex { get; set; }
        public string Email_Verified { get; set; }
        public string CustomerType { get; set; }
        public string Invite { get; set; }
        public string Level1 { get; set; }
        public string Team { get; set; }
        public string Invite10 { get; set; }
        public string FollowUp { get; set; }
        public string Invite100 { get; set; }
        public string Level2 { get; set; }
        public string Bronze { get; set; }
        public string Silver { get; set; }
        public string Gold { get; set; }
        public string Platinum { get; set; }
        public string PlatinumAward { get; set; }
        public string WhatsNext { get; set; }
        public string UserProfileFrame { get; set; }
        public string UserProfilePic { get; set; }
		public string isIOS { get; set; }
        UserInfo userInfo = UserInfo.GetUserInfo();
        List<BRAREVELSide> leftTeam = new List<BRAREVELSide>();
        List<BRAREVELSide> rightTeam = new List<BRAREVELSide>();
        MyTeamJourney memberJourney = new MyTeamJourney();

        /// <summary>
        /// Builds the gauge from the member's BRAREVELSide. The side lists are filled later, in
        /// OnAppearing.
        /// </summary>
        public TeamGamingLevel(BRAREVELSide teamLevel, MyTeamJourney myTeamJ)
        {
            InitializeComponent();

			Title = AppResources.lbl_menu;
			BindingContext = this;
			// String flag for bindings: "1" by default, changed to "0" on Android below.
			isIOS = "1";

            ToolbarItem myToolbarItem = new ToolbarItem
			{
				Icon = "chevron_left.png"
			};
			myToolbarItem.Clicked += async (sender, e) =>
			{
				var mp = new MainPage();
				// Passing the original journey back lets ManageMyTeams rebuild its lists without
				// fetching again.
				mp.Detail = new NavigationPage(new ManageMyTeams(myTeamJ))
				{
					BarBackgroundColor = Color.FromHex(App.BarBackgroundColor),
					BarTextColor = App.BarTextColor
				};
				mp.IsPresented = false;

				await GeneralUtils.SetMainPage(mp);
			};

			ToolbarItems.Add(myToolbarItem);

            _teamLevel = teamLevel;

            flName.Text = _teamLevel.FirstName + " " + _teamLevel.LastName;
            uName.Text = _teamLevel.UserName;
            cRank.Text = _teamLevel.RankTitle;
			profile_pic.Source = _teamLevel.MediumImageURL;
			if (Device.RuntimePlatform == "Android") {
				isIOS = "0";
			}

			circularGauge.Margin = new Thickness(-12, -30, -12 ,-30);
			// The gauge draws into circularGauge from the data InitGaugeData builds, so _teamLevel
			// must be assigned before this line.
			var gauge = new LEOSFGauge() { Data = InitGaugeData(), circulargauge = circularGauge };
			gauge.Proceed();
			circularGauge.IsVisible = true;
        }

        async Task GetBrarevelMemberJourney() {
            var hud = DependencyService.Get<IHud>();
            hud.Show("");

            // Fetched by the member's user name. A response code of 1 means success, and any other
            // code shows the server message while the lists stay as they were.
            memberJourney = await WSGaming.TeamMemberJourney(_teamLevel.UserName);

            if (memberJourney.Response.Code.Equals(1))
            {
                teamLegendMembers.Text = memberJourney.Left.Count + " " + AppResources.lbl_members;
                teamRoyalMembers.Text = memberJourney.Right.Count + " " + AppResources.lbl_members;

                leftTeam = memberJourney.Left;
				lvMyLeftTeam.ItemsSource = leftTeam;
                lvMyLeftTeam.IsVisible = true;

                rightTeam = memberJourney.Right;
				lvMyRightTeam.ItemsSource = rightTeam;
                lvMyRightTeam.IsVisible = true;

                hud.Dismiss();
            }
            else
            {
                hud.Dismiss();
                await DisplayAlert(GeneralUtils.GetTranslatedText("err_title"), memberJourney.Response.Message, GeneralUtils.GetTranslatedText("msg_ok"));
            }
        }

        public GaugeData InitGaugeData()
        {
            GaugeData gdata = new GaugeData();
            // Each progress field is a numeric string; int.Parse throws if one is null or not a
            // number, and the exception leaves the constructor.
            gdata.Gl = int.Parse(_teamLevel.Get_VelreRex);
            gdata.Ve = int.Parse(_teamLevel.Email_Verified);
            // Only the exact text "Customer" gives Lm 0; any other type gives 1.
            if (_teamLevel.CustomerType.Equals("Customer")) {gdata.Lm = 0;}
            else { gdata.Lm = 1; };
            gdata.Inv = int.Parse(_teamLevel.Invite);
            // MyTeam "0" gives Mt 0. Otherwise Mt is 1 only when MyTeamCount is at least 1. For
            // example, MyTeam "2" with MyTeamCount "0" assigns neither value.
            if (int.Parse(_teamLevel.MyTeam) == 0)
            {
                gdata.Mt = 0;
            }
            else if (int.Parse(_teamLevel.MyTeamCount) >= 1) { 
                gdata.Mt = 1;
            }
            gdata.Inv10 = int.Parse(_teamLevel.Invite_10);
            gdata.Fu = int.Parse(_teamLevel.FollowUp);
            gdata.Inv100 = int.Parse(_teamLevel.Invite_100);
            gdata.Br = int.Parse(_teamLevel.Bronze);
            gdata.Sl = int.Parse(_teamLevel.Silver);
            gdata.Go = int.Parse(_teamLevel.Gold);
            gdata.Pl = int.Parse(_teamLevel.Platinum);
            gdata.CurrentRank = _teamLevel.RankTitle;

            return gdata;
        }

		protected override async void OnAppearing()
		{
			base.OnAppearing();
            // Runs on every appearance, so coming back to this page fetches the member's team
            // again.
            await GetBrarevelMemberJourney();
		}
    }


}
