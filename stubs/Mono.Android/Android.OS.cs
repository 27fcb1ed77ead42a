// Stand-in for Android's Android.OS: string bundles, and the main thread (Looper and Handler).
// The main thread is one thread that runs posted work in order; its SynchronizationContext posts
// back to it, so the continuations of UI code return there as on a phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public void PutString(string key, string value) { _Values[key] = value; }

        public string GetString(string key) { return _Values.TryGetValue(key, out var value) ? value : null; }
    }

    public sealed class Looper
    {
        static readonly Lazy<Looper> _MainLooper = new Lazy<Looper>(() => new Looper());
        public static Looper MainLooper => _MainLooper.Value;

        readonly BlockingCollection<Action> _Queue = new BlockingCollection<Action>();
        readonly Thread _Thread;

        Looper()
        {
            _Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _Thread.Start();
        }

        internal bool IsCurrentThread => Thread.CurrentThread == _Thread;

        internal void Post(Action action) { _Queue.Add(action); }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            foreach (var action in _Queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception ex) { Console.Error.WriteLine("[crash] " + ex); }
            }
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Looper _Looper;

            public MainThreadContext(Looper looper) { _Looper = looper; }

            public override void Post(SendOrPostCallback d, object state) { _Looper.Post(() => d(state)); }

            public override SynchronizationContext CreateCopy() { return this; }
        }
    }

    public class Handler
    {
        readonly Looper _Looper;

        public Handler(Looper looper) { _Looper = looper; }

        public bool Post(Action action)
        {
            _Looper.Post(action);
            return true;
        }
    }
}
