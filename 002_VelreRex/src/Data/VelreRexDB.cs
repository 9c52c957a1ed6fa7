/*
 * Opens the platform's SQLite connection through Xamarin's DependencyService and calls CreateTable
 * once per model class at construction, so the tables exist before anything queries them; getDB
 * returns that same connection. On Android, a device-type lookup decides whether the DeviceToken
 * table is also created.
 */
using Xamarin.Forms;
using VelreRex;
using Models;
using SQLite;
using Utils;
using VelreRex.Models;
using System;

namespace Data
{
    public class VelreRexDB
    {
        #region Create all the tables. Name should be same as model class names.
        SQLiteConnection database;
        public VelreRexDB()
        {
            database = DependencyService.Get<ISQLite>().GetConnection();

            database.CreateTable<UserContacts>();
            database.CreateTable<UserInfo>();
            database.CreateTable<UserSchedules>();
            database.CreateTable<ContactSyncToken>();
            database.CreateTable<Country>();
            database.CreateTable<UserLogs>();
            database.CreateTable<AppInfo>();
            database.CreateTable<JourneyProfilePic>();
            database.CreateTable<GaugeData>();

            switch (Device.OS)
            {
                case TargetPlatform.Android:
                    var deviceTypeId = DependencyService.Get<IAndroidDeviceType>().GetDeviceTypeID();
                    // Only a device type ID of 2 adds the DeviceToken table; other IDs and other
                    // platforms go without it.
                    if (deviceTypeId.Equals(2))
                    {
                        database.CreateTable<DeviceToken>();
                    }

                    break;
            }

        }

        public SQLiteConnection getDB()
        {
            return database;
        }

        #endregion
    }
}
