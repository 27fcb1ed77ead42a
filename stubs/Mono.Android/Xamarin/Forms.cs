// Stand-in for Xamarin.Forms' Android platform: Forms.Init sets Device.PlatformServices to a
// stand-in that posts to the main thread and draws nothing. Its screen is standard output: a line
// for each page shown, alert displayed and URI opened.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object _AlertSubscriber = new object();
        static bool _IsInitialized;

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            if (!_IsInitialized)
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            _IsInitialized = true;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(_AlertSubscriber, Page.AlertSignalName);
            // Each alert is printed and answered at once with true, as if accepted; the real
            // platform shows a dialog and waits for the user.
            MessagingCenter.Subscribe<Page, AlertArguments>(_AlertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("[alert] " + alert.Title + ": " + alert.Message);
                alert.SetResult(true);
            });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() { return new ResourceDictionary(); }
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always light; the real platform follows the device's dark mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) { new Handler(Looper.MainLooper).Post(action); }

            public Ticker CreateTicker() { return new MainThreadTicker(); }

            public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }

            public string GetHash(string input) { return GetMD5Hash(input); }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: case NamedSize.Title: return 22;
                    case NamedSize.Header: return 96;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) { return Color.Default; }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { return new HttpClient().GetStreamAsync(uri); }

            /// <summary>
            /// Throws, where the real platform hands back the app's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() { throw new NotSupportedException(); }

            public void OpenUriAction(Uri uri) { Console.WriteLine("[uri] " + uri); }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Uses WidthRequest and HeightRequest, or zero when unset, rather than measuring a
                // native view as the real platform does.
                return new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));
            }
        }

        class MainThreadTicker : Ticker
        {
            Timer _Timer;

            protected override void EnableTimer()
            {
                _Timer = new Timer(_ => new Handler(Looper.MainLooper).Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _Timer?.Dispose();
                _Timer = null;
            }
        }
    }
}
