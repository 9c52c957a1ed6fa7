using Xamarin.Forms;
using UIKit;
using Foundation;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.OrientationHandlerImplementation))]
namespace VelreRex.iOS
{
    public class OrientationHandlerImplementation : IOrientationHandler
    {
        public void ForceLandscape()
        {
            // The private "orientation" key is set through key-value coding. The page still has to
            // allow landscape for the rotation to stay.
            var value = (int)UIInterfaceOrientation.LandscapeRight;
            UIDevice.CurrentDevice.SetValueForKey(new NSNumber(value), new NSString("orientation"));

        }

        public void ForcePortrait()
        {
            var value = (int)UIInterfaceOrientation.Portrait;
            UIDevice.CurrentDevice.SetValueForKey(new NSNumber(value), new NSString("orientation"));
        }
    }
}
