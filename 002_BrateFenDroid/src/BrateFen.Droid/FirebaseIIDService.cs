/*
 * Android service bound to the Firebase instance-ID event. When the registration token is
 * refreshed, it reads the new token, logs it under FIREBASE_IID and queues work for
 * RegistrationIntentService.
 */
using Firebase.Iid;
using Android.App;
using Android.Util;
using Android.Content;

namespace BrateFen.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "FIREBASE_IID";

        public override void OnTokenRefresh ()
        {
            base.OnTokenRefresh ();

            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug (TAG, "TOKEN: " + refreshedToken);
            SendTokenToServer (refreshedToken);
        }

        void SendTokenToServer (string token)
        {
            var intent = new Intent (this, typeof (RegistrationIntentService));
            // EnqueueWork is given the application context rather than the service instance.
            RegistrationIntentService.EnqueueWork(this.ApplicationContext, intent);
        }
    }
}
