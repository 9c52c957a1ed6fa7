using Xamarin.Forms;
using System.Globalization;

[assembly: Dependency(typeof(VelreRex.iOS.Localize))]

namespace VelreRex.iOS
{
    public class Localize : global::ILocalize
    {
        /// <summary>
        /// Does nothing, so the locale stays as the system sets it.
        /// </summary>
        public void SetLocale(CultureInfo ci)
        {
        }
        public CultureInfo GetCurrentCultureInfo() { return GetCultureInfoByLangCode(CultureInfo.CurrentUICulture.Name == "" ? "en" : CultureInfo.CurrentUICulture.TwoLetterISOLanguageName); }
        public CultureInfo GetCultureInfoByLangCode(string code) { try { return new CultureInfo(code); } catch (CultureNotFoundException) { return new CultureInfo("en"); } }
    }
}
