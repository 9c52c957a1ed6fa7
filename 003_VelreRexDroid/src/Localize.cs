/*
 * Converts between Android locales and .NET cultures and applies a chosen culture to both.
 * SetLocale sets the thread cultures, the Java default locale and the app resources'
 * configuration. GetCurrentCultureInfo reads the Java default locale back, reduces it to a
 * supported language code and builds a CultureInfo, falling back to English. Both mapping helpers
 * accept only sv, zh, en, fr, ru, vi, ar, de, tr, ur and fi; any other language becomes en.
 */
using System;
using System.Globalization;
using System.Threading;
using Android.Content.Res;
using Android.Runtime;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.Droid.Localize))]
namespace VelreRex.Droid
{
    public class Localize : ILocalize
    {
        public void SetLocale(CultureInfo ci)
        {
            // Only the calling thread's cultures change; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            var locale = new Java.Util.Locale(ci.Name);
            // Only the bare name "zh" maps to SimplifiedChinese; names such as "zh-CN" go through
            // the general constructor.
            if(ci.Name.Equals("zh"))
            {
                locale = Java.Util.Locale.SimplifiedChinese;
            }

            // GetCurrentCultureInfo reads this default, so it reflects the last SetLocale call.
            Java.Util.Locale.Default = locale;

            var config = new Configuration();
            config.Locale = locale;

            var context = global::Android.App.Application.Context;
            // Updating the application context's resources makes later resource lookups through
            // that context use the new locale.
            context.Resources.UpdateConfiguration(config, context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Tries the code as a .NET culture first. If .NET rejects it, PlatformCulture splits the
        /// code and the mapping turns its language part into a supported code. English is the last
        /// resort. A null code raises ArgumentNullException, which neither catch handles.
        /// </summary>
        public CultureInfo GetCultureInfoByLangCode(string code = "en")
        {
            CultureInfo ci = null;
            try {
                ci = new CultureInfo(code);
            } catch (CultureNotFoundException) {
                //try with two letter code
                try {
                    ci = new CultureInfo(ToDotnetFallbackLanguage(new PlatformCulture(code)));
                } catch (CultureNotFoundException) {
                    ci = new CultureInfo("en");
                }
            }

            return ci;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            var netLanguage = "en";
            var androidLocale = Java.Util.Locale.Default; // get the current android locale
            // An Android locale such as en_US becomes en-US and then just "en"; pt_BR becomes "en"
            // because pt is not in the list.
            netLanguage = AndroidToDotnetLanguage(androidLocale.ToString().Replace("_", "-")); // this gets called a lot - try/catch can be expensive so consider caching or something
            System.Globalization.CultureInfo ci = null;
            try {
                ci = new System.Globalization.CultureInfo(netLanguage);
            } catch (CultureNotFoundException) {
                // locale not valid .NET culture (eg. "en-ES" : English in Spain)
                // fallback to first characters, in this case "en"
                try {
                    var fallback = ToDotnetFallbackLanguage(new PlatformCulture(netLanguage));
                    ci = new System.Globalization.CultureInfo(fallback);
                } catch (CultureNotFoundException) {
                    // language not valid .NET culture, falling back to English
                    ci = new System.Globalization.CultureInfo("en");
                }
            }
            return ci;
        }

        /// <summary>
        /// Keeps the text before the first hyphen. Listed codes pass through unchanged and
        /// everything else becomes "en": "de-AT" gives "de", "pt-BR" gives "en".
        /// </summary>
        string AndroidToDotnetLanguage(string androidLanguage)
        {
            var netLanguage = androidLanguage.Split(new[] { '-' })[0];
            switch (netLanguage) {
                case "sv":
                    netLanguage = "sv"; // closest supported
                    break;
                case "zh":
                    netLanguage = "zh"; // closest supported

                    break;
                case "en":
                    netLanguage = "en"; // closest supported              
                    break;
                case "fr":
                    netLanguage = "fr"; // closest supported              
                    break;
                case "ru":
                    netLanguage = "ru"; // closest supported              
                    break;
                case "vi":
                    netLanguage = "vi"; // closest supported              
                    break;
                case "ar":
                    netLanguage = "ar"; // closest supported              
                    break;
                case "de":
                    netLanguage = "de"; // closest supported              
                    break;
                case "tr":
                    netLanguage = "tr"; // closest supported              
                    break;
                case "ur":
                    netLanguage = "ur"; // closest supported              
                    break;
                case "fi":
                    netLanguage = "fi"; // closest supported              
                    break;
                default:
                    netLanguage = "en"; // default language
                    break;
            }
            return netLanguage;
        }

        /// <summary>
        /// Applies the same mapping to PlatformCulture.LanguageCode, so its results come from the
        /// same set of codes.
        /// </summary>
        string ToDotnetFallbackLanguage(PlatformCulture platformCulture)
        {
            var netLanguage = platformCulture.LanguageCode; // use the first part of the identifier (two chars, usually);
            switch (platformCulture.LanguageCode) {
                case "sv":
                    netLanguage = "sv";
                    break;
                case "zh":
                    netLanguage = "zh";
                    break;
                case "en":
                    netLanguage = "en"; // closest supported
                    break;
                case "fr":
                    netLanguage = "fr"; // closest supported              
                    break;
                case "ru":
                    netLanguage = "ru"; // closest supported              
                    break;
                case "vi":
                    netLanguage = "vi"; // closest supported              
                    break;
                case "ar":
                    netLanguage = "ar"; // closest supported              
                    break;
                case "de":
                    netLanguage = "de"; // closest supported              
                    break;
                case "tr":
                    netLanguage = "tr"; // closest supported              
                    break;
                case "ur":
                    netLanguage = "ur"; // closest supported              
                    break;
                case "fi":
                    netLanguage = "fi"; // closest supported              
                    break;
                default:
                    netLanguage = "en"; // default language
                    break;
            }

            return netLanguage;
        }
    }
}
