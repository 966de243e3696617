// Stand-in for Mono.Android's Android.OS: build data of the stand-in phone, SystemClock, Bundle, and HandlerThread with its Looper (a thread running a message queue).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        P = 28
    }

    public static class Build
    {
        public static readonly string Manufacturer = "BrateFen";
        public static readonly string Model = "Device stand-in";

        public static class VERSION
        {
            public static readonly string Release = "9";
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.P;
        }
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime()
        {
            return Environment.TickCount64;
        }
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public class Looper : Java.Lang.Object
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        // Runs the action on this looper's thread; dropped once the looper has quit.
        internal void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        internal void Loop()
        {
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        internal void Quit()
        {
            queue.CompleteAdding();
        }
    }

    public class HandlerThread : Java.Lang.Object
    {
        readonly Thread thread;

        public HandlerThread(string name)
        {
            Looper = new Looper();
            thread = new Thread(Looper.Loop) { Name = name, IsBackground = true };
        }

        public Looper Looper { get; }

        public void Start()
        {
            thread.Start();
        }

        public bool Quit()
        {
            Looper.Quit();
            return true;
        }
    }
}
