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
        /// <summary>Logs in, goes on to the main page and taps the menu row with the given title.</summary>
        T OpenFromMenu<T>(string titleKey) where T : Page
        {
            LoginAs();
            Welcome welcome = FormsPlatform.VisiblePages.OfType<Welcome>().FirstOrDefault();
            if (welcome != null) Click(ButtonWithText(welcome, Text("pg_add_member")));
            MainPage main = WaitForPage<MainPage>();
            Pump(() => All(main.Master).OfType<Label>().Any(l => l.Text == Text(titleKey)));
            Tap((XView)All(main.Master).OfType<Label>().First(l => l.Text == Text(titleKey)).Parent.Parent);
            return WaitForPage<T>();
        }

        static List<DownloadsData> Items(ListView list) => (list.ItemsSource as IEnumerable)?.Cast<DownloadsData>().ToList() ?? new List<DownloadsData>();

        DownloadsPage OpenDownloads()
        {
            DownloadsPage page = OpenFromMenu<DownloadsPage>("pg_download");
            Pump(() => Items(Find<ListView>(page, "lvDownloadList")).Count > 0 && Find<Picker>(page, "fileTypeDropdown").ItemsSource != null);
            return page;
        }

        /// <summary>A row's cell as the list shows it (its views bound to the row).</summary>
        static ViewCell Row(ListView list, int index) => (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index];

        [Fact]
        public void J37_DownloadsShowTheMembersLanguageNewestFirstAndARowIsFetchedFromTheServerThenOpened()
        {
            State.Downloads.Add(JsonNode.Parse("{\"Download_id\":3,\"Icon_file\":\"icn-pdf.png\",\"Download_File\":\"VelreRex Logo.png\",\"File_Name\":\"Logo (English)\",\"Thumbnail\":\"thumb.png\",\"UpdatedDate\":\"2024-04-01T00:00:00\",\"FileType\":\"Image\",\"LanguageId\":1,\"LanguageName\":\"English\"}"));
            DownloadsPage page = OpenDownloads();
            ListView list = Find<ListView>(page, "lvDownloadList");
            Assert.Equal(new[] { "Logo (English)", "VelreRex Guide" }, Items(list).Select(d => d.File_Name));
            Assert.Equal("English", Find<Label>(page, "lblLanguageDropdown").Text);

            list.SelectedItem = Items(list)[1];
            string saved = Path.Combine(Home, "Download", "VelreRex_Guide.pdf");
            Pump(() => AndroidSystem.Notifications.Values.Any(n => n.Title == "VelreRex_Guide.pdf" && n.Text == "Download Completed"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(State.FilesDir, "Stuff", "VelreRex Guide.pdf")), File.ReadAllBytes(saved));

            list.SelectedItem = Items(list)[1];
            Pump(() => Phone.OpenedUris.Contains("file://" + saved));
        }

        [Fact]
        public void J38_TheShareIconSharesTheFilesTitleSizeAndAWorkingLink()
        {
            DownloadsPage page = OpenDownloads();
            TapHandler(Row(Find<ListView>(page, "lvDownloadList"), 0).View, "ShareUrl");
            string link = Server.Url + "/assets/Stuff/VelreRex%20Guide.pdf";
            Assert.Equal("Title: VelreRex Guide\n File Size: 588 B\nLink: " + link, Assert.Single(Phone.Shared));
            using var http = new HttpClient();
            Assert.Equal(588, http.Send(new HttpRequestMessage(HttpMethod.Get, link)).EnsureSuccessStatusCode().Content.Headers.ContentLength);
        }

        [Fact]
        public void J39_TheDownloadIconRunsABackgroundDownloadWithProgressAndATapOnTheFinishedNotificationOpensTheFile()
        {
            string files = Directory.CreateDirectory(Path.Combine(Home, "server", "Stuff")).FullName;
            File.WriteAllBytes(Path.Combine(files, "VelreRex Film.pdf"), Enumerable.Range(0, 1 << 20).Select(i => (byte)i).ToArray());
            State.FilesDir = Path.GetDirectoryName(files);
            State.Downloads.Add(JsonNode.Parse("{\"Download_id\":3,\"Icon_file\":\"icn-pdf.png\",\"Download_File\":\"VelreRex Film.pdf\",\"File_Name\":\"VelreRex Film\",\"Thumbnail\":\"thumb.png\",\"UpdatedDate\":\"2024-04-01T00:00:00\",\"FileType\":\"PDF\",\"LanguageId\":1,\"LanguageName\":\"English\"}"));
            DownloadsPage page = OpenDownloads();

            TapHandler(Row(Find<ListView>(page, "lvDownloadList"), 0).View, "DownloadFiles");
            Pump(() => AndroidSystem.Notifications.Values.Any(n => n.Text == "Download Completed"));
            Assert.Equal(new[] { "VelreRex_Film.pdf: Download in progress", "VelreRex_Film.pdf: Download Completed" }, Phone.Notifications);
            string saved = Path.Combine(Home, "Download", "VelreRex_Film.pdf");
            Assert.Equal(1 << 20, new FileInfo(saved).Length);
            Assert.Empty(App.downloadItem);

            AndroidSystem.TapNotification(AndroidSystem.Notifications.Single().Key);
            Pump(() => Phone.OpenedUris.Contains("file://" + saved));
        }
    }
}
