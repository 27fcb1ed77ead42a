// Stand-in for Xamarin.Forms' Android activity. It draws nothing: it marks the pages it shows as
// platform-enabled and writes one line for the app's MainPage and each page pushed, popped, chosen
// from the menu or shown in a tab.
using System;
using System.Linq;
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        static bool _ShowPosted;

        /// <summary>
        /// Stored but never read in this stub; Xamarin.Forms inflates the layout resources set in
        /// these two properties for the tab bar and the toolbar.
        /// </summary>
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        public void LoadApplication(Application application)
        {
            Application.Current = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application);
            };
            application.DescendantAdded += (sender, e) =>
            {
                if (e.Element is Page page && (page.Parent is NavigationPage || page.Parent is FlyoutPage))
                    PostShow(application);
            };
            Show(application);
        }

        // The changes of one action show one page.
        static void PostShow(Application application)
        {
            if (_ShowPosted)
                return;
            _ShowPosted = true;
            new Handler(Looper.MainLooper).Post(() =>
            {
                _ShowPosted = false;
                Show(application);
            });
        }

        static void Show(Application application)
        {
            if (application.MainPage == null)
                return;
            Enable(application, application.MainPage);
            Console.WriteLine("[page] " + Describe(application.MainPage));
        }

        static void Enable(Application application, Element element)
        {
            if (element is VisualElement visual)
            {
                if ((visual is NavigationPage || visual is TabbedPage) && !visual.IsPlatformEnabled)
                    visual.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == nameof(NavigationPage.CurrentPage))
                            PostShow(application);
                    };
                visual.IsPlatformEnabled = true;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(application, child);
        }

        static string Describe(Page page)
        {
            var name = page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"");
            if (page is FlyoutPage master)
                return name + " > " + Describe(master.Detail);
            if (page is NavigationPage navigation)
                return Describe(navigation.CurrentPage);
            if (page is TabbedPage tabbed && tabbed.CurrentPage != null)
                return name + " > " + Describe(tabbed.CurrentPage);
            return name;
        }
    }
}
