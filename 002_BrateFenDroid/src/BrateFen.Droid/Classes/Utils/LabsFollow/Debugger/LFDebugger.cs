/*
 * Keeps a rolling log of the indoor-location library's API events for one debug listener.
 * Registering a listener installs the single LFDebugger as LFLog's listener. Each event becomes a
 * timestamped line in a queue capped at MAX_LINES, and the whole joined log goes to the listener.
 */
using System;
using System.Collections.Generic;
using LabsFollowXamarin;
using LabsFollowXamarin.events;

namespace BrateFen.Droid.Classes.Utils.LabsFollow.Debugger
{
    public interface ILFDebugger
    {
        void OnLoggerUpdated(string log);
    }

    // The indoor-location library's log, its last lines, for a screen that shows them (IndoorNavigationActivity's debug panel).
    public class LFDebugger : ApiEventListener
    {
        const int MAX_LINES = 50;

        private static LFDebugger instance;

        readonly Queue<string> lines = new Queue<string>();
        ILFDebugger listener;

        public static void SetOnDebugChangeListener(ILFDebugger debugListener)
        {
            if (instance == null)
                instance = new LFDebugger();
            instance.listener = debugListener;
            LFLog.listener = debugListener != null ? instance : null;
        }

        public void onApiEvent(ApiEvent e)
        {
            string line = string.Format("{0:HH:mm:ss} {1} {2} {3}", DateTime.Now, e.eventclass, e.eventvalue, e.message).TrimEnd();
            string log;
            lock (lines)
            {
                lines.Enqueue(line);
                // Dropping the oldest lines keeps at most MAX_LINES. The join runs under the same
                // lock, so the text matches the queue, and the listener is called after the lock
                // is released.
                while (lines.Count > MAX_LINES)
                    lines.Dequeue();
                log = string.Join("\n", lines);
            }
            listener?.OnLoggerUpdated(log);
        }
    }
}
