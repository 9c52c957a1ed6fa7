/*
 * Carries a completion flag, a string redirect flag and a token number string.
 */
namespace VelreRex.Messages
{
    public class MoveMessage
    {
        public bool isCompleted { get; set; }
        public string IsRedirecting { get; set; }
        public string TokenNumber { get; set; }

        public MoveMessage()
        {
            // A new message starts not completed, with IsRedirecting as the string "0" while
            // TokenNumber stays null.
            isCompleted = false;
            IsRedirecting = "0";
        }
    }
}
