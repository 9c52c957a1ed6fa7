using UIKit;
using CoreGraphics;
using Xamarin.Forms;

[assembly: Dependency(typeof(VelreRex.iOS.ScreenInfo))]
namespace VelreRex.iOS
{
    public class ScreenInfo : IDevice
    {
        CGRect screenRect;

        public ScreenInfo()
        {
            UIScreen iOSScreen = UIScreen.MainScreen;
            // ApplicationFrame leaves out the status bar, so the height is smaller than the full
            // screen bounds.
            double uiWidth = iOSScreen.ApplicationFrame.Width;
            double uiHeight = iOSScreen.ApplicationFrame.Height;

            screenRect = new CGRect(0, 0, uiWidth, uiHeight);
        }
        public System.Collections.Generic.Dictionary<string, string> GetScreenSize() { return new System.Collections.Generic.Dictionary<string, string> { { "Width", screenRect.Width.ToString() }, { "Height", screenRect.Height.ToString() } }; }
        public bool IsRooted() { return false; }
    }
}
