using System;
using Xamarin.Forms;

namespace VelreRex
{
    /// <summary>
    /// Shows a downloaded file; DownloadsPage pushes it modally.
    /// </summary>
    public partial class WebViewIOS : ContentPage
    {
        public WebViewIOS(string filePath)
        {
            InitializeComponent();
            // A local path becomes a file:// address, which the WebView can load.
            web_file.Source = new Uri(filePath).AbsoluteUri;
        }

        async void Close(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }
    }
}
