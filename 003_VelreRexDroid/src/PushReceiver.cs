/*
 * Handles broadcasts with the action "pushy.me" and reacts to one kind of push per broadcast. Once
 * the app is initialised, it logs the raw extras. It then checks the log, logout, token, move,
 * profile-picture and bonus extras in that fixed order and acts only on the first one that is
 * non-empty. When App.AppInit is true, most branches act at once. Otherwise the branch builds a
 * SplashActivity intent carrying the same key plus the raw extras as "GcmBundleData", so the
 * action can run after startup when the user taps the notification. SendNotification posts the
 * notification under a request code chosen per branch.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Xamarin.Forms;
using Models;
using Utils;
using VelreRex.Messages;

namespace VelreRex.Droid
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "pushy.me" })]
    public class PushReceiver : BroadcastReceiver
    {
        public override async void OnReceive(Context context, Intent intent)
        {
            // A missing extra comes back as null, and the IsNullOrEmpty checks below treat null
            // the same as absent.
            string message = intent.GetStringExtra("message");
            string title = intent.GetStringExtra("title");
            string moveStatus = intent.GetStringExtra("status");
            string moveNumber = intent.GetStringExtra("number");
            string pushLogs = intent.GetStringExtra("canSendLogs");
            string tokenNumber = intent.GetStringExtra("tokenNumber");
            string pushLogout = intent.GetStringExtra("logout");
            string pushProfilePic = intent.GetStringExtra("profilePic");
            string pushbonustype = intent.GetStringExtra("bonustype");
            // This is the Bundle's ToString text rather than the bundle itself. It is forwarded to
            // SplashActivity as "GcmBundleData".
            string data = intent.Extras.ToString();

            // Logging is skipped before initialisation because it reads the current user through
            // UserInfo.
            if (App.AppInit)
            {
                UserLogs userLogs = new UserLogs
                {
                    LogData = intent.Extras.ToString(),
                    LogDate = DateTime.Now,
                    LogEvent = "Pushy Data",
                    LogType = "Push Notification",
                    UserName = UserInfo.GetUserInfo().UserName,
                };
                userLogs.Save();
            }

            // Any non-empty value switches log sending on; the value itself is never checked.
            if (!string.IsNullOrEmpty(pushLogs))
            {
                if (string.IsNullOrEmpty(title))
                {
                    title = "Logs Enabled";
                }
                if (App.AppInit)
                {
                    var objUser = UserInfo.GetUserInfo();
                    objUser.CanSendLog = 1;
                    objUser.Save();
                }
                else
                {
                    // The incoming intent is replaced so that tapping the notification opens the
                    // splash screen with the flag set to "1".
                    intent = new Intent(context, typeof(SplashActivity));
                    intent.PutExtra("canSendLogs", "1");
                    intent.PutExtra("GcmBundleData", data);
                }
                SendNotification(message, title, intent, 3, context);
                return;
            }

            if (!string.IsNullOrEmpty(pushLogout))
            {
                if (App.AppInit)
                {
                    // This logs out and reopens MainActivity. ClearTop drops the activities
                    // stacked above it, and NewTask is needed because a receiver context has no
                    // task of its own.
                    GeneralUtils.Logout();
                    intent = new Intent(context, typeof(MainActivity));

                        intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                        BRAREVELActivity.ActivityBegin(intent, context);
                   
                }
                else
                {
                    intent = new Intent(context, typeof(SplashActivity));
                    intent.PutExtra("logout", "1");
                    intent.PutExtra("GcmBundleData", data);
                }
                SendNotification(message, title, intent, 4, context);
                return;
            }

            if (!string.IsNullOrEmpty(tokenNumber))
            {
                if (App.AppInit)
                {
                    MoveMessage Message = new MoveMessage();
                    Message.TokenNumber = tokenNumber;
                    // The message is posted on the main thread, so subscribers can update the UI
                    // directly.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Send(Message, "StartMoveMessage");
                    });
                }
                else
                {
                    intent = new Intent(context, typeof(SplashActivity));
                    intent.PutExtra("tokenNumber", tokenNumber);
                    intent.PutExtra("GcmBundleData", data);
                }
                SendNotification(message, title, intent, 0, context);
                return;
            }

            // Both the number and the status must be present; having only one of them falls
            // through to the checks below.
            if (!string.IsNullOrEmpty(moveNumber) && !string.IsNullOrEmpty(moveStatus))
            {
                if (App.AppInit)
                {
                    // Every contact matching the number is moved to the given status, so duplicate
                    // entries are all updated.
                    foreach (UserContacts joinedrecruit in UserContacts.GetUserContactsByNumber(moveNumber))
                    {
                        Recruitment.Move(joinedrecruit, moveStatus);
                    }
                    // A logged-in user gets a notification and a redirect to the tab named by the
                    // status. Otherwise no notification is shown and the redirect goes to the
                    // login page.
                    if (UserInfo.GetUserInfo().LoggedIn.Equals(1)) // Logged in (send notification)
                    {
                        SendNotification(message, title, intent, 1, context);

                        JoinedRedirectionMessage Message = new JoinedRedirectionMessage();
                        Message.TabPage = moveStatus;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MessagingCenter.Send(Message, "JoinedRedirectionMessage");
                        });
                    }
                    else // No login - (Do not send notification)
                    {                        
                        JoinedRedirectionMessage Message = new JoinedRedirectionMessage();
                        Message.TabPage = "LoginRedirection";
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MessagingCenter.Send(Message, "JoinedRedirectionMessage");
                        });
                    }
                }
                else
                {
                    intent = new Intent(context, typeof(SplashActivity));
                    intent.PutExtra("moveNumber", moveNumber);
                    intent.PutExtra("moveStatus", moveStatus);
                    intent.PutExtra("GcmBundleData", data);

                    SendNotification(message, title, intent, 1, context);
                }

               
                return;
            }

            if (!string.IsNullOrEmpty(pushProfilePic))
            {
                if (App.AppInit)
                {
                    // After initialisation the image is downloaded silently, and no notification
                    // is shown for this kind of push.
                    GeneralUtils.DownloadProfileImage(null, pushProfilePic, "1");
                }
                else
                {
                    intent = new Intent(context, typeof(SplashActivity));
                    intent.PutExtra("profilePic", pushProfilePic);
                    intent.PutExtra("GcmBundleData", data);
                    SendNotification(message, title, intent, 2, context);
                }
                return;
            }


            // Bonus pushes always open the splash screen with no extras, whatever the value of
            // AppInit. A push that matches none of the keys shows nothing and is only logged.
            if(!string.IsNullOrEmpty(pushbonustype)) {
            
                intent = new Intent(context, typeof(SplashActivity));

                SendNotification(message, title, intent, 12, context);
                return;
            }
        }
    
    
        // reqCode serves as both the PendingIntent request code and the notification id. With
        // UpdateCurrent, a new push of the same kind (for example code 1 for moves) replaces the
        // earlier notification and refreshes its intent extras.
        void SendNotification ( string message, string title, Intent intent, int reqCode, Context context)
        {
            if(string.IsNullOrEmpty(title))
            {
                title = "VelreRex";
            }
            var pendingIntent = PendingIntent.GetActivity (context, reqCode, intent, PendingIntentFlags.UpdateCurrent);
            var notificationBuilder = new Notification.Builder (context)
    
                .SetSmallIcon (Resource.Drawable.Icon)
                .SetContentTitle (title) 
                .SetContentText (message)
                .SetAutoCancel (true)
                .SetSound (RingtoneManager.GetDefaultUri (RingtoneType.Notification))
                .SetContentIntent (pendingIntent);
    
            // Set color for notification (Android LOLLIPOP and above)
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // SetColor is only available from Lollipop on. The unchecked cast is needed
                // because this opaque ARGB value is larger than int.MaxValue.
                notificationBuilder.SetColor(unchecked((int)0xFF284A8E));
            }

            var notificationManager = (NotificationManager) context.GetSystemService (Context.NotificationService);
            // Reusing the same id replaces an existing notification instead of adding another one.
            notificationManager.Notify (reqCode, notificationBuilder.Build ());
        }
    }
}
