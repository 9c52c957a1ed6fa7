/*
 * Registers, through the Xamarin.Forms dependency attribute, an IAndroidDeviceType implementation
 * whose GetDeviceTypeID always returns the fixed number 3.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.AndroidDeviceType))]
namespace VelreRex.Droid
{
    public class AndroidDeviceType : IAndroidDeviceType
    {
        public int GetDeviceTypeID()
        {
            return 3;
        }
    }
}
