using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Stubs;
using Xamarin.Forms;
using Xunit;
using XView = Xamarin.Forms.View;

namespace VelreRex.Tests
{
    // Jobs J37-J42: downloads, sharing a link, the background download, feedback, language, app logs.
    public class ToolsTests : AppTest
    {
        /// <summary>Logs in and goes on from the welcome slider to the main page.</summary>
        MainPage LoginToMain()
        {
            LoginAs();
            // The welcome slider shows only for some members; when it does, its button leads on to
            // the main page.
            Welcome welcome = FormsPlatform.VisiblePages.OfType<Welcome>().FirstOrDefault();
            if (welcome != null) Click(ButtonWithText(welcome, Text("pg_add_member")));
            return WaitForPage<MainPage>();
        }

        /// <summary>Logs in, goes on to the main page and taps the menu row with the given title.</summary>
        T OpenFromMenu<T>(string titleKey) where T : Page
        {
            MainPage main = LoginToMain();
            // The menu fills in later, so wait for the row's label first.
            Pump(() => All(main.Master).OfType<Label>().Any(l => l.Text == Text(titleKey)));
            // The label's grandparent view is tapped as the row.
            Tap((XView)All(main.Master).OfType<Label>().First(l => l.Text == Text(titleKey)).Parent.Parent);
            return WaitForPage<T>();
        }

        /// <summary>
        /// A list with no ItemsSource yet gives an empty list, so waits can poll before the page
        /// loads.
        /// </summary>
        static List<DownloadsData> Items(ListView list) => (list.ItemsSource as IEnumerable)?.Cast<DownloadsData>().ToList() ?? new List<DownloadsData>();

        DownloadsPage OpenDownloads()
        {
            DownloadsPage page = OpenFromMenu<DownloadsPage>("pg_download");
            // The filter test needs both the rows and the file types loaded.
            Pump(() => Items(Find<ListView>(page, "lvDownloadList")).Count > 0 && Find<Picker>(page, "fileTypeDropdown").ItemsSource != null);
            return page;
        }

        /// <summary>
        /// Id 3, English, dated later than the seeded rows, so it sorts first.
        /// </summary>
        void AddNewestEnglishDownload(string file, string name) => State.Downloads.Add(new JsonObject
        {
            ["Download_id"] = 3, ["Icon_file"] = "icn-pdf.png", ["Download_File"] = file, ["File_Name"] = name, ["Thumbnail"] = "thumb.png",
            ["UpdatedDate"] = "2024-04-01T00:00:00", ["FileType"] = "PDF", ["LanguageId"] = 1, ["LanguageName"] = "English",
        });

        /// <summary>A row's cell as the list shows it (its views bound to the row).</summary>
        static ViewCell Row(ListView list, int index) => (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index];

        [Fact]
        public void J37_DownloadsShowTheMembersLanguageNewestFirstAndARowIsFetchedFromTheServerThenOpened()
        {
            AddNewestEnglishDownload("VelreRex Logo.png", "Logo (English)");
            DownloadsPage page = OpenDownloads();
            ListView list = Find<ListView>(page, "lvDownloadList");
            // VelreRex Logo is in another language, so the English member sees only the added row
            // and the Guide, newest first.
            Assert.Equal(new[] { "Logo (English)", "VelreRex Guide" }, Items(list).Select(d => d.File_Name));
            Assert.Equal("English", Find<Label>(page, "lblLanguageDropdown").Text);

            // Selecting a row starts its download; the saved name has spaces as underscores,
            // "VelreRex Guide.pdf" becoming "VelreRex_Guide.pdf".
            list.SelectedItem = Items(list)[1];
            string saved = Path.Combine(Home, "Download", "VelreRex_Guide.pdf");
            Pump(() => AndroidSystem.Notifications.Values.Any(n => n.Title == "VelreRex_Guide.pdf" && n.Text == "Download Completed"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(State.FilesDir, "Stuff", "VelreRex Guide.pdf")), File.ReadAllBytes(saved));

            // A half file left by an earlier run is deleted; the saved file is opened, not fetched again.
            Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(null).Edit().PutStringSet("pending_files", new List<string> { "Old_Film.pdf" }).Apply();
            string half = Path.Combine(Home, "Download", "Old_Film.pdf");
            // A 10-byte file named in pending_files, as an unfinished download leaves it.
            File.WriteAllBytes(half, new byte[10]);
            list.SelectedItem = Items(list)[1];
            Pump(() => Phone.OpenedUris.Contains("file://" + saved));
            Assert.False(File.Exists(half));
        }

