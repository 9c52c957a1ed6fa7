/*
 * Normalizes phone numbers and moves stored UserContacts rows, keyed by mobile number, through an
 * invite lifecycle. CreateContactsFromList upserts rows, CheckInvite gates a new invitation and
 * MarkInvite stamps it as Pending. PendingToInvite and AutoIgnore age Pending rows by days since
 * InviteDateTime, while IgnoreContact, ContactIgnore and Move set Status directly. State lives
 * only in the database, read through UserContacts and UserInfo and written with Save. Most methods
 * return an int code (1 for success, 0 for refusal or failure, negatives from CheckInvite) instead
 * of letting exceptions escape.
 */
using Data;
using VelreRex;
using VelreRex.Models;
using Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Utils
{
    public static class Recruitment
    {
        #region For contacts

        /// <summary>
        /// Returns exactly two keys: "number" holds the normalized digits and "log" holds a trail
        /// of each stage. Take a SyncCountryCode of "44". "07911 123456" becomes "07911123456",
        /// then loses its leading 0 to give "7911123456"; that does not start with "44" and has 10
        /// digits, so it comes back as "447911123456". "0044 7911 123456" loses "00", starts with
        /// "44" and is returned as is.
        /// </summary>
        public static Dictionary<string, string> MakeValidNumber(string p_mobile_number)
        {

            var dict = new Dictionary<string, string>();
            var log = "OrigNo: " + p_mobile_number + " ";
            string mobile_number = p_mobile_number;
            try
            {

                mobile_number = Regex.Replace(mobile_number, @"[^\d]", "");
                log = log + "RemoveSC: " + mobile_number + " ";

                var digits = mobile_number.Length;
                var first = "";

                var second = "";
                if (digits > 0)
                {
                    first = mobile_number[0].ToString();
                }
                if (digits > 1)
                {
                    second = mobile_number[1].ToString();
                }


                // The "00" test runs first, so only one prefix form is stripped; a number starting
                // "000" keeps one leading zero.
                if ((first + second).Equals("00"))
                {
                    mobile_number = mobile_number.Remove(0, 2);
                }

                else if (first.Equals("0"))
                {
                    mobile_number = mobile_number.Remove(0, 1);
                }

                log = log + "Remove0s: " + mobile_number + " ";
                // If GetUserInfo returns null or SyncCountryCode is null, the exception lands in
                // the catch, which returns the number as stripped so far.
                var cCode =
                UserInfo.GetUserInfo().SyncCountryCode;

                log = log + "CCode: " + cCode + " ";

                int ccLength = cCode.Length;

                if (mobile_number.Length >= ccLength)
                {

                    string checkCountryCode = mobile_number.Substring(0, ccLength);

                    if (cCode.Equals(checkCountryCode))
                    {
                        log = log + "SameCCode: " + mobile_number + " ";
                        dict.Add("number", mobile_number);
                        dict.Add("log", log);
                        return dict;
                    }

                    // Eleven or more digits without the local country code are taken as already
                    // international and left unprefixed; ten or fewer get cCode prepended next.
                    if (mobile_number.Length >= 11)
                    {
                        log = log + "IFgte11: " + mobile_number + " ";
                        dict.Add("number", mobile_number);
                        dict.Add("log", log);
                        return dict;
                    }

                    if (mobile_number.Length <= 10)
                    {
                        log = log + "IFlte10: " + cCode + mobile_number + " ";
                        dict.Add("number", cCode + mobile_number);
                        dict.Add("log", log);
                        return dict;
                    }

                    log = log + "elseMVN: " + mobile_number + " ";
                    dict.Add("number", mobile_number);
                    dict.Add("log", log);
                    return dict;

                }
                else
                {
                    dict.Add("number", mobile_number);
                    dict.Add("log", log);
                    return dict;
                }
            }
            catch (Exception)
            {
                log = log + "exMVN: " + mobile_number + " ";
                dict.Add("number", mobile_number);
                dict.Add("log", log);
                return dict;
            }
        }

        /// <summary>
        /// Each dictionary must carry the MobileNumber, ContactName and image_path keys. A missing
        /// key throws KeyNotFoundException out of this method uncaught, and earlier contacts stay
        /// saved.
        /// </summary>
        public static void CreateContactsFromList(List<Dictionary<string, string>> contacts)
        {
            foreach (var contact in contacts)
            {
                var userContacts = UserContacts.GetUserContactsByNumber(contact["MobileNumber"]);
                var exist = false;
                // Every stored row for the number is updated, so duplicate rows all take the new
                // name and image; a new row is inserted only when none matched.
                foreach (var userContact in userContacts)
                {
                    userContact.ContactName = contact["ContactName"];
                    userContact.image_path = contact["image_path"];
                    userContact.Save();
                    exist = true;
                }

                if (exist.Equals(false))
                {
                    var user_contact = new UserContacts()
                    {
                        MobileNumber = contact["MobileNumber"],
                        ContactName = contact["ContactName"],
                        image_path = contact["image_path"],
                    };

                    user_contact.Save();
                }
            }
        }

        /// <summary>
        /// Returns 1 if the number may be invited now, 0 if too soon, -1 if it is past its repeat
        /// limit, and -2 if 10 invitations are already pending.
        /// </summary>
        public static int CheckInvite(string number)
        {
            var userContacts = UserContacts.GetUserContactsByNumber(number);
            foreach (var contact in userContacts)
            {

                // A row invited 5 days ago passes this test, one invited 20 days ago returns 0,
                // and a row whose InviteDateTime is still DateTime's default also passes. The
                // window test comes before the count test, so a too-recent row returns 0 even when
                // its count is over the limit.
                var spanInHours = (DateTime.Now - contact.InviteDateTime).TotalHours;
                var spanInDays = (DateTime.Now - contact.InviteDateTime).TotalDays;
                if (spanInHours < 24 || (spanInDays >= 16 && spanInDays <= (365 * 10)))
                {
                    return 0; // Not able to invite now.
                }

                // A row with three or more invitations returns -1; the first row that fails either
                // test decides the result.
                if (contact.InvitationCount > 2)
                {
                    return -1; // Auto Ignore
                }
            }

            // The pending count is checked only after every stored row for the number has passed.
            if (UserContacts.GetInvitationSentCount() >= 10)
            {
                return -2; // Cannot invite more persons today
            }

            return 1;
        }

        /// <summary>
        /// Increments InvitationCount and stamps InviteDateTime with local time, the timestamp that
        /// CheckInvite, IgnoreContact, PendingToInvite and AutoIgnore measure from. Returns 1 even
        /// when no row has the number.
        /// </summary>
        public static int MarkInvite(string number)
        {
            try
            {
                var user_contacts = UserContacts.GetUserContactsByNumber(number);

                foreach (var user_contact in user_contacts)
                {
                    user_contact.CanDelete = 1;
                    user_contact.InvitationCount = (user_contact.InvitationCount + 1);
                    user_contact.InviteDateTime = DateTime.Now;
                    user_contact.Status = "Pending";
                    user_contact.Save();
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// A row invited under 24 hours ago, or not in "Invite" status, ends the loop with 0, by
        /// which time earlier rows in the list are already saved as Ignore. When no rows match, the
        /// method returns 1.
        /// </summary>
        public static int IgnoreContact(string number)
        {
            try
            {
                var user_contacts = UserContacts.GetUserContactsByNumber(number);
                foreach (var user_contact in user_contacts)
                {

                    var spanInHours = (DateTime.Now - user_contact.InviteDateTime).TotalHours;
                    if (spanInHours < 24 || user_contact.Status != "Invite")
                    {
                        return 0;
                    }


                    user_contact.CanDelete = 0;
                    user_contact.Status = "Ignore";
                    user_contact.Save();
                }

                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Pending rows at least 8 days old become Invite, and the first younger row ends the loop
        /// with 0. For example, rows aged 10, 3 and 9 days give Invite, then stop, leaving the
        /// 9-day row Pending.
        /// </summary>
        public static int PendingToInvite()
        {
            try
            {
                var user_contacts = UserContacts.GetUserContactsByStatus("Pending");

                foreach (var user_contact in user_contacts)
                {
                    var spanInDay = (DateTime.Now - user_contact.InviteDateTime).TotalDays;
                    if (spanInDay < 8)
                    {
                        return 0;
                    }

                    user_contact.Status = "Invite";
                    user_contact.Save();
                }

                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Pending rows aged 8 to under 16 days get CanResend and stay Pending; rows of 16 days or
        /// more become Ignore with IngoreType "E" and CanDelete 0. PendingToInvite also moves
        /// 8-day-old Pending rows to Invite, so whichever of the two runs first decides which rows
        /// are seen here.
        /// </summary>
        public static int AutoIgnore()
        {
            try
            {
                var user_contacts = UserContacts.GetUserContactsByStatus("Pending");
                foreach (var user_contact in user_contacts)
                {
                    var spanInDays = (DateTime.Now - user_contact.InviteDateTime).TotalDays;

                    if (spanInDays >= 8 && spanInDays < (16))
                    {
                        user_contact.CanResend = 1;
                        user_contact.Save();
                    }
                    else if (spanInDays >= (16))
                    {
                        user_contact.Status = "Ignore";
                        user_contact.IngoreType = "E";
                        user_contact.CanDelete = 0;
                        user_contact.Save();
                    }
                }

                return 1;

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Status and IngoreType are set on the passed object before Save, so after a failed save
        /// the object still holds the new values while 0 is returned.
        /// </summary>
        public static int ContactIgnore(UserContacts userContact, string ignoreType)
        {
            userContact.Status = "Ignore";
            userContact.IngoreType = ignoreType;

            try
            {
                userContact.Save();
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static int Move(UserContacts userContact, string status)
        {
            try
            {
                var log = new UserLogs();
                log.UserName = UserInfo.GetUserInfo().UserName;
                log.LogDate = DateTime.Now;
                log.LogEvent = "Move";
                // The log is built from the old Status before it is overwritten below, and it is
                // saved before the contact. A failing contact save therefore leaves this Info
                // entry plus an Exception entry.
                log.LogData = "Number: " + userContact.MobileNumber + " "
                    + "FromStatus: " + userContact.Status + " "
                    + "ToStatus: " + status;

                log.LogType = "Info";

                log.Save();
                
                userContact.Status = status;
                userContact.Save();
                return 1;
            }

            catch (Exception exception)
            {
                UserLogs log_exception = new UserLogs()
                {
                    UserName = UserInfo.GetUserInfo().UserName,
                    LogDate = DateTime.Now,
                    LogEvent = "Move",
                    LogData = exception.Message,
                    LogType = "Exception"
                };

                log_exception.Save();
                
                return 0;
            }
        }

        #endregion

    }
}
