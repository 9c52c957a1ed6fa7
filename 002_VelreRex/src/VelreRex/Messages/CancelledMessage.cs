namespace VelreRex.Messages
{
    /// <summary>
    /// Message sent when a download is cancelled, carrying optional text.
    /// </summary>
    public class CancelledMessage
    {
        public string Message { get; set; }
    }
}
