// Stand-in for Android's Android.Content: Context (starting activities and services) and Intent.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        internal static readonly Dictionary<Type, Service> RunningServices = new Dictionary<Type, Service>();

        public void StartActivity(Intent intent)
        {
            new Handler(Looper.MainLooper).Post(() => Activity.Create(intent));
        }

        // The service is created on the main thread after the work in hand, as Android does.
        public void StartService(Intent intent)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                Service service;
                lock (RunningServices)
                {
                    if (!RunningServices.TryGetValue(intent.ComponentType, out service))
                    {
                        service = (Service)Activator.CreateInstance(intent.ComponentType);
                        RunningServices[intent.ComponentType] = service;
                        service.OnCreate();
                    }
                }
                // The instance stays in RunningServices until StopService; on Android an
                // IntentService stops itself after its last intent, so the next start creates it
                // anew.
                service.Deliver(intent);
            });
        }

        public bool StopService(Intent intent)
        {
            Service service;
            lock (RunningServices)
            {
                if (!RunningServices.TryGetValue(intent.ComponentType, out service))
                    return false;
                RunningServices.Remove(intent.ComponentType);
            }
            service.OnDestroy();
            return true;
        }
    }

    public class Intent
    {
        readonly Dictionary<string, string> _Extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public Type ComponentType { get; }

        public Intent PutExtra(string name, string value)
        {
            _Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) { return _Extras.TryGetValue(name, out var value) ? value : null; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }
}
