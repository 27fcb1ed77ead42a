// Stand-in for the phone: it finds the app's launcher activity (MainLauncher = true), gives it an
// Intent with the extras Page, ParamID and ParamStr from the command line when they are given, runs
// it on the main thread and keeps running until it is stopped.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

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

    static void Main(string[] args)
    {
        Launch(args);
        Thread.Sleep(Timeout.Infinite);
    }
}
