/*
 * Stores contact-sync tokens in the local SQLite table ContactSyncToken. Each new instance is
 * stamped with the current time. Save updates or inserts the row. The static helpers look up the
 * newest token with TokenResponse 0, look up rows by token text, or delete every row. The lookups
 * return an empty list if the query throws, and Truncate discards any error.
 */
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Models
{
    public class ContactSyncToken : Object
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public String ContactToken { get; set; }
        public int TokenResponse { get; set; }
        public DateTime ContactTokenDtTime { get; set; }
        public ContactSyncToken() : base()
        {
            try
            {
                this.ContactTokenDtTime = DateTime.Now;
            }
            catch(Exception ex) { }
        }

        public Int32 Save()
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
                // On insert this returns Insert's own result, which in sqlite-net is the count of
                // rows added, not the new key. The key itself is set on this.ID.
                var result = db.Insert(this);
                db.Commit();
                return result;
            }
        }

        public static IEnumerable<ContactSyncToken> GetContactSyncTokens()
        {
            var db = VelreRex.App.Database;
            // Only rows with TokenResponse 0 qualify. Sorting by descending ID with LIMIT 1 leaves
            // zero or one row: the most recently inserted match.
            String queryNews = String.Format("SELECT * FROM [ContactSyncToken] WHERE [TokenResponse] = 0 ORDER BY ID DESC LIMIT 1 ");

            try
            {
                var items = db.Query<ContactSyncToken>(queryNews);
                return items;
            }
            catch (Exception ex)
            {
                return new List<ContactSyncToken>();
            }
        }
        public static IEnumerable<ContactSyncToken> GetContactSyncByTokens(string token)
        {
            var db = VelreRex.App.Database;
            // The token is bound through the ? placeholder rather than pasted into the SQL text,
            // and every row with an exactly equal token is returned.
            String queryNews = String.Format("SELECT * FROM [ContactSyncToken] WHERE [ContactToken] = ? ");

            try
            {
                var items = db.Query<ContactSyncToken>(queryNews, token);
                return items;
            }
            catch (Exception ex)
            {
                return new List<ContactSyncToken>();
            }
        }
        public static void Truncate()
        {
            var db = VelreRex.App.Database;
            // Removes every row in the table. Any error from the call is caught and ignored.
            String query = "DELETE FROM [ContactSyncToken]";
            try
            {
                db.Query<UserContacts>(query);
            }
            catch (Exception ex) { }
        }
    }
}
