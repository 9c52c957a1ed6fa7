/*
 * Holds one product record tied to a user as a plain data object with no logic of its own.
 */
namespace Models
{
    /// <summary>
    /// Every member is a string, including the dates, the flags such as isActive and isCancelled,
    /// the counts and the coin totals, so code that compares or calculates with them must parse the
    /// text first. No defaults are set, so any member not assigned stays null.
    /// </summary>
    public class BRAREVELProducts {
        public string UserName { get; set; }
        public string ID { get; set; }
        public string ShopProductID { get; set; }
        public string ProductName { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Entry_Datetime { get; set; }
        public string Duration { get; set; }
        public string UpgradeDatetime { get; set; }
        public string CustomerID { get; set; }
        public string isRecurring { get; set; }
        public string isExtended { get; set; }
        public string ExtendedDatetime { get; set; }
        public string CF_ID { get; set; }
        public string isCancelled { get; set; }
        public string Cancelled_Datetime { get; set; }
        public string isActive { get; set; }
        public string ReferenceNumber { get; set; }
        public string Seminar_Activated { get; set; }
        public string Seminar_Remaining { get; set; }
        public string Coreline_Activated { get; set; }
        public string Coreline_Completed { get; set; }
        public string Skills_Activated { get; set; }
        public string Skills_Completed { get; set; }
        public string Total_ApproxCoins { get; set; }
        public string Total_CoinGenerated { get; set; }
        public string Status { get; set; }
        public string Error { get; set; }
        public string ErrorCode { get; set; }
        public string URL { get; set; }
        public string Seminar_VIP_Activated { get; set; }
        public string Seminar_VIP_Remaining { get; set; }
        public string IsUpgrade { get; set; }
    }
}
