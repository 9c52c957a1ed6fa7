using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace VelreRex.Droid
{
    public class AndroidDeviceType : IAndroidDeviceType
    {
        public int GetDeviceTypeID()
        {
            // Always 3 on Android; no device information is read.
            return 3;
        }
    }
}
