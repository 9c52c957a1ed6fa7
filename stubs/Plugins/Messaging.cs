// Stand-in for the Xam.Plugins.Messaging plugin (Plugin.Messaging): the SMS messenger hands each message to the phone record.
using System.Collections.Generic;

namespace Plugin.Messaging
{
    public static class MessagingPlugin
    {
        public static SmsTask SmsMessenger { get; } = new SmsTask();
    }

    public class SmsTask
    {
        public bool CanSendSms => true;

        public void SendSms(string recipient, string message)
        {
            Stubs.Phone.SentSms.Add(new KeyValuePair<string, string>(recipient, message));
        }
    }
}
