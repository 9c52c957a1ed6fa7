/*
 * When the instance ID token is refreshed, this service starts RegistrationIntentService to fetch
 * and register a new token.
 */
using Android.App;
using Android.Content;
using Android.Gms.Iid;

namespace VelreRex.Droid
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    class MyInstanceIDListenerService : InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {
            var intent = new Intent(this, typeof(RegistrationIntentService));
            StartService(intent);
        }
    }
}
