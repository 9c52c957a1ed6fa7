/*
 * Opens the device's messaging app with a prefilled recipient and message, registered as the
 * Xamarin.Forms dependency for the shared SMS-invite interface.
 */
using Android.Content;
using Android.Net;
using VelreRex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.SendSmsToInvite))]
namespace VelreRex.Droid
{
    public class SendSmsToInvite : ISendSmsToInvite
    {
        public void SendSMStoInvite(string originalNumber, string smsText)
        {
          Intent sendIntent = new Intent("android.intent.action.SENDTO");
          // The smsto: scheme routes this SENDTO intent to messaging apps, which then use the
          // sms_body extra.
          sendIntent.SetData(Uri.Parse("smsto:" + originalNumber));
          sendIntent.PutExtra("sms_body", smsText);
          // MainActivity.Instance must already be set, so call this only after the main activity
          // exists.
          MainActivity.Instance.StartActivity(sendIntent);
        }
    }
}
