// Stand-in for the phone: it finds the app's launcher activity (MainLauncher = true), gives it an
// Intent with the extras Page, ParamID and ParamStr from the command line when they are given, runs
// it on the main thread and keeps running until it is stopped. Its touch screen is standard input:
// "type <placeholder> <text>", "pick <item>" and "tap <button text>", one a line.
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

    // The views of a page, its cells and their views included.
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
            foreach (var child in ((IElementController)current).LogicalChildren)
                stack.Push(child);
            if (current is ContentPage page)
                stack.Push(page.Content);
            if (current is ContentView view)
                stack.Push(view.Content);
            if (current is ViewCell cell)
                stack.Push(cell.View);
            if (current is ListView list)
                foreach (var row in list.TemplatedItems)
                    stack.Push(row);
        }
    }

    static void Touch(string line)
    {
        var words = line.Split(' ', 2);
        var argument = words.Length == 2 ? words[1] : "";
        var typed = argument.Split(' ', 2);
        var views = Views(Application.Current.MainPage).OfType<VisualElement>().Where(view => view.IsVisible).ToList();
        var entry = views.OfType<Entry>().FirstOrDefault(view => view.Placeholder == typed[0]);
        var picker = views.OfType<Picker>().FirstOrDefault(view => view.Items.Contains(argument));
        var button = views.OfType<Button>().FirstOrDefault(view => view.Text == argument);
        if (words[0] == "type" && entry != null && typed.Length == 2)
            entry.Text = typed[1];
        else if (words[0] == "pick" && picker != null)
            picker.SelectedIndex = picker.Items.IndexOf(argument);
        else if (words[0] == "tap" && button != null)
            button.SendClicked();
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
