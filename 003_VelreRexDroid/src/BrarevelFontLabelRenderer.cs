/*
 * Replaces the Android renderer for every Xamarin.Forms Label. Whenever the renderer receives an
 * element, setFontSize stores the native TextView and the Label in fields, clears the background
 * and loads the OpenSans-Light asset font. It also sets the text size in sp from the Label's
 * FontSize, scaled by a factor picked from screen width and ScaledDensity.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using VelreRex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(BrarevelFontLabelRenderer))]
namespace VelreRex.Droid
{
    class BrarevelFontLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        TextView nativeControl = null;
        Label xfControl = null;

        protected void setFontSize()
        {
            this.nativeControl = Control;
            this.xfControl = Element;

            if (this.nativeControl != null && this.xfControl != null)
            {
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);

                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, ConvertPixelsToDp((float)xfControl.FontSize));
                Control.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets,"OpenSans-Light.ttf");
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // Runs after the base call so that Control and Element are already populated.
            setFontSize();
        }

        /// <summary>
        /// Width 480–960 with ScaledDensity up to 2 keeps the value, so exactly 960 lands here.
        /// Width 960 and up with ScaledDensity up to 2 multiplies by ScaledDensity, and with
        /// ScaledDensity up to 3 multiplies by 1.2. Every other case keeps the value, and the
        /// result is truncated. Example: FontSize 14 at width 1080 with ScaledDensity 2 gives 28.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            int dp = (int)pixelValue;
            if (Resources.DisplayMetrics.WidthPixels >= 480 && Resources.DisplayMetrics.WidthPixels <= 960 && Resources.DisplayMetrics.ScaledDensity <= 2)
            {
                dp = (int)(pixelValue);
            }
            else if (Resources.DisplayMetrics.WidthPixels >= 960 && Resources.DisplayMetrics.ScaledDensity <= 2)
            {
                dp = (int)(pixelValue * Resources.DisplayMetrics.ScaledDensity);
            }
            else if (Resources.DisplayMetrics.WidthPixels >= 960 && Resources.DisplayMetrics.ScaledDensity <= 3)
            {
                dp = (int)(pixelValue * 1.2);
            }

            return dp;
        }
    };
}
