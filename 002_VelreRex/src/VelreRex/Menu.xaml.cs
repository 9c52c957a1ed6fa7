/*
 * Builds the app's side menu as a column of tappable rows and sends each tap on to navigation.
 * Each time the page appears, OnAppearing creates a list of MenuPageItem entries, each pairing a
 * localized title with a target page type. It then clears menuStack and calls FillList once per
 * entry to add one row. Tapping a row passes that row's MenuPageItem to
 * MainPage.mainPageInstance.NavigateTo. Logout is an empty page type used as a menu target, and
 * SendLogs offers a static call that awaits the log-attachment request.
 */
using System;
using System.Collections.Generic;
using Models;
using SQLite;
using System.Threading.Tasks;
using Data;
using Xamarin.Forms;

namespace VelreRex
{
	public partial class Menu : ContentPage
	{
		public TapGestureRecognizer tapGestureRecognizer;
		public Menu()
		{
			InitializeComponent();
            this.Title = Resx.AppResources.lbl_menu;
            // Runs once per construction of the page, not on every appearance.
            UserInfo.GetUserInfo();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The list is rebuilt on every appearance, so titles are read from the resource
			// strings again each time. The order here is the order the rows appear on screen.
			var masterPageItems = new List<MenuPageItem>
			{
                new MenuPageItem
                {
                    Title = Resx.AppResources.lbl_home,
                    IconSource = "icn_dashboard.png",
                    TargetType = typeof (Dashboard)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_gamification_title,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (Gamification)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_my_team,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (ManageMyTeams)
                },
				new MenuPageItem
				{
					Title = Resx.AppResources.pg_add_member,
					IconSource = "icn_logs.png",
					TargetType = typeof (ContactsMainPage)
				},
                new MenuPageItem
                {
                    Title = Resx.AppResources.lbl_account_summary,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (AccountSummaryPage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_brarevel_tv,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (VelreRex.View.BRAREVEL.LEOTVPage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_renrotor,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (VelreRex.View.RenroTorPage)
                },
                 new MenuPageItem
                {
                    Title = Resx.AppResources.lbl_buy_products,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (VelreRex.View.BRAREVEL.BPpage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.lbl_brarevel_ecosystem,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (BRAREVEL_EcosystemPage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.lbl_leocoin_ecosystem,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (BRAREVELCoin_EcosystemPage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_download,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (DownloadsPage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_feedback_title,
                    IconSource = "icn_logs.png",
                    TargetType = typeof (Feedback)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.pg_change_lang_setting,
                    IconSource = "icn_language.png",
                    TargetType = typeof (ChangeLanguage)
                },
                new MenuPageItem
                {
                    Title = Resx.AppResources.lbl_logout,
                    IconSource = "icn_language.png",
                    TargetType = typeof (Logout)
                },
			};

			// Without this clear, each return to the page would append a second copy of every row.
			menuStack.Children.Clear();
			foreach(var item in masterPageItems)
				this.FillList(item);
		}

		void FillList(MenuPageItem item)
		{
			var stackBoard = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			var layout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			// A translucent black backdrop for the row. Its 3-unit bottom margin leaves a gap
			// under each row that separates it from the next one.
			var boxView = new BoxView
			{
				BackgroundColor = Color.Black,
				Opacity = 0.15,
				Margin = new Thickness(0, 0, 0, 3),
			};

			// With AbsoluteLayoutFlags.All the rectangle (0,0,1,1) is proportional, so the box
			// covers the whole AbsoluteLayout at any size.
			AbsoluteLayout.SetLayoutBounds(boxView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(boxView, AbsoluteLayoutFlags.All);
			layout.Children.Add(boxView);

			var stack = new StackLayout
			{
				Spacing = 3,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(15, 0, 0, 0),
			};
			// Uses the same full-size proportional bounds, and it is added after the box, so the
			// text row is drawn on top of the backdrop.
			AbsoluteLayout.SetLayoutFlags(stack, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(stack, new Rectangle(0, 0, 1, 1));
			layout.Children.Add(stack);

			var label = new BrarevelFontLabel
			{
				TextColor = Color.FromHex("#ededed"),
				Text = item.Title,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
			};
		    stack.Children.Add(label);

		    // The label's StartAndExpand lets it take the spare width, which pushes this arrow to
		    // the right end of the row.
		    var imgArrow = new Image
		    {
		        Source = "btn_up.png",
                Aspect = Aspect.AspectFit,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.End
		    };
		    stack.Children.Add(imgArrow);

            stackBoard.Children.Add(layout);

			menuStack.Children.Add(stackBoard);
			// A new recognizer is created for every row, and the field is overwritten on each
			// call, so it ends up referring to the last row's recognizer. Each lambda captures its
			// own item parameter, so every row navigates to its own target.
			tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (s, e) => {
				MainPage.mainPageInstance.NavigateTo(item);
			};
			// The recognizer is attached to the AbsoluteLayout that holds both the backdrop and
			// the text, so the row's whole area is the tap target.
			layout.GestureRecognizers.Add(tapGestureRecognizer);
		}
	}

	/// <summary>
	/// Serves as the TargetType of the logout menu entry and has no content of its own here.
	/// </summary>
	public class Logout : ContentPage
	{
		public Logout()
		{
		}
	}

	/// <summary>
	/// Describes one menu row. Title is shown as the label, and the whole item, including
	/// TargetType, is handed to NavigateTo when the row is tapped.
	/// </summary>
	public class MenuPageItem
	{
		public string Title { get; set; }

		public string IconSource { get; set; }

		public Type TargetType { get; set; }
	}

	public class SendLogs : ContentPage
	{
		/// <summary>
		/// Awaits Data.WSRecruitment.AppLogsAttachment and returns its ResponseStatus unchanged. It
		/// is static, so it can be called without creating the page.
		/// </summary>
		public static async Task<ResponseStatus> SendEmail()
		{
			return await global::Data.WSRecruitment.AppLogsAttachment();
		}
	}
}
