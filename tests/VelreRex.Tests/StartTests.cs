using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Stubs;
using Xunit;

namespace VelreRex.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void NewUserSeesTheMarketingSliderAndAMemberWhoLoggedInBeforeStartsOnTheMainPage()
        {
            // A new member has no saved user, so the first start shows the marketing slider.
            StartDroid();
            Assert.IsType<MarketingPage>(FormsPlatform.VisiblePages.First());

            AndroidSystem.Destroy();
            MainLoop.Pump();
            LoginAs();
            var user = global::Models.UserInfo.GetUserInfo();
            // The second start must open MainPage, so the member is logged in and DontShowWelcome
            // is saved as 1 before the app is destroyed.
            user.DontShowWelcome = 1;
            user.Save();
            AndroidSystem.Destroy();
            MainLoop.Pump();

            StartDroid();
            Assert.IsType<MainPage>(FormsPlatform.VisiblePages.First());
        }

        [Fact]
        public void TheIosHeadStartsThroughFinishedLaunchingOnTheMarketingSlider()
        {
            StartIos();
            // The iOS head sets its page later, so wait until a page is current before checking
            // it.
            Pump(() => FormsPlatform.CurrentPage != null);
            Assert.IsType<MarketingPage>(FormsPlatform.VisiblePages.First());
            Assert.Equal(Device.iOS, Device.RuntimePlatform);
            Assert.IsType<VelreRex.iOS.BaseUrl_iOS>(DependencyService.Get<IBaseUrl>());
            IOSSystem.Background();
        }
    }
}
