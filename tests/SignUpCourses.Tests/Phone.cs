// The tests' one helper. It starts the web API replacement on a free 127.0.0.1 port, points the app
// at it, gives the app a fresh folder for its SQLite file, launches the app as the device does, and
// acts as a user does: on the main thread, through the views that the app shows, waiting for results.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using SignUpCourses.LocalDB.Repositories;
using SignUpCourses.Models.Account;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SignUpCourses.Tests
{
    static class Phone
    {
        /// <summary>
        /// All main-thread work goes through this one instance, in OnMain and in the methods built
        /// on it.
        /// </summary>
        static readonly Android.App.Instrumentation Instrumentation = new Android.App.Instrumentation();
        static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Wraps the original console, so lines stay readable by the tests and still reach the test
        /// output.
        /// </summary>
        static readonly Screen ScreenLines = new Screen(Console.Out);
        /// <summary>
        /// Filled on the process's output event thread. Every read and write takes its lock.
        /// </summary>
        static readonly List<string> ServerLines = new List<string>();
        /// <summary>
        /// Ends with "/", so request paths are appended without a leading slash.
        /// </summary>
        static readonly string ApiBase;

        static Phone()
        {
            // HOME is set once per test run. Every later launch shares this folder, and tests
            // reset the account table through Remember.
            var home = Directory.CreateTempSubdirectory("signupcourses-").FullName;
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);

            // Listening on port 0 makes the system pick a free port. The listener is stopped so
            // the stub server can bind that number itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ApiBase = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            // The app's API URL gets the "API/" prefix, but the Graph URL is the bare base, so
            // both services are answered by the one stub process.
            Environment.SetEnvironmentVariable("SIGNUPCOURSES_API_URL", ApiBase + "API/");
            Environment.SetEnvironmentVariable("SIGNUPCOURSES_FACEBOOK_GRAPH_URL", ApiBase);

            var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var root = output;
            // Walks up from the test output until a folder holds SignUpCourses.sln, so tests must
            // run from below the solution folder.
            while (!File.Exists(Path.Combine(root.FullName, "SignUpCourses.sln")))
                root = root.Parent;
            // Reuses the two innermost folder names of the test output. With output at bin/X/Y,
            // the stub is taken from stubs/SignUpCoursesApi/bin/X/Y.
            var server = Path.Combine(root.FullName, "stubs", "SignUpCoursesApi", "bin", output.Parent.Name, output.Name, "SignUpCoursesApi.dll");
            var process = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" --urls " + ApiBase)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            });
            process.OutputDataReceived += (sender, e) => { lock (ServerLines) ServerLines.Add(e.Data); };
            // Standard error is read and thrown away, which keeps its pipe drained.
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // The stub server is killed when the test process exits, so it does not outlive the
            // run.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => process.Kill();
            // Polls a read endpoint until it succeeds. Connection errors count as not ready. It
            // runs off the main thread because no view is involved and the app has not launched
            // yet.
            Until(() => { try { return Http.GetAsync(ApiBase + "API/MaterialType/ReadAllTypes").Result.IsSuccessStatusCode; } catch { return false; } }, "the API replacement to start", onMain: false);

            // Console output is redirected before the first launch, so the app's first lines are
            // captured too.
            Console.SetOut(ScreenLines);
            // The phone starts the app once, so that its platform is up before tests touch its data.
            AndroidDevice.Launch();
        }

        // Starts the app as the device does, with the launch extras given.
        public static Android.App.Activity Launch(params string[] extras)
        {
            // Each test's app starts as in a fresh process, with no subscriptions left from the last.
            OnMain(() => typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
                .Invoke(MessagingCenter.Instance, null));
            // Only lines written after this launch are visible to Shows and Count.
            ScreenLines.Clear();
            return AndroidDevice.Launch(extras);
        }

        // A remembered account: signed up on the server, kept in the app's local database.
        public static AccountInfoModel SignedIn(params string[] extras)
        {
            // The account is stored before Launch, so the app finds it when it starts.
            var account = SignUpOnServer(NewName());
            Remember(account);
            Launch(extras);
            return account;
        }

        public static AccountInfoModel SignUpOnServer(string name, string password = "secret", string mobile = null, string gender = "f")
        {
            return Post<AccountInfoModel>("API/Account/Register", new SignUpModel { User_Name = name, Email = name + "@mail.example", Password = password, Gender = gender, Mobile_Number = mobile ?? "" });
        }

        /// <summary>
        /// Takes "user" plus the first 10 hex digits of a new GUID, 14 characters in all, so each
        /// test gets a name the shared server has not seen.
        /// </summary>
        public static string NewName() { return "user" + Guid.NewGuid().ToString("N").Substring(0, 10); }

        public static void Remember(AccountInfoModel account)
        {
            var accounts = new AccountRepository();
            // Clearing first leaves at most one stored account. A null account only clears the
            // table.
            accounts.DeleteAll();
            if (account == null)
                return;
            // Sets the flag on the caller's object itself before storing it.
            account.RememberMe = true;
            accounts.insertData(account);
        }

        public static AccountInfoModel LocalAccount() { return new AccountRepository().GetFirstOrDefault(); }

        /// <summary>
        /// Blocks the calling thread until the response arrives. The path is relative to ApiBase.
        /// </summary>
        public static T Get<T>(string path) { return JsonConvert.DeserializeObject<T>(Http.GetStringAsync(ApiBase + path).Result); }

        public static T Post<T>(string path, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            // The body is deserialized whatever the status code, so server error replies come back
            // as T too.
            return JsonConvert.DeserializeObject<T>(Http.PostAsync(ApiBase + path, content).Result.Content.ReadAsStringAsync().Result);
        }

        public static T OnMain<T>(Func<T> work)
        {
            T result = default;
            // RunOnMainSync returns only after the work has run, so result is set by the time it
            // is returned.
            Instrumentation.RunOnMainSync(() => result = work());
            return result;
        }

        public static void OnMain(Action work) { Instrumentation.RunOnMainSync(work); }

        public static void Until(Func<bool> condition, string what, bool onMain = true)
        {
            var stopwatch = Stopwatch.StartNew();
            // The condition is checked before the first sleep, so one that already holds returns
            // at once. It is then checked every 50 ms for up to 20 seconds.
            while (!(onMain ? OnMain(condition) : condition()))
            {
                if (stopwatch.Elapsed > TimeSpan.FromSeconds(20))
                    throw new TimeoutException("Waited for " + what + ". The screen showed:\n" + string.Join("\n", ScreenLines.Lines()));
                Thread.Sleep(50);
            }
        }

        // Waits for the line on the screen (a page, an alert, a dialog or an opened URI).
        public static void Shows(string line) { Until(() => ScreenLines.Lines().Any(l => l.Contains(line)), "\"" + line + "\"", onMain: false); }

        /// <summary>
        /// Counts matching lines, not matches, and does not wait. A line that holds the text twice
        /// counts once.
        /// </summary>
        public static int Count(string line) { return ScreenLines.Lines().Count(l => l.Contains(line)); }

        public static void ServerLogged(string line)
        {
            // Null lines are skipped because the output event can deliver a null line.
            Until(() => { lock (ServerLines) return ServerLines.Any(l => l != null && l.Contains(line)); }, "the server to log \"" + line + "\"", onMain: false);
        }

        // The page on top: through the menu's detail and the navigation stack, not into tabs.
        public static Page Top()
        {
            // Reads the page tree directly, so callers run it on the main thread, through Until or
            // OnMain.
            var page = Application.Current.MainPage;
            while (true)
            {
                // For example, a FlyoutPage whose Detail is a NavigationPage resolves to that
                // navigation stack's current page.
                if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else
                    return page;
            }
        }

        public static T Shown<T>() where T : Page
        {
            Until(() => Top() is T, typeof(T).Name + " to be shown");
            // Top is read again after the wait, on the main thread, and cast to the awaited type.
            return OnMain(() => (T)Top());
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            // Does not wait. First throws when no view of type T matches, and a null match accepts
            // any view.
            return OnMain(() => AndroidDevice.Views(root).OfType<T>().First(view => match == null || match(view)));
        }

        public static List<T> FindAll<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            return OnMain(() => AndroidDevice.Views(root).OfType<T>().Where(view => match == null || match(view)).ToList());
        }

        public static Button Button(Element root, string text) { return Find<Button>(root, button => button.Text == text); }

        public static void Type(Element root, string placeholder, string text)
        {
            // Setting Text on the main thread raises the same change notifications that typing
            // does.
            var entry = Find<Entry>(root, view => view.Placeholder == placeholder);
            OnMain(() => entry.Text = text);
        }

        public static void Tap(Button button)
        {
            OnMain(() =>
            {
                // Fails the test instead of tapping a button that a user could not tap.
                Assert.True(button.IsEnabled, "\"" + button.Text + "\" is disabled.");
                button.SendClicked();
            });
        }

        public static void Tap(Element root, string text) { Tap(Button(root, text)); }

        // Taps the list's row that shows the item with the given text.
        public static void TapRow(ListView list, Func<object, bool> item)
        {
            OnMain(() =>
            {
                // The row index in ItemsSource is also the index into TemplatedItems. The assert
                // fails when no item matches.
                var index = list.ItemsSource.Cast<object>().ToList().FindIndex(row => item(row));
                Assert.True(index >= 0, "No row to tap.");
                list.NotifyRowTapped(index, list.TemplatedItems[index]);
            });
        }

        public static void TapMenu(string title)
        {
            // Expects the main page to be a FlyoutPage and takes the first ListView in its flyout
            // as the menu.
            var menu = Find<ListView>(((FlyoutPage)Application.Current.MainPage).Flyout);
            TapRow(menu, item => ((SignUpCourses.Views.MenuItems.MasterPageItem)item).Title == title);
        }

        // The entries of the layout that holds them, in their order on the page.
        public static List<Entry> Entries(Element root)
        {
            // Only the first layout that directly holds an Entry is used, and entries nested
            // deeper are left out.
            return OnMain(() => AndroidDevice.Views(root).OfType<Layout<View>>().First(layout => layout.Children.OfType<Entry>().Any()).Children.OfType<Entry>().ToList());
        }

        public static List<string> Labels(Element root)
        {
            // Labels without text are dropped.
            return OnMain(() => AndroidDevice.Views(root).OfType<Label>().Select(label => label.Text).Where(text => text != null).ToList());
        }

        /// <summary>
        /// Records each line written through WriteLine(string) and passes it on to the wrapped
        /// writer.
        /// </summary>
        sealed class Screen : TextWriter
        {
            readonly TextWriter _Inner;
            readonly List<string> _Lines = new List<string>();

            public Screen(TextWriter inner) { _Inner = inner; }

            public override Encoding Encoding => _Inner.Encoding;

            public override void WriteLine(string value)
            {
                lock (_Lines) _Lines.Add(value);
                _Inner.WriteLine(value);
            }

            /// <summary>
            /// Returns a copy taken under the lock, so callers can go through it while the app
            /// keeps writing.
            /// </summary>
            public List<string> Lines() { lock (_Lines) return _Lines.ToList(); }

            public void Clear() { lock (_Lines) _Lines.Clear(); }
        }
    }
}