        [Fact]
        public void J38_TheShareIconSharesTheFilesTitleSizeAndAWorkingLink()
        {
            DownloadsPage page = OpenDownloads();
            TapHandler(Row(Find<ListView>(page, "lvDownloadList"), 0).View, "ShareUrl");
            // The link keeps the server name with the space escaped as %20, not the underscored
            // saved name.
            string link = Server.Url + "/assets/Stuff/VelreRex%20Guide.pdf";
            Assert.Equal("Title: VelreRex Guide\n File Size: 588 B\nLink: " + link, Assert.Single(Phone.Shared));
            using var http = new HttpClient();
            // The shared link serves the same 588 bytes the text names.
            Assert.Equal(588, http.Send(new HttpRequestMessage(HttpMethod.Get, link)).EnsureSuccessStatusCode().Content.Headers.ContentLength);
        }

        [Fact]
        public void J39_TheDownloadIconRunsABackgroundDownloadWithProgressAndATapOnTheFinishedNotificationOpensTheFile()
        {
            // 1 << 20 is 1,048,576 bytes, enough for a progress notification before completion;
            // the server then serves from this folder.
            string files = Directory.CreateDirectory(Path.Combine(Home, "server", "Stuff")).FullName;
            File.WriteAllBytes(Path.Combine(files, "VelreRex Film.pdf"), Enumerable.Range(0, 1 << 20).Select(i => (byte)i).ToArray());
            State.FilesDir = Path.GetDirectoryName(files);
            AddNewestEnglishDownload("VelreRex Film.pdf", "VelreRex Film");
            // An older English row whose file the server lacks.
            State.Downloads.Add(new JsonObject
            {
                ["Download_id"] = 4, ["Icon_file"] = "icn-pdf.png", ["Download_File"] = "Gone.pdf", ["File_Name"] = "Gone", ["Thumbnail"] = "thumb.png",
                ["UpdatedDate"] = "2024-01-01T00:00:00", ["FileType"] = "PDF", ["LanguageId"] = 1, ["LanguageName"] = "English",
            });
            DownloadsPage page = OpenDownloads();

            // Row 0 is the newest row, the Film.
            TapHandler(Row(Find<ListView>(page, "lvDownloadList"), 0).View, "DownloadFiles");
            Pump(() => AndroidSystem.Notifications.Values.Any(n => n.Text == "Download Completed"));
            // Exactly two notifications, in this order.
            Assert.Equal(new[] { "VelreRex_Film.pdf: Download in progress", "VelreRex_Film.pdf: Download Completed" }, Phone.Notifications);
            string saved = Path.Combine(Home, "Download", "VelreRex_Film.pdf");
            Assert.Equal(1 << 20, new FileInfo(saved).Length);
            // A finished download leaves nothing in App.downloadItem.
            Assert.Empty(App.downloadItem);

            // Only one notification is active at this point.
            AndroidSystem.TapNotification(AndroidSystem.Notifications.Single().Key);
            Pump(() => Phone.OpenedUris.Contains("file://" + saved));

            // A file the server does not have: the notification says the download failed, and a tap opens nothing.
            ListView list = Find<ListView>(page, "lvDownloadList");
            // The row is found by name, not assumed to be at a fixed position.
            TapHandler(Row(list, Items(list).FindIndex(d => d.File_Name == "Gone")).View, "DownloadFiles");
            Pump(() => Phone.Notifications.Contains("Gone.pdf: Download Failed"));
            // The count is taken before the tap, so a tap that opens nothing leaves it unchanged.
            int opened = Phone.OpenedUris.Count;
            AndroidSystem.TapNotification(AndroidSystem.Notifications.Single(n => n.Value.Title == "Gone.pdf").Key);
            // Let any tap handler run before comparing.
            Settle();
            Assert.Equal(opened, Phone.OpenedUris.Count);
            // A failed download leaves no file behind.
            Assert.False(File.Exists(Path.Combine(Home, "Download", "Gone.pdf")));
        }
    
