// Stand-in for Mono.Android's Android.OS: build data, SystemClock, Bundle, Looper (a thread running a message queue; the main one is the UI thread), Handler, AsyncTask, HandlerThread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        LollipopMr1 = 22,
        M = 23, O = 26, P = 28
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

    // Typed extras kept by key.
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle() { }

        public ICollection<string> KeySet() { return values.Keys; }
        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public bool IsEmpty => values.Count == 0;
        public void PutAll(Bundle other) { foreach (var pair in other.values) values[pair.Key] = pair.Value; }
        public object Get(string key) { object value; return values.TryGetValue(key, out value) ? value : null; }

        internal void Put(string key, object value) { values[key] = value; }

        internal T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public void PutString(string key, string value) { Put(key, value); }
        public void PutInt(string key, int value) { Put(key, value); }
        public void PutLong(string key, long value) { Put(key, value); }
        public void PutDouble(string key, double value) { Put(key, value); }
        public void PutBoolean(string key, bool value) { Put(key, value); }

        public string GetString(string key) { return Get<string>(key, null); }
        public string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public long GetLong(string key, long defaultValue) { return Get(key, defaultValue); }
        public double GetDouble(string key) { return Get(key, 0.0); }
        public double GetDouble(string key, double defaultValue) { return Get(key, defaultValue); }
        public bool GetBoolean(string key, bool defaultValue) { return Get(key, defaultValue); }
        public Bundle GetBundle(string key) { return Get<Bundle>(key, null); }

        public override string ToString()
        {
            return "Bundle[" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "]";
        }
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    // Posts work to a looper's thread; the main looper is the phone's UI thread.
    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }

        /// <summary>
        /// Ignores the token and cancels only PostDelayed timers, for every handler on this looper,
        /// while actions already posted still run; Android's Handler removes its own pending posts
        /// and messages, all of them for a null token.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            looper.CancelDelayed();
        }
    }

    // The code of AsyncTask: DoInBackground on a pool thread, OnPostExecute on the UI thread.
    public abstract class AsyncTask : Java.Lang.Object
    {
        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        protected virtual void OnPreExecute() { }

        protected virtual void OnPostExecute(Java.Lang.Object result) { }

        /// <summary>
        /// Neither a second call nor a call off the UI thread is refused, and tasks run in parallel
        /// on the thread pool. On Android, a second execute throws, and an exception in
        /// DoInBackground crashes the app; here it is only logged and OnPostExecute gets null.
        /// </summary>
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            OnPreExecute();
            Android.App.ActivityThread.BackgroundStarted();
            System.Threading.Tasks.Task.Run(() =>
            {
                Java.Lang.Object result = null;
                try
                {
                    result = DoInBackground(@params);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                Looper.MainLooper.Post(() => { Android.App.ActivityThread.BackgroundEnded(); OnPostExecute(result); });
            });
            return this;
        }
    }

    public class Looper : Java.Lang.Object
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<System.Threading.Timer> delayed = new List<System.Threading.Timer>();
        [ThreadStatic] static Looper current;
        int busy;

        // The phone's UI thread: the Device runs its loop.
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() { return current; }

        public Thread Thread { get; private set; }

        // True when nothing is queued or running on this looper.
        public bool IsIdle => queue.Count == 0 && Volatile.Read(ref busy) == 0;

        // An exception the app let through on this thread (the phone would show "the app has stopped").
        public event Action<Exception> Crashed;

        internal void PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ =>
            {
                lock (delayed) delayed.Remove(timer);
                timer.Dispose();
                Post(action);
            });
            lock (delayed) delayed.Add(timer);
            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
        }

        internal void CancelDelayed()
        {
            lock (delayed)
            {
                foreach (var timer in delayed) timer.Dispose();
                delayed.Clear();
            }
        }

        // Runs the action on this looper's thread; dropped once the looper has quit.
        public void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        // Runs the queue on the calling thread until Quit; await continuations come back to it.
        public void Loop()
        {
            current = this;
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref busy);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Unlike Android, where an uncaught exception on the main thread stops the
                    // app, the loop goes on with the next action.
                    Console.Error.WriteLine(e);
                    Crashed?.Invoke(e);
                }
                finally
                {
                    Interlocked.Decrement(ref busy);
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper) { this.looper = looper; }

            public override void Post(SendOrPostCallback d, object state) { looper.Post(() => d(state)); }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == looper.Thread) d(state);
                else { var done = new ManualResetEventSlim(); looper.Post(() => { try { d(state); } finally { done.Set(); } }); done.Wait(); }
            }

            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>
        /// Queued actions still run before Loop returns, whereas Android's quit drops pending
        /// messages.
        /// </summary>
        public void Quit()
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
