using System;
using Android.App;
using Android.OS;
using Firebase.Analytics;

namespace BrateFen.Droid.Classes.Utils
{
    // The app's page tracking in Google Analytics (through Firebase Analytics).
    public class GAService
    {
        const string EVENT_SCREEN_VIEW = "screen_view";
        const string PARAM_SCREEN_NAME = "screen_name";

        private static GAService _instance;

        readonly FirebaseAnalytics analytics;

        public static GAService GetGASInstance()
        {
            if (_instance == null)
            {
                _instance = new GAService();
            }
            return _instance;
        }

        private GAService()
        {
            analytics = FirebaseAnalytics.GetInstance(Application.Context);
        }

        // A page view, by its code (AnalyticsCodes).
        public void Track_App_Page(string pageName)
        {
            if (String.IsNullOrEmpty(pageName))
                return;
            var bundle = new Bundle();
            bundle.PutString(PARAM_SCREEN_NAME, pageName);
            analytics.LogEvent(EVENT_SCREEN_VIEW, bundle);
        }

        // Names the activity on screen after the page it shows, so the following events count for that page.
        public void Track_Name_App_Page(string pageName, Activity activity)
        {
            if (String.IsNullOrEmpty(pageName) || activity == null)
                return;
            analytics.SetCurrentScreen(activity, pageName, null);
        }
    }
}
