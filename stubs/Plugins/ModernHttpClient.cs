// Stand-in for the modernhttpclient package (ModernHttpClient): the native handler is the ordinary .NET handler.
namespace ModernHttpClient
{
    public class NativeMessageHandler : System.Net.Http.HttpClientHandler { }
}
