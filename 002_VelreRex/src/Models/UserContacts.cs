/*
 * UserContacts rows store phone contacts in the local SQLite database, each with a status, sync
 * flag, invitation data and source identifiers. Save inserts or updates a single contact. Static
 * helpers query by status, number or name, count rows, bulk-update status or token flags, and
 * delete everything. The Status values used in queries are 'New', 'Invite', 'Pending' and 'Team',
 * and Synced is tested as 0 or 1. Most read helpers return an empty list or 0 when the query
 * throws. The two UPDATE helpers let errors propagate.
 */
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Models
{
    public class UserContacts : Object
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public String MobileNumber { get; set; }
        public String ContactName { get; set; }
        public String Status { get; set; }
        public DateTime InviteDateTime { get; set; }
        public int Synced { get; set; }
        public int InvitationCount { get; set; }
        public int CanDelete { get; set; }
        public String image_path { get; set; }
        public int CanResend { get; set; }
        public String IngoreType { get; set; }
        public int TokenRecived { get; set; }
        public String NativeId { get; set; }
        public String OriginalNumber { get; set; }
        public UserContacts() : base() { }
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
                // On insert this returns Insert's result, the sqlite-net count of rows added. The
                // new key ends up in this.ID.
                var result = db.Insert(this);
                db.Commit();
                return result;
            }
        }
        public Int32 Delete(int id)
        {
            // Deletes the row whose primary key is the argument, regardless of this object's own
            // ID, and returns the count removed.
            return VelreRex.App.Database.Delete<UserContacts>(id);
        }
        public static IEnumerable<UserContacts> GetAllUserContacts()
        {
            var db = VelreRex.App.Database;
            // Sorting by Status first groups contacts of the same state together, then orders them
            // by name and number.
            String queryNews = String.Format("SELECT * FROM [UserContacts] ORDER BY [Status], [ContactName], [MobileNumber] ");

            try
            {
                var items = db.Query<UserContacts>(queryNews);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }

        public static Int32 GetUserContactsCount()
        {
            var db = VelreRex.App.Database;
            // Every row is loaded just to be counted.
            String queryNews = String.Format("SELECT * FROM [UserContacts]");

            try
            {
                var items = db.Query<UserContacts>(queryNews);
                return items.Count;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        public static IEnumerable<UserContacts> GetUserContactsByStatus(string status)
        {
            var db = VelreRex.App.Database;
            // GROUP BY collapses rows that share a name and number into one result, so duplicates
            // of a contact appear once. The other column values then come from one of the grouped
            // rows, and SQLite does not define which.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [Status] = ? GROUP BY [ContactName], [MobileNumber] ORDER BY [Status], [ContactName], [MobileNumber] ");

            try
            {
                var items = db.Query<UserContacts>(queryNews, status);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }
        public static IEnumerable<UserContacts> GetUnsyncedNewContacts()
        {
            var db = VelreRex.App.Database;
            // These are contacts still in the 'New' state that have not been marked Synced = 1
            // yet.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [Status] = 'New' and [Synced] = 0 ORDER BY [Status], [ContactName], [MobileNumber] ");

            try
            {
                var items = db.Query<UserContacts>(queryNews);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }
        public static Int32 GetInviteCount()
        {
            var db = VelreRex.App.Database;
            // Only 'Invite' rows that are still unsynced are counted.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [Status] = 'Invite' and [Synced] = 0 ");

            try
            {
                var items = db.Query<UserContacts>(queryNews);
                return items.Count;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public static Int32 GetInvitationSentCount()
        {
            // Invitations count as sent once a contact's Status is 'Pending'.
            return GetContactsCountByStatus("Pending");
        }
        public static IEnumerable<UserContacts> GetUnSyncedContacts(int count)
        {
            var db = VelreRex.App.Database;
            // The count is formatted straight into the SQL text. For example, 50 gives LIMIT 50.
            // With no ORDER BY, which unsynced 'New' rows are returned is left to SQLite.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [Status] = 'New' and [Synced] = 0 LIMIT {0} ", count);

            try
            {
                var items = db.Query<UserContacts>(queryNews);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }
        public static IEnumerable<UserContacts> GetUserContactsByNumber(String mobileNumber)
        {
            var db = VelreRex.App.Database;
            // The match is exact on the stored MobileNumber text, so formatting differences such
            // as a leading + give no match.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [MobileNumber] = ? ORDER BY [Status], [ContactName], [MobileNumber] ");

            try
            {
                var items = db.Query<UserContacts>(queryNews, mobileNumber);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }
        public static IEnumerable<UserContacts> GetUserContactsByNumberAndName(String mobileNumber,String name)
        {
            var db = VelreRex.App.Database;
            // Both the number and the name must match exactly. The values are bound in order to
            // the two ? placeholders.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [MobileNumber] = ? AND [ContactName] = ? ORDER BY [Status], [ContactName], [MobileNumber] ");

            try
            {
                var items = db.Query<UserContacts>(queryNews, mobileNumber, name);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }
        public static void UpdateUserContactStatus(String number, String status)
        {
            var db = VelreRex.App.Database;
            // Every row carrying this number gets the new status, not just one. No try block is
            // used, so database errors reach the caller.
            String queryNews = String.Format("UPDATE [UserContacts] SET [Status] = ? WHERE [MobileNumber] = ? ");

            db.Execute(queryNews, status, number);
        }

        public static void UpdateContactTokenStatus(int tokenStatus)
        {
            var db = VelreRex.App.Database;
            // Sets TokenRecived on every contact whose Status is 'New', whatever its Synced value.
            String queryNews = String.Format("UPDATE [UserContacts] SET [TokenRecived] = {0} WHERE [Status] = 'New' ", tokenStatus);
            
            db.Execute(queryNews);
        }

        public static Int32 GetSyncedUserContactsCount()
        {
            var db = VelreRex.App.Database;
            // Counts contacts already marked as synced, loading each row to do so.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [Synced] = 1");
            try
            {
                var items = db.Query<UserContacts>(queryNews);
                return items.Count;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        public static void Truncate()
        {
            var db = VelreRex.App.Database;
            // Removes every contact row. Any error is caught and ignored.
            String query = "DELETE FROM [UserContacts]";
            try
            {
                db.Query<UserContacts>(query);
            }
            catch (Exception ex) { }
        }
        public static IEnumerable<UserContactState> GetAllStatesCount()
        {
            var db = VelreRex.App.Database;
            // The column aliases Status and Count match UserContactState's properties, which is
            // how sqlite-net maps each grouped row onto that type.
            String query = "SELECT [Status] as 'Status', count(*) AS 'Count' FROM [UserContacts] GROUP BY [Status]";

            var stateList = new List<UserContactState>();
            try
            {
                foreach (var item in db.Query<UserContactState>(query))
                {
                    // Groups with a null or empty Status are left out of the result.
                    if (!String.IsNullOrEmpty(item.Status))
                    {
                        // Stored states are renamed for display: 'Pending' becomes "FOLLOW UP" and
                        // 'Team' becomes "JOINED". Everything is then upper-cased, so 'New' shows
                        // as "NEW" and 'Invite' as "INVITE".
                        if (item.Status.Equals("Pending"))
                        {
                            item.Status = "FOLLOW UP";
                        }
                        else if (item.Status.Equals("Team"))
                        {
                            item.Status = "JOINED";
                        }
                        item.Status = item.Status.ToUpper();
                        stateList.Add(item);
                    }
                }
                return stateList;
            }
            catch (Exception ex)
            {
                // On an exception the list is returned as it stood when the error happened,
                // possibly partly filled.
                return stateList;
            }


        }

        public static Int32 GetContactsCountByStatus(string status)
        {
            var db = VelreRex.App.Database;
            // The status is bound as a parameter, and the count is taken from the loaded rows.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE [Status] = ? ");

            try
            {
                var items = db.Query<UserContacts>(queryNews, status);
                return items.Count;
            }
            catch (Exception ex)
            {
                 return 0;
            }
        }    
        public static IEnumerable<UserContacts> GetUserContactsByNumberAndName2(String mobileNumber, String name)
        {
            var db = VelreRex.App.Database;
            // Only the last nine characters of each number are compared, so differently prefixed
            // forms of a number still match. For example, "0044123456789" and "+44123456789" both
            // end in "123456789". The name must still match exactly.
            String queryNews = String.Format("SELECT * FROM [UserContacts] WHERE substr([MobileNumber],-9) = substr(?,-9) AND [ContactName] = ? ORDER BY [Status], [ContactName], [MobileNumber] ");

            try
            {
                var items = db.Query<UserContacts>(queryNews, mobileNumber, name);
                return items;
            }
            catch (Exception ex)
            {
                return new List<UserContacts>();
            }
        }
    }
    /// <summary>
    /// Receives one row of the per-status count query. Status and Count are filled from the column
    /// aliases of that query.
    /// </summary>
    public class UserContactState
    {
        public String Status { get; set; }
        public int Count { get; set; }
        public UserContactState() { }
    }
}
