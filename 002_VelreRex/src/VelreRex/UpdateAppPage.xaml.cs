/*
 * Opens an app store page chosen by the stored user's device type when the update button is
 * tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPage : ContentPage
    {
        /// <summary>
        /// Read once when the page is built, so the device type is fixed for the page's lifetime.
        /// </summary>
        UserInfo user = UserInfo.GetUserInfo();

        public UpdateAppPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Type 1 opens the iOS store page, type 2 the Android one and type 3 a third store page;
        /// any other type makes the tap do nothing.
        /// </summary>
        private void UpdateBtnTapped(object sender, EventArgs e)
        {
            if (user.DeviceTypeId == 1) // ios / iphone
            {
                Device.OpenUri(new Uri("https://itunes.apple.com/us/app/sample-app/id000000000?ls=1&mt=8"));
            }
            else
            {
                if (user.DeviceTypeId == 2) // android
                {
                    Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.example.sampleapp"));
                }
                else
                {
                    if (user.DeviceTypeId == 3)
                    {
                        Device.OpenUri(new Uri("http://shouji.baidu.com/software/00000000.html"));
                    }
                }
            }
        }
    }
}
