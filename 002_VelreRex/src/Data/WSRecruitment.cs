using System;
using System.Threading.Tasks;
using System.Net.Http;
using VelreRex;
using VelreRex.Resx;
using System.Collections.Generic;
using Models;
using Newtonsoft.Json;

namespace Data
{
    /// <summary>
    /// Sign-in, sign-up, invitations, contact sync, logs and feedback. Each call follows WSUtils and
    /// WSTvAndDownload.
    /// </summary>
    public static class WSRecruitment
    {
        /// <summary>
        /// One web call: its own client, the app key as User-Agent, a UserLogs row per response, and
        /// Status "1"/"0"/"2"/"-1" mapped to Code. A null content sends a GET. read gets the body when
        /// Status is "1", or every body when anyStatus (the caller then handles Status "2" itself).
        /// </summary>
        internal static async Task<ResponseStatus> Call(string path, HttpContent content, string logEvent, Action<string> read = null, bool anyStatus = false)
        {
            // A fresh client per call, always disposed in the finally block.
            HttpClient client = new HttpClient(new ModernHttpClient.NativeMessageHandler());
            // TryAddWithoutValidation stops an app key that is not a well-formed product token
            // from throwing.
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", Utils.GeneralUtils.GetAppKey());

            // The path is joined with "/", so "gaming/GetMyTeamJourney" becomes server_uri +
            // "/gaming/GetMyTeamJourney".
            Uri uri = new Uri(string.Format("{0}/{1}", App.server_uri, path));
            ResponseStatus res_status = new ResponseStatus(); res_status.Url = uri.ToString();
            try
            {
                HttpResponseMessage response = content == null ? await client.GetAsync(uri) : await client.PostAsync(uri, content);

                // The log row is saved before the status check, so failed HTTP responses are
                // logged too. It is saved again below with the body.
                UserLogs userLogs = new UserLogs();
                userLogs.LogData = response.ToString();
                userLogs.LogType = "Web Service Response";
                userLogs.LogEvent = logEvent;
                userLogs.Save();

                // A non-success HTTP status ends here with Code 0 and the body unread.
                if (!response.IsSuccessStatusCode)
                {
                    res_status.Code = 0;
                    res_status.Message = AppResources.msg_not_sent_request;
                    res_status.Status = "Error";
                    return res_status;
                }

                string responseStr = await response.Content.ReadAsStringAsync();
                // The body must be a JSON object with a Status key. Otherwise the throw is caught
                // below as Code 0 with the exception message.
                var resp = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseStr);
                userLogs.LogData = responseStr;
                userLogs.Save();

                string status = resp["Status"].ToString();
                // Only "1" reads as "OK". "0", "2" and "-1" all give "Error".
                res_status.Status = status.Equals("1") ? "OK" : "Error";
                // Errors carry an E#### key and successes a msg_* key; both are translated.
                res_status.Message = resp.ContainsKey("ErrorCode") && !string.IsNullOrEmpty(resp["ErrorCode"]?.ToString()) ? Utils.GeneralUtils.GetTranslatedText(resp["ErrorCode"].ToString()) : "";
                // Values outside these four become Code 0, and msg_no_records replaces any
                // translated error.
                if (status.Equals("0") || status.Equals("1") || status.Equals("2") || status.Equals("-1"))
                {
                    res_status.Code = int.Parse(status);
                }
                else
                {
                    res_status.Code = 0;
                    res_status.Message = AppResources.msg_no_records;
                }
                // Status "2" goes to ValidateSessionExpiry unless the caller handles it itself.
                if (status.Equals("2") && !anyStatus)
                {
                    Utils.GeneralUtils.ValidateSessionExpiry("2");
                }
                // Code and Message are set before read runs. A throw inside read is caught below
                // and resets Code to 0.
                if (read != null && (status.Equals("1") || anyStatus))
                {
                    read(responseStr);
                }
                return res_status;
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                res_status.Message = AppResources.err_no_internet;
                res_status.Code = 0;
                res_status.Status = "Error";
                return res_status;
            }
            catch (Exception ex)
            {
                res_status.Code = 0;
                res_status.Message = ex.Message;
                // Host name resolution failures are shown as no response instead of the raw
                // exception text.
                if (ex.Message.Equals("NameResolutionFailure") || ex.Message.Contains("Unable to resolve host"))
                {
                    res_status.Message = AppResources.err_no_response;
                }
                res_status.Status = "Error";
                return res_status;
            }
            finally
            {
                client.Dispose();
            }
        }

        /// <summary>
        /// The session block of every user POST.
        /// </summary>
        internal static Dictionary<string, string> Session(UserInfo user = null)
        {
            // A null user means the stored signed-in user.
            user = user ?? UserInfo.GetUserInfo();
            // Every value is text, so DeviceTypeId is sent as its string form.
            return new Dictionary<string, string> { { "UserName", user.UserName }, { "TokenID", user.TokenID }, { "DeviceID", user.DeviceID }, { "DeviceTypeId", user.DeviceTypeId.ToString() }, { "LangCode", user.CurrLang } };
        }

