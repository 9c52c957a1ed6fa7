/*
 * Handles incoming GCM push messages. When App.AppInit is set, it first stores the raw bundle text
 * as a user log entry. The first non-empty key among canSendLogs, logout, tokenNumber, number with
 * status, profilePic and bonustype then chooses a single action. If the app is initialized, the
 * action runs at once: it updates UserInfo, logs out, moves contacts or sends Xamarin.Forms
 * messages. Otherwise an Intent to SplashActivity carries the key and the raw bundle text so the
 * action can run at launch. SendNotification posts a system notification whose request code also
 * serves as the notification id, so each kind of push replaces its own earlier notification.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Media;
using Android.OS;
using Android.Util;
using System;

namespace VelreRex.Droid
{
    using Models = global::Models;
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class MyGcmListenerService : GcmListenerService
    {
        public override async void OnMessageReceived(string from, Bundle data)
        {
            // Branches that run with the app initialized mostly keep this empty Intent, so their
            // notification gets a blank tap target.
            Intent intent = new Intent();

            // Bundle.GetString returns null for an absent key, and the IsNullOrEmpty checks below
            // treat that the same as an empty value.
            string message = data.GetString("message");
            string title = data.GetString("title");
            string status = data.GetString("status");
            string number = data.GetString("number");
            string canSendLogs = data.GetString("canSendLogs");
            string tokenNumber = data.GetString("tokenNumber");
            string logout = data.GetString("logout");
            string profilePic = data.GetString("profilePic");
            string bonustype = data.GetString("bonustype");

            if (App.AppInit)
            {
                Models.UserLogs userLogs = new Models.UserLogs();
                Models.UserInfo userInfo = Models.UserInfo.GetUserInfo();

                userLogs.LogData = data.ToString();
                userLogs.LogDate = DateTime.Now;
                userLogs.LogEvent = "GCM Data";
                userLogs.LogType = "Push Notification";
                userLogs.UserName = userInfo.UserName;
                userLogs.Save();
            }

            // The order of this else-if chain sets priority: a payload that carries both
            // canSendLogs and logout only takes this branch.
            if (!String.IsNullOrEmpty(canSendLogs))
            {
                // Only this branch supplies its own default title; the others fall back to the app
                // name inside SendNotification.
                if (String.IsNullOrEmpty(title)) { title = "Logs Enabled"; }

                if (App.AppInit)
                {
                    Models.UserInfo userInfo = Models.UserInfo.GetUserInfo();
                    userInfo.CanSendLog = 1;
                    userInfo.Save();
                }
                else
                {
                    // With the app not initialized, the flag is saved later by SplashActivity,
                    // which reads it from these extras.
                    intent = new Intent(ApplicationContext, typeof(SplashActivity));
                    intent.PutExtra("canSendLogs", "1");
                    intent.PutExtra("GcmBundleData", data.ToString());
                }

                // Each kind of push has its own request code: 3 logs, 4 logout, 0 token, 1 contact
                // move, 2 profile picture, 12 bonus.
                SendNotification(message, title, intent, 3);
            }
            else if (!String.IsNullOrEmpty(logout))
            {
                if (App.AppInit)
                {
                    Utils.GeneralUtils.Logout();
                    intent = new Intent(ApplicationContext, typeof(MainActivity));
                    // NewTask is needed to start an activity from a Service context, and ClearTop
                    // removes any activities above an existing MainActivity.
                    intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    StartActivity(intent);
                }
                else
                {
                    intent = new Intent(ApplicationContext, typeof(SplashActivity));
                    intent.PutExtra("logout", "1");
                    intent.PutExtra("GcmBundleData", data.ToString());
                }

                SendNotification(message, title, intent, 4);
            }
            else if (!String.IsNullOrEmpty(tokenNumber))
            {
                if (App.AppInit)
                {
                    VelreRex.Messages.MoveMessage Message = new VelreRex.Messages.MoveMessage();
                    Message.TokenNumber = tokenNumber;

                    // The send is posted to the Xamarin.Forms main thread, so subscribers run
                    // there and not on the thread that delivered the push.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.MessagingCenter.Send<VelreRex.Messages.MoveMessage>(Message, "StartMoveMessage");
                    });
                }
                else
                {
                    intent = new Intent(ApplicationContext, typeof(SplashActivity));
                    intent.PutExtra("tokenNumber", tokenNumber);
                    intent.PutExtra("GcmBundleData", data.ToString());
                }

                SendNotification(message, title, intent, 0);
            }
            else if (!String.IsNullOrEmpty(number) && !String.IsNullOrEmpty(status))
            {
                if (App.AppInit)
                {
                    // Every stored contact that matches the number is moved to the given status;
                    // if none match, nothing moves.
                    foreach (Models.UserContacts model in Models.UserContacts.GetUserContactsByNumber(number))
                    {
                        Utils.Recruitment.Move(model, status);
                    }

                    // A logged-in user gets a notification and a redirect to the tab named by
                    // status; otherwise no notification is posted and the page redirects to login.
                    if (Models.UserInfo.GetUserInfo().LoggedIn.Equals(1))
                    {
                        SendNotification(message, title, intent, 1);

                        VelreRex.Messages.JoinedRedirectionMessage Message = new VelreRex.Messages.JoinedRedirectionMessage();
                        Message.TabPage = status;

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            Xamarin.Forms.MessagingCenter.Send<VelreRex.Messages.JoinedRedirectionMessage>(Message, "JoinedRedirectionMessage");
                        });
                    }
                    else
                    {
                        VelreRex.Messages.JoinedRedirectionMessage Message = new VelreRex.Messages.JoinedRedirectionMessage();
                        Message.TabPage = "LoginRedirection";

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            Xamarin.Forms.MessagingCenter.Send<VelreRex.Messages.JoinedRedirectionMessage>(Message, "JoinedRedirectionMessage");
                        });
                    }
                }
                else
                {
                    intent = new Intent(ApplicationContext, typeof(SplashActivity));
                    intent.PutExtra("moveNumber", number);
                    intent.PutExtra("moveStatus", status);
                    intent.PutExtra("GcmBundleData", data.ToString());

                    SendNotification(message, title, intent, 1);
                }
            }
            else if (!String.IsNullOrEmpty(profilePic))
            {
                if (App.AppInit)
                {
                    // When the app is initialized, the image is downloaded without posting any
                    // notification.
                    Utils.GeneralUtils.DownloadProfileImage(null, profilePic, "1");
                }
                else
                {
                    intent = new Intent(ApplicationContext, typeof(SplashActivity));
                    intent.PutExtra("profilePic", profilePic);
                    intent.PutExtra("GcmBundleData", data.ToString());
                    SendNotification(message, title, intent, 2);
                }
            }
            else if (!String.IsNullOrEmpty(bonustype))
            {
                // This branch has no AppInit check and adds no extras, so a tap only opens
                // SplashActivity.
                intent = new Intent(ApplicationContext, typeof(SplashActivity));
                SendNotification(message, title, intent, 12);
            }
        }

        // Builds an auto-cancelling notification with the default sound and uses reqCode both as
        // the PendingIntent request code and as the notification id.
        private void SendNotification(string message, string title, Intent intent, int reqCode)
        {
            if (String.IsNullOrEmpty(title))
            {
                title = "VelreRex";
            }

            // UpdateCurrent keeps an existing PendingIntent with the same code but replaces its
            // extras. For example, a second logout push (code 4) swaps in its own bundle text and
            // also replaces the first notification.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, reqCode, intent, PendingIntentFlags.UpdateCurrent);

            Notification.Builder notificationBuilder = new Notification.Builder(this)
                .SetSmallIcon(Resource.Drawable.Icon)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetAutoCancel(true)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                .SetContentIntent(pendingIntent);

            // SetColor exists only from API 21 (Lollipop), so older devices skip it.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                notificationBuilder.SetColor(unchecked((int)0xFF284A8E));
            }

            NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.Notify(reqCode, notificationBuilder.Build());
        }
    }
}
