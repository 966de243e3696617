// Stand-in for Firebase Analytics (Firebase.Analytics): an analytics service that records the events and screens it is given instead of sending them.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        // The events logged, as "name: bundle", and the screens named.
        public static readonly List<string> Logged = new List<string>();

        public static FirebaseAnalytics GetInstance(Context context) { return instance; }

        /// <summary>
        /// Any event name is kept here, while Firebase drops names it does not accept.
        /// </summary>
        public void LogEvent(string name, Bundle parameters)
        {
            lock (Logged) Logged.Add(name + ": " + parameters);
        }

        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride)
        {
            lock (Logged) Logged.Add("screen: " + screenName);
        }
    }
}
