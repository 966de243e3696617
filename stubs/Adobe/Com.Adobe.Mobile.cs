// Stand-in for the Adobe Mobile SDK (Com.Adobe.Mobile): analytics that records each call (state, action, context data, lifecycle) instead of sending it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Com.Adobe.Mobile
{
    // One recorded call: its kind (state, action, lifecycle start/pause), its name and its context data as text.
    public sealed class TrackedCall
    {
        internal TrackedCall(string kind, string name, IDictionary<string, string> data)
        {
            Kind = kind;
            Name = name;
            Data = data;
            Time = DateTime.Now;
        }

        public string Kind { get; }
        public string Name { get; }
        public IDictionary<string, string> Data { get; }
        public DateTime Time { get; }

        public override string ToString()
        {
            string data = string.Join(", ", Data.Select(p => p.Key + "=" + p.Value));
            return Kind + " " + Name + (data.Length > 0 ? " {" + data + "}" : "");
        }
    }

    public static class Analytics
    {
        const int MaxKept = 1000;
        static readonly List<TrackedCall> calls = new List<TrackedCall>();

        // A new phone (data folder) starts with no calls recorded.
        static Analytics()
        {
            Stubs.DeviceStorage.Reset += () => { lock (calls) calls.Clear(); };
        }

        internal static void Record(string kind, string name, IDictionary<string, Java.Lang.Object> contextData)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (contextData != null)
            {
                foreach (KeyValuePair<string, Java.Lang.Object> pair in contextData)
                    data[pair.Key] = pair.Value == null ? null : pair.Value.ToString();
            }
            lock (calls)
            {
                calls.Add(new TrackedCall(kind, name, data));
                if (calls.Count > MaxKept)
                    calls.RemoveAt(0);
            }
        }

        /// <summary>
        /// This stub only records the call in memory, keeping the latest 1000, where Adobe's SDK
        /// sends a state hit to its analytics server.
        /// </summary>
        public static void TrackState(string state, IDictionary<string, Java.Lang.Object> contextData)
        {
            Record("state", state, contextData);
        }

        public static void TrackAction(string action, IDictionary<string, Java.Lang.Object> contextData)
        {
            Record("action", action, contextData);
        }
    }

    public static class Config
    {
        /// <summary>
        /// This stub only records the activity's class name, where Adobe's SDK starts collecting
        /// lifecycle metrics.
        /// </summary>
        public static void CollectLifecycleData(Activity activity)
        {
            Analytics.Record("lifecycle-start", activity == null ? null : activity.GetType().Name, null);
        }

        public static void PauseCollectingLifecycleData()
        {
            Analytics.Record("lifecycle-pause", null, null);
        }
    }
}
