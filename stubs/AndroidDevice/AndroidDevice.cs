// Stand-in for the phone: it finds the app's launcher activity (MainLauncher = true), gives it an
// Intent with the extras Page, ParamID and ParamStr from the command line when they are given, runs
// it on the main thread and keeps running until it is stopped. Its touch screen is standard input,
// one action a line, on the page on top: "look", "type <placeholder or number> <text>",
// "pick <item>", "tap <text>" (a button, a row, a menu item or a tab), "toggle", "back", "refresh",
// "browse <url>" (the web view has loaded it) and "push <json>" (a GCM message arrives).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Xamarin.Forms;

public static class AndroidDevice
{
    static readonly string[] ExtraNames = { "Page", "ParamID", "ParamStr" };

    public static Activity Launch(params string[] extras)
    {
        var intent = new Intent(null, FindLauncherActivity());
        for (int i = 0; i < extras.Length && i < ExtraNames.Length; i++)
            intent.PutExtra(ExtraNames[i], extras[i]);
        return new Instrumentation().StartActivitySync(intent);
    }

    static Type FindLauncherActivity()
    {
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
        {
            Assembly assembly;
            try { assembly = Assembly.LoadFrom(file); }
            catch (BadImageFormatException) { continue; }
            if (!assembly.GetReferencedAssemblies().Any(reference => reference.Name == "Mono.Android"))
                continue;
            var launcher = assembly.GetTypes().FirstOrDefault(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher != null)
                return launcher;
        }
        throw new InvalidOperationException("No activity is marked MainLauncher = true.");
    }

    // The views of a page, its cells and their views included, in page order.
    public static IEnumerable<Element> Views(Element root)
    {
        var seen = new HashSet<Element>();
        var stack = new Stack<Element>();
        stack.Push(root);
        while (stack.Count > 0)
        {
            var current = stack.Pop();
            if (current == null || !seen.Add(current))
                continue;
            yield return current;
            var children = ((IElementController)current).LogicalChildren.ToList();
            if (current is ContentPage page)
                children.Add(page.Content);
            if (current is ContentView view)
                children.Add(view.Content);
            if (current is ViewCell cell)
                children.Add(cell.View);
            if (current is ListView list)
                children.InsertRange(0, list.TemplatedItems);
            for (int i = children.Count - 1; i >= 0; i--)
                stack.Push(children[i]);
        }
    }

    // The page on top, through the menu's detail, the navigation stack and the tabs, and the
    // navigation page that shows it.
    static Page Top(out NavigationPage navigation)
    {
        navigation = null;
        var page = Application.Current.MainPage;
        while (true)
        {
            if (page is FlyoutPage flyout)
                page = flyout.Detail;
            else if (page is NavigationPage stack)
                page = (navigation = stack).CurrentPage;
            else if (page is TabbedPage tabbed)
                page = tabbed.CurrentPage;
            else
                return page;
        }
    }

    // Whether the view and all that hold it are visible.
    static bool IsShown(Element view)
    {
        for (; view != null; view = view.Parent)
            if (view is VisualElement visual && !visual.IsVisible)
                return false;
        return true;
    }

    // The list row that holds the view, or null.
    static Cell RowOf(Element view)
    {
        while (view != null && !(view is Cell))
            view = view.Parent;
        return (Cell)view;
    }

    // What a view in a row shows: its text, or an image's file.
    static string Text(Element view)
    {
        switch (view)
        {
            case Label label: return label.Text;
            case Button button: return button.Text;
            case TextCell cell: return cell.Text;
            case Image image: return (image.Source as FileImageSource)?.File;
            default: return null;
        }
    }

