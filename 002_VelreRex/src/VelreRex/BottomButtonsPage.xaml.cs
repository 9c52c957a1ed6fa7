/*
 * A bottom bar that shows the signed-in user's framed profile picture and handles the bar's
 * navigation taps. The constructor reads UserInfo once and fills the plain properties. It then
 * chooses an image path by platform: Android sets its image straight from the stored picture
 * string, and other platforms build a cached URI source. A DownloadMessage subscription later
 * replaces the Android picture with a local file. BindingContext is set to the bar itself, so the
 * XAML binds to these properties, and the Gamification tap hands DidReloadGaming on to the next
 * page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using Utils;
using Data;
using VelreRex.Messages;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BottomButtonsPage : AbsoluteLayout
	{
        /// <summary>
        /// Plain auto-properties raise no change notification, so bindings see only the values
        /// already set when BindingContext is assigned at the end of the constructor.
        /// </summary>
        public string isAndroid { get; set; }
        public string UserProfilePic { get; set; }
        public string FrameName { get; set; }

        /// <summary>
        /// Registered under the name "hasContacts" with a default of false, so the XAML can set or
        /// bind it like any other bindable property.
        /// </summary>
        public static readonly BindableProperty hasContactsProperty = BindableProperty.Create("hasContacts", typeof(bool), typeof(BottomButtonsPage), false);

        static void HandleContactsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var rtabs = (BottomButtonsPage)bindable;
        }

        public bool hasContacts
        {
            get { return (bool)GetValue(hasContactsProperty); }
            set { SetValue(hasContactsProperty, value); }
        }

        public static readonly BindableProperty hasPlayProperty = BindableProperty.Create("hasPlay", typeof(bool), typeof(BottomButtonsPage), false);

        static void HandlePlayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var rtabs = (BottomButtonsPage)bindable;
        }

        public bool hasPlay
        {
            get { return (bool)GetValue(hasPlayProperty); }
            set { SetValue(hasPlayProperty, value); }
        }

        /// <summary>
        /// Defaults to false and is read only when Gamification is tapped, where its current value
        /// is passed to the new Gamification page.
        /// </summary>
        public static readonly BindableProperty DidReloadGamingProperty = BindableProperty.Create("DidReloadGaming", typeof(bool), typeof(BottomButtonsPage), false);

        public bool DidReloadGaming
        {
            get { return (bool)GetValue(DidReloadGamingProperty); }
            set { SetValue(DidReloadGamingProperty, value); }
        }

        public BottomButtonsPage ()
		{
			InitializeComponent ();

            var userInfo = UserInfo.GetUserInfo();
            UserProfilePic = userInfo.ProfilePic;

            // An empty or null stored frame falls back to "frame1.png", so the frame binding
            // always has a value.
            if (!string.IsNullOrEmpty(userInfo.FrameName))
                FrameName = userInfo.FrameName;
            else
                FrameName = "frame1.png";

            // A string rather than a bool, set to "1" on Android and "0" elsewhere, for the
            // bindings to test.
            isAndroid = "0";

            if (Device.OS == TargetPlatform.Android)
            {
                isAndroid = "1";
                profile_pic_droid.Source = userInfo.ProfilePic;
            }
            else if (!string.IsNullOrEmpty(UserProfilePic))
            {
                // An empty picture on iOS leaves the image unset; the subscription and
                // BindingContext below still follow.
                // Throws UriFormatException if the stored picture is not an absolute URI.
                UriImageSource source = new UriImageSource
                {
                    Uri = new Uri(UserProfilePic),
                    CacheValidity = App.CacheValidity,
                    CachingEnabled = true
                };
                profile_pic_ios.Source = source;
            }

            // Keyed on this bar instance. A message with an empty Url is ignored, and only the
            // Android image is ever updated by it.
            MessagingCenter.Subscribe<DownloadMessage>(this, "UpdateProfilePicMessage", (message) =>
            {
                if(!string.IsNullOrEmpty(message.Url))
                    profile_pic_droid.Source = ImageSource.FromFile(message.Url);
            });

            BindingContext = this;
        }
        void Dashboard(object sender, EventArgs e)
        {
            GeneralUtils.SetMainPage(new MainPage());
        }

        void Home(object sender, EventArgs e)
        {
            // Only fires the two UserContacts count requests, for all contacts and for status
            // "New". Nothing navigates here.
            UserContacts.GetUserContactsCount();
            UserContacts.GetContactsCountByStatus("New");
        }

        void Gamification(object sender, EventArgs e)
        {
            // When offline the tap returns silently, with no alert and no navigation.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                return;
            }
            GeneralUtils.SetMainPage(new Gamification(DidReloadGaming));
        }

        void Play(object sender, EventArgs e)
        {
        }
	}
}
