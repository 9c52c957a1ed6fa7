/*
 * Lets the user send feedback about the app. The constructor shows read-only device details and
 * fills a screen picker in the user's language. ScreenSelected turns the picked index back into
 * that language's label, AddAttachment loads an optional photo into memory, and SendFeedback
 * copies the form into one shared Models.Feedback object, validates it and posts it with the
 * photo. SelectedScreen, ImageByte and ImageName carry state between these handlers, and a
 * completed send clears them along with the form. The hardware back button swaps the detail page
 * back to Dashboard.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.IO;
using Models;
using Utils;
using Data;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feedback : ContentPage
    {
        /// <summary>
        /// Created once per page and reused for every send; its device fields are shown at
        /// construction and overwritten from the labels on each send.
        /// </summary>
        private global::Models.Feedback feedback;

        /// <summary>
        /// Copy of the model's device type taken at construction, so SendFeedback can write it back
        /// before each send.
        /// </summary>
        private string DeviceIdType { get; set; }

        /// <summary>
        /// Raw bytes of the attached photo; null means no attachment, and this value is what both
        /// the validator and the web call receive.
        /// </summary>
        private byte[] ImageByte { get; set; }

        /// <summary>
        /// Whatever IPhotoPicker.ImageSize returns for the picked path; only its length is checked,
        /// against a limit of 1,000,000.
        /// </summary>
        private byte[] ImageSize { get; set; }

        /// <summary>
        /// File name posted with the photo; empty when there is no attachment.
        /// </summary>
        private string ImageName { get; set; }

        /// <summary>
        /// Label of the picked screen in the current language, not in English; null once the
        /// selection is reset.
        /// </summary>
        private string SelectedScreen { get; set; }

        private string CommentsBox { get; set; }

        /// <summary>
        /// The screen lists below are parallel: position n in every language names the same screen,
        /// and the picker index is looked up in the list of the same language. An entry added or
        /// moved in one list must be added or moved at the same position in all of them.
        /// </summary>
        private List<string> PickerScreens_en = new List<string>()
        {"Account Summary", "Business Summary", "Buy product", "Change Language", "Add Member", "Downloads", "Feedback", "Home", "BRAREVEL TV", "LEOcoin Ecosystem", "BRAREVEL Ecosystem", "LEOcoin Balance", "Login", "RenroTor", "My Team", "My BRAREVEL Journey", "My Member's Journey", "Signup", "others"};
        private List<string> PickerScreens_ar = new List<string>()
        {"ملخص الحساب", "ملخص الأعمال", "شراء المنتجات", "اختر اللغة", "إضافة عضو", "تحميل", "ما تم استنتاجه", "الصفحة الرئيسية", "ليو TV", "نظام LEOcoin البيئي", "نظام BRAREVEL البيئي", "LEOcoin رصيد", "تسجيل الدخول", "اخبار ليو ", "فريقى ", "رحتى مع ليو ", "فريق رحلة الأعضاء", "تسجيل", "الآخرين"};
        private List<string> PickerScreens_de = new List<string>()
        {"Kontoübersicht", "Geschäftsübersicht", "Produktkauf", "Sprache ändern", "Mitglied hinzufügen", "Downloads", "Feedback", "Startseite", "BRAREVEL TV", "LEOcoin EcoSystem", "BRAREVEL EcoSystem", "LEOcoin Saldo", "Anmeldung", "BRAREVEL Nachrichten", "Mein Team", "Meine Reise mit BRAREVEL", "Teammitgliedsreise", "Registrieren", "Andere"};
        private List<string> PickerScreens_fi = new List<string>()
        {"Tilin yhteenveto", "Bisnes yhteenveto", "Osta tuotteita", "Vaihda kieli", "Lisää jäsen", "Lataukset", "Palaute", "Aloitussivu", "BRAREVEL TV", "LEOcoin-ekosysteemi", "BRAREVEL-ekosysteemi", "LEOcoin-saldo", "Kirjaudu", "BRAREVEL-uutiset", "Oma tiimi", "Oma BRAREVEL-matka", "Tiimin jäsen Journey", "Rekisteröidy", "toiset"};
        private List<string> PickerScreens_fr = new List<string>()
        {"Sommaire du compte", "Sommaire des activités", "Acheter un produit", "Changer la langue", "Ajouter un membre", "Téléchargements", "Commentaires", "Page d’accueil", "BRAREVEL TV", "Écosystème LEOcoin", "Écosystème BRAREVEL", "Solde LEOcoin", "Connexion", "BRAREVEL Nouvelles", "Mon équipe", "Mon parcours BRAREVEL", "L’équipe du parcours du Membre", "S'inscrire", "autres"};
        private List<string> PickerScreens_ru = new List<string>()
        {"Состояние счета", "Бизнес-резюме", "Купить продукт", "Изменить язык", "Добавить участников", "Загрузки", "Оставить отзыв", "Главная", "BRAREVEL ТВ", "Экосистема LEOcoin", "Экосистема BRAREVEL", "Баланс LEOcoin", "ВОЙТИ", "Новости BRAREVEL", "Моя команда", "Мой путь BRAREVEL", "Путь участника команды", "Регистрация", "другие"};
        private List<string> PickerScreens_sv = new List<string>()
        {"Kontoöversikt", "Verksamhetsöversikt", "Köp produkt", "Ändra språk", "Lägg till medlem", "Ladda ner", "Återkoppling", "Hemsida", "BRAREVEL TV", "LEOcoin ekosystem", "BRAREVEL ekosystem", "LEOcoin balans", "Logga in", "RenroTor", "Mitt Team", "Min resa med BRAREVEL", "Mitt teams resa", "Registera", "andra"};
        private List<string> PickerScreens_tr = new List<string>()
        {"Hesap Özeti", "İş Özeti", "Ürünlerim", "Dil Seç", "Üye ekle", "İndirme", "Geribildirim", "Anasayfa", "BRAREVEL TV", "LEOcoin Ekosistemi", "BRAREVEL Ekosistemi", "LEOcoin Bakiyesi", "Giriş", "BRAREVEL'dan Haberler", "Ekibim", "BRAREVEL Yolculuğum", "Takım Üyesi Yolculuk", "Kaydol", "diğerleri"};
        private List<string> PickerScreens_ur = new List<string>()
        {"اکاؤنٹ کا خلاصہ", "کاروبار کا خلاصہ", "مصنوعات خریدں", "زبان چنیں", "رکن شامل کریں", "ڈاؤن لوڈز", "فیڈبیک", "صفحۂ اول", "لیو ٹی وی", "لیو کوئن ایکو سسٹم", "BRAREVEL ایکو سسٹم", "LEOcoin بیلنس", "لاگ ان کریں", "لیو خبریں", "میری ٹیم", "میرا BRAREVEL سفر", "ٹیم کے رکن سفر", "سائن اپ کریں", "دوسروں" };
        private List<string> PickerScreens_vi = new List<string>()
        {"Tóm tắt Tài khoản", "Tóm tắt Kinh doanh", "Mua Sản phẩm", "Thay đổi ngôn ngữ", "Thêm thành viên", "Tải xuống", "Phản hồi", "Màn hình chính", "BRAREVEL TV", "Hệ sinh thái LEOcoin", "Hệ sinh thái BRAREVEL", "Số dư LEOcoin", "Đăng nhập", "RenroTor", "Nhóm của Tôi", "Hành trình BRAREVEL của tôi", "Hành trình thành viên nhóm", "Đăng ký", "khác"};
        private List<string> PickerScreens_zh = new List<string>()
        {"帐户总结", "业绩总结", "购买产品", "选择语言", "添加成员", "下载", "反馈", "主页", "BRAREVEL 电视", "LEOcoin 生态系统", "BRAREVEL 生态系统", "LEOcoin 余额", "登录", "BRAREVEL 新闻", "我的团队", "我的 BRAREVEL 旅程", "踏上团队会员的旅途", "注册", "其他"};

        /// <summary>
        /// Read once when the page is built, so a language change afterwards does not refill the
        /// picker.
        /// </summary>
        UserInfo user_info = UserInfo.GetUserInfo();
        /// <summary>
        /// Must hold "Width" and "Height" keys; the constructor indexes both directly, and a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, string> _screen = DependencyService.Get<IDevice>().GetScreenSize();

        public Feedback()
        {
            feedback = new global::Models.Feedback();

            ImageByte = null;
            ImageSize = null;
            ImageName = string.Empty;
            CommentsBox = " ";

            // Saved before the form can change anything, because SendFeedback restores
            // DeviceTypeId from this copy.
            DeviceIdType = feedback.DeviceTypeId;

            InitializeComponent();
            Title = Resx.AppResources.lbl_menu;

            // A type id of "1" shows IOS; every other value shows Android.
            this.device_platform.Text = feedback.DeviceTypeId.Equals("1") ? "IOS" : "Android";
            this.device_model.Text = feedback.Model;
            this.device_os.Text = feedback.OSVersion;
            this.device_make.Text = feedback.Make;

            // Resolution stays blank unless both sizes are known; width 1080 and height 1920 give
            // "1080x1920".
            if (!string.IsNullOrEmpty(_screen["Width"]) && !string.IsNullOrEmpty(_screen["Height"]))
            {
                this.device_resolution.Text = String.Format("{0}x{1}", _screen["Width"], _screen["Height"]);
            }
                

            // Fills the picker from the list for the current language; a code not handled here
            // leaves the picker empty, so no screen can be picked.
            if (user_info.CurrLang.Equals("en"))
            {
                foreach (string value in PickerScreens_en)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("ar"))
            {
                foreach (string value in PickerScreens_ar)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("de"))
            {
                foreach (string value in PickerScreens_de)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("fi"))
            {
                foreach (string value in PickerScreens_fi)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("fr"))
            {
                foreach (string value in PickerScreens_fr)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("ru"))
            {
                foreach (string value in PickerScreens_ru)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("sv"))
            {
                foreach (string value in PickerScreens_sv)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("tr"))
            {
                foreach (string value in PickerScreens_tr)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("ur"))
            {
                foreach (string value in PickerScreens_ur)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("vi"))
            {
                foreach (string value in PickerScreens_vi)
                    this.picker_screen.Items.Add(value);
            }
            else if (user_info.CurrLang.Equals("zh"))
            {
                foreach (string value in PickerScreens_zh)
                    this.picker_screen.Items.Add(value);
            }
        }

        private void ScreenSelected(object sender, EventArgs e)
        {
            int selectedIndex = picker_screen.SelectedIndex;
            // Falls back to the placeholder title when nothing is selected.
            this.lbl_picker_screen.Text = picker_screen.SelectedItem?.ToString() ?? Resx.AppResources.picker_title_screen_name;
            // The picker stays hidden and the label stands in for it; OpenPicker focuses the
            // hidden picker to show the choices again.
            this.picker_screen.IsVisible = false;
            this.lbl_picker_screen.IsVisible = true;
            // Index -1 happens when the selection is reset after sending; SelectedScreen is then
            // cleared, as the form shows no screen.
            if (selectedIndex < 0)
            {
                SelectedScreen = null;
                return;
            }
            else
            {
                // The index is mapped back through the same list the constructor used, so with
                // language "de" index 2 gives "Produktkauf". An unhandled language leaves
                // SelectedScreen unchanged.
                if (user_info.CurrLang.Equals("en"))
                {
                    SelectedScreen = PickerScreens_en[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("ar"))
                {
                    SelectedScreen = PickerScreens_ar[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("de"))
                {
                    SelectedScreen = PickerScreens_de[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("fi"))
                {
                    SelectedScreen = PickerScreens_fi[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("fr"))
                {
                    SelectedScreen = PickerScreens_fr[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("ru"))
                {
                    SelectedScreen = PickerScreens_ru[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("sv"))
                {
                    SelectedScreen = PickerScreens_sv[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("tr"))
                {
                    SelectedScreen = PickerScreens_tr[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("ur"))
                {
                    SelectedScreen = PickerScreens_ur[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("vi"))
                {
                    SelectedScreen = PickerScreens_vi[selectedIndex];
                }
                else if (user_info.CurrLang.Equals("zh"))
                {
                    SelectedScreen = PickerScreens_zh[selectedIndex];
                }
            }
        }

        async void AddAttachment(object sender, EventArgs e)
        {
            // Initialize has to run before the support flags below are read.
            await CrossMedia.Current.Initialize();

            MediaFile file = null;
            // When picking is unsupported, permissions are requested and the handler returns
            // without picking; the answer is discarded, so the user has to tap again after
            // granting.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                _ = (await CrossPermissions.Current.RequestPermissionsAsync(new[]
                {
                    Permission.Storage,
                    Permission.Photos
                }))[Permission.Photos];
                return;
            }

            try
            {
                // Quality 100 keeps the picked image at full quality.
                file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    CompressionQuality = 100
                });


                this.ImageSize = DependencyService.Get<IPhotoPicker>().ImageSize(file.Path);

                // A length of 1,000,000 or more ends with an alert, and any earlier attachment
                // stays as it was.
                if (ImageSize.Length >= 1000000)
                {
                    await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_file_size, Resx.AppResources.msg_ok);
                    return;
                }
                else
                {


                    if (file == null)
                        return;

                    this.lbl_file_selected.Text = Path.GetFileName(file.Path);
                    // The name depends only on user name and platform, such as
                    // Screenshots_{user}_Android.jpg, not on the picked file name shown in the
                    // label.
                    ImageName = String.Format("Screenshots_{0}_{1}.jpg", UserInfo.GetUserInfo().UserName, Device.OS);
                    // SaveImage reads the file into the bytes that SendFeedback posts.
                    ImageByte = DependencyService.Get<IPhotoPicker>().SaveImage(file.Path);
                }
            }
            catch (Exception) { }
            finally
            {
                // The media file is disposed on every path, including the oversized return and a
                // caught exception.
                if (file != null)
                {
                    file.Dispose();
                }
            }
        }

        private void OpenPicker(object sender, EventArgs e)
        {
            // On iOS the focus call is posted to the main thread instead of being made directly;
            // other platforms focus at once.
            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    picker_screen.Focus();
                });
            }
            else
            {
                picker_screen.Focus();
            }
        }

        private async void SendFeedback(object sender, EventArgs e)
        {
            // The progress indicator is shown first, and every branch dismisses it before showing
            // its alert.
            IHud hud = DependencyService.Get<IHud>();
            hud.Show("");

            // Offline, no request is made and the form keeps its contents, so the user can retry.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                hud.Dismiss();
                await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_internet, Resx.AppResources.msg_ok);
            }
            else
            {
                // The labels are read back instead of the model's own values, so the text on the
                // form is what gets sent.
                feedback.Model = this.device_model.Text;
                feedback.OSVersion = this.device_os.Text;
                feedback.Resolution = this.device_resolution.Text;
                feedback.Comment = this.comment.Text;
                // Restores the type id saved at construction.
                feedback.DeviceTypeId = DeviceIdType;
                feedback.Make = this.device_make.Text;
                feedback.Screen = SelectedScreen;

                // The validator signals success with a "valid" key; otherwise each value in the
                // dictionary is an error message.
                Dictionary<string, string> errors = RecruitmentValidator.ValidateFeedback(feedback, ImageByte);
                if (!errors.ContainsKey("valid"))
                {
                    string fatalMessage = Resx.AppResources.msg_resolve_errors;
                    // Each error is appended on its own line under the heading text.
                    foreach (KeyValuePair<string, string> error in errors)
                    {
                        fatalMessage += "\n" + error.Value;
                    }
                    hud.Dismiss();
                    await DisplayAlert(Resx.AppResources.err_title, fatalMessage, Resx.AppResources.msg_ok);
                }
                else
                {
                    ResponseStatus response = await WSRecruitment.SendFeedback(feedback, ImageByte, ImageName);

                    // Codes 0 and 1 both count as success and get the fullest reset, which also
                    // clears the make label and hides the picker behind its label.
                    if (response.Code.Equals(1) || response.Code.Equals(0))
                    {
                        hud.Dismiss();
                        await DisplayAlert(Resx.AppResources.dialog_title_success, response.Message, Resx.AppResources.msg_ok);
                        this.lbl_file_selected.Text = Resx.AppResources.lbl_no_file_select;
                        this.lbl_picker_screen.IsVisible = true;
                        // Setting the index to -1 raises ScreenSelected, which clears
                        // SelectedScreen and restores the placeholder text.
                        picker_screen.SelectedIndex = -1;
                        this.picker_screen.IsVisible = false;
                        this.comment.Text = string.Empty;
                        this.device_make.Text = string.Empty;
                    }
                    else if (response.Code.Equals(2))
                    {
                        // Code 2 shows the success title with the server's message but resets only
                        // the picker, the file label and the comment.
                        hud.Dismiss();
                        await DisplayAlert(Resx.AppResources.dialog_title_success, response.Message, Resx.AppResources.msg_ok);
                        picker_screen.SelectedIndex = -1;
                        this.lbl_file_selected.Text = Resx.AppResources.lbl_no_file_select;
                        this.comment.Text = string.Empty;
                    }
                    else
                    {
                        // Any other code shows a generic error instead of the server message, yet
                        // the form is still cleared.
                        hud.Dismiss();
                        await DisplayAlert(Resx.AppResources.err_title, Resx.AppResources.err_no_response, "OK");
                        picker_screen.SelectedIndex = -1;
                        this.lbl_file_selected.Text = Resx.AppResources.lbl_no_file_select;
                        this.comment.Text = string.Empty;
                    }
                    // Every branch shows no file selected, so the attachment is dropped with it.
                    ImageByte = null;
                    ImageName = string.Empty;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // If MainPage is not a MasterDetailPage, mdp is null, the assignment throws, and
                // the catch falls through to the default back behavior.
                var mdp = Application.Current.MainPage as MasterDetailPage;
                mdp.Detail = new NavigationPage(new Dashboard()) { BarTextColor = App.BarTextColor };
                // Returning true marks the back press as handled, so the page is not popped.
                return true;
            }
            catch (Exception) { }

            return base.OnBackButtonPressed();
        }
    }
}
