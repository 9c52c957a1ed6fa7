using Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Utils;
using VelreRex.Resx;
using Xamarin.Forms;

namespace VelreRex
{
    public class ContactLoadTask
    {
        /// <summary>
        /// Reads the phone book, stores each number in the form Recruitment.MakeValidNumber gives,
        /// with the new ones as "New", and hands the unsynced "New" contacts to the server, which
        /// answers with the token that the later "tokenNumber" push carries. A LoadMessage goes out
        /// for each contact stored and one, completed, at the end.
        /// </summary>
        public async Task RunTask(CancellationToken token)
        {
            await Task.Run(async () =>
            {
                List<UserContacts> contacts = await DependencyService.Get<IPhoneContacts>().GetContacts();
                LoadMessage message = new LoadMessage { isCompleted = true, Total = contacts.Count, Message = contacts.Count.Equals(0) ? AppResources.msg_no_addressbook_contact : string.Empty };

                for (int i = 0; i < contacts.Count; i++)
                {
                    token.ThrowIfCancellationRequested();
                    string number = Recruitment.MakeValidNumber(contacts[i].MobileNumber)["number"];
                    Recruitment.CreateContactsFromList(new List<Dictionary<string, string>> { new Dictionary<string, string> { { "MobileNumber", number }, { "ContactName", contacts[i].ContactName }, { "image_path", contacts[i].image_path } } });
                    // Only rows created just now have no status; existing rows keep theirs.
                    foreach (UserContacts stored in UserContacts.GetUserContactsByNumber(number).Where(c => c.Status == null))
                    {
                        stored.Status = "New";
                        stored.OriginalNumber = contacts[i].MobileNumber;
                        stored.NativeId = contacts[i].NativeId;
                        stored.Save();
                    }
                    Send(new LoadMessage { Total = contacts.Count, Message = string.Format("{0} ({1}/{2})", AppResources.msg_loading_contacts, i + 1, contacts.Count) });
                }

                List<UserContacts> unsynced = UserContacts.GetUnsyncedNewContacts().ToList();
                ResponseStatus response = new ResponseStatus { Code = 1 };
                if (unsynced.Count > 0)
                {
                    UserInfo user = UserInfo.GetUserInfo();
                    JObject body = JObject.FromObject(global::Data.WSRecruitment.Session(user));
                    body["SyncCountryCode"] = user.SyncCountryCode;
                    body["SyncCountryID"] = user.SyncCountryID;
                    body["Contacts"] = JArray.FromObject(unsynced.Select(c => new { c.MobileNumber, c.ContactName }));
                    response = await global::Data.WSRecruitment.Call("contacts/ContactSync", new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json"), "Contact Sync",
                        (str) => new ContactSyncToken { ContactToken = JObject.Parse(str)["ContactToken"].ToString() }.Save());
                }

                if (response.Code.Equals(1))
                {
                    foreach (UserContacts sent in unsynced)
                    {
                        sent.Synced = 1;
                        sent.Save();
                    }
                    UserSchedules schedule = UserSchedules.GetContactSyncedFirst();
                    schedule.ContactLoadDtTime = DateTime.Now;
                    schedule.Save();
                    message.Synced = contacts.Count;
                }
                else
                {
                    message.Message = response.Message;
                }
                Send(message);
            }, token);
        }

        void Send(LoadMessage message)
        {
            // Subscribers update the UI, so sends are marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send(message, "LoadMessage");
            });
        }
    }
}