    // A finger on a row's view: its tap gesture, else the row of its list.
    static void TapRow(Element view)
    {
        for (; !(view is Cell); view = view.Parent)
            if (view is View tappable && tappable.GestureRecognizers.FirstOrDefault() is TapGestureRecognizer tap)
            {
                tap.SendTapped(tappable);
                return;
            }
        var list = (ListView)view.Parent;
        list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(view.BindingContext), (Cell)view);
    }

    static void Look(List<Element> views, Page page, IEnumerable<Element> menu)
    {
        int number = 0;
        foreach (var view in views)
        {
            if (view is Cell cell)
                Console.WriteLine("  row: " + string.Join(" | ", Views(cell).Where(IsShown).Select(Text).Where(text => !string.IsNullOrEmpty(text))));
            else if (RowOf(view) != null)
                continue;
            else if (view is Label label)
                Console.WriteLine("  " + label.Text);
            else if (view is Entry entry)
                Console.WriteLine("  entry " + ++number + (string.IsNullOrEmpty(entry.Placeholder) ? "" : " " + entry.Placeholder) + ": "
                    + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text));
            else if (view is Picker picker)
                Console.WriteLine("  picker: " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") + " [" + string.Join(" | ", picker.Items) + "]");
            else if (view is Switch toggle)
                Console.WriteLine("  switch: " + (toggle.IsToggled ? "on" : "off"));
            else if (view is Button button)
                Console.WriteLine("  button: " + button.Text + (button.IsEnabled ? "" : " (disabled)"));
            else if (view is WebView web)
                Console.WriteLine("  web: " + (web.Source as UrlWebViewSource)?.Url);
        }
        foreach (var tab in (page.Parent as TabbedPage)?.Children ?? Enumerable.Empty<Page>())
            Console.WriteLine("  tab: " + tab.Title);
        foreach (var item in menu.OfType<Cell>())
            Console.WriteLine("  menu: " + Text(item));
    }

    static void Touch(string line)
    {
        var words = line.Split(' ', 2);
        var argument = words.Length == 2 ? words[1] : "";
        var typed = argument.Split(' ', 2);
        var page = Top(out var navigation);
        var views = Views(page).Where(IsShown).ToList();
        var entries = views.OfType<Entry>().ToList();
        var entry = int.TryParse(typed[0], out var number) && number >= 1 && number <= entries.Count
            ? entries[number - 1] : entries.FirstOrDefault(view => view.Placeholder == typed[0]);
        var picker = views.OfType<Picker>().FirstOrDefault(view => view.Items.Contains(argument));
        var button = views.OfType<Button>().FirstOrDefault(view => view.Text == argument);
        var menu = Application.Current.MainPage is FlyoutPage flyout ? Views(flyout.Flyout) : Enumerable.Empty<Element>();
        var row = views.Concat(menu).FirstOrDefault(view => RowOf(view) != null && Text(view) == argument);
        var tab = (page.Parent as TabbedPage)?.Children.FirstOrDefault(child => child.Title == argument);
        var toggle = views.OfType<Switch>().FirstOrDefault();
        var list = views.OfType<ListView>().FirstOrDefault();
        var webView = views.OfType<WebView>().FirstOrDefault();
        if (words[0] == "look")
            Look(views, page, menu);
        else if (words[0] == "type" && entry != null && typed.Length == 2)
            entry.Text = typed[1];
        else if (words[0] == "pick" && picker != null)
            picker.SelectedIndex = picker.Items.IndexOf(argument);
        else if (words[0] == "tap" && button != null)
            button.SendClicked();
        else if (words[0] == "tap" && row != null)
            TapRow(row);
        else if (words[0] == "tap" && tab != null)
            ((TabbedPage)page.Parent).CurrentPage = tab;
        else if (words[0] == "toggle" && toggle != null)
            toggle.IsToggled = !toggle.IsToggled;
        else if (words[0] == "back" && navigation?.StackDepth > 1)
            navigation.PopAsync();
        else if (words[0] == "refresh" && list != null)
            list.BeginRefresh();
        else if (words[0] == "browse" && webView != null)
            webView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, webView.Source, argument, WebNavigationResult.Success));
        else if (words[0] == "push")
        {
            var data = new Android.OS.Bundle();
            data.PutString("message", argument);
            Android.Gms.Gcm.GcmListenerService.DeliverMessage("gcm", data);
        }
        else
            Console.WriteLine("[device] nothing to " + line);
    }

    static void Main(string[] args)
    {
        Launch(args);
        var instrumentation = new Instrumentation();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { instrumentation.RunOnMainSync(() => Touch(line)); }
            catch (Exception ex) { Console.Error.WriteLine("[crash] " + ex.InnerException); }
        }
        Thread.Sleep(Timeout.Infinite);
    }
}
