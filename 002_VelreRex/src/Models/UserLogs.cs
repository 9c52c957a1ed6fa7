/*
 * UserLogs rows record log entries in the local SQLite database. Both constructors stamp the entry
 * with the current user's name and the current time. Save inserts or updates an entry,
 * GetAllUserLogs reads every entry back, and Truncate deletes them all.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    using SQLite;
    public class UserLogs
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public String UserName { get; set; }
        public DateTime LogDate { get; set; }
        public String LogData { get; set; }
        public String LogEvent { get; set; }
        public String LogType { get; set; }
        public UserLogs() : base() {
            // GetUserInfo may create and save a default user if none exists yet, so building a log
            // entry can itself write to the database.
            UserInfo user = UserInfo.GetUserInfo();
            this.UserName = user.UserName;
            this.LogDate = DateTime.Now;
        }
        public UserLogs(String logData,String logEvent,String logType) : base()
        {
            UserInfo user = UserInfo.GetUserInfo();
            this.UserName = user.UserName;
            this.LogDate = DateTime.Now;
            this.LogData = logData;
            this.LogEvent = logEvent;
            this.LogType = logType;
        }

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
                // On insert the value returned is Insert's row count, not the new key. The key is
                // set on this.ID.
                var result = db.Insert(this);
                db.Commit();
                return result;
            }
        }

        /// <summary>
        /// Returns the log rows in insertion order.
        /// </summary>
        public static IEnumerable<UserLogs> GetAllUserLogs()
        {
            var db = VelreRex.App.Database;
            String queryNews = String.Format("SELECT * FROM [UserLogs] ORDER BY [ID]");

            try
            {
                var items = db.Query<UserLogs>(queryNews);
                return items;
            }
            catch (Exception ex)
            {
                // A failing query yields an empty list instead of an exception.
                return new List<UserLogs>();
            }
        }
        public static void Truncate()
        {
            var db = VelreRex.App.Database;
            // Removes every log row. Errors are caught and ignored.
            String query = "DELETE FROM [UserLogs]";
            try
            {
                db.Query<UserContacts>(query);
            }
            catch (Exception ex) { }
        }
    }
}
