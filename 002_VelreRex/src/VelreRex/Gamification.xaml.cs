/*
 * Shows the signed-in user's progress page: achievement tiles, a circular gauge and per-tier
 * detail panels, all driven by flag strings read from JourneyCacheData.Parent. The constructor
 * loads the markup, sets up the tiles through HandleGamingVisibility and draws a blank gauge.
 * OnAppearing, when online, may refetch the journey from WSGaming, then repaints the tiles and
 * rebuilds the gauge from InitGaugeData. The tile tap handlers share six tap counters whose parity
 * decides whether a tier's panel or the user info panel is shown, and each handler zeroes the
 * other counters. The remaining handlers leave the page by replacing either the app's main page or
 * the Detail of the current MasterDetailPage.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using Models;
using Data;
using VelreRex.Models;
using VelreRex.Resx;

namespace VelreRex
{
    public partial class Gamification : ContentPage
    {
        /// <summary>
        /// Holds the MainPage built by the navigation handlers. InviteAFriend, RedirectToFollowUp
        /// and OnBackButtonPressed each declare a local of the same name, which hides this field
        /// inside those methods.
        /// </summary>
        MainPage mp;
        /// <summary>
        /// Replaced by a new instance on each online OnAppearing, so no gauge state carries over
        /// from one appearance to the next.
        /// </summary>
        VelreRex.Controls.LEOSFGauge brarevelSFGauge;
        /// <summary>
        /// Two colours per group. The a-prefixed colour of each pair is the one
        /// HandleGamingVisibility assigns as a tile background. The Level1 pair is used for the
        /// first-level tiles and the Level2 pair for the second-level tiles.
        /// </summary>
        Color rLevel1;
        Color aLevel1;
        Color rLevel2;
        Color aLevel2;
        Color rBronze;
        Color aBronze;
        Color rSilver;
        Color aSilver;
        Color rGold;
        Color aGold;
        Color rPlatinum;
        Color aPlatinum;
        /// <summary>
        /// Tap counters, one for each tile that has a panel. A handler adds one to its own counter
        /// and zeroes the rest, so an odd count means its panel is open and an even count means
        /// stkUserInfo is back. For example, taps on Bronze, Bronze, Silver give Bronze counts of 1
        /// then 2, and the Silver tap sets Bronze to 0 and Silver to 1, which opens Silver.
        /// </summary>
        int tapCountBronze = 0;
        int tapCountSilver = 0;
        int tapCountGold = 0;
        int tapCountPlatinum = 0;
        int tapCountLevel1 = 0;
        int tapCountLevel2 = 0;

        /// <summary>
        /// String flags copied from JourneyCacheData.Parent by HandleGamingVisibility. The tap
        /// handlers test Level1, Level2, Bronze, Silver, Gold and Platinum against "1" to choose
        /// between the achieved panel and the not-yet-achieved panel.
        /// </summary>
        public string Get_VelreRex { get; set; }
        public string Email_Verified { get; set; }
        /// <summary>
        /// Normalised by HandleGamingVisibility to "0" when the cached type is "0" or "Customer"
        /// and to "1" otherwise, so it never holds the raw cached value.
        /// </summary>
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
        List<BRAREVELJourneyList> gamificationList = new List<BRAREVELJourneyList>();
        /// <summary>
        /// Read once by the field initialiser, which runs before either constructor body. The name,
        /// username and picture shown on the page all come from this snapshot.
        /// </summary>
        UserInfo user = UserInfo.GetUserInfo();
        /// <summary>
        /// Starts as an empty BRAREVELJourney and is replaced only when WSGaming.GetBrarevelJourney
        /// returns. ManageTeams reads its left and right counts.
        /// </summary>
        BRAREVELJourney MyBrarevelJourney = new BRAREVELJourney();
        /// <summary>
        /// Set by the constructor. When it is true, every online OnAppearing refetches the journey
        /// before repainting.
        /// </summary>
        bool _reloadPage { get; set; }
        /// <summary>
        /// Exposed for binding, since BindingContext is the page itself. It is set from the user
        /// snapshot in the constructor.
        /// </summary>
        public string UserProfilePic { get; set; }
        public string UserProfilePicFrame { get; set; }
        /// <summary>
        /// Replaced by the result of WSGaming.GetMyTeamJourney on each ManageTeams tap, and handed
        /// to ManageMyTeams on success.
        /// </summary>
        MyTeamJourney myTeam = new MyTeamJourney();


        /// <summary>
        /// This constructor does not call InitializeComponent, so the named controls are not
        /// created and no tile or gauge setup runs.
        /// </summary>
        public Gamification()
        {
        }
        /// <summary>
        /// Builds the page for normal use. InitializeComponent must run before
        /// HandleGamingVisibility and the gauge setup, because both write to controls created from
        /// the markup.
        /// </summary>
        public Gamification(bool reloadPage)
        {
            // Stored first so that OnAppearing, which runs after construction, can decide whether
            // to refetch.
            _reloadPage = reloadPage;

            InitializeComponent();
            Title = VelreRex.Resx.AppResources.lbl_menu;
            // Fills the flag properties and sets tile opacity and icons from the cached journey,
            // so the page reflects the last known progress before any network call.
            HandleGamingVisibility();
            UserProfilePic = user.ProfilePic;
            // Falls back to frame1.png when the user's frame name is null or empty.
            UserProfilePicFrame = !String.IsNullOrEmpty(user.FrameName) ? user.FrameName : "frame1.png";
            // Shows the picture control and sets its source straight from the user's ProfilePic,
            // in addition to the bound UserProfilePic property.
            profile_pic_droid.IsVisible = true;
            profile_pic_droid.Source =user.ProfilePic;
            // The negative margins let the gauge extend 20 units past its container on the left
            // and right, and 37 units above and below.
            circularGauge.Margin = new Thickness(-20, -37, -20, -37);


            // Assigned after UserProfilePic and UserProfilePicFrame are set. Those plain
            // auto-properties raise no change notice, so values set after this point would not
            // reach bindings.
            BindingContext = this;

            //Datos personales
            gFLName.Text = user.FirstName + " " + user.LastName;
            gUsername.Text = user.UserName;

            //Colors
            rLevel1 = Color.FromHex("#27316f");
            // Each group has a pair of hex colours. For the dimmed state, the tile keeps its
            // background colour and its opacity drops to 0.15 instead.
            aLevel1 = Color.FromHex("#03c1ff");

            rLevel2 = Color.FromHex("#F5A2C5");
            aLevel2 = Color.FromHex("#e41b6b");

            rBronze = Color.FromHex("#F5AE99");
            aBronze = Color.FromHex("#e9531f");

            rSilver = Color.FromHex("#E6E6E9");
            aSilver = Color.FromHex("#dadada");

            rGold = Color.FromHex("#F6EDC0");
            aGold = Color.FromHex("#e7c607");

            rPlatinum = Color.FromHex("#F1F1F1");
            aPlatinum = Color.FromHex("#ededed");

            // A blank GaugeData gives the gauge something to draw at construction. OnAppearing
            // replaces it with a new gauge fed by InitGaugeData.
            brarevelSFGauge = new VelreRex.Controls.LEOSFGauge();
            brarevelSFGauge.Data = new GaugeData();
            brarevelSFGauge.circulargauge = circularGauge;
            brarevelSFGauge.Proceed();
            // Visible from construction onward, so the gauge area shows even before OnAppearing
            // runs.
            circularGauge.IsVisible = true;

        }

        /// <summary>
        /// Builds the gauge data from the cached journey strings. Most flags are parsed straight to
        /// integers, customer type and team count are reduced to 0 or 1, and the rank title is
        /// copied as text. The object comes from GaugeData.GetGaugeData and is saved before it is
        /// returned. Any cached string that is not a plain integer makes Int32.Parse throw, and
        /// that exception escapes to OnAppearing.
        /// </summary>
        public GaugeData InitGaugeData()
        {

            GaugeData data = GaugeData.GetGaugeData();
            // Example: a cached Get_VelreRex of "1" gives Gl = 1. A null value throws
            // ArgumentNullException, and "yes" throws FormatException.
            data.Gl = Int32.Parse(JourneyCacheData.Parent.Get_VelreRex);

            data.Ve = Int32.Parse(JourneyCacheData.Parent.Email_Verified);
            // "0" and "Customer" yield 0, as for the membership tile; every other value yields 1.
            if (JourneyCacheData.Parent.CustomerType.Equals("0") || JourneyCacheData.Parent.CustomerType.Equals("Customer"))
            {
                data.Lm = 0;
            }
            else
            {
                data.Lm = 1;
            }

            data.Inv = Int32.Parse(JourneyCacheData.Parent.Invite);
            // Any positive team count collapses to 1, so "7" gives Mt = 1. A negative count
            // matches neither branch, which leaves Mt as GetGaugeData returned it.
            if (Int32.Parse(JourneyCacheData.Parent.MyTeamCount) == 0)
            {
                data.Mt = 0;
            }
            else if (Int32.Parse(JourneyCacheData.Parent.MyTeamCount) >= 1)
            {
                data.Mt = 1;
            }
            // Invite_10, FollowUp, Invite_100 and the four tier flags are taken as parsed. A
            // cached "1" becomes 1, and any other integer passes through unchanged.
            data.Inv10 = Int32.Parse(JourneyCacheData.Parent.Invite_10);
            data.Fu = Int32.Parse(JourneyCacheData.Parent.FollowUp);
            data.Inv100 = Int32.Parse(JourneyCacheData.Parent.Invite_100);
            data.Br = Int32.Parse(JourneyCacheData.Parent.Bronze);
            data.Sl = Int32.Parse(JourneyCacheData.Parent.Silver);
            data.Go = Int32.Parse(JourneyCacheData.Parent.Gold);
            data.Pl = Int32.Parse(JourneyCacheData.Parent.Platinum);
            // The rank is kept as text; unlike the flags, it is not parsed.
            data.CurrentRank = JourneyCacheData.Parent.RankTitle;
            // Saved before being handed back, so the stored gauge data matches what the gauge
            // draws.
            data.Save();
            return data;
        }

        /// <summary>
        /// Fetches the journey from WSGaming behind a progress overlay, then repaints the tiles and
        /// rank from JourneyCacheData. The repaint reads the cache rather than MyBrarevelJourney,
        /// so a failed call still shows the cached state. The response code only decides whether an
        /// error alert follows.
        /// </summary>
        async Task GetBrarevelJourney()
        {
            IHud hud = DependencyService.Get<IHud>();
            // The overlay is dismissed on both branches below, after the repaint.
            hud.Show("");
            try
            {
                // Any failure of the web call is swallowed and MyBrarevelJourney keeps its previous
                // value, which is the empty BRAREVELJourney from the field initialiser on the first
                // load.
                MyBrarevelJourney = await WSGaming.GetBrarevelJourney(string.Empty);
            }
            catch (Exception)
            {
            }

            int lrp = Int32.Parse(JourneyCacheData.Parent.Left_RP);
            int rrp = Int32.Parse(JourneyCacheData.Parent.Right_RP);
            HandleGamingVisibility();
            gCurrentRank.Text = JourneyCacheData.Parent.RankTitle;

            // Code 1 closes the overlay with no message. Any other code closes it and shows the
            // server's message in an error alert.
            if (MyBrarevelJourney.Response.Code.Equals(1))
            {
                hud.Dismiss();
            }
            else
            {
                hud.Dismiss();
                // The alert is awaited, so this method, and OnAppearing which awaits it, continue
                // only after the alert is closed.
                await DisplayAlert(Utils.GeneralUtils.GetTranslatedText("err_title"), MyBrarevelJourney.Response.Message, Utils.GeneralUtils.GetTranslatedText("msg_ok"));
            }
            return;
        }

        /// <summary>
        /// Copies each flag from JourneyCacheData.Parent into the matching property and styles its
        /// tile. Not achieved means opacity 0.15 with icn_cross; achieved means opacity 1 with
        /// icn_tick. Customer type and Invite treat every value other than "0" as achieved, and
        /// team status comes from the parsed MyTeamCount. The other tiles act only on "0" or "1"
        /// and leave the tile as it was for any other value.
        /// </summary>
        void HandleGamingVisibility()
        {
            Get_VelreRex = JourneyCacheData.Parent.Get_VelreRex;

            // The first two tiles are given the Level1 background whatever their flags hold; their
            // values are only stored.
            stkGetBrarevel.BackgroundColor = aLevel1;
            imgleoMember.Source = "icn_tick";

            Email_Verified = JourneyCacheData.Parent.Email_Verified;
            stkEmail.BackgroundColor = aLevel1;
            imgleoMember.Source = "icn_tick";

            // Example: "Customer" dims the membership tile and stores "0", while "2" or any other
            // value lights it and stores "1".
            if (JourneyCacheData.Parent.CustomerType.Equals("0")|| JourneyCacheData.Parent.CustomerType.Equals("Customer"))
            {
                CustomerType = "0";
                stkMember.BackgroundColor = aLevel1;
                stkMember.Opacity = 0.15;
                imgleoMember.Source = "icn_cross";
                imgleoMember.Opacity = 0.15;
            }
            else
            {
                CustomerType = "1";
                stkMember.BackgroundColor = aLevel1;
                stkMember.Opacity = 1;
                imgleoMember.Source = "icn_tick";
                imgleoMember.Opacity = 1;
            }

            // Any invite value other than "0", such as "3", counts as achieved here.
            Invite = JourneyCacheData.Parent.Invite;
            if (Invite.Equals("0"))
            {
                stkInvite.BackgroundColor = aLevel1;
                stkInvite.Opacity = 0.15;
                imgInvite.Source = "icn_cross";
                imgInvite.Opacity = 0.15;
            }
            else
            {
                stkInvite.BackgroundColor = aLevel1;
                stkInvite.Opacity = 1;
                imgInvite.Source = "icn_tick";
                imgInvite.Opacity = 1;
            }

            // From here on, the string tiles react only to "0" or "1".
            Level1 = JourneyCacheData.Parent.Level1;
            if (Level1.Equals("0"))
            {
                stkLevel1.BackgroundColor = aLevel1;
                stkLevel1.Opacity = 0.15;
                imgLevel1.Source = "icn_cross";
                imgLevel1.Opacity = 0.15;
            }
            else if (Level1.Equals("1"))
            {
                stkLevel1.BackgroundColor = aLevel1;
                stkLevel1.Opacity = 1;
                imgLevel1.Source = "icn_tick";
                imgLevel1.Opacity = 1;
            }

            // Int32.Parse throws on a non-numeric count, which stops the repaint part-way through.
            // A negative count matches neither branch, so the team tile keeps its previous look.
            int MyTeam = Int32.Parse(JourneyCacheData.Parent.MyTeamCount);
            if (MyTeam == 0)
            {
                stkMyTeam.BackgroundColor = aLevel2;
                stkMyTeam.Opacity = 0.15;
                imgMyTeam.Source = "icn_cross";
                imgMyTeam.Opacity = 0.15;
            }
            else if (MyTeam >= 1)
            {
                stkMyTeam.BackgroundColor = aLevel2;
                stkMyTeam.Opacity = 1;
                imgMyTeam.Source = "icn_tick";
                imgMyTeam.Opacity = 1;
            }

            Invite10 = JourneyCacheData.Parent.Invite_10;
            if (Invite10.Equals("0"))
            {
                stkInvite10.BackgroundColor = aLevel2;
                stkInvite10.Opacity = 0.15;
                imgInvite10.Source = "icn_cross";
                imgInvite10.Opacity = 0.15;
            }
            else if (Invite10.Equals("1"))
            {
                stkInvite10.BackgroundColor = aLevel2;
                stkInvite10.Opacity = 1;
                imgInvite10.Source = "icn_tick";
                imgInvite10.Opacity = 1;
            }

            FollowUp = JourneyCacheData.Parent.FollowUp;
            if (FollowUp.Equals("0"))
            {
                stkFollow.BackgroundColor = aLevel2;
                stkFollow.Opacity = 0.15;
                imgFollowUp.Source = "icn_cross";
                imgFollowUp.Opacity = 0.15;
            }
            else if (FollowUp.Equals("1"))
            {
                stkFollow.BackgroundColor = aLevel2;
                stkFollow.Opacity = 1;
                imgFollowUp.Source = "icn_tick";
                imgFollowUp.Opacity = 1;
            }

            Invite100 = JourneyCacheData.Parent.Invite_100;
            if (Invite100.Equals("0"))
            {
                stkInvite100.BackgroundColor = aLevel2;
                stkInvite100.Opacity = 0.15;
                imgInvite100.Source = "icn_cross";
                imgInvite100.Opacity = 0.15;
            }
            else if (Invite100.Equals("1"))
            {
                stkInvite100.BackgroundColor = aLevel2;
                stkInvite100.Opacity = 1;
                imgInvite100.Source = "icn_tick";
                imgInvite100.Opacity = 1;
            }

            Level2 = JourneyCacheData.Parent.Level2;
            if (Level2.Equals("0"))
            {
                stkLevel2.BackgroundColor = aLevel2;
                stkLevel2.Opacity = 0.15;
                imgLevel2.Source = "icn_cross";
                imgLevel2.Opacity = 0.15;
            }
            else if (Level2.Equals("1"))
            {
                stkLevel2.BackgroundColor = aLevel2;
                stkLevel2.Opacity = 1;
                imgLevel2.Source = "icn_tick";
                imgLevel2.Opacity = 1;
            }

            // The four tier tiles use their own background colours instead of the Level1 or Level2
            // colour.
            Bronze = JourneyCacheData.Parent.Bronze;
            if (Bronze.Equals("0"))
            {
                stkBronze.BackgroundColor = aBronze;
                stkBronze.Opacity = 0.15;
                imgBronze.Source = "icn_cross";
                imgBronze.Opacity = 0.15;
            }
            else if (Bronze.Equals("1"))
            {
                stkBronze.BackgroundColor = aBronze;
                stkBronze.Opacity = 1;
                imgBronze.Source = "icn_tick";
                imgBronze.Opacity = 1;
            }

            Silver = JourneyCacheData.Parent.Silver;
            if (Silver.Equals("0"))
            {
                stkSilver.BackgroundColor = aSilver;
                stkSilver.Opacity = 0.15;
                imgSilver.Source = "icn_cross";
                imgSilver.Opacity = 0.15;
            }
            else if (Silver.Equals("1"))
            {
                stkSilver.BackgroundColor = aSilver;
                stkSilver.Opacity = 1;
                imgSilver.Source = "icn_tick";
                imgSilver.Opacity = 1;
                // Achieved Silver, Gold and Platinum also recolour their achieve label; Bronze has
                // no such change.
                gm_achieve_silver.TextColor =Color.FromHex("#9C9A9A");
            }
            Gold = JourneyCacheData.Parent.Gold;
            if (Gold.Equals("0"))
            {
                stkGold.BackgroundColor = aGold;
                stkGold.Opacity = 0.15;
                imgGold.Source = "icn_cross";
                imgGold.Opacity = 0.15;
            }
            else if (Gold.Equals("1"))
            {
                stkGold.BackgroundColor = aGold;
                stkGold.Opacity = 1;
                imgGold.Source = "icn_tick";
                imgGold.Opacity = 1;
                gm_achieve_gold.TextColor = Color.White;
            }

            Platinum = JourneyCacheData.Parent.Platinum;
            if (Platinum.Equals("0"))
            {
                stkPlatinum.BackgroundColor = aPlatinum;
                stkPlatinum.Opacity = 0.15;
                imgPlatinum.Source = "icn_cross";
                imgPlatinum.Opacity = 0.15;
            }
            else if (Platinum.Equals("1"))
            {
                stkPlatinum.BackgroundColor = aPlatinum;
                stkPlatinum.Opacity = 1;
                imgPlatinum.Source = "icn_tick";
                imgPlatinum.Opacity = 1;
                gm_achieve_platimun.TextColor = Color.FromHex("#9C9A9A");
            }

        }

        /// <summary>
        /// Opens the download page by building a new MainPage with that page as its Detail and the
        /// menu closed, then making it the app's main page through SetMainPage. The field mp keeps
        /// the new page.
        /// </summary>
        async void GetVelreRexApp(object sender, EventArgs e)
        {
            mp = new MainPage();
            NavigationPage nPage = new NavigationPage(new DownloadVelreRex()) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = App.BarTextColor };

            mp.Detail = nPage;
            mp.IsPresented = false;
            await Utils.GeneralUtils.SetMainPage(mp);
        }

        /// <summary>
        /// Same pattern as GetVelreRexApp, landing on CongratulationsPage.
        /// </summary>
        async void VerifyEmail(object sender, EventArgs e)
        {
            mp = new MainPage();
            NavigationPage nPage = new NavigationPage(new CongratulationsPage()) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = App.BarTextColor };

            mp.Detail = nPage;
            mp.IsPresented = false;
            await Utils.GeneralUtils.SetMainPage(mp);
        }

        /// <summary>
        /// Same pattern as GetVelreRexApp, landing on BrarevelMembership.
        /// </summary>
        async void BecomeMember(object sender, EventArgs e)
        {
            mp = new MainPage();
            NavigationPage nPage = new NavigationPage(new BrarevelMembership()) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = App.BarTextColor };

            mp.Detail = nPage;
            mp.IsPresented = false;
            await Utils.GeneralUtils.SetMainPage(mp);
        }

        /// <summary>
        /// Toggles the first-level panel. Each tap adds one to tapCountLevel1 and zeroes the other
        /// counters. On odd counts it shows stkAfterLevel1 when Level1 is "1" and stkBeforeLevel1
        /// otherwise; on even counts it brings back stkUserInfo. The tier grid row heights are not
        /// touched here.
        /// </summary>
        void LevelOne(object sender, EventArgs e)
        {
            tapCountBronze = 0;
            tapCountSilver = 0;
            tapCountGold = 0;
            tapCountPlatinum = 0;
            tapCountLevel1 = tapCountLevel1 + 1;
            tapCountLevel2 = 0;
            // Example: with Level1 at "1", the first tap gives count 1 and opens stkAfterLevel1,
            // and the second gives 2 and returns to user info. A Bronze tap in between resets the
            // count to 0, so the next Level1 tap opens the panel again.
            if (Level1.Equals("1") && tapCountLevel1 % 2 != 0)
            {
                stkAfterLevel1.IsVisible = true;
                stkAfterBronze.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (Level1.Equals("1") && tapCountLevel1 % 2 == 0)
            {
                stkUserInfo.IsVisible = true;
                stkAfterLevel1.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Level1.Equals("1") && tapCountLevel1 % 2 != 0)
            {
                stkBeforeLevel1.IsVisible = true;
                stkAfterLevel1.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Level1.Equals("1") && tapCountLevel1 % 2 == 0)
            {
                stkUserInfo.IsVisible = true;
                stkAfterLevel1.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
        }

        /// <summary>
        /// Mirror of LevelOne for the second level, using tapCountLevel2, stkAfterLevel2 and
        /// stkBeforeLevel2.
        /// </summary>
        void LevelTwo(object sender, EventArgs e)
        {
            tapCountBronze = 0;
            tapCountSilver = 0;
            tapCountGold = 0;
            tapCountPlatinum = 0;
            tapCountLevel1 = 0;
            tapCountLevel2 = tapCountLevel2 + 1;
            if (Level2.Equals("1") && tapCountLevel2 % 2 != 0)
            {
                stkAfterLevel2.IsVisible = true;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (Level2.Equals("1") && tapCountLevel2 % 2 == 0)
            {
                stkUserInfo.IsVisible = true;
                stkAfterLevel2.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Level2.Equals("1") && tapCountLevel2 % 2 != 0)
            {
                stkAfterLevel2.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkBeforeLevel2.IsVisible = true;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Level2.Equals("1") && tapCountLevel2 % 2 == 0)
            {
                stkUserInfo.IsVisible = true;
                stkAfterLevel2.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
        }

        /// <summary>
        /// Fetches the team journey and, on success, opens ManageMyTeams with it. When offline, it
        /// alerts and returns before any call. The response code picks the outcome: 1 navigates, 2
        /// sends the user to LoginPage, and any other code shows the server message.
        /// </summary>
        async void ManageTeams(object sender, EventArgs e)
        {
            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, AppResources.err_no_internet, AppResources.msg_ok);
                return;
            }

            // Replaces the field with a fresh response on each tap.
            myTeam = await WSGaming.GetMyTeamJourney();

            // The left and right counts come from the last fetched journey, not from the team
            // response. If no journey was fetched, they come from the initial empty BRAREVELJourney.
            myTeam.LeftCount = MyBrarevelJourney.Parent.LeftCount;
            myTeam.RightCount = MyBrarevelJourney.Parent.RightCount;
            if (myTeam.Response.Code.Equals(1))
            {
                hud.Dismiss();

                mp = new MainPage();
                // The team object, with its copied left and right counts, is passed into the
                // ManageMyTeams constructor.
                NavigationPage nPage = new NavigationPage(new ManageMyTeams(myTeam)) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = App.BarTextColor };

                mp.Detail = nPage;
                mp.IsPresented = false;

                await Utils.GeneralUtils.SetMainPage(mp);
            }
            else if (myTeam.Response.Code.Equals(2))
            {
                hud.Dismiss();
                // Code 2 replaces the whole main page with LoginPage(true) rather than pushing it.
                await Utils.GeneralUtils.SetMainPage(new LoginPage(true));
            }
            else
            {
                hud.Dismiss();
                await DisplayAlert(AppResources.err_title, myTeam.Response.Message, AppResources.msg_ok);
            }
        }

        /// <summary>
        /// Toggles the Bronze panel using the same parity scheme as LevelOne. When Bronze is "1",
        /// odd taps show stkAfterBronze. Otherwise, odd taps expand rowBronze, show the BA and
        /// detail panels, and write the cached left and right RP into the Bronze labels. Even taps
        /// set all four tier rows to 35 and show stkUserInfo.
        /// </summary>
        void AchieveBronze(object sender, EventArgs e)
        {
            tapCountBronze = tapCountBronze + 1;
            tapCountSilver = 0;
            tapCountGold = 0;
            tapCountPlatinum = 0;
            tapCountLevel1 = 0;
            tapCountLevel2 = 0;
            if (Bronze.Equals("1") && tapCountBronze % 2 != 0)
            {
                stkAfterBronze.IsVisible = true;
                // Every branch sets all four tier rows, so a row expanded by another tier's
                // handler does not stay large.
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (Bronze.Equals("1") && tapCountBronze % 2 == 0)
            {
                stkUserInfo.IsVisible = true;
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkAfterSilver.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Bronze.Equals("1") && tapCountBronze % 2 != 0)
            {
                // Star height makes this row take the remaining grid space while the other three
                // stay at 35, leaving room for the Bronze detail panels.
                rowBronze.Height = new GridLength(1, GridUnitType.Star);
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkBABronze.IsVisible = true;
                stkDetailBronze.IsVisible = true;

                stkAfterGold.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
                // Example: a Left_RP of "250" and a Right_RP of "90" give "250 RP" and "90 RP".
                // The strings are shown as cached, with no parsing.
                BronzeLegendRP.Text = JourneyCacheData.Parent.Left_RP+" RP";
                BronzeRoyalRP.Text = JourneyCacheData.Parent.Right_RP+" RP";
            }
            else if (!Bronze.Equals("1") && tapCountBronze % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterBronze.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
        }

        /// <summary>
        /// Silver version of AchieveBronze: the same counters, row sizing and panels, using the
        /// Silver controls and the SilverLegendRP and SilverRoyalRP labels.
        /// </summary>
        void AchieveSilver(object sender, EventArgs e)
        {
            tapCountBronze = 0;
            tapCountSilver = tapCountSilver + 1;
            tapCountGold = 0;
            tapCountPlatinum = 0;
            tapCountLevel1 = 0;
            tapCountLevel2 = 0;
            if (Silver.Equals("1") && tapCountSilver % 2 != 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkAfterSilver.IsVisible = true;
                stkAfterBronze.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (Silver.Equals("1") && tapCountSilver % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterSilver.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Silver.Equals("1") && tapCountSilver % 2 != 0)
            {
                // Only rowSilver is expanded; the Bronze, Gold and Platinum rows return to 35.
                rowSilver.Height = new GridLength(1, GridUnitType.Star);
                rowBronze.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkBASilver.IsVisible = true;
                stkDetailSilver.IsVisible = true;

                stkAfterSilver.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                SilverLegendRP.Text = JourneyCacheData.Parent.Left_RP + " RP";
                SilverRoyalRP.Text = JourneyCacheData.Parent.Right_RP + " RP";
            }
            else if (!Silver.Equals("1") && tapCountSilver % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterLevel2.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
        }

        /// <summary>
        /// Gold version of AchieveBronze, using rowGold, stkAfterGold, stkBAGold, stkDetailGold and
        /// the Gold RP labels.
        /// </summary>
        void AchieveGold(object sender, EventArgs e)
        {
            tapCountBronze = 0;
            tapCountSilver = 0;
            tapCountGold = tapCountGold + 1;
            tapCountPlatinum = 0;
            tapCountLevel1 = 0;
            tapCountLevel2 = 0;
            if (Gold.Equals("1") && tapCountGold % 2 != 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkAfterGold.IsVisible = true;
                stkAfterSilver.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (Gold.Equals("1") && tapCountGold % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterSilver.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Gold.Equals("1") && tapCountGold % 2 != 0)
            {
                rowGold.Height = new GridLength(1, GridUnitType.Star);
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowPlatinum.Height = 35;
                stkDetailGold.IsVisible = true;
                stkBAGold.IsVisible = true;
                stkBASilver.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                // The RP labels are refreshed only on the odd tap of an unachieved tier, so they
                // show the cache as it was at that tap.
                GoldLegendRP.Text = JourneyCacheData.Parent.Left_RP + " RP";
                GoldRoyalRP.Text = JourneyCacheData.Parent.Right_RP + " RP";
            }
            else if (!Gold.Equals("1") && tapCountGold % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterLevel2.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
        }

        /// <summary>
        /// Platinum version of AchieveBronze, using rowPlatinum and the Platinum panels and RP
        /// labels.
        /// </summary>
        void AchievePlatinum(object sender, EventArgs e)
        {
            tapCountBronze = 0;
            tapCountSilver = 0;
            tapCountGold = 0;
            tapCountPlatinum = tapCountPlatinum + 1;
            tapCountLevel1 = 0;
            tapCountLevel2 = 0;
            if (Platinum.Equals("1") && tapCountPlatinum % 2 != 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkAfterPlatinum.IsVisible = true;
                stkAfterGold.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (Platinum.Equals("1") && tapCountPlatinum % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterSilver.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
            else if (!Platinum.Equals("1") && tapCountPlatinum % 2 != 0)
            {
                // Expands rowPlatinum. The RP text below uses the same cached left and right
                // values as the other tiers.
                rowPlatinum.Height = new GridLength(1, GridUnitType.Star);
                rowBronze.Height = 35;
                rowSilver.Height =35;
                rowGold.Height = 35;
                stkDetailPlatinum.IsVisible = true;
                stkBAPlatinum.IsVisible = true;
                stkBAGold.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkUserInfo.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel2.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                PlatinumLegendRP.Text = JourneyCacheData.Parent.Left_RP + " RP";
                PlatinumRoyalRP.Text = JourneyCacheData.Parent.Right_RP + " RP";
            }
            else if (!Platinum.Equals("1") && tapCountPlatinum % 2 == 0)
            {
                rowBronze.Height = 35;
                rowSilver.Height = 35;
                rowGold.Height = 35;
                rowPlatinum.Height = 35;
                stkUserInfo.IsVisible = true;
                stkAfterLevel2.IsVisible = false;
                stkAfterBronze.IsVisible = false;
                stkBABronze.IsVisible = false;
                stkAfterSilver.IsVisible = false;
                stkDetailBronze.IsVisible = false;
                stkBeforeLevel1.IsVisible = false;
                stkAfterLevel1.IsVisible = false;
                stkAfterGold.IsVisible = false;
                stkBeforeLevel2.IsVisible = false;
                stkAfterPlatinum.IsVisible = false;
                stkBASilver.IsVisible = false;
                stkDetailSilver.IsVisible = false;
                stkBAGold.IsVisible = false;
                stkDetailGold.IsVisible = false;
                stkBAPlatinum.IsVisible = false;
                stkDetailPlatinum.IsVisible = false;
            }
        }

        void LevelPlatinum()
        {

        }

        void LevelWhatsNxt()
        {

        }

        /// <summary>
        /// Swaps the Detail of the current MasterDetailPage for the contacts list, keeping the
        /// existing menu page rather than building a new MainPage. The as cast yields null if the
        /// main page is another type, and the Detail assignment then throws NullReferenceException.
        /// </summary>
        void InviteAFriend(object sender, EventArgs e)
        {
            MasterDetailPage mp = Application.Current.MainPage as MasterDetailPage;

            // Counted at tap time, so the filter reflects current contact statuses. For example, 3
            // invite contacts give "Invite" and 0 give "New".
            int contactsInviteCount = UserContacts.GetContactsCountByStatus("Invite");
            string filterValue = "New";
            if (contactsInviteCount > 0)
                filterValue = "Invite";

            // The bar text is fixed to white here, whereas the navigation handlers above use
            // App.BarTextColor.
            NavigationPage nPage = new NavigationPage(new ContactsMainPage(filterValue)) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = Color.White };

            mp.Detail = nPage;

            mp.IsPresented = false;
        }

        /// <summary>
        /// Opens the contacts list with a filter chosen by priority: "FollowUp" if any contact is
        /// Pending, else "Invite" if any is Invite, else "New". Example: 0 pending and 2 invite
        /// give "Invite", while 1 pending gives "FollowUp" whatever the invite count.
        /// </summary>
        void RedirectToFollowUp(object sender, EventArgs e)
        {
            MasterDetailPage mp = Application.Current.MainPage as MasterDetailPage;
            int pendingContactsCount = UserContacts.GetContactsCountByStatus("Pending");
            int contactsInviteCount = UserContacts.GetContactsCountByStatus("Invite");
            // Starts empty but is always overwritten by one of the three branches below.
            string filterValue = string.Empty;

            if (pendingContactsCount > 0)
                filterValue = "FollowUp";
            else if (contactsInviteCount > 0)
                filterValue = "Invite";
            else
                filterValue = "New";

            NavigationPage nPage = new NavigationPage(new ContactsMainPage(filterValue)) { BarBackgroundColor = Color.FromHex(App.BarBackgroundColor), BarTextColor = Color.White };

            mp.Detail = nPage;

            mp.IsPresented = false;
        }

        /// <summary>
        /// Runs each time the page is shown. When online, it refetches the journey if _reloadPage
        /// is true, then repaints the rank and tiles and rebuilds the gauge. When offline, it
        /// repaints from the cache and shows a no-internet alert, leaving the gauge from the last
        /// appearance or the blank one from the constructor. Any exception from InitGaugeData's
        /// parsing escapes this async void method.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Connectivity is checked once up front; the fetch inside GetBrarevelJourney does not
            // check again.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (_reloadPage.Equals(true))
                {
                    await GetBrarevelJourney();
                }
                // Set here as well as inside GetBrarevelJourney, so the path without a reload also
                // gets the rank.
                gCurrentRank.Text = JourneyCacheData.Parent.RankTitle;
                HandleGamingVisibility();
                // A new LEOSFGauge is created on every appearance rather than reusing the one from
                // the constructor. Its data comes from InitGaugeData, which also saves it.
                brarevelSFGauge = new VelreRex.Controls.LEOSFGauge();
                brarevelSFGauge.Data = InitGaugeData();
                brarevelSFGauge.circulargauge = circularGauge;
                brarevelSFGauge.Proceed();
                circularGauge.IsVisible = true;
                BindingContext = this;
            }
            else
            {
                HandleGamingVisibility();
                await DisplayAlert(Utils.GeneralUtils.GetTranslatedText("err_title"), Utils.GeneralUtils.GetTranslatedText("err_no_internet"), Utils.GeneralUtils.GetTranslatedText("msg_ok"));
            }
        }

        /// <summary>
        /// Back puts the Dashboard into the current MasterDetailPage's Detail and returns true, so
        /// the system back action is consumed. If the main page is not a MasterDetailPage, the null
        /// from the as cast makes the Detail assignment throw; the catch swallows the exception and
        /// base handling runs instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                MasterDetailPage mp = Application.Current.MainPage as MasterDetailPage;

                // Only the bar text colour is set here; unlike the other handlers, no bar
                // background colour is given.
                NavigationPage nPage = new NavigationPage(new Dashboard()) { BarTextColor = App.BarTextColor };
                mp.Detail = nPage;
                return true;
            }
            catch (Exception)
            {
            }

            return base.OnBackButtonPressed();
        }
    }
}
