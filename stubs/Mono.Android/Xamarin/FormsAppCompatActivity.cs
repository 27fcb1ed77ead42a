// Stand-in for Xamarin.Forms' Android activity. It draws nothing: it marks the pages it shows as
// platform-enabled and writes a line for the app's MainPage and each page pushed or shown in it.
using System;
using System.Linq;
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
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
                    new Handler(Looper.MainLooper).Post(() => Show(application));
            };
            Show(application);
        }

        static void Show(Application application)
        {
            if (application.MainPage == null)
                return;
            Enable(application.MainPage);
            Console.WriteLine("[page] " + Describe(application.MainPage));
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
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
