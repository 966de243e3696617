/*
 * Background service that, when started, opens a Messenger conversation by firing a pending intent
 * whose back stack has HomeActivity as parent; any failure is swallowed so the service ends
 * silently.
 */
using System;
using Android.App;
using Android.Content;

namespace BrateFen.Droid
{
    [Service]
    public class ChatIntentService : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                Intent resultIntent;
                try
                {
                    resultIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("fb-messenger://user/YOUR_FACEBOOK_PAGE_ID"));
                }
                catch (ActivityNotFoundException)
                {
                    resultIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://m.me/mellarel?ref=SOURCE=MOBILE_APP_REFERRAL"));
                }

                var stackBuilder = TaskStackBuilder.Create(this);
                stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(HomeActivity)));
                stackBuilder.AddNextIntent(resultIntent);
                // Request code 0 with UpdateCurrent means every run reuses one pending intent,
                // replacing its target intent each time.
                var resultPendingIntent = stackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);
                resultPendingIntent.Send();
            }
            catch (Exception)
            {
            }
        }
    }
}
