/*
 * Styles the native control behind BrarevelPicker after the base renderer builds it. It gets a
 * transparent background, a single centered line cut with an ellipsis at the end, the
 * OpenSans-Light asset font, and a text size shrunk by a divisor chosen from screen width and
 * ScaledDensity.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using VelreRex;
using VelreRex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidColor = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(BrarevelPicker), typeof(BrarevelPickerRenderer))]

namespace VelreRex.Droid
{
    class BrarevelPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            var element = e.NewElement;

            var nativeControl = Control;
            if (nativeControl != null && element != null)
            {
                nativeControl.SetBackgroundColor(AndroidColor.Transparent);
                nativeControl.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End; 
                nativeControl.SetSingleLine(true); 
                nativeControl.TextAlignment = global::Android.Views.TextAlignment.Center; 
                 // The TextSize getter reports pixels while the setter reads its value as sp, so
                 // the current pixel size is divided down before it is set back.
                 nativeControl.TextSize = ConvertPixelsToDp(nativeControl.TextSize);
                nativeControl.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets,"OpenSans-Light.ttf");
            }
        }

        /// <summary>
        /// Width 480–960 with ScaledDensity up to 2 divides by 3.3. Width 960 and up divides by
        /// ScaledDensity when that is up to 2, and by 3.3 when it is up to 3. Anything else, such
        /// as a width under 480, divides by 3.5. The quotient is truncated: 42 px at width 720 and
        /// density 2 gives 42 / 3.3 ≈ 12.7, set as 12.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            int dp = (int)pixelValue;
            if (Resources.DisplayMetrics.WidthPixels >= 480 && Resources.DisplayMetrics.WidthPixels <= 960 && Resources.DisplayMetrics.ScaledDensity <= 2)
            {
                dp = (int)(pixelValue / 3.3);
            }
            else if (Resources.DisplayMetrics.WidthPixels >= 960 && Resources.DisplayMetrics.ScaledDensity <= 2)
            {
                dp = (int)(pixelValue / Resources.DisplayMetrics.ScaledDensity);
            }
            else if (Resources.DisplayMetrics.WidthPixels >= 960 && Resources.DisplayMetrics.ScaledDensity <= 3)
            {
                dp = (int)(pixelValue / 3.3);
            }
            else
            {
                dp = (int)(pixelValue / 3.5);
            }

            return dp;
        }
    }
}
