using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Stubs;
using Syncfusion.SfCarousel.XForms;
using VelreRex.View.BRAREVEL;
using VelreRexServer;
using Xamarin.Forms;
using Xunit;

namespace VelreRex.Tests
{
    /// <summary>
    /// Buying product packs and viewing a pack already bought, as a member who starts on the main
    /// page.
    /// </summary>
    public class PackTests : AppTest
    {
        /// <summary>A member who logged in before starts the app on the main page.</summary>
        MainPage Member()
        {
            LoginAs();
            var user = global::Models.UserInfo.GetUserInfo();
            // With the welcome page switched off, the restart below opens straight on MainPage,
            // which the assertion checks.
            user.DontShowWelcome = 1;
            user.Save();
            AndroidSystem.Destroy();
            MainLoop.Pump();
            StartDroid();
            return Assert.IsType<MainPage>(FormsPlatform.VisiblePages.First());
        }

        /// <summary>Taps the menu or dashboard row that shows the text.</summary>
        static void TapRow(Element root, string text)
        {
            Element e = All(root).OfType<Label>().First(l => l.Text == text);
            while (!(e is Xamarin.Forms.View v && v.GestureRecognizers.Count > 0)) e = e.Parent;
            Tap((Xamarin.Forms.View)e);
        }

        /// <summary>From the start as a member: "buy products" in the menu (or on the dashboard), then the pack's button.</summary>
        ContentPage OpenPack(string packKey, bool fromDashboard = false)
        {
            MainPage main = Member();
            TapRow(fromDashboard ? main.Detail : main.Master, Text("lbl_buy_products"));
            BPpage choice = WaitForPage<BPpage>();
            Click(ButtonWithText(choice, Text(packKey)));
            // The pack's page is pushed asynchronously, so wait until the choice page is no longer
            // current.
            Pump(() => !(FormsPlatform.CurrentPage is BPpage));
            return (ContentPage)FormsPlatform.CurrentPage;
        }

