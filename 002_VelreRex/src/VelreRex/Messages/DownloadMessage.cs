/*
 * Carries a download's source URL, image name, user name, picture flag, completion state, file
 * path and file name.
 */
namespace VelreRex.Messages
{
    public class DownloadMessage
    {
        public string Url { get; set; }
        public string ImageName { get; set; }
        public string UserName { get; set; }
        public string IsUserPic { get; set; }
        public bool IsCompleted { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }

        public DownloadMessage()
        {
            // Only IsUserPic gets a default, the text "1"; IsCompleted starts false and the other
            // strings start null.
            IsUserPic = "1";
        }
    }
}
