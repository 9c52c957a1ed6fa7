// Stand-in for Xamarin.Forms.Platform.iOS.dll: Xamarin.Forms.Forms.Init, ExportRendererAttribute,
// FormsApplicationDelegate (LoadApplication and the application's start/sleep/resume) and the renderer
// base classes, and ImageCircle's iOS renderer. Init hands over to the Forms platform stand-in
// (Stubs.FormsPlatform) with "iOS" and the head's assembly; renderers are registered but, since nothing
// is drawn, never created.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Foundation;
using UIKit;
using global::Xamarin.Forms;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>The head is the app delegate's assembly (the caller's before launch).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init()
        {
            Assembly head = UIApplication.SharedApplication.Delegate?.GetType().Assembly ?? Assembly.GetCallingAssembly();
            Stubs.FormsPlatform.Init(Device.iOS, head, typeof(ExportRendererAttribute));
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.iOS
{
    public class FormsApplicationDelegate : UIApplicationDelegate
    {
        Application application;
        bool isSuspended;

        protected FormsApplicationDelegate() { }

        public override UIWindow Window { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Stubs.FormsPlatform.Load(application);
        }

        public override bool FinishedLaunching(UIApplication uiApplication, NSDictionary launchOptions)
        {
            // The window gets no root view controller and is never made visible, unlike Forms,
            // which shows the application's main page in it.
            Window = new UIWindow();
            if (application == null) throw new InvalidOperationException("You MUST invoke LoadApplication () before calling base.FinishedLaunching ()");
            application.SendStart();
            return true;
        }

        public override void OnActivated(UIApplication uiApplication)
        {
            if (application == null || !isSuspended) return;
            isSuspended = false;
            application.SendResume();
        }

        public override void OnResignActivation(UIApplication uiApplication)
        {
            isSuspended = true;
            application?.SendSleep();
        }

        public override void DidEnterBackground(UIApplication uiApplication) { }
        public override void WillEnterForeground(UIApplication uiApplication) { }
        public override void WillTerminate(UIApplication uiApplication) { }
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

    public class VisualElementRenderer<TElement> : UIView where TElement : VisualElement
    {
        public TElement Element { get; private set; }

        /// <summary>
        /// Never called here, and Element stays null, unlike Forms, which calls these hooks when an
        /// element is attached.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : UIView
    {
        public TNativeView Control { get; protected set; }
    }

    public class EditorRenderer : ViewRenderer<Editor, UITextView> { }

    public class EntryRenderer : ViewRenderer<Entry, UITextField> { }

    public class LabelRenderer : ViewRenderer<Label, UILabel> { }

    public class PickerRenderer : ViewRenderer<Picker, UITextField> { }

    public class SearchBarRenderer : ViewRenderer<SearchBar, UISearchBar> { }

    public class ScrollViewRenderer : UIScrollView
    {
        public VisualElement Element { get; private set; }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
    }

    public class TabbedRenderer : UITabBarController
    {
        public VisualElement Element { get; private set; }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
    }
}

namespace ImageCircle.Forms.Plugin.iOS
{
    public class ImageCircleRenderer
    {
        public static void Init() { }
    }
}