        /// <summary>The member logs in on another phone: the server replaces the session's TokenID.</summary>
        void LoginElsewhere()
        {
            using (var http = new HttpClient())
                http.PostAsync(Server.ApiUrl + "/login/Login", new StringContent($"{{\"UserName\":\"{SeedUser}\",\"Password\":\"{SeedPassword}\"}}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        [Theory]
        [InlineData("lbl_brarevel_value_pack", "brarevel", typeof(BuyProductBeforePurchase), false)]
        [InlineData("lbl_brarevel_gold_pack", "gold", typeof(BuyProductGoldBeforePurchase), true)]
        public void BuyAPack(string packKey, string family, Type pageType, bool fromDashboard)
        {
            ContentPage page = OpenPack(packKey, fromDashboard);
            Assert.IsType(pageType, page);
            var products = State.Products[family];
            var member = State.FindMember(SeedUser);
            Picker picker = Find<Picker>(page, "picker_buyproducts");
            SfCarousel carousel = Find<SfCarousel>(page, "carousel");
            Label chosen = Find<Label>(page, "lbl_picker_buyproducts");
            // The picker is filled and the HUD hidden only once the product call has returned.
            Pump(() => picker.Items.Count > 0 && !AndroidHUD.AndHUD.Shared.IsShowing);
            Assert.Equal(products.Select(p => p.ProductName), picker.Items);

            // Picker and carousel are kept in step both ways: moving one moves the other and
            // updates the chosen label.
            Assert.Equal(picker.SelectedIndex, carousel.SelectedIndex);
            carousel.SelectedIndex = 0;
            Assert.Equal((0, products[0].ProductName), (picker.SelectedIndex, chosen.Text));
            picker.SelectedIndex = products.Count - 1;
            Assert.Equal((products.Count - 1, products.Last().ProductName), (carousel.SelectedIndex, chosen.Text));

            Click(ButtonWithText(page, Text("lbl_buy_now")));
            // Buy now only opens a product link built for this member; no purchase is recorded and
            // no dialog is shown.
            Assert.Equal(ServerState.ProductUrl(products.Last(), member), Phone.OpenedUris.Last());
            TapHandler(page, "ViewFullRangeBtn_Tapped");
            Assert.Equal(State.ShopUrl.Replace("{CustomerId}", member.CustomerId), Phone.OpenedUris.Last());
            Assert.Empty(State.Purchases);
            Assert.Empty(FormsPlatform.Dialogs);
        }

        [Theory]
        [InlineData("lbl_brarevel_value_pack", "brarevel", "970", true, false)]
        [InlineData("lbl_brarevel_value_pack", "brarevel", "971", false, true)]
        [InlineData("lbl_brarevel_gold_pack", "gold", "982", true, false)]
        public void ViewThePurchasedPack(string packKey, string family, string productId, bool upgrade, bool vipRow)
        {
            // Started ten days ago, so the purchase counts as active and the after-purchase page
            // opens.
            var bought = State.RecordPurchase(SeedUser, family, productId, DateTime.UtcNow.Date.AddDays(-10));
            bought.Seminar_Activated = "1"; bought.Coreline_Activated = "3"; bought.Coreline_Completed = "2";
            bought.Skills_Activated = "4"; bought.Total_ApproxCoins = "120"; bought.Total_CoinGenerated = "30"; bought.Seminar_VIP_Activated = "1";
            ContentPage page = OpenPack(packKey);
            Label name = Find<Label>(page, "lbl_productname");
            Pump(() => name.Text != null);

            Assert.Equal(bought.ProductName, name.Text);
            // Dates show as their first ten characters, the date part without the time.
            Assert.Equal(bought.StartDate.Substring(0, 10), Find<Label>(page, "lbl_start_date").Text);
            Assert.Equal(bought.EndDate.Substring(0, 10), Find<Label>(page, "lbl_end_date").Text);
            int seminars = State.Products[family].First(p => p.ProductId == productId).Seminars;
            Assert.Equal(string.Format(Text("lbl_tickets"), 1), Find<Label>(page, "lbl_seminar_activated").Text);
            // Remaining tickets are the product's seminar count minus the one activated; a product
            // with 5 seminars shows 4.
            Assert.Equal(string.Format(Text("lbl_tickets"), seminars - 1), Find<Label>(page, "lbl_seminar_remaining").Text);
            Assert.Equal(string.Format(Text("lbl_courses"), 3), Find<Label>(page, "lbl_coreline_activated").Text);
            Assert.Equal(string.Format(Text("lbl_courses"), 2), Find<Label>(page, "lbl_coreline_completed").Text);
            Assert.Equal(string.Format(Text("lbl_courses"), 4), Find<Label>(page, "lbl_skills_activated").Text);
            // Skills completed is never set on the record, so the page shows 0.
            Assert.Equal(string.Format(Text("lbl_courses"), 0), Find<Label>(page, "lbl_skills_completed").Text);
            Assert.Equal(vipRow, All(page).OfType<Label>().Any(l => l.Text == "VIP"));
            // Coin totals and the upgrade row are asserted only for the value-pack family.
            if (family == "brarevel")
            {
                Assert.Equal(("120", "30"), (Find<Label>(page, "lbl_total_approx_coins").Text, Find<Label>(page, "lbl_total_coin_generated").Text));
                Assert.Equal(upgrade, Find<StackLayout>(page, "layout_upgrade").IsVisible);
            }
            if (upgrade)
            {
                TapHandler(page, "UpgradeProduct");
                Assert.Equal(bought.URL, Phone.OpenedUris.Last());
            }
        }

        [Fact]
        public void OnlyAnActivePackOfTheSameFamilyOpensTheAfterPurchasePage()
        {
            // None of these should count: one started two months ago, one is cancelled, and one is
            // from the gold family.
            State.RecordPurchase(SeedUser, "brarevel", "969", DateTime.UtcNow.Date.AddMonths(-2));
            State.RecordPurchase(SeedUser, "brarevel", "970").isCancelled = "true";
            State.RecordPurchase(SeedUser, "gold", "983");
            ContentPage before = Assert.IsType<BuyProductBeforePurchase>(OpenPack("lbl_brarevel_value_pack"));

            // Recorded after the page opened; only reopening the pack from the choice page picks
            // it up.
            State.RecordPurchase(SeedUser, "brarevel", "971", DateTime.UtcNow.Date.AddDays(-1));
            ((IMenuItemController)before.ToolbarItems.Single()).Activate();
            Click(ButtonWithText(WaitForPage<BPpage>(), Text("lbl_brarevel_value_pack")));
            Assert.Equal("VIP pack", Find<Label>(WaitForPage<BuyProductAfterPurchase>(), "lbl_productname").Text);
        }

        [Fact]
        public void AFailedPackCallShowsTheErrorAndStaysOnTheChoice()
        {
            MainPage main = Member();
            TapRow(main.Master, Text("lbl_buy_products"));
            BPpage choice = WaitForPage<BPpage>();

            // With no network the error is shown before any request is made.
            Phone.AirplaneMode = true;
            Click(ButtonWithText(choice, Text("lbl_brarevel_gold_pack")));
            Assert.Contains($"{Text("err_title")} | {Text("err_no_internet")}", DialogAfter(0).ToString());

            Phone.AirplaneMode = false;
            // A path the server does not serve makes the pack call fail with msg_not_sent_request.
            App.server_uri = Server.Url + "/missing";
            Click(ButtonWithText(choice, Text("lbl_brarevel_value_pack")));
            Assert.Contains($"{Text("err_title")} | {Text("msg_not_sent_request")}", DialogAfter(1).ToString());
            Settle();
            // After the failures settle, the app must still be on the same choice page, not on a
            // pack page.
            Assert.Same(choice, FormsPlatform.CurrentPage);
        }

        [Fact]
        public void AnExpiredSessionSignsOutWithE0061()
        {
            MainPage main = Member();
            LoginElsewhere();
            TapRow(main.Detail, Text("lbl_buy_products"));
            Click(ButtonWithText(WaitForPage<BPpage>(), Text("lbl_brarevel_gold_pack")));

            // The stale session makes the server answer E0061, which signs the member out.
            Assert.Contains($"{Text("err_title")} | {Text("E0061")}", DialogAfter(0).ToString());
            WaitForPage<LoginPage>();
            var user = global::Models.UserInfo.GetUserInfo();
            // Null and an empty TokenID both count as cleared.
            Assert.Equal((0, ""), (user.LoggedIn, user.TokenID ?? ""));
        }
    }
}
