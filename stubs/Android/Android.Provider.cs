// Stand-in for Mono.Android's Android.Provider: the phone's secure settings (location mode on, high accuracy).
using System.Collections.Generic;
using Android.Content;

namespace Android.Provider
{
    public enum SecurityLocationMode
    {
        Off = 0,
        HighAccuracy = 3
    }

    public static class Settings
    {
        public static class Secure
        {
            public const string LocationMode = "location_mode";

            /// <summary>
            /// Only location_mode is known here and any other name throws, where Android holds many
            /// more settings.
            /// </summary>
            static readonly Dictionary<string, int> values = new Dictionary<string, int>
            {
                { LocationMode, (int)SecurityLocationMode.HighAccuracy }
            };

            public static int GetInt(ContentResolver cr, string name)
            {
                lock (values)
                {
                    int value;
                    if (values.TryGetValue(name, out value))
                        return value;
                }
                throw new SettingNotFoundException(name);
            }
        }

        public class SettingNotFoundException : Java.Lang.Exception
        {
            public SettingNotFoundException(string name) : base(name) { }
        }
    }

    public static class CalendarContract
    {
        public static class Events
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.calendar/events");
        }
    }
}
