/*
 * Carries a single string property, TabPage, and nothing else.
 */
namespace VelreRex.Messages
{
    public class JoinedRedirectionMessage
    {
        public string TabPage { get; set; }
    }
}
