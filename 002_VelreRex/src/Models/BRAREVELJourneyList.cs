/*
 * Data shapes for a member's journey: per-person step flags and rank points (BRAREVELSide), left
 * and right team lists (MyTeamJourney), product and journey payloads, and two static holders for a
 * cached parent object and gauge settings. Progress values are kept as strings, with "0" as the
 * starting value. The static classes hold process-wide mutable state that is created on first use
 * and can be replaced by any caller.
 */
using System.Collections.Generic;

namespace Models
{
	public class BRAREVELSide
	{
		public string? UserName { get; set; }
		public string? Team { get; set; }
		public string? Get_VelreRex { get; set; }
		public string? Email_Verified { get; set; }
		public string? CustomerType { get; set; }
		public string? Invite { get; set; }
		public string? Level1 { get; set; }
		public string? MyTeam { get; set; }
		public string? Invite_10 { get; set; }
		public string? Invite_100 { get; set; }
		public string? FollowUp { get; set; }
		public string? Level2 { get; set; }
		public string? Bronze { get; set; }
		public string? Bronze_RP_Required { get; set; }
		public string? Silver { get; set; }
		public string? Silver_RP_Required { get; set; }
		public string? Gold { get; set; }
		public string? Gold_RP_Required { get; set; }
		public string? Platinum { get; set; }
		public string? Platinum_RP_Required { get; set; }
		public string? PlatinumAward { get; set; }
		public string? RankTitle { get; set; }
		/// <summary>
		/// Computed on each read from RankTitle and has no setter. The match is exact and
		/// case-sensitive, so "bronze" or a null RankTitle falls to the default color. Each of the
		/// four rank names has its own color.
		/// </summary>
		public Xamarin.Forms.Color RankTitleColor { get 		
		{
				switch (this.RankTitle)
				{
				case "Bronze":
						return Xamarin.Forms.Color.FromHex("#e9531f");
				case "Silver":
						return Xamarin.Forms.Color.FromHex("#dadada");
				case "Gold":
						return Xamarin.Forms.Color.FromHex("#e7c607");
				case "Platinum":
						return Xamarin.Forms.Color.FromHex("#ededed");
				default:
						return Xamarin.Forms.Color.FromHex("#03c1ff");
				}	
		}}
		public string? SmallImageURL { get; set; }
		public string? MediumImageURL { get; set; }
		public string? LargeImageURL { get; set; }
		public string? MyTeamCount { get; set; }
		public string? FrameName { get; set; }
		public string? FirstName { get; set; }
		public string? LastName { get; set; }
		/// <summary>
		/// Point and head counts for both sides start at "0" through initializers, so they are
		/// never null after construction unless set to null.
		/// </summary>
		public string? Left_RP { get; set; } = "0";
		public string? Right_RP { get; set; } = "0";
		public string? LeftCount { get; set; } = "0";
		public string? RightCount { get; set; } = "0";
		/// <summary>
		/// Sets the step and rank flags to "0" and FrameName to empty. UserName, the name fields,
		/// RankTitle, the image URLs and every *_RP_Required field stay null, so a fresh instance
		/// shows the default rank color.
		/// </summary>
		public BRAREVELSide()
		{
			Get_VelreRex = "0";
			Email_Verified = "0";
			CustomerType = "0";
			Invite = "0";
			Level1 = "0";
			Invite_10 = "0";
			MyTeam = "0";
			FollowUp = "0";
			Invite_100 = "0";
			Level2 = "0";
			Bronze = "0";
			Silver = "0";
			Gold = "0";
			Platinum = "0";
			PlatinumAward = "0";
			Team = "0";
			MyTeamCount = "0";
			FrameName = "";
		}
	}

	public static class JourneyCacheData
	{
		/// <summary>
		/// The static constructor ensures a non-null instance on first access. The public setter
		/// lets any caller swap the object that every reader in the process shares.
		/// </summary>
		public static BRAREVELParent Parent { get; set; }

