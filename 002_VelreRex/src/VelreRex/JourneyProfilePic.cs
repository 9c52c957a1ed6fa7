/*
 * SQLite row recording a user's journey profile image URL, whether it was downloaded and when it
 * was last touched. Save inserts or updates depending on ID, and the lookup by user name always
 * hands back an object, falling back to an unsaved default.
 */
using SQLite;
using System;

namespace VelreRex
{
    public class JourneyProfilePic
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string UserName { get; set; }
        public int IsDownloaded { get; set; }
        public string ImageUrl { get; set; }
        public DateTime ModifiedDate { get; set; } //Journey profile pic fetch time
        public JourneyProfilePic()
        {
            this.IsDownloaded = 0;
            this.ModifiedDate = System.DateTime.Now;
        }

        public int Save()
        {
            SQLiteConnection conn = App.Database;
            // An ID of 0 means the row was never inserted. An update refreshes ModifiedDate,
            // commits and returns ID, while an insert returns conn.Insert's own result.
            if (this.ID != 0)
            {
                this.ModifiedDate = System.DateTime.Now;
                conn.Update(this);
                conn.Commit();
                return this.ID;
            }
            else
            {
                return conn.Insert(this);
            }
        }

        public static JourneyProfilePic GetProfileByID(int id)
        {
            return App.Database.Get<JourneyProfilePic>(id);
        }

 

        public static JourneyProfilePic GetProfileByUserName(string UserName)
        {
            SQLiteConnection conn = App.Database;

            // This default is returned when no row matches or the query throws; its ID is 0, so
            // saving it inserts a new row.
            JourneyProfilePic profilePic = new JourneyProfilePic();
            profilePic.ModifiedDate = System.DateTime.Now;
            profilePic.IsDownloaded = 0;

         

            string strSql = "SELECT * FROM [JourneyProfilePic] WHERE [UserName] = ?;";

            try
            {
                JourneyProfilePic oProfilePic = conn.FindWithQuery<JourneyProfilePic>(strSql, UserName);
                if (oProfilePic == null)
                    oProfilePic = profilePic;
                return oProfilePic;
            }
            catch (Exception)
            {

                return profilePic;
            }



        }

    }
}
