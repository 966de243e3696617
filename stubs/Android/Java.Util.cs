// Stand-in for Mono.Android's Java.Util: Timer/TimerTask that really schedule (on pool threads, one task at a time), and Calendar.
using System;
using System.Collections.Generic;

namespace Java.Util
{
    public abstract class TimerTask : Java.Lang.Object
    {
        public abstract void Run();
    }

    public class Timer : Java.Lang.Object
    {
        readonly object sync = new object();
        readonly List<System.Threading.Timer> scheduled = new List<System.Threading.Timer>();
        bool cancelled;

        public void ScheduleAtFixedRate(TimerTask task, long delay, long period)
        {
            lock (sync)
            {
                if (cancelled)
                    throw new Java.Lang.IllegalStateException("Timer already cancelled.");
                scheduled.Add(new System.Threading.Timer(_ =>
                {
                    lock (sync)
                    {
                        if (!cancelled)
                            task.Run();
                    }
                }, null, delay, period));
            }
        }

        public void Cancel()
        {
            lock (sync)
            {
                cancelled = true;
                foreach (System.Threading.Timer t in scheduled)
                    t.Dispose();
                scheduled.Clear();
            }
        }

        public int Purge()
        {
            return 0;
        }
    }

    public class Calendar : Java.Lang.Object
    {
        public static Calendar Instance => new Calendar();

        public long TimeInMillis { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public override string ToString()
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(TimeInMillis).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff zzz");
        }
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }

        public string Language { get; private set; }

        public static Locale Default { get; set; } = new Locale(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
    }
}
