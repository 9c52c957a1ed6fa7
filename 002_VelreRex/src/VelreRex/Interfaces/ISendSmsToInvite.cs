/*
 * Declares one call that takes a phone number and the SMS text to send to it.
 */
namespace VelreRex.Interfaces
{
    public interface ISendSmsToInvite
    {
        void SendSMStoInvite(string originalNumber, string smsText);
    }
}
