/*
 * Declares one Notify call that takes an action string, body text and an integer badge.
 */
namespace Models
{
    public interface ILocalNotification
    {
        void Notify(string action, string body, int badge);
    }
}