		static JourneyCacheData ()
		{
			Parent = new BRAREVELParent();
		}
	}

	public class BRAREVELProductDetail
	{
		public ResponseStatus? Response { get; set; }
		public List<ValuePackProductDetail>? Products { get; set; }

		public BRAREVELProductDetail()
		{
			// Both members start non-null, so a fresh instance can be read or iterated without
			// null checks.
			Response = new ResponseStatus();
			Products = new List<ValuePackProductDetail>();
		}
	}

	public class ValuePackProductDetail
	{
		public string? ProductId { get; set; }
		public string? ProductName { get; set; }
		public string? URL { get; set; }
		public ValuePackProductDetail()
		{
		}
	}

	public class MyTeamJourney
	{
		public ResponseStatus? Response { get; set; }
		public List<BRAREVELSide>? Left { get; set; }
		public List<BRAREVELSide>? Right { get; set; }
		/// <summary>
		/// These counts are separate from Left.Count and Right.Count, and nothing here keeps them
		/// in step with the lists.
		/// </summary>
		public string? LeftCount { get; set; } = "0";
		public string? RightCount { get; set; } = "0";
		public MyTeamJourney()
		{
			Response = new ResponseStatus();
			Left = new List<BRAREVELSide>();
			Right = new List<BRAREVELSide>();
		}
	}
	public class BRAREVELJourneyList
	{
		public string? _journeyList { get; set; }
		public string? _check { get; set; }

		public BRAREVELJourneyList()
		{
		}
	}

	/// <summary>
	/// Shared gauge settings. Step shares sum to 108: ten steps at 8 make 80, plus Gold 13 and
	/// Platinum 15; the gauge (LEOSFGauge) scales them to its 0 to 100 range.
	/// </summary>
	public static class GaugeDetail
	{
		public static Xamarin.Forms.Color GaugeLightColor { get; set; }
		public static Xamarin.Forms.Color GaugeDarkColor { get; set; }
		public static Xamarin.Forms.Color GaugeNoColor { get; set; }
		public static Xamarin.Forms.Color GaugeTextColor { get; set; }

		/// <summary>
		/// GaugePercentage is text starting at "0", while the step shares are integers.
		/// </summary>
		public static string? GaugePercentage { get; set; }
		public static int PercentageGetBrarevel { get; set; }
		public static int PercentageVerifyEmail { get; set; }
		public static int PercentageBrarevelMember { get; set; }
		public static int PercentageInvite { get; set; }
		public static int PercentageMyTeam { get; set; }
		public static int PercentageInvite10 { get; set; }
		public static int PercentageFollowUp { get; set; }
		public static int PercentageInvite100 { get; set; }
		public static int PercentageBronze { get; set; }
		public static int PercentageSilver { get; set; }
		public static int PercentageGold { get; set; }
		public static int PercentagePlatinum { get; set; }

		static GaugeDetail()
		{
			GaugeLightColor = Xamarin.Forms.Color.LightCyan;
			GaugeDarkColor = Xamarin.Forms.Color.DarkCyan;
			GaugeNoColor = Xamarin.Forms.Color.Gray;
			GaugeTextColor = Xamarin.Forms.Color.FromHex("#ededed");

			GaugePercentage = "0";
			// Chained assignment sets each listed share to 8; the gauge divides by the total, so a
			// changed share needs no rebalancing.
			PercentageVerifyEmail = PercentageBrarevelMember = PercentageInvite = PercentageGetBrarevel = 8;
            PercentageInvite100 = PercentageFollowUp = PercentageInvite10 = PercentageMyTeam = 8;			
			PercentageBronze = PercentageSilver = 8;
			// Gold and Platinum carry more weight. Out of the 108 total, Gold is about 12 percent
			// of the gauge, Platinum about 13.9 percent, and each 8-point step about 7.4 percent.
			PercentageGold = 13;
			PercentagePlatinum = 15;
		}
	}
}
