/*
 * Keeps one row of app metadata in the local SQLite database. GetAppInfo reads the first row. If
 * that read throws, for example because the table is empty and First finds nothing, it builds a
 * row from the App's version and build-date values, saves it and returns it. Save picks update or
 * insert by whether ID is still zero.
 */
using System;
using System.Linq;

namespace Models
{
    using SQLite;
    public class AppInfo
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }

        public string AppName { get; set; }
        public string Verion { get; set; }
        public DateTime InstallDate { get; set; }
        public string BuildDate { get; set; }

        public int Save()
        {
            var db = VelreRex.App.Database;
            // A zero ID means the row was never stored. After Insert the auto-increment key is
            // written back onto this object, so both branches can return ID.
            if (this.ID != 0)
            {
                db.Update(this);
                db.Commit();
                return this.ID;
            }
            else
            {
                db.Insert(this);
                db.Commit();
                return this.ID;
            }
        }

        public static AppInfo GetAppInfo()
        {
            var db = VelreRex.App.Database;
            try
            {
                return db.Table<AppInfo>().First();
            }
            catch (Exception ex)
            {
                AppInfo newAppInfo = new AppInfo()
                {
                    AppName = "VelreRex",
                    Verion = VelreRex.App._version,
                    InstallDate = DateTime.Now,
                    BuildDate = VelreRex.App._build_date
                };
                newAppInfo.Save();
                return newAppInfo;
            }
        }
    }

}
