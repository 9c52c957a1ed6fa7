// Jobs J32-J34: my team, its joining rule and a team member's journey, against the teams the
// server computes from the members who signed up with the seed member's gift codes.
using System.Linq;
using Stubs;
using Xamarin.Forms;
using Xunit;
using Side = global::Models.BRAREVELSide;

namespace VelreRex.Tests
{
    public class TeamTests : HomeTest
    {
        /// <summary>
        /// Member names in the order the list shows them.
        /// </summary>
        static string[] Names(ListView list) => Items(list).Cast<Side>().Select(m => m.UserName).ToArray();

        /// <summary>
        /// The count labels read as the number, a space and the localized suffix, e.g. "2 " plus
        /// Text("lbl_members").
        /// </summary>
        string Members(string count) => count + " " + Text("lbl_members");

        [Fact]
        public void J32_MyTeamShowsEachSidesMembersAndCounts()
        {
            SignUp(SeedUser, "alice1");                                   // automatic rule: the smaller side, Legend on a tie
            SignUp(SeedUser, "bobby1");
            SignUp("alice1", "carol1");                                   // alice's own team, not the seed member's
            // After alice1 (Legend, on the tie) and bobby1 (Royal, the smaller side), it is 1 to
            // 1, so dave11 also lands on Legend: Legend 2, Royal 1.
            SignUp(SeedUser, "dave11");
            Start();
            TapHandler(Journey(), "ManageTeams");
            ManageMyTeams team = WaitForPage<ManageMyTeams>();

            Assert.Equal(Members("2"), Find<Label>(team, "teamLegendMembers").Text);
            Assert.Equal(Members("1"), Find<Label>(team, "teamRoyalMembers").Text);
            // The left list is the Legend side and the right list the Royal side.
            Assert.Equal(new[] { "alice1", "dave11" }, Names(Find<ListView>(team, "lvMyTeamLeft")));
            Assert.Equal(new[] { "bobby1" }, Names(Find<ListView>(team, "lvMyTeamRight")));
            Assert.Equal(Text("picker_myteam_automatic"), Find<Label>(team, "picker_myteam_lbl").Text);

            BackButton(team);
            WaitForPage<Gamification>();
        }

        [Fact]
        public void J33_ChangedJoiningRuleIsStoredByTheServerAndNewMembersLandOnThatSide()
        {
            Start();
            ManageMyTeams team = FromMenu<ManageMyTeams>("pg_my_team");
            Assert.False(Find<ListView>(team, "lvMyTeamLeft").IsVisible);  // no members yet: both sides hide their lists
            Assert.False(Find<ListView>(team, "lvMyTeamRight").IsVisible);

            // Index 2 is the Royal ("Right") rule and index 1 the Legend ("Left") rule.
            Find<Picker>(team, "picker_myteam_android").SelectedIndex = 2;
            // The server stores the change later, so wait for it before checking the label and the
            // cached journey.
            Pump(() => State.FindMember(SeedUser).JoiningRule == "Right");
            Assert.Equal(Text("picker_myteam_royal"), Find<Label>(team, "picker_myteam_lbl").Text);
            Assert.Equal("Right", global::Models.JourneyCacheData.Parent.Joining_Rule);
            SignUp(SeedUser, "alice1");
            SignUp(SeedUser, "bobby1");

            // The page is reopened so its lists reload after the two sign-ups.
            team = FromMenu<ManageMyTeams>("pg_my_team");
            Assert.Equal(new[] { "alice1", "bobby1" }, Names(Find<ListView>(team, "lvMyTeamRight")));
            Assert.Equal(Members("2"), Find<Label>(team, "teamRoyalMembers").Text);
            Assert.False(Find<ListView>(team, "lvMyTeamLeft").IsVisible);
            // The picker is preselected from the stored rule.
            Assert.Equal(2, Find<Picker>(team, "picker_myteam_android").SelectedIndex);
        }

