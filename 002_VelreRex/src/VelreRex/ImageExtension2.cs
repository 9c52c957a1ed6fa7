/*
 * Markup extension that turns its Text into a language-specific image file name.
 */
using System;
using Xamarin.Forms;
using System.Resources;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
    [ContentProperty("Text")]
    public class ImageExtension2 : IMarkupExtension
    {
        private const string ResourceId = "VelreRex.Resx.AppResources";
        private readonly string currentLang;

        public ImageExtension2()
        {
            // The language is captured when the extension is created.
            this.currentLang = App.CurLangCode;
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return null;

            // Text "logo" with language "fr" gives "logo_fr.png".
            return String.Format("{0}_{1}.png", Text, currentLang);
        }
    }
}
