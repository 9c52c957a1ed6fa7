/*
 * XAML markup extension that turns a base image name into a file name. Android gets "Text.png",
 * and other platforms get a language suffix, so "logo" with language "fr" becomes "logo_fr.png".
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
    [ContentProperty("Text")]
    public class ImageExtension : IMarkupExtension
    {
        private readonly string currentLang;

        private const string ResourceId = "VelreRex.Resx.AppResources";
        /// <summary>
        /// The language is read once, when the extension is created, so later changes to
        /// App.CurLangCode do not affect this instance.
        /// </summary>
        public ImageExtension()
        {
            //Caching the language
            currentLang = App.CurLangCode;
        }
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            string val = string.Empty;
            if (Text == null)
                return null;
            if (Device.RuntimePlatform == "Android")
            {
                val = $"{Text}.png";
            }
            else
            {
                val = $"{Text}_{currentLang}.png";
            }

            return val;
        }
    }
}
