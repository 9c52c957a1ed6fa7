/*
 * BRAREVELSummary pairs a ResponseStatus with lists of business and account summaries. Its
 * constructor creates all three, so the lists start empty rather than null. BusinessSummary and
 * AccountSummary hold monetary and point figures as strings, and their constructors default them
 * to "0.00".
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class BRAREVELSummary
    {
        public ResponseStatus Response { get; set; }
        public List<BusinessSummary> BRAREVELBusiness { get; set; }
        public List<AccountSummary> BRAREVELAccount { get; set; }
        public BRAREVELSummary()
        {
            Response = new ResponseStatus();
            this.BRAREVELBusiness = new List<BusinessSummary>();
            this.BRAREVELAccount = new List<AccountSummary>();
        }
    }

    public class BusinessSummary
    {
        public String LeftTeamSize { set; get; }
        public String RightTeamSize { set; get; }
        public String LeftRankPoints { set; get; }
        public String RightRankPoints { set; get; }
        /// <summary>
        /// The constructor leaves CurrentRank unset, so it stays null until assigned. The four
        /// team-size and rank-point values start at "0.00".
        /// </summary>
        public String CurrentRank { set; get; }
        public BusinessSummary() 
        {
            this.LeftTeamSize = "0.00";
            this.RightTeamSize = "0.00";
            this.LeftRankPoints = "0.00";
            this.RightRankPoints = "0.00";
        }
    }

    public class AccountSummary
    {
        public String OnlineAccountBalance { set; get; }
        public String EarningAccountBalance { set; get; }
        public String OwnershipAccountBalance { set; get; }
        public String BonousAccountBalance { set; get; }
        public AccountSummary() 
        {
            this.OnlineAccountBalance = "0.00";
            this.EarningAccountBalance = "0.00";
            this.OwnershipAccountBalance = "0.00";
            this.BonousAccountBalance = "0.00";
        }
    }
}