        internal static StringContent Json(Dictionary<string, string> data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
        }

        internal static MultipartFormDataContent Form(Dictionary<string, string> data)
        {
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in data)
            {
                // StringContent does not accept null, so null values go out as empty fields.
                content.Add(new StringContent(field.Value ?? ""), field.Key);
            }
            return content;
        }

        public static async Task<ResponseStatus> Login(string userName, string password)
        {
            UserInfo user = UserInfo.GetUserInfo();
            // Sign-in sends the password and device details instead of the session block.
            Dictionary<string, string> data = new Dictionary<string, string> { { "UserName", userName }, { "Password", password }, { "DeviceID", user.DeviceID }, { "DeviceToken", user.DeviceToken }, { "DeviceTypeId", user.DeviceTypeId.ToString() }, { "DeviceModel", user.DeviceModel }, { "DeviceName", user.DeviceName }, { "SystemName", user.SystemName }, { "CurrLang", user.CurrLang }, { "AppVersion", App._version } };
            return await Call("login/Login", Json(data), "Login", (str) =>
            {
                // The flat reply's keys are UserInfo property names (TokenID and the profile fields).
                JsonConvert.PopulateObject(str, user);
                // Set after PopulateObject, so the password typed here is the one saved.
                user.Password = password;
                // Both flags are set only on Status "1", since read runs only then.
                user.LoggedIn = 1;
                user.Verified = 1;
                user.Save();
            });
        }

        public static async Task<ResponseStatus> Signup(UserInfo userInfo)
        {
            Dictionary<string, string> data = new Dictionary<string, string> { { "UserName", userInfo.UserName }, { "FirstName", userInfo.FirstName }, { "LastName", userInfo.LastName }, { "Email", userInfo.Email }, { "Password", userInfo.Password }, { "GiftCode", userInfo.GiftCode }, { "CountryCode", userInfo.CountryCode }, { "CountryName", userInfo.CountryName }, { "CountryID", userInfo.CountryID }, { "MobileNumber", userInfo.MobileNumber }, { "InvitedBy", userInfo.InvitedBy }, { "DeviceID", userInfo.DeviceID }, { "DeviceName", userInfo.DeviceName }, { "DeviceModel", userInfo.DeviceModel }, { "SystemName", userInfo.SystemName }, { "CurrLang", userInfo.CurrLang }, { "DeviceToken", userInfo.DeviceToken }, { "DeviceTypeId", userInfo.DeviceTypeId.ToString() } };
            return await Call("login/Signup", Json(data), "Signup");
        }

        public static async Task<GiftCode> GetSignupDetail(string giftCode)
        {
            GiftCode detail = new GiftCode();
            Dictionary<string, string> data = new Dictionary<string, string> { { "GiftCode", giftCode }, { "LangCode", UserInfo.GetUserInfo().CurrLang } };
            ResponseStatus res_status = await Call("login/GetSignupDetail", Json(data), "Get Signup Detail", (str) => detail = JsonConvert.DeserializeObject<GiftCode>(str));
            detail.Response = res_status;
            return detail;
        }

        public static async Task<ResponseStatus> ForgetPassword(string userName)
        {
            Dictionary<string, string> data = new Dictionary<string, string> { { "UserName", userName }, { "LangCode", UserInfo.GetUserInfo().CurrLang } };
            return await Call("login/ForgetPassword", Json(data), "Forget Password");
        }

        public static async Task<ResponseStatus> SetUserLanguage(string langCode)
        {
            Dictionary<string, string> data = Session();
            data["LangCode"] = langCode;
            // The app culture switches only after the server accepts the language.
            return await Call("login/SetUserLanguage", Json(data), "Set User Language", (str) => App.SetUserCulture(langCode));
        }

        public static async Task<ResponseStatus> CustomerVersion()
        {
            UserInfo user = UserInfo.GetUserInfo();
            Dictionary<string, string> data = new Dictionary<string, string> { { "UserName", user.UserName }, { "DeviceID", user.DeviceID }, { "DeviceTypeId", user.DeviceTypeId.ToString() }, { "VersionNumber", App._version }, { "BuildDate", App._build_date } };
            return await Call("login/CustomerVersion", Json(data), "Customer Version");
        }

        public static async Task<ResponseStatus> ContactSyncAfterToken(string token)
        {
            // A null content makes this a GET. The token goes into the path, trailing slash
            // included.
            ResponseStatus res_status = await Call(string.Format("contacts/{0}/", token), null, "Contact Sync After Token", (str) =>
            {
                var resp = JsonConvert.DeserializeObject<Dictionary<string, object>>(str);
                foreach (MobileData mobile in JsonConvert.DeserializeObject<List<MobileData>>(resp["Contacts"].ToString()))
                {
                    UserContacts.UpdateUserContactStatus(mobile.MobileNumber, mobile.NumberStatus);
                }
                // The sync time is recorded only when contacts were read.
                UserSchedules schedule = UserSchedules.GetContactSyncedFirst();
                schedule.ContactSyncDtTime = DateTime.Now;
                schedule.Save();
            });
            // -1 means the results are not ready yet; every other outcome answers the token.
            if (!res_status.Code.Equals(-1))
            {
                // Every row held for this token is marked answered.
                foreach (ContactSyncToken syncToken in ContactSyncToken.GetContactSyncByTokens(token))
                {
                    syncToken.TokenResponse = 1;
                    syncToken.Save();
                }
            }
            return res_status;
        }

        public static async Task<ResponseStatus> GetNewGiftCode(UserInfo user, string mobileNumber)
        {
            string giftCode = null;
            Dictionary<string, string> data = Session(user);
            data["CustomerId"] = user.CustomerId;
            data["MobileNumber"] = mobileNumber;
            ResponseStatus res_status = await Call("contacts/GetNewGiftCode", Json(data), "Get New Gift Code", (str) => giftCode = JsonConvert.DeserializeObject<Dictionary<string, object>>(str)["GiftCode"].ToString());
            // giftCode is set only when read ran. On success Message then carries the code, not a
            // text.
            if (giftCode != null)
            {
                res_status.Message = giftCode;
            }
            return res_status;
        }

        public static async Task<ResponseStatus> ContactInvite(UserContacts contact)
        {
            Dictionary<string, string> data = Session();
            data["MobileNumber"] = contact.MobileNumber;
            data["OriginalNumber"] = contact.OriginalNumber;
            data["ContactName"] = contact.ContactName;
            data["Status"] = contact.Status;
            data["InvitationCount"] = contact.InvitationCount.ToString();
            data["NativeId"] = contact.NativeId;
            return await Call("contacts/ContactInvite", Json(data), "Contact Invite");
        }

        public static async Task<ResponseStatus> GiftCodeExpiration(UserContacts contact)
        {
            Dictionary<string, string> data = Session();
            data["MobileNumber"] = contact.MobileNumber;
            data["OriginalNumber"] = contact.OriginalNumber;
            data["ContactName"] = contact.ContactName;
            return await Call("contacts/GiftCodeExpiration", Json(data), "Gift Code Expiration");
        }

        public static async Task<string> CheckLogEnableRequest()
        {
            string enabled = "false";
            // Stays "false" unless read ran. The server value is lowered, so "True" becomes
            // "true".
            await Call("logs/CheckLogEnableRequest", Json(Session()), "Check Log Enable Request", (str) => enabled = JsonConvert.DeserializeObject<Dictionary<string, object>>(str)["CanSendLogs"].ToString().ToLower());
            return enabled;
        }

        public static async Task<ResponseStatus> AppLogsAttachment()
        {
            MultipartFormDataContent content = Form(Session());
            ByteArrayContent file = new ByteArrayContent(Xamarin.Forms.DependencyService.Get<ISQLite>().GetFileStream());
            file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/zip");
            // The bytes are sent as "VelreRex.zip" with an application/zip type.
            content.Add(file, "file", "VelreRex.zip");
            return await Call("logs/AppLogsAttachment", content, "App Logs Attachment");
        }

        public static async Task<ResponseStatus> SendFeedback(Models.Feedback feedback, byte[] imageBytes, string imageName)
        {
            Dictionary<string, string> data = Session();
            // The JSON round trip flattens the feedback's properties into text fields. A property
            // with a session key's name overwrites that key.
            foreach (KeyValuePair<string, string> field in JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(feedback)))
            {
                data[field.Key] = field.Value;
            }
            MultipartFormDataContent content = Form(data);
            // The image is optional. Without it, only the text fields are sent.
            if (imageBytes != null)
            {
                content.Add(new ByteArrayContent(imageBytes), "image", imageName);
            }
            return await Call("feedback/SendFeedback", content, "Send Feedback");
        }

        public static async Task<UserBalance> GetBrarevelCoins()
        {
            // CoinDetails starts as an empty list, so a failed call still gives a bindable list.
            UserBalance balance = new UserBalance { CoinDetails = new List<BRAREVELCoinBalance>() };
            ResponseStatus res_status = await Call("backoffice/GetBrarevelCoins", Json(Session()), "Get Brarevel Coins", (str) => balance = JsonConvert.DeserializeObject<UserBalance>(str));
            if (!res_status.Code.Equals(1))
            {
                // On failure Status holds the Code as text, for example "0", "2" or "-1".
                balance.Status = res_status.Code.ToString();
            }
            return balance;
        }
    }
}
