// Stand-in for Mono.Android's Android.Util: Log writes to the console.
using System;

namespace Android.Util
{
    public static class Log
    {
        static void Write(string level, string tag, string msg)
        {
            Console.WriteLine(level + "/" + tag + ": " + msg);
        }

        public static void Debug(string tag, string msg) { Write("D", tag, msg); }
        public static void Info(string tag, string msg) { Write("I", tag, msg); }
        public static void Warn(string tag, string msg) { Write("W", tag, msg); }
        public static void Error(string tag, string msg) { Write("E", tag, msg); }
        public static void Wtf(string tag, string msg) { Write("F", tag, msg); }
    }
}
