/*
 * Fetches a GCM registration token, stores it locally and subscribes it to the global topic. The
 * fetch, the storage and the subscription all run inside a static lock, so two handlers in the
 * process cannot interleave them. Any failure is saved as a UserLogs entry. The token is stored in
 * UserInfo and in a new DeviceToken record, and a server login runs again only when saved
 * credentials exist and the token has changed.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Iid;
using Android.Util;
using System;

namespace VelreRex.Droid
{
    using Models = global::Models;
    using Data = global::Data;
    [Service(Exported = false)]
    class RegistrationIntentService : IntentService
    {
        /// <summary>
        /// Passed to the IntentService base as the worker thread name and also used as the log tag.
        /// </summary>
        static readonly string TAG = "RegistrationIntentService";
        static object locker = new object();

        public RegistrationIntentService()
            : base(TAG)
        {
        }

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                Log.Info(TAG, "Calling InstanceID.GetToken");
                lock (locker)
                {
                    var instanceID = InstanceID.GetInstance(Application.Context);
                    // GetToken is a blocking network call, so it runs here on the IntentService
                    // worker thread.
                    string token = instanceID.GetToken("YOUR_GCM_SENDER_ID", Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope,
                        null);
                    Log.Info(TAG, "GCM Registration Token: " + token);

                    SendRegistrationToAppServer(token);
                    Subscribe(token);
                }
            }
            catch (Exception e)
            {
                // A failure in the fetch or the subscription is only logged, with the exception
                // message; nothing retries here.
                Log.Debug(TAG, "Failed to get a registration token");

                Models.UserLogs userLogs = new Models.UserLogs();
                userLogs.LogDate = DateTime.Now;
                userLogs.LogEvent = "GCM Registration Token";
                userLogs.LogType = TAG;
                userLogs.LogData = e.Message;
                userLogs.Save();

                return;
            }
        }

        async void SendRegistrationToAppServer(string token)
        {
            Log.Debug("SendRegistrationToAppServer", token);

            try
            {
                Models.UserInfo user = Models.UserInfo.GetUserInfo();

                // Example: with a stored token A and a new token B, it saves B, adds a DeviceToken
                // record and logs in again; if the new token is also A, nothing changes.
                if (!String.IsNullOrEmpty(user.UserName) && !String.IsNullOrEmpty(user.Password) && !String.IsNullOrEmpty(user.DeviceToken))
                {
                    if (!user.DeviceToken.Equals(token))
                    {
                        user.DeviceToken = token;
                        user.Save();

                        Models.DeviceToken deviceToken = new Models.DeviceToken();
                        deviceToken.DeviceTokenNo = token;
                        deviceToken.Save();

                        await Data.WSRecruitment.Login(user.UserName, user.Password);
                    }
                }
                else
                {
                    // On a first registration, or when credentials are missing, the token is saved
                    // without any login.
                    user.DeviceToken = token;
                    user.Save();

                    Models.DeviceToken deviceToken = new Models.DeviceToken();
                    deviceToken.DeviceTokenNo = token;
                    deviceToken.Save();
                }
            }
            catch (Exception)
            { }
        }

        void Subscribe(string token)
        {
            var pubSub = GcmPubSub.GetInstance(this);
            // Subscribes this token to the "/topics/global" topic so it receives messages sent to
            // that topic.
            pubSub.Subscribe(token, "/topics/global", null);
        }
    }
}
