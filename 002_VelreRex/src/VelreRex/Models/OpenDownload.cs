/*
 * Extends WebView with a bindable string Uri that defaults to null, so the value can be set from
 * XAML or data binding; the class itself does nothing with it.
 */
using System;
using Xamarin.Forms;

namespace VelreRex.Models
{
    public class OpenDownload : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(OpenDownload),
            defaultValue: default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

    }
}
