using Android.Util;
using LabsFollowXamarin.events;
using System;

namespace LabsFollowXamarin
{
    /// <summary>
    /// Logging class for the FollowLib.
    /// </summary>
    public class LFLog
    {
        /// <summary>
        /// Null leaves logging to the Android log only.
        /// </summary>
        public static ApiEventListener listener = null;

        public static void D(string tag, string formatstring, params object[] elements)
        {
            // String.Format throws FormatException when formatstring names an argument that
            // elements lacks, such as {1} with one element, so nothing is logged.
            string message = String.Format(formatstring, elements);

            Log.Debug(tag, message);
            if (listener != null)
            {
                // Unlike the other levels, the tag is left out of this event.
                listener.onApiEvent(new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_EVENT, (object)message));
            }
        }
        public static void E(string tag, string formatstring, params object[] elements)
        {
            string message = String.Format(formatstring, elements);
            Log.Error(tag, message);
            if (listener != null)
            {
                ApiEvent e = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_EVENT, (object)tag, message);
                listener.onApiEvent(e);
            }
        }
        public static void W(string tag, string formatstring, params object[] elements)
        {
            string message = String.Format(formatstring, elements);
            Log.Warn(tag, message);
            if (listener != null)
            {
                ApiEvent e = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_EVENT, (object)tag, message);
                listener.onApiEvent(e);
            }
        }
        public static void I(string tag, string formatstring, params object[] elements)
        {
            string message = String.Format(formatstring, elements);

            Log.Info(tag, message);
            if (listener != null)
            {
                ApiEvent e = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_EVENT, (object)tag, message);
                listener.onApiEvent(e);
            }
        }
        public static void Wtf(string tag, string formatstring, params object[] elements)
        {
            string message = String.Format(formatstring, elements);

            Log.Wtf(tag, message);
            if (listener != null)
            {
                ApiEvent e = new ApiEvent(ApiEvent.ApiEventClass.LOCATOR_EVENT, (object)tag, message);
                listener.onApiEvent(e);
            }
        }
    }
}
