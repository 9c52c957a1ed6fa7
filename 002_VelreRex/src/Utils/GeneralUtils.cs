using Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using VelreRex;
using VelreRex.Messages;
using VelreRex.Resx;
using Xamarin.Forms;

namespace Utils
{
    public static class GeneralUtils
    {
        /// <summary>
        /// The value every web call sends as its User-Agent, e.g. "VelreRex/4.0.17".
        /// </summary>
        public static string GetAppKey()
        {
            return App.AppName + "/" + App._version;
        }

        /// <summary>
        /// Reads a resource by name in AppResources.Culture, so it gives the same text as the
        /// AppResources property of that name. A key with no resource, such as an unknown server
        /// error code, is returned as it is.
        /// </summary>
        public static string GetTranslatedText(string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;
        }

        /// <summary>
        /// Status "2" means the session is no longer valid: the member is signed out and App is
        /// asked to show the login page. The callers show E0061 themselves.
        /// </summary>
        public static void ValidateSessionExpiry(string status)
        {
            if (status.Equals("2"))
            {
                Logout();
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send(new JoinedRedirectionMessage { TabPage = "LoginRedirection" }, "JoinedRedirectionMessage");
                });
            }
        }

        /// <summary>
        /// Clears the session only. UserName stays so the login page follows, and DeviceID and
        /// DeviceToken stay because signing in again needs them. The empty Password also keeps a
        /// push-token refresh from signing the member in again.
        /// </summary>
        public static void Logout()
        {
            UserInfo user = UserInfo.GetUserInfo();
            user.LoggedIn = 0;
            user.Password = string.Empty;
            user.TokenID = string.Empty;
            user.Save();
        }

        /// <summary>
        /// combo true asks for the "COMBO" id (on Android the IMEI and the MAC address joined by
        /// '^'); false asks for the plain id.
        /// </summary>
        public static string GetDeviceId(bool combo = false)
        {
            return DependencyService.Get<ICredentialService>().GetUniqueID(combo ? "COMBO" : string.Empty);
        }

        public static CultureInfo GetCurrentCultureInfo()
        {
            return DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public static void SetLocaleByCode(string langCode)
        {
            DependencyService.Get<ILocalize>().SetLocale(GetCultureInfoByLangCode(langCode));
        }

        public static CultureInfo GetCultureInfoByLangCode(string langCode)
        {
            return DependencyService.Get<ILocalize>().GetCultureInfoByLangCode(langCode);
        }

        /// <summary>
        /// Stores the language code on the user; App.SetUserCulture then sets the resource culture.
        /// </summary>
        public static void SetUserLanguage(string langCode)
        {
            UserInfo user = UserInfo.GetUserInfo();
            user.CurrLang = langCode;
            user.Save();
        }

        /// <summary>
        /// Adds the countries shipped in Data/countries.json that are not stored yet, matched on
        /// CountryId.
        /// </summary>
        public static void LoadCountries()
        {
            using (var stream = typeof(GeneralUtils).GetTypeInfo().Assembly.GetManifestResourceStream("VelreRex.countries.json"))
            using (var reader = new StreamReader(stream))
            {
                foreach (GiftCodeCountry country in JsonConvert.DeserializeObject<List<GiftCodeCountry>>(reader.ReadToEnd()))
                {
                    AddCountryIfNotExist(country);
                }
            }
        }

        /// <summary>
        /// The dial code is stored as CountryCode, the prefix Recruitment.MakeValidNumber adds.
        /// </summary>
        public static void AddCountryIfNotExist(GiftCodeCountry country)
        {
            if (Country.GetCountryCountByID(country.CountryId).Equals(0))
            {
                new Country { CountryCode = country.DialCode, CountryName = country.CountryName, CountryId = country.CountryId }.Save();
            }
        }

        /// <summary>
        /// Replaces Application.Current.MainPage on the main thread; the task completes once it
        /// has been replaced.
        /// </summary>
        public static Task SetMainPage(Page page)
        {
            return Device.InvokeOnMainThreadAsync(() => { Application.Current.MainPage = page; });
        }

        public static bool IsExistImage(string imageName)
        {
            return DependencyService.Get<IBaseUrl>().isExistImage(imageName);
        }

        public static string GetImagePathByName(string imageName)
        {
            return DependencyService.Get<IBaseUrl>().GetImagePathByName(imageName);
        }

        /// <summary>
        /// A server date such as "2024-01-01T00:00:00" becomes "2024-01-01"; text that is not a
        /// date is returned unchanged.
        /// </summary>
        public static string GetFormattedDate(string serverDate)
        {
            DateTime date;
            return DateTime.TryParse(serverDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date.ToString("yyyy-MM-dd") : serverDate;
        }

        /// <summary>
        /// Hands the picture to the platform's downloader through the "Download" message.
        /// </summary>
        public static void DownloadProfileImage(string imageName, string url, string isUserPic)
        {
            MessagingCenter.Send(new DownloadMessage { ImageName = imageName ?? "UserProfilePic", Url = url, IsUserPic = isUserPic }, "Download");
        }
    }
}
