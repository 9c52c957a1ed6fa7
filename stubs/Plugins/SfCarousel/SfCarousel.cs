// Stand-in for the Syncfusion SfCarousel control (Syncfusion.SfCarousel.XForms): a plain Forms view that holds
// its items and settings and raises SelectionChanged when SelectedIndex changes. It renders nothing.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    public enum ScrollDirection { Horizontal, Vertical }

    public class SfCarousel : View
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfCarousel), 0,
            propertyChanged: (b, o, n) => ((SfCarousel)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { SelectedIndex = (int)n }));

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public IEnumerable<object> DataSource { get; set; }
        public int ItemHeight { get; set; }
        public int ItemWidth { get; set; }
        public int RotationAngle { get; set; }
        public int Offset { get; set; }
        public bool IsCyclical { get; set; }
        public string DisplayMemberPath { get; set; }
        public string SelectedItemPath { get; set; }
        public ScrollDirection ScrollDirection { get; set; }
        public bool IsOffScreenViewItem { get; set; }
        public double MinimumScale { get; set; }
        public double MaximumOpacity { get; set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class SfCarouselItem
    {
        public View ItemContent { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public int SelectedIndex { get; set; }
    }
}
