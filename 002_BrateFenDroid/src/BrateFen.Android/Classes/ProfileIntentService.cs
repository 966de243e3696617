/*
 * Background service that opens ProfileActivity by firing a pending intent built with a task stack
 * for ProfileActivity's parents. Request code 0 with UpdateCurrent reuses one pending intent, and
 * any exception is swallowed.
 */
using System;
using Android.App;
using Android.Content;

namespace BrateFen.Droid
{
    [Service]
    public class ProfileIntentService : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                var resultIntent = new Intent(this, typeof(ProfileActivity));
                var stackBuilder = TaskStackBuilder.Create(this);
                stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(ProfileActivity)));
                stackBuilder.AddNextIntent(resultIntent);
                var resultPendingIntent = stackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);
                resultPendingIntent.Send();
            }
            catch (Exception)
            {
            }
        }
    }
}
