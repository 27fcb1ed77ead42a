// Stand-in for Android's logging (Android.Util.Log) and the Java exceptions that the app catches.
using System;

namespace Java.Lang
{
    public class Throwable : Exception
    {
        public Throwable(string message) : base(message) { }
    }

    public class IllegalStateException : Throwable
    {
        public IllegalStateException(string message) : base(message) { }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, Java.Lang.Throwable tr, string msg)
        {
            Console.Error.WriteLine("D/" + tag + ": " + msg + " " + tr.Message);
            return 0;
        }
    }
}
