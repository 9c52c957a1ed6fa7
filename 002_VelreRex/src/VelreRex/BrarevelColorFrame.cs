using Xamarin.Forms;

namespace VelreRex
{
    /// <summary>
    /// A Frame whose outline colour is set through FrameColor.
    /// </summary>
    public class BrarevelColorFrame : Frame
    {
        /// <summary>
        /// propertyChanged does not run for the default value, so BorderColor is left alone until
        /// FrameColor is set.
        /// </summary>
        public static readonly BindableProperty FrameColorProperty = BindableProperty.Create("FrameColor", typeof(Color), typeof(BrarevelColorFrame), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((Frame)bindable).BorderColor = (Color)newValue);

        public Color FrameColor
        {
            get
            {
                return (Color)GetValue(FrameColorProperty);
            }
            set
            {
                SetValue(FrameColorProperty, value);
            }
        }
    }
}
