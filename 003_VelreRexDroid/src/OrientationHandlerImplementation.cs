/*
 * Sets the requested orientation of the current Forms activity. ForceLandscape sets FullUser,
 * which leaves rotation to the sensor and the user's setting, and ForcePortrait locks the activity
 * to portrait. Both cast Forms.Context to Activity, so that context must be one.
 */
using Xamarin.Forms;
using Android.Content.PM;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.OrientationHandlerImplementation))]
namespace VelreRex.Droid
{
    public class OrientationHandlerImplementation : IOrientationHandler
    {
        public void ForceLandscape()
        {
            var activity = (Activity)Forms.Context;
            activity.RequestedOrientation = ScreenOrientation.FullUser;
        }

        public void ForcePortrait()
        {
            var activity = (Activity)Forms.Context;
            activity.RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
}
