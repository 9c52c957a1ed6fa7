/*
 * UserInfo holds the single local user record: app-side flags and device data plus account fields
 * from the server, in the local SQLite database. GetUserInfo returns App.UserCache when it is set,
 * otherwise the first stored row. If either step throws, it builds a default user from the current
 * culture and device information, sets the locale, saves that user and returns it. Save writes the
 * row and then reloads it by ID into App.UserCache, so later GetUserInfo calls are served from
 * that cache.
 */
using System;
using System.Linq;
using Utils;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using VelreRex;


namespace Models
{
    using SQLite;
    public class UserInfo
    {
        /*OUR PROPS | APP*/
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        /// <summary>
        /// These flags are stored as integers. IsContactSynced, for example, is set to 0 for a new
        /// user.
        /// </summary>
        public int LoggedIn { get; set; }
        public int Verified { get; set; }
        public int DeviceTypeId { get; set; }
        public int DontShowWelcome { get; set; }
        public int CanSendLog { get; set; }
        public int IsContactSynced { get; set; }

        public String UserName { get; set; }
        public String DeviceID { get; set; }
        public String DeviceToken { get; set; }
        public String TokenID { get; set; }
        public String CurrLang { get; set; }
        /*OUR PROPS | APP*/

        /*SERVER PROPS*/
        public String Password { get; set; }
        public String CustomerId { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String Email { get; set; }
        public String CountryCode { get; set; }
        public String CountryName { get; set; }
        public String CountryID { get; set; }
        public String MobileNumber { get; set; }
        public String GiftCode { get; set; }
        public String DeviceModel { get; set; }
        public String DeviceName { get; set; }
        public String SystemName { get; set; }
        public String InvitedBy { get; set; }
        public String SyncCountryCode { get; set; }
        public String SyncCountryID { get; set; }
        public String ProfilePic { get; set; }
        public String FrameName { get; set; }
        public String UpdatedAt { get; set; }

        /*SERVER PROPS*/

        /*METHODS*/
        public static UserInfo GetUserInfo()
        {
            var db = VelreRex.App.Database;
            try
            {
                if (VelreRex.App.UserCache != null)
                {
                    return VelreRex.App.UserCache;
                }
                // First throws when the table has no rows, which sends a first run into the catch
                // block. Any other exception in this try also leads to a new default user being
                // built and saved.
                return db.Table<UserInfo>().First();
            }
            catch (Exception ex)
            {
                UserInfo newUser = new UserInfo();
                // The language code comes from the current culture, lower-cased. The same code is
                // used below to set the locale.
                newUser.CurrLang = GeneralUtils.GetCurrentCultureInfo().Name.ToLower();
                newUser.DeviceName = CrossDeviceInfo.Current.Version;
                newUser.DeviceModel = CrossDeviceInfo.Current.Model;
                newUser.SystemName = CrossDeviceInfo.Current.Platform.ToString();
                newUser.IsContactSynced = 0;
                newUser.ProfilePic = "";

                // On Android the profile picture defaults to a frame image, and the device type
                // comes from the platform's IAndroidDeviceType service. Other platforms use type 1
                // and an empty picture.
                if (Device.OS == TargetPlatform.Android)
                {
                    newUser.ProfilePic = "frame_transparent.png";
                    IAndroidDeviceType androidDevice = DependencyService.Get<IAndroidDeviceType>();
                    newUser.DeviceTypeId = androidDevice.GetDeviceTypeID();
                }
                else
                {
                    newUser.DeviceTypeId = 1;
                }
                GeneralUtils.SetLocaleByCode(newUser.CurrLang);
                GeneralUtils.GetCultureInfoByLangCode(newUser.CurrLang);
                newUser.Save();
                return newUser;
            }
        }

        public Int32 Save()
        {
            var db = VelreRex.App.Database;
            if (this.ID != 0)
            {
                db.Update(this);
                db.Commit();
                // The cache is refilled with a fresh copy read back from the database, so it
                // reflects what was stored.
                VelreRex.App.UserCache = this.GetUserInfo(this.ID);
                return this.ID;
            }
            else
            {
                db.Commit();
                db.Insert(this);
                // Insert sets the new key on this object; that ID is read back and returned.
                VelreRex.App.UserCache = this.GetUserInfo(this.ID);
                return this.ID;
            }
        }

        /// <summary>
        /// Reads the row by primary key. In sqlite-net, Get throws when no row has that key.
        /// </summary>
        public UserInfo GetUserInfo(int id)
        {
            return VelreRex.App.Database.Get<UserInfo>(id);
        }
    }
}
