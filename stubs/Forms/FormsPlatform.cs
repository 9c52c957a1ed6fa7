// Stand-in for what Forms.Init and LoadApplication of a Xamarin.Forms platform do, without drawing
// anything: they set Device.PlatformServices, register the renderers and the [assembly: Dependency]
// implementations of the loaded assemblies and the head, and then act as the platform's page renderers
// would: the visible pages get Appearing (and those no longer visible Disappearing) whenever MainPage,
// a modal, a navigation stack, a flyout's detail or a tab changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    public static partial class FormsPlatform
    {
        static Application app;
        static List<Page> visible = new List<Page>();
        static readonly List<Page> watched = new List<Page>();
        static bool updatePending;

        /// <summary>A page the platform shows got Appearing.</summary>
        public static event Action<Page> PageAppeared;

        /// <summary>A page the platform no longer shows got Disappearing.</summary>
        public static event Action<Page> PageDisappeared;

        /// <summary>The pages on screen, outermost first (e.g. the flyout page, its menu, its detail, the detail's page).</summary>
        public static IReadOnlyList<Page> VisiblePages => visible;

        /// <summary>The innermost page on screen.</summary>
        public static Page CurrentPage => visible.LastOrDefault();

        /// <summary>Set when the app asked the platform to quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// What Forms.Init does: runtimePlatform is Device.Android or Device.iOS; head is the platform
        /// project's assembly (scanned with the assemblies it references); handlerAttributes are the
        /// platform's attribute types to register (e.g. ExportRendererAttribute).
        /// </summary>
        public static void Init(string runtimePlatform, Assembly head, params Type[] handlerAttributes)
        {
            if (MainLoop.Thread == null) MainLoop.Attach();
            var assemblies = new List<Assembly> { head };
            foreach (AssemblyName name in head.GetReferencedAssemblies())
            {
                try { assemblies.Add(Assembly.Load(name)); } catch (System.IO.IOException) { }
            }
            Device.PlatformServices = new PlatformServices(runtimePlatform, assemblies.ToArray());
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(handlerAttributes);
            SubscribeDialogs();
        }

        /// <summary>What LoadApplication does: the application becomes current and its pages are shown.</summary>
        public static void Load(Application application)
        {
            Unload();
            Application.Current = application;
            app = application;
            app.PropertyChanged += OnAppPropertyChanged;
            app.ModalPushed += OnModal;
            app.ModalPopped += OnModal;
            Refresh();
        }

        /// <summary>The platform's views go away (the activity or window is destroyed): the shown pages disappear.</summary>
        public static void Unload()
        {
            if (app == null) return;
            foreach (Page page in visible.AsEnumerable().Reverse().ToList()) page.SendDisappearing();
            visible = new List<Page>();
            foreach (Page page in watched.ToList()) Unwatch(page);
            app.PropertyChanged -= OnAppPropertyChanged;
            app.ModalPushed -= OnModal;
            app.ModalPopped -= OnModal;
            app = null;
        }

        static void OnPageAppearing(object sender, EventArgs e) => PageAppeared?.Invoke((Page)sender);
        static void OnPageDisappearing(object sender, EventArgs e) => PageDisappeared?.Invoke((Page)sender);
        static void OnModal(object sender, EventArgs e) => Refresh();

        static void OnAppPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) Refresh();
        }

        static void OnContainerChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" || e.PropertyName == "Detail" || e.PropertyName == "Flyout" || e.PropertyName == "Master") Refresh();
        }

        /// <summary>Like a renderer, the change is shown on the main loop's next turn.</summary>
        static void Refresh()
        {
            if (updatePending) return;
            updatePending = true;
            MainLoop.Post(Update);
        }

        static void Update()
        {
            updatePending = false;
            if (app == null) return;
            var now = new List<Page>();
            IReadOnlyList<Page> modals = app.NavigationProxy.ModalStack;
            Collect(modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage, now);
            List<Page> gone = visible.AsEnumerable().Reverse().Where(p => !now.Contains(p)).ToList();
            foreach (Page page in gone) page.SendDisappearing();
            foreach (Page page in gone) Unwatch(page);
            foreach (Page page in now) page.IsPlatformEnabled = true;
            List<Page> before = visible;
            visible = now;
            foreach (Page page in now.Where(p => !before.Contains(p)).ToList()) page.SendAppearing();
        }

        static void Collect(Page page, List<Page> into)
        {
            if (page == null) return;
            into.Add(page);
            Watch(page);
            if (page is FlyoutPage flyout)
            {
                Collect(flyout.Flyout, into);
                Collect(flyout.Detail, into);
            }
            else if (page is IPageContainer<Page> container)
            {
                Collect(container.CurrentPage, into);
            }
        }

        static void Watch(Page page)
        {
            if (watched.Contains(page)) return;
            watched.Add(page);
            page.PropertyChanged += OnContainerChanged;
            page.Appearing += OnPageAppearing;
            page.Disappearing += OnPageDisappearing;
        }

        static void Unwatch(Page page)
        {
            watched.Remove(page);
            page.PropertyChanged -= OnContainerChanged;
            page.Appearing -= OnPageAppearing;
            page.Disappearing -= OnPageDisappearing;
        }
    }
}
