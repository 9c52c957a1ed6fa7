/*
 * Styles the native EditText behind BrarevelEditor after the base renderer has created it. The
 * element's Hint is copied, the background is made transparent, 20-pixel padding is set on all
 * four sides, hint text is drawn white and the OpenSans-Light font is loaded from the app assets.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using VelreRex;
using VelreRex.Droid;
using Android.Graphics;
using Android.Widget;

[assembly: ExportRenderer(typeof(BrarevelEditor), typeof(BrarevelEditorRenderer))]
namespace VelreRex.Droid
{
    /// <summary>
    /// Registered only for BrarevelEditor, so the cast below holds. The Hint comes from that element.
    /// </summary>
    class BrarevelEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            // The base call must come first because it creates the EditText that Control returns.
            base.OnElementChanged(e);

            var editText = Control;
            var editor = (BrarevelEditor)e.NewElement;
            if (editText != null && editor != null)
            {
                editText.Hint = editor.Hint;

                editText.SetBackgroundColor(Android.Graphics.Color.Transparent);
                editText.SetPadding(20, 20, 20, 20);
                editText.SetHintTextColor(Android.Graphics.Color.White);

                editText.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets,"OpenSans-Light.ttf");
            }
        }
    }
}
