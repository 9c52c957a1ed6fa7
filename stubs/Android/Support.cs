// Stand-in for the Android support libraries (Android.Support.V4.App.NotificationCompat,
// Android.Support.V4.Content, Android.Support.V7.App.AppCompatActivity) and Google Play services'
// GCM (Android.Gms.Gcm, Android.Gms.Iid), with only the members the app calls. GCM is shut down:
// asking it for a token fails as it does on a phone today.
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string cs) => this;
        }

        public class Builder : Java.Lang.Object
        {
            string title, text;
            PendingIntent contentIntent;

            public Builder(Context context) { }
            /// <summary>
            /// Only title, text and content intent reach the notification; every other setter is
            /// dropped, while Android applies them.
            /// </summary>
            public Notification Build() => new Notification { Title = title, Text = text, ContentIntent = contentIntent };
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetContentIntent(PendingIntent intent) { contentIntent = intent; return this; }
            public Builder SetContentText(string text) { this.text = text; return this; }
            public Builder SetContentTitle(string title) { this.title = title; return this; }
            public Builder SetGroup(string groupKey) => this;
            public Builder SetLocalOnly(bool b) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetOnlyAlertOnce(bool b) => this;
            public Builder SetPriority(int pri) => this;
            public Builder SetProgress(int max, int progress, bool indeterminate) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetSortKey(string sortKey) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetStyle(Style style) => this;
            public Builder SetVibrate(long[] pattern) => this;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat { }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity { }
}

namespace Android.Gms.Gcm
{
    public class GcmListenerService : Service
    {
        public override IBinder OnBind(Intent intent) => null;
        public virtual void OnMessageReceived(string from, Bundle data) { }
    }

    public class GcmPubSub : Java.Lang.Object
    {
        public static GcmPubSub GetInstance(Context context) => new GcmPubSub();
        public void Subscribe(string registrationToken, string topic, Bundle extras) { }
    }

    public static class GoogleCloudMessaging
    {
        public static string InstanceIdScope => "GCM";
    }
}

namespace Android.Gms.Iid
{
    public class InstanceID : Java.Lang.Object
    {
        public static InstanceID GetInstance(Context context) => new InstanceID();
        public string GetToken(string authorizedEntity, string scope, Bundle extras) => throw new Java.IO.IOException("SERVICE_NOT_AVAILABLE");
    }

    public class InstanceIDListenerService : Service
    {
        public override IBinder OnBind(Intent intent) => null;
        public virtual void OnTokenRefresh() { }
    }
}
