// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Webkit, Android.Graphics and
// Android.Graphics.Drawables, with only the members the app calls. Nothing is drawn: views keep the
// values set on them; a bitmap keeps the bytes it was read from.
using System;
using System.IO;
using Android.Content.Res;

namespace Android.Views
{
    public enum SoftInput { AdjustResize = 16 }

    public enum TextAlignment { Center = 4 }

    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024 }

    public class View : Java.Lang.Object
    {
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool ScrollbarFadingEnabled { get; set; } = true;
        public Resources Resources => Resources.System;
        public TextAlignment TextAlignment { get; set; }
        public Android.Graphics.Drawables.Drawable Background { get; private set; }

        /// <summary>
        /// Background is left as it was here; Android replaces it with a color drawable.
        /// </summary>
        public void SetBackgroundColor(Android.Graphics.Color color) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) { Background = background; }
        public void SetPadding(int left, int top, int right, int bottom) { }
    }

    public class ViewGroup : View
    {
        readonly System.Collections.Generic.List<View> children = new System.Collections.Generic.List<View>();

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
    }

    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; set; }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public float TextSize { get; set; } = 42;
        public string Hint { get; set; }
        public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
        public Android.Graphics.Typeface Typeface { get; set; }

        public void SetHintTextColor(Android.Graphics.Color color) { }
        public void SetSingleLine(bool singleLine) { }
        /// <summary>
        /// Every unit is scaled by 3 here; Android converts by the unit and the screen's density
        /// and leaves pixels as given.
        /// </summary>
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) { TextSize = size * 3; }
    }

    public class EditText : TextView { }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void LoadUrl(string url) { Url = url; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        Color(int argb) { this.argb = argb; }

        public static Color Transparent => new Color(0);
        public static Color White => new Color(-1);
    }

    public class Rect : Java.Lang.Object { }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }

    public class Bitmap : Java.Lang.Object
    {
        internal byte[] Bytes;

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Png { get; } = new CompressFormat();
        }

        /// <summary>Writes the image; there is no codec here, so the bytes it was read from are written.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InPurgeable { get; set; }
            public int InSampleSize { get; set; }
        }

        /// <summary>Reads the whole stream; an empty stream decodes to null.</summary>
        public static Bitmap DecodeStream(Stream @is, Rect outPadding, Options opts)
        {
            var bytes = new MemoryStream();
            @is.CopyTo(bytes);
            return bytes.Length == 0 ? null : new Bitmap { Bytes = bytes.ToArray() };
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
}
