/*
 * Turns the app-internal reminder broadcast into a system notification. The receiver is not
 * exported, so only intents sent from within the app, such as the alarm MyPickerFragment
 * schedules, reach it. It reads the "title" and "body" strings from the "push" bundle and posts a
 * notification that opens the app's launch activity when tapped.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;

namespace BrateFen.Droid
{
    [IntentFilter(new[] { "com.melvibex.malpensa.LOCAL_NOTIFIER" })]
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class LocalNotificationReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // A broadcast without the "push" bundle passes null, which fails on the first
            // GetString call in CreateNotification.
            CreateNotification(context, intent.GetBundleExtra("push"));
        }

        void CreateNotification(Context ctx, Bundle extra)
        {

            var notIntent = ctx.PackageManager.GetLaunchIntentForPackage("com.melvibex.malpensa");
            var contentIntent = PendingIntent.GetActivity(ctx, 0, notIntent, 0);

            var builder = new NotificationCompat.Builder(ctx);
            builder.SetColor(ContextCompat.GetColor(ctx, Resource.Color.colorAccent));
            builder.SetSmallIcon(Resource.Drawable.ico_notification_icon);
            builder.SetWhen(GetDateTimeMS(DateTime.Now));
            builder.SetStyle(new NotificationCompat.BigTextStyle().BigText(extra.GetString("body")));
            builder.SetContentTitle(extra.GetString("title"));
            builder.SetContentText(extra.GetString("body"));
            builder.SetContentIntent(contentIntent);

            Notification notification = builder.Build();
            // Assigning Defaults replaces whatever defaults the builder set, and AutoCancel makes
            // a tap clear the notification.
            notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
            notification.Flags = NotificationFlags.AutoCancel;

            var manager = NotificationManagerCompat.From(ctx);

            var randomInt = new Java.Util.Random();
            // NextInt(8999) yields 0..8998, so ids fall in 1000..9998; a notification posted with
            // an id that is already showing replaces it.
            int requestCode = randomInt.NextInt(8999) + 1000;

            manager.Notify(requestCode, notification);
        }

        // Converts a DateTime's date, hour and minute to epoch milliseconds in the device's
        // default time zone; seconds and milliseconds are not set and keep the calendar's current
        // values.
        private long GetDateTimeMS(DateTime dt)
        {
            int year = dt.Year;
            int month = dt.Month - 1; // Java.Util.Calendar months start at 0
            int day = dt.Day;
            int hour = dt.Hour;
            int minute = dt.Minute;


            var calendar = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);
            calendar.Set(Java.Util.CalendarField.DayOfMonth, day);
            calendar.Set(Java.Util.CalendarField.HourOfDay, hour);
            calendar.Set(Java.Util.CalendarField.Minute, minute);
            calendar.Set(Java.Util.CalendarField.Month, month);
            calendar.Set(Java.Util.CalendarField.Year, year);

            return calendar.TimeInMillis;
        } 
    }
}
