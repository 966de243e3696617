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

        /// <summary>
        /// Java throws IllegalArgumentException for a negative delay or a period not above zero;
        /// this stub passes both to System.Threading.Timer unchecked.
        /// </summary>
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

        /// <summary>
        /// This stub removes nothing and always returns 0, unlike Java, which drops cancelled tasks
        /// from the queue and returns how many it dropped.
        /// </summary>
        public int Purge()
        {
            return 0;
        }
    }

    public enum CalendarField { Year = 1, Month = 2, DayOfMonth = 5, Hour = 10, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14 }

    // A date and time in a time zone; fields are read and set as Java's Calendar (months from 0).
    public class Calendar : Java.Lang.Object
    {
        public static Calendar Instance => new Calendar();

        public static Calendar GetInstance(TimeZone zone) { return new Calendar { Zone = zone }; }

        public TimeZone Zone { get; private set; } = TimeZone.Default;

        public long TimeInMillis { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        DateTime Local
        {
            get { return TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(TimeInMillis), Zone.Info).DateTime; }
            set { TimeInMillis = new DateTimeOffset(value, Zone.Info.GetUtcOffset(value)).ToUnixTimeMilliseconds(); }
        }

        public void Set(CalendarField field, int value)
        {
            var t = Local;
            switch (field)
            {
                case CalendarField.Year: t = t.AddYears(value - t.Year); break;
                // AddMonths clamps the day, so setting February on January 31 gives February 28 or
                // 29, whereas Java's lenient Calendar rolls over into early March.
                case CalendarField.Month: t = t.AddMonths(value - (t.Month - 1)); break;
                case CalendarField.DayOfMonth: t = t.AddDays(value - t.Day); break;
                // Hour is set as HourOfDay here; in Java, HOUR is the 12-hour clock's hour within
                // AM or PM.
                case CalendarField.HourOfDay: case CalendarField.Hour: t = t.AddHours(value - t.Hour); break;
                case CalendarField.Minute: t = t.AddMinutes(value - t.Minute); break;
                case CalendarField.Second: t = t.AddSeconds(value - t.Second); break;
                case CalendarField.Millisecond: t = t.AddMilliseconds(value - t.Millisecond); break;
            }
            Local = t;
        }

        public override string ToString()
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(TimeInMillis).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff zzz");
        }
    }

    public class TimeZone : Java.Lang.Object
    {
        internal TimeZoneInfo Info { get; private set; }

        public static TimeZone Default => new TimeZone { Info = TimeZoneInfo.Local };
    }

    public class Random : Java.Lang.Object
    {
        readonly System.Random random = new System.Random();
        public int NextInt(int bound) { return random.Next(bound); }
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }

        public string Language { get; private set; }

        public static Locale Default { get; set; } = new Locale(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
    }
}
