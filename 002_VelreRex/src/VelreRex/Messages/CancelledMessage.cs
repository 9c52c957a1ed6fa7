namespace VelreRex.Messages
{
    /// <summary>
    /// Sent when the contact load is cancelled, or with a reason when the back end cannot be
    /// reached.
    /// </summary>
    public class CancelledMessage
    {
        public string Message { get; set; }
    }
}