        [Fact]
        public void J40_FeedbackWithAGalleryPhotoIsStoredByTheServerAndTheFormIsReset()
        {
            string photo = Path.Combine(Home, "shot.jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            Phone.Gallery.Add(photo);
            Feedback page = OpenFromMenu<Feedback>("pg_feedback_title");
            Picker screen = Find<Picker>(page, "picker_screen");
            Editor comment = Find<Editor>(page, "comment");
            // Index 5 is sent as "Downloads", index 7 as "Home".
            screen.SelectedIndex = 5;
            Find<Entry>(page, "device_make").Text = "Pixel";
            comment.Text = "The list is empty.";
            Click(ButtonWithText(page, Text("btn_txt_file_upload")));
            Pump(() => Find<Label>(page, "lbl_file_selected").Text == "shot.jpg");

            // DialogAfter reads only dialogs raised after this count.
            int seen = FormsPlatform.Dialogs.Count;
            Click(ButtonWithText(page, Text("lbl_submit")));
            Dialog sent = DialogAfter(seen);
            Assert.Equal((Text("dialog_title_success"), Text("msg_feedback_sent")), (sent.Title, sent.Message));
            var stored = Assert.Single(State.Feedback);
            // The image is stored under a fixed name, whatever name the picked file had.
            Assert.Equal(("Downloads", "Pixel", "The list is empty.", "Screenshots_velrerex_Android.jpg"), (stored.Fields["Screen"], stored.Fields["Make"], stored.Fields["Comment"], stored.ImageName));
            Assert.Equal(File.ReadAllBytes(photo), stored.Image);
            // The resolution comes from the page's own label, not from the member.
            Assert.Equal(Find<Label>(page, "device_resolution").Text, stored.Fields["Resolution"]);
            // The form resets after the success dialog, so wait for the comment to clear.
            Pump(() => comment.Text == "");
            Assert.Equal((-1, Text("lbl_no_file_select")), (screen.SelectedIndex, Find<Label>(page, "lbl_file_selected").Text));

            // The next feedback goes out without the earlier photo.
            Find<Entry>(page, "device_make").Text = "Pixel";
            comment.Text = "Still empty.";
            screen.SelectedIndex = 7;
            seen = FormsPlatform.Dialogs.Count;
            Click(ButtonWithText(page, Text("lbl_submit")));
            Assert.Equal(Text("msg_feedback_sent"), DialogAfter(seen).Message);
            // A null image shows the earlier photo was not sent again.
            Assert.Equal(("Home", null), (State.Feedback.Last().Fields["Screen"], State.Feedback.Last().Image));
        }

        [Fact]
        public void J41_ChangingTheLanguageTellsTheServerLogsInAgainAndShowsTheMainPageInThatLanguage()
        {
            ChangeLanguage page = OpenFromMenu<ChangeLanguage>("pg_change_lang_setting");
            MainPage before = MainPage.mainPageInstance;
            string token = State.FindMember(SeedUser).TokenID;
            // Cleared so that the NotNull check below shows the language change loads the journey
            // again.
            global::Models.JourneyCacheData.Parent = null;

            // Row 1 is French.
            Find<ListView>(page, "lvLanguage").NotifyRowTapped(1, null);
            // A new MainPage instance replaces the one shown before.
            Pump(() => MainPage.mainPageInstance != before && FormsPlatform.VisiblePages.Contains(MainPage.mainPageInstance));
            Assert.Equal("fr", State.FindMember(SeedUser).CurrLang);
            // The app logs in again, so the server issues a new token and the app stores it.
            Assert.NotEqual(token, State.FindMember(SeedUser).TokenID);
            Assert.Equal(State.FindMember(SeedUser).TokenID, global::Models.UserInfo.GetUserInfo().TokenID);
            Assert.NotNull(global::Models.JourneyCacheData.Parent);
            // The language lives in three places: the saved user, App.CurLangCode and the
            // resources' static non-public Culture, read here by reflection.
            Assert.Equal(("fr", "fr", "fr"), (global::Models.UserInfo.GetUserInfo().CurrLang, App.CurLangCode, ((System.Globalization.CultureInfo)typeof(App).Assembly.GetType("VelreRex.Resx.AppResources").GetProperty("Culture", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Name));
            Pump(() => All(MainPage.mainPageInstance.Master).OfType<Label>().Any(l => l.Text == "Changer de langue"));
            // No English menu label remains.
            Assert.DoesNotContain(All(MainPage.mainPageInstance.Master).OfType<Label>(), l => l.Text == "Change Language");
        }

        [Fact]
        public void J42_SendLogsIsRefusedUntilSupportAsksThenTheZippedDatabaseIsUploaded()
        {
            MainPage main = LoginToMain();
            var sendLogs = new MenuPageItem { TargetType = typeof(SendLogs) };
            int seen = FormsPlatform.Dialogs.Count;
            main.NavigateTo(sendLogs);
            // Until support asks, the upload is refused and nothing reaches the server.
            Assert.Equal(Text("msg_log_failure"), DialogAfter(seen).Message);
            Assert.Empty(State.LogUploads);

            // The server's request is what lets the next attempt upload.
            State.RequestLogs(SeedUser);
            // A larger zip from an earlier export is replaced, not written over.
            Directory.CreateDirectory(Path.Combine(Home, "Download"));
            // 1 MiB of 0xFF, larger than the new zip, so the upload reads as a zip only if none of
            // these bytes remain.
            File.WriteAllBytes(Path.Combine(Home, "Download", "VelreRex.zip"), Enumerable.Repeat((byte)0xFF, 1 << 20).ToArray());
            seen = FormsPlatform.Dialogs.Count;
            main.NavigateTo(sendLogs);
            Dialog sent = DialogAfter(seen);
            Assert.Equal((Text("dialog_title_success"), Text("msg_log_sent_success")), (sent.Title, sent.Message));
            Assert.Equal(1, global::Models.UserInfo.GetUserInfo().CanSendLog);
            var upload = Assert.Single(State.LogUploads);
            using var zip = new ZipArchive(new MemoryStream(upload.Data));
            using var db = new StreamReader(Assert.Single(zip.Entries, e => e.Name == "VelreRex.db3").Open());
            // "SQLite format 3" is the standard SQLite file header.
            Assert.StartsWith("SQLite format 3", db.ReadLine());
        }

        [Fact]
        public void DownloadFiltersByTypeByLanguageAndByAnInclusiveDateRangeAndSaysWhenNothingMatches()
        {
            DownloadsPage page = OpenDownloads();
            ListView list = Find<ListView>(page, "lvDownloadList");
            Picker types = Find<Picker>(page, "fileTypeDropdown"), languages = Find<Picker>(page, "languageDropdown");
            DatePicker from = Find<DatePicker>(page, "FromDatePicker"), to = Find<DatePicker>(page, "ToDatePicker");
            string Filter(int type, int language, string fromDay, string toDay)
            {
                // The single toolbar item opens the filter panel; it is tapped only when the panel
                // is hidden.
                if (!Find<StackLayout>(page, "filterLayout").IsVisible) ((IMenuItemController)page.ToolbarItems.Single()).Activate();
                types.SelectedIndex = type; languages.SelectedIndex = language;
                if (fromDay != null) from.Date = DateTime.Parse(fromDay);
                if (toDay != null) to.Date = DateTime.Parse(toDay);
                Click(ButtonWithText(page, Text("lbl_search")));
                // When nothing matches, the list is hidden and the no-results label is returned.
                return list.IsVisible ? string.Join(", ", Items(list).Select(d => d.File_Name)) : Find<Label>(page, "lbl_No_results").Text;
            }

            // No pick and no dates leave the list as loaded, English only.
            Assert.Equal("VelreRex Guide", Filter(-1, -1, null, null));
            // Index 0 in both pickers means every type and every language.
            Assert.Equal("VelreRex Guide, VelreRex Logo", Filter(0, 0, null, null));
            Assert.Equal("VelreRex Guide", Filter(1, 0, null, null));
            Assert.Equal("VelreRex Logo", Filter(2, 0, null, null));
            // Language 2 is the Logo's language.
            Assert.Equal("VelreRex Logo", Filter(0, 2, null, null));
            // The range is inclusive: the Logo's day is the start and the Guide's day is the end.
            Assert.Equal("VelreRex Guide, VelreRex Logo", Filter(0, 0, "2024-02-01", "2024-03-01"));
            Assert.Equal("VelreRex Logo", Filter(0, 0, "2024-01-01", "2024-02-29"));
            // A one-day range matches a row dated that day.
            Assert.Equal("VelreRex Guide", Filter(0, 0, "2024-03-01", "2024-03-01"));
            // A range strictly between the two rows' days matches nothing.
            Assert.Equal(Text("lbl_no_results"), Filter(0, 0, "2024-02-02", "2024-02-29"));
            // After a search with no results the panel stays open.
            Assert.True(Find<StackLayout>(page, "filterLayout").IsVisible);
            // The Guide's type and the Logo's language match no row together, even over a wide
            // range.
            Assert.Equal(Text("lbl_no_results"), Filter(1, 2, "2000-01-01", "2030-01-01"));
        }

        [Fact]
        public void TheDownloadListKeepsToTheMembersLanguageElseShowsAllAndSaysWhenTheServerHasNone()
        {
            LoginToMain();
            // Each call saves the language and builds a new page, which reads it when loading.
            List<DownloadsData> Shown(string language)
            {
                var user = global::Models.UserInfo.GetUserInfo();
                user.CurrLang = language;
                user.Save();
                var page = new DownloadsPage();
                // Wait for either rows or the no-results label.
                Pump(() => Items(Find<ListView>(page, "lvDownloadList")).Count > 0 || Find<Label>(page, "lbl_No_results").IsVisible);
                return Items(Find<ListView>(page, "lvDownloadList"));
            }
            // Rows in the member's language are shown alone.
            Assert.Equal(new[] { "VelreRex Logo" }, Shown("de").Select(d => d.File_Name));
            // No row is in "sv", so every row is shown.
            Assert.Equal(new[] { "VelreRex Guide", "VelreRex Logo" }, Shown("sv").Select(d => d.File_Name));
            State.Downloads.Clear();
            Assert.Empty(Shown("en"));
        }

        [Fact]
        public void FeedbackNamesWhatIsMissingAndAPhotoOfAMillionBytesOrMoreIsRefused()
        {
            Feedback page = OpenFromMenu<Feedback>("pg_feedback_title");
            string Submit()
            {
                int seen = FormsPlatform.Dialogs.Count;
                Click(ButtonWithText(page, Text("lbl_submit")));
                return DialogAfter(seen).Message;
            }
            // Every missing field is named, in this order, after the heading, one per line.
            Assert.Equal(string.Join("\n", Text("msg_resolve_errors"), Text("err_feedback_make"), Text("err_feedback_screen"), Text("err_feedback_comment")), Submit());
            Find<Entry>(page, "device_make").Text = "Pixel";
            Find<Picker>(page, "picker_screen").SelectedIndex = 0;
            // A comment of spaces counts as missing.
            Find<Editor>(page, "comment").Text = "  ";
            Assert.Equal(Text("msg_resolve_errors") + "\n" + Text("err_feedback_comment"), Submit());
            Assert.Empty(State.Feedback);
            var noResolution = new global::Models.Feedback { Make = "Pixel", Screen = "Home", Comment = "ok" };
            // The validator also requires a resolution, which the page fills in itself.
            Assert.Equal(new[] { "Resolution" }, Utils.RecruitmentValidator.ValidateFeedback(noResolution, null).Keys);
            noResolution.Resolution = "1080x1920";
            // With no errors the result holds the single key "valid".
            Assert.Equal(new[] { "valid" }, Utils.RecruitmentValidator.ValidateFeedback(noResolution, null).Keys);

            string big = Path.Combine(Home, "big.jpg"), fits = Path.Combine(Home, "fits.jpg");
            // 1,000,000 bytes is refused and 999,999 accepted, so a photo must be under one
            // million bytes.
            File.WriteAllBytes(big, new byte[1000000]);
            File.WriteAllBytes(fits, new byte[999999]);
            Phone.Gallery.Add(big);
            int before = FormsPlatform.Dialogs.Count;
            Click(ButtonWithText(page, Text("btn_txt_file_upload")));
            Dialog refused = DialogAfter(before);
            Assert.Equal((Text("err_title"), Text("err_file_size")), (refused.Title, refused.Message));
            Assert.Equal(Text("lbl_no_file_select"), Find<Label>(page, "lbl_file_selected").Text);
            Phone.Gallery[0] = fits;
            Click(ButtonWithText(page, Text("btn_txt_file_upload")));
            Pump(() => Find<Label>(page, "lbl_file_selected").Text == "fits.jpg");
            Find<Editor>(page, "comment").Text = "ok";
            Assert.Equal(Text("msg_feedback_sent"), Submit());
            Assert.Equal(999999, Assert.Single(State.Feedback).Image.Length);
        }

        [Fact]
        public void WhenTheAppDiesMidDownloadTheHalfFileIsDeletedAndTheRestartedServiceReportsItFailed()
        {
            StartDroid();
            string half = Path.Combine(Home, "Download", "VelreRex_Film.pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(half));
            File.WriteAllBytes(half, new byte[10]);
            // The file is marked unfinished in memory and in pending_files.
            App.inCompDownloadItem.Add(half);
            var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            prefs.Edit().PutStringSet("pending_files", new List<string> { "VelreRex_Film.pdf" }).Apply();

            AndroidSystem.Destroy();
            MainLoop.Pump();
            // Destroying the app deletes the unfinished file.
            Assert.False(File.Exists(half));
            // A restart with a null intent reports each pending file as failed and empties the
            // set.
            new VelreRex.Droid.Services.DownloadNotificationService().OnStartCommand(null, 0, 1);
            Assert.Equal(new[] { "VelreRex_Film.pdf: Download Failed" }, Phone.Notifications);
            Assert.Empty(prefs.GetStringSet("pending_files", new List<string>()));
        }
    }
}
