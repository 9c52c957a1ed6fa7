/*
 * BRAREVELJourney pairs a ResponseStatus with a BRAREVELParent, and its constructor creates both,
 * so a new journey never has a null section. BRAREVELParent holds the member's progress flags,
 * invitation counts, rank levels, rank-point requirements, images and left/right team figures, all
 * as strings. Its constructor and initializers give most of them a default of "0".
 */
namespace Models
{
    public class BRAREVELJourney
    {
        public ResponseStatus Response { get; set; }
        public BRAREVELParent Parent { get; set; }
        public BRAREVELJourney()
        {
            Response = new ResponseStatus();
            Parent = new BRAREVELParent();
        }
    }

    public class BRAREVELParent
    {
        public string Get_VelreRex { get; set; }
        public string Email_Verified { get; set; }
        public string CustomerType { get; set; }
        public string Invite { get; set; }
        public string Level1 { get; set; }
        public string MyTeam { get; set; }
        // invitation
        public string Invite_10 { get; set; }

        public string Invite_100 { get; set; }
        public string FollowUp { get; set; }

        public string Level2 { get; set; }
        public string Bronze { get; set; }

        public string Bronze_RP_Required { get; set; }
        public string Silver { get; set; }

        public string Silver_RP_Required { get; set; }
        public string Gold { get; set; }

        public string Gold_RP_Required { get; set; }
        public string Platinum { get; set; }

        public string Platinum_RP_Required { get; set; }
        public string PlatinumAward { get; set; }

        public string RankTitle { get; set; }

        public string SmallImageURL { get; set; }
        public string MediumImageURL { get; set; }
        public string LargeImageURL { get; set; }

        public string Joining_Rule { get; set; }
        public string MyTeamCount { get; set; }
        public string FrameName { get; set; }

        /// <summary>
        /// These four get "0" from initializers rather than from the constructor. The *_RP_Required
        /// fields, RankTitle, the three image URLs and UserName get no default and stay null until
        /// assigned.
        /// </summary>
        public string Left_RP { get; set; } = "0";
        public string Right_RP { get; set; } = "0";
        public string LeftCount { get; set; } = "0";
        public string RightCount { get; set; } = "0";

        public string Team { get; set; }

        public string UserName { get; set; }

        public BRAREVELParent()
        {
            this.Get_VelreRex = "0";
            // Email_Verified is the only field that defaults to "1". Every other flag and counter
            // set here starts at "0".
            this.Email_Verified = "1";
            this.CustomerType = "0";
            this.Invite = "0";
            this.Level1 = "0";
            this.MyTeam = "0";
            this.Team = "0";

            this.Invite_10 = "0";
            this.FollowUp = "0";
            this.Invite_100 = "0";

            this.Level2 = "0";
            this.Bronze = "0";
            this.Silver = "0";
            this.Gold = "0";
            this.Platinum = "0";
            this.PlatinumAward = "0";

            // Joining_Rule and FrameName default to empty text rather than "0".
            this.Joining_Rule = "";
            this.MyTeamCount = "0";
            this.FrameName = "";
        }
    }
}
