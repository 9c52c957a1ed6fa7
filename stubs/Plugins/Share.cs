// Stand-in for the Plugin.Share plugin (Plugin.Share, Plugin.Share.Abstractions): shared text and url go to the phone record.
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static ShareImplementation Current { get; } = new ShareImplementation();
    }

    public class ShareImplementation
    {
        public Task<bool> Share(ShareMessage message, ShareOptions options = null)
        {
            Stubs.Phone.Shared.Add(message.Text + message.Url);
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class ShareOptions { }
}
