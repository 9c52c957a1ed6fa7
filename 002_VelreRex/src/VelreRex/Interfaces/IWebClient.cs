/*
 * Declares a download of a URL under a file name, and sharing by file name.
 */
namespace VelreRex.Interfaces
{
    public interface IWebClient
    {
        void DownloadUrl(string urlToDownload, string fileName);
        void MyShare(string fileName);
    }
}
