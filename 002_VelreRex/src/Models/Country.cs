/*
 * Country rows cache country code, name and identifier in the local SQLite database. Save inserts
 * or updates a row by whether ID is zero. The static queries list every country, or look countries
 * up by CountryId or by name. All of them sort by name, then code. The count helpers load the
 * matching rows and return how many came back.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    using SQLite;
    public class Country
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string CountryId { get; set; }

        public int Save()
        {
            var db = VelreRex.App.Database;
            if (this.ID != 0)
            {
                db.Update(this);
                db.Commit();
                return this.ID;
            }
            else
            {
                // Insert's result, the sqlite-net count of rows added, is returned on this path,
                // while the new key is set on this.ID.
                var result = db.Insert(this);
                db.Commit();
                return result;
            }
        }

        public static IEnumerable<Country> GetAllCountries()
        {
            var db = VelreRex.App.Database;
            String queryNews = String.Format("SELECT * FROM [Country] ORDER BY [CountryName], [CountryCode] ");
            return db.Query<Country>(queryNews);
        }
        public static Int32 GetCountryCount()
        {
            var db = VelreRex.App.Database;
            String queryNews = String.Format("SELECT * FROM [Country] ORDER BY [CountryName], [CountryCode] ");
            // The count is taken in memory from the full list of loaded rows, not by a SQL COUNT.
            return db.Query<Country>(queryNews).Count;
        }
        public static List<Country> GetCountryByCountryID(String id)
        {
            var db = VelreRex.App.Database;
            // The identifier is bound as a parameter, and the match is on the text column
            // CountryId, not on the auto-increment ID.
            String queryNews = String.Format("SELECT * FROM [Country] WHERE [CountryId] = ? ORDER BY [CountryName], [CountryCode]");
            return db.Query<Country>(queryNews, id);
        }
        public static List<Country> GetCountryByName(String name)
        {
            // Only this lookup catches errors and returns an empty list. The other queries here
            // let database exceptions reach the caller.
            try
            {
                var db = VelreRex.App.Database;
                String queryNews = String.Format("SELECT * FROM [Country] WHERE [CountryName] = ? ORDER BY [CountryName], [CountryCode]");
                return db.Query<Country>(queryNews, name);
            }
            catch(Exception ex)
            {
                return new List<Country>();
            }
        }
        public static Int32 GetCountryCountByID(String id)
        {
            var db = VelreRex.App.Database;
            String queryNews = String.Format("SELECT * FROM [Country] WHERE [CountryId] = ? ORDER BY [CountryName], [CountryCode]");
            // Loads every row with this CountryId and returns their number, so 0 means no such
            // country is stored.
            return db.Query<Country>(queryNews, id).Count;
        }
    }
}
