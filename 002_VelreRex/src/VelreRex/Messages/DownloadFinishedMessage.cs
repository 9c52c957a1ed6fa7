/*
 * Holds the URL, file path, user name and user-picture flag of a finished download.
 */
namespace VelreRex.Messages
{
    public class DownloadFinishedMessage
    {
        public string Url { get; set; }
        public string FilePath { get; set; }
        public string UserName { get; set; }
        public string IsUserPic { get; set; }

        public DownloadFinishedMessage()
        {
            // The flag is a string, so each new message starts with the text "1".
            IsUserPic = "1";
        }
    }
}
