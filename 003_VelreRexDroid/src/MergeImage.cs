/*
 * Registers an IMergeImage dependency that holds an image name, defaulting to brarevel.png, which
 * SetImageName replaces; NewImagePath returns its argument unchanged. Two static helpers convert
 * between pixels and dp.
 */
using Xamarin.Forms;
using Android.Graphics;
using ImageCircle.Forms.Plugin.Droid;
using VelreRex.Droid;

[assembly: Dependency(typeof(MergeImage))]


namespace VelreRex.Droid {
    public class MergeImage : IMergeImage {
        public string ImageName { get; set; }

        public MergeImage() {
            ImageName = "brarevel.png";
        }

        public void SetImageName(string name) {
            ImageName = name;
        }

        public string NewImagePath(string FilePath) {

            return FilePath;

        }

        public static float convertPixelsToDp(float px, Android.Content.Context context) {
            var metrics = context.Resources.DisplayMetrics;
            // The factor is DensityDpi over the 160 dpi default, so at 480 dpi, 90 px gives 30 dp.
            float dp = px / ((float)metrics.DensityDpi / (float)Android.Util.DisplayMetricsDensity.Default);
            return dp;
        }

        public static float convertDpToPixel(float dp, Android.Content.Context context) {
            var metrics = context.Resources.DisplayMetrics;
            float px = dp * ((float)metrics.DensityDpi / (float)Android.Util.DisplayMetricsDensity.Default);
            return px;
        }
    }
}
