// Stand-in for Android's Android.App: the manifest attributes, Activity, Service, IntentService,
// and Instrumentation, through which the device and tests launch activities and run on the main
// thread.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        public bool IsDestroyed { get; private set; }

        internal static Activity Create(Intent intent)
        {
            // Calls OnCreate and then OnResume with no OnStart between them, where Android runs
            // onCreate, onStart and onResume.
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.OnCreate(null);
            activity.OnResume();
            return activity;
        }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }

        protected internal virtual void OnResume() { }

        protected internal virtual void OnDestroy()
        {
            if (IsDestroyed)
                throw new Java.Lang.IllegalStateException("The activity is already destroyed.");
        }

        /// <summary>
        /// Destroys at once, so a second Finish throws; on Android finish only schedules the
        /// destroy and a repeat call is ignored.
        /// </summary>
        public void Finish()
        {
            OnDestroy();
            IsDestroyed = true;
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }

        public virtual void OnDestroy() { }

        internal virtual void Deliver(Intent intent) { }
    }

    // Handles each intent on a worker thread, one at a time.
    public abstract class IntentService : Service
    {
        Task _Work = Task.CompletedTask;

        protected abstract void OnHandleIntent(Intent intent);

        internal override void Deliver(Intent intent)
        {
            lock (this)
                _Work = _Work.ContinueWith(_ => OnHandleIntent(intent), TaskScheduler.Default);
        }
    }

    public class Instrumentation
    {
        public Activity StartActivitySync(Intent intent)
        {
            Activity activity = null;
            RunOnMainSync(() => activity = Activity.Create(intent));
            return activity;
        }

        public void RunOnMainSync(Action runner)
        {
            // Runs inline on the main thread, where Android throws, and rethrows the action's
            // error as an AggregateException instead of crashing.
            if (Looper.MainLooper.IsCurrentThread)
            {
                runner();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    try { runner(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new AggregateException(error);
        }
    }
}
