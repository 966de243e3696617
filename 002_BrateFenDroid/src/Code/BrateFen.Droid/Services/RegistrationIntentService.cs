/*
 * Reads the Firebase instance ID token in a background job, prefixes it, and saves it in
 * preferences, sending it on only when it changed. EnqueueWork queues the intent, and OnHandleWork
 * reads the token under a shared lock and passes the prefixed value to SendTokenToServer.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;
using BrateFen.Services;
using BrateFen.Utils;
using Android.Preferences;
using Android.Support.V4.App;

namespace BrateFen.Droid
{
    [Service(Exported = false, Permission = "android.permission.BIND_JOB_SERVICE")]
    class RegistrationIntentService : JobIntentService
    {
        private static int JOB_ID = 1200; // must be unique
        /// <summary>
        /// Static lock shared by every work run, so token reads happen one at a time.
        /// </summary>
        static object locker = new object();

        public static void EnqueueWork(Context ctx, Intent i)
        {
            EnqueueWork(ctx, Java.Lang.Class.FromType(typeof(RegistrationIntentService)), JOB_ID, i);
        }

        protected override void OnHandleWork(Intent intent)
        {
            try
            {
                Console.WriteLine("Calling InstanceID.GetToken");
                var token = "";
                lock (locker)
                {
                    var instanceID = FirebaseInstanceId.Instance;
                    token = instanceID.Token;
                    Console.WriteLine("TOKEN: " + (string.IsNullOrEmpty(token) ? "" : "received"));
                }

                // The prefix is added even when the token is empty, so the value stored and
                // compared is never empty.
                string deviceToken = String.Concat("VALVOFEN-", token);
                SendTokenToServer(deviceToken);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to get a registration token" + e);
                return;
            }
        }

        void SendTokenToServer(string fullToken)
        {
            string preferencesToken = NewPreferences.GetPreference<string>("PushDeviceToken", null);

            // An unchanged token skips both the write and the send.
            if (string.IsNullOrEmpty(preferencesToken) || !preferencesToken.Equals(fullToken)) {
                NewPreferences.SetPreference("PushDeviceToken", fullToken);

                // Parallel.Invoke with a single action blocks until that action returns.
                Parallel.Invoke(ControlInsertToken.SharedInstance.SendInsertToken);
            }
        }
    }
}
