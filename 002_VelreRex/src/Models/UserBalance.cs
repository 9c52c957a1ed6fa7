/*
 * Holds a coin total, per-coin details, and a status that defaults to empty.
 */
using System.Collections.Generic;

namespace Models
{
    public class UserBalance
    {
        public string TotalCoins { get; set; }

        public List<BRAREVELCoinBalance> CoinDetails { get; set; }

        public string Status { get; set; } = "";
    }
}
