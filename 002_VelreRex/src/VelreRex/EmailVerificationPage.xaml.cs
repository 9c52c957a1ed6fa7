using System;
using Utils;
using Xamarin.Forms;

namespace VelreRex
{
    public partial class EmailVerificationPage : ContentPage
    {
        public EmailVerificationPage()
        {
            InitializeComponent();
        }

        async void RedirectTo(object sender, EventArgs e)
        {
            // The sign-in page replaces the main page instead of being pushed.
            await GeneralUtils.SetMainPage(new LoginPage());
        }
    }
}