        [Fact]
        public void J34_ATeamMembersJourneyShowsHisRankGaugeAndHisOwnTeam()
        {
            SignUp(SeedUser, "alice1");
            SignUp("alice1", "carol1");
            State.RecordPurchase("carol1", "value", "689");              // 100 rank points on alice's Legend side
            Start();
            ManageMyTeams team = FromMenu<ManageMyTeams>("pg_my_team");
            // Tapping a row's view opens that member's journey page.
            Tap(((ViewCell)((ITemplatedItemsView<Cell>)Find<ListView>(team, "lvMyTeamLeft")).TemplatedItems[0]).View);
            TeamGamingLevel member = WaitForPage<TeamGamingLevel>();

            Assert.Equal(new[] { "Falice1 Lalice1", "alice1", "Bronze" }, new[] { "flName", "uName", "cRank" }.Select(n => Find<Label>(member, n).Text));
            // Alice: the app, her e-mail, her team and bronze (a customer, no invitation): 4 steps of 8 shares out of 108.
            Assert.Equal(32 * 100 / 108.0, Find<Syncfusion.SfGauge.XForms.SfCircularGauge>(member, "circularGauge").Value, 6);
            // The member's own team loads after the page opens, so wait for carol1's row.
            Pump(() => Items(Find<ListView>(member, "lvMyLeftTeam")).Count == 1);
            Assert.Equal(new[] { "carol1" }, Names(Find<ListView>(member, "lvMyLeftTeam")));
            Assert.Empty(Items(Find<ListView>(member, "lvMyRightTeam")));
            // Alice's team has one member, carol1, on Legend and none on Royal.
            Assert.Equal((Members("1"), Members("0")), (Find<Label>(member, "teamLegendMembers").Text, Find<Label>(member, "teamRoyalMembers").Text));

            BackButton(member);
            team = WaitForPage<ManageMyTeams>();
            Assert.Equal(new[] { "alice1" }, Names(Find<ListView>(team, "lvMyTeamLeft")));
        }

        [Fact]
        public void JoiningRuleIsPreselectedFromTheServerAndOnlyAChangedPickIsSentOnline()
        {
            State.FindMember(SeedUser).JoiningRule = "Right";
            Start();
            // The stamp is read after Start, so only work done by the page itself could move it.
            System.DateTime stamp = State.FindMember(SeedUser).UpdatedAt;
            ManageMyTeams team = FromMenu<ManageMyTeams>("pg_my_team");
            Picker picker = Find<Picker>(team, "picker_myteam_android");
            Assert.Equal(2, picker.SelectedIndex);
            Assert.Equal(Text("picker_myteam_royal"), Find<Label>(team, "picker_myteam_lbl").Text);
            // Let any pending request run before comparing the stamp.
            Settle();
            Assert.Equal(stamp, State.FindMember(SeedUser).UpdatedAt);        // opening the page sends nothing

            // Offline, the pick is refused, and neither the server nor the cached journey changes.
            Phone.AirplaneMode = true;
            Assert.Equal(Text("err_no_internet"), DialogOf(() => picker.SelectedIndex = 0).Message);
            Assert.Equal("Right", State.FindMember(SeedUser).JoiningRule);
            Assert.Equal("Right", global::Models.JourneyCacheData.Parent.Joining_Rule);
            Phone.AirplaneMode = false;

            picker.SelectedIndex = 1;
            Pump(() => State.FindMember(SeedUser).JoiningRule == "Left");

            // Changing the server's TokenID leaves the app's token stale, so the next change fails
            // with E0061 and the rule stays "Left".
            State.FindMember(SeedUser).TokenID = "another-phone";
            Dialog error = DialogOf(() => picker.SelectedIndex = 2, Text("E0061"));
            Assert.Equal(Text("err_title"), error.Title);
            Assert.Equal("Left", State.FindMember(SeedUser).JoiningRule);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MyTeamWithAReplacedSessionSignsTheMemberOut(bool fromMenu)
        {
            Start();
            Gamification journey = Journey();
            State.FindMember(SeedUser).TokenID = "another-phone";
            // Both routes to the team page must sign out a stale session.
            if (fromMenu) TapRow(FormsPlatform.VisiblePages.OfType<Menu>().Last(), "pg_my_team");
            else TapHandler(journey, "ManageTeams");
            WaitForPage<LoginPage>();
            Assert.Equal(0, global::Models.UserInfo.GetUserInfo().LoggedIn);
            // Signing out leaves the server's token as it is.
            Assert.Equal("another-phone", State.FindMember(SeedUser).TokenID);
        }
    }
}
