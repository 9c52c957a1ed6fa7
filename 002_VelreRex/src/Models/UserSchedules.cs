/*
 * UserSchedules keeps one row of contact-sync timing in the local SQLite database: last sync time,
 * last load time and a FirstSync flag. GetContactSyncedFirst returns the first stored row. If
 * reading throws, as on an empty table, it creates a row with both times set to now and FirstSync
 * 0, saves it and returns it. Save and Truncate follow the same insert, update and delete-all
 * pattern as the other models.
 */
using System;
using System.Linq;

namespace Models
{
    using SQLite;
    public class UserSchedules
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        public DateTime ContactSyncDtTime { get; set; }
        public DateTime ContactLoadDtTime { get; set; }
        public int FirstSync { get; set; }
        public UserSchedules() : base() { }

        public static UserSchedules GetContactSyncedFirst()
        {
            var db = VelreRex.App.Database;
            try
            {
                // First throws when no row exists, which sends the first call into the catch
                // block, where the default schedule is created.
                return db.Table<UserSchedules>().First();
            }
            catch (Exception ex)
            {
                UserSchedules userSchedule = new UserSchedules()
                {
                    ContactSyncDtTime = DateTime.Now,
                    ContactLoadDtTime = DateTime.Now,
                    FirstSync = 0
                };
                userSchedule.Save();
                return userSchedule;
            }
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
                // Insert's result, the sqlite-net count of rows added, is returned here, while the
                // new key is set on this.ID.
                var result = db.Insert(this);
                db.Commit();
                return result;
            }
        }
        public static void Truncate()
        {
            var db = VelreRex.App.Database;
            // Deletes every schedule row, so the next GetContactSyncedFirst call creates a fresh
            // default. Errors are ignored.
            String query = "DELETE FROM [UserSchedules]";
            try
            {
                db.Query<UserSchedules>(query);
            }
            catch (Exception ex) { }
        }
    }
}
