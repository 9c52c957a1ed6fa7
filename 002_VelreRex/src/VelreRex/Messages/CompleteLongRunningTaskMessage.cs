/*
 * Carries no data, so only its type tells it apart from other messages.
 */
namespace VelreRex.Messages
{
    public class CompleteLongRunningTaskMessage
    {
    }
}
