// Stand-in for Xamarin.Forms.Platform.Android.dll: Xamarin.Forms.Forms (Init, Context),
// ExportRendererAttribute, FormsAppCompatActivity (LoadApplication and the application's
// start/sleep/resume) and the renderer base classes, and ImageCircle's Android renderer. Init hands over
// to the Forms platform stand-in (Stubs.FormsPlatform) with "Android" and the head's assembly; renderers
// are registered but, since nothing is drawn, never created.
using System;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>The activity that called Init.</summary>
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            Stubs.FormsPlatform.Init(Device.Android, activity.GetType().Assembly, typeof(ExportRendererAttribute));
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        Application application;
        bool started, paused;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Stubs.FormsPlatform.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application == null || started) return;
            started = true;
            application.SendStart();
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (application == null) return;
            paused = true;
            application.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application == null || !paused) return;
            paused = false;
            application.SendResume();
        }

        protected override void OnDestroy()
        {
            if (application != null) Stubs.FormsPlatform.Unload();
            base.OnDestroy();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }

        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup { }

    public class FormsEditText : global::Android.Widget.EditText { }

    public class VisualElementRenderer<TElement> : FormsViewGroup where TElement : VisualElement
    {
        public TElement Element { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; protected set; }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText> { }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText> { }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView> { }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText> { }

    public class ScrollViewRenderer : global::Android.Views.ViewGroup
    {
        public VisualElement Element { get; private set; }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public class ImageCircleRenderer
    {
        public static void Init() { }
    }
}
