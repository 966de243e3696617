/*
 * Turns a JSON push payload into a saved notification record and a system notification.
 * CreateNotification stores the context, clears the per-message fields, makes sure the channel
 * exists on Android 8+, parses the payload and routes it. An "aps" object with a flightId and a
 * plain-text alert becomes a flight notification; an alert with title and body is dispatched by
 * category to one of the Send*NotificationCompact methods. Each route first records the message
 * through SaveNotification, then builds a NotificationCompat whose tap target depends on the
 * category. The Send methods read the ctx and notificationManager fields, so they only work after
 * CreateNotification has set them, and the single shared instance keeps that state between calls.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using BrateFen.Droid;
using BrateFen.Utils;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Newtonsoft.Json.Linq;
using BrateFen.Utils.PushNotifications;
using Java.Util;
using Android.Provider;

namespace BrateFen.Droid
{
    public class NotificationFactory
    {
        /// <summary>
        /// Created lazily by SharedInstance. The constructor is private, so code outside the class
        /// can only reach this one instance.
        /// </summary>
        static NotificationFactory instance;

        /// <summary>
        /// Payload keys. Most are read inside the "aps" object, while url and exp are read at the
        /// top level.
        /// </summary>
        const string NOTIFICATION_CONTAINER = "aps";
        const string ALERT = "alert";
        const string ALERT_TITLE = "title";
        const string ALERT_BODY = "body";
        const string SOUND = "sound";
        const string BADGE = "badge";
        const string URL = "url";
        const string CATEGORY = "category";
        const string EXPIRATION_DATE = "exp";
        const string FLIGHT_ID = "flightId";


        /// <summary>
        /// Values compared against aps.category. An alert whose category matches none of the switch
        /// cases below is neither saved nor shown.
        /// </summary>
        const string CATEGORY_FLIGHT = "flight";
        const string CATEGORY_SHOP = "eshop";
        const string CATEGORY_GENERIC = "generic";
        const string CATEGORY_CHAT = "chat";
        const string CATEGORY_PROMO = "promo";
        const string CATEGORY_PRM = "PRM";


        const string ACTION_FLIGHT = "sea://flight?flightid={0}";
		const string ACTION_CHAT = "sea://chat";
        const string ACTION_ESHOP = "sea://profile/my-purchases";

		/// <summary>
		/// Set by CreateNotification on every call and used by all the Send methods.
		/// </summary>
		Context ctx;
		Android.App.NotificationManager notificationManager;
        /// <summary>
        /// Channel id used both to register the channel and to build every notification.
        /// </summary>
        const string id = BrateFen.Constants.Config.NotificationChannelID;

        /// <summary>
        /// Per-message values shared between CreateNotification and its switch. Each call resets
        /// category, url, title, body and expiration, but not badge or sound.
        /// </summary>
        private string badge;
        private string sound;
        private string category;
        private string url;
        private string title;
        private string body;
        private string expiration;

		/// <summary>
		/// Creates the instance on first access and returns that same instance afterwards.
		/// </summary>
		public static NotificationFactory SharedInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new NotificationFactory();
				}
				return instance;
			}
		}

		NotificationFactory()
		{
		}
        /// <summary>
        /// Entry point for one incoming payload string. Failures in channel setup, parsing or
        /// routing are caught and logged here, so the method does not throw to its caller.
        /// </summary>
        public void CreateNotification(Context context, string notification)
        {
            ctx = context;
            // Clearing these keeps a previous payload's category, text, expiration or url from
            // carrying into this one.
            category = "";
            title = "";
            body = "";
            expiration = "";
            url = null;
            try
            {
               notificationManager = Android.App.NotificationManager.FromContext(ctx);

               // SDK 26 is Android 8.0, from which notifications must belong to a channel.
               // Registering an existing channel id again does not create a second channel.
               if ((int)Build.VERSION.SdkInt >= 26)
               {
                    NotificationChannel channel = new NotificationChannel(id, "Main Channel", NotificationImportance.Max);
                    channel.EnableLights(true);
                    channel.EnableVibration(true);
                    channel.LightColor = (int)Color.Blue;

                    notificationManager.CreateNotificationChannel(channel);                  
               }
                
                JObject jsonObject = JObject.Parse(notification);

                if (jsonObject[URL] != null)
                {
                    url = jsonObject[URL].ToString();
                }

                // Without an aps object the payload is only logged as invalid.
                if (jsonObject[NOTIFICATION_CONTAINER] != null)
                {
                    if (jsonObject[NOTIFICATION_CONTAINER][BADGE] != null)
                    {
                        badge = jsonObject[NOTIFICATION_CONTAINER][BADGE].ToString();

                    }
                    if (jsonObject[NOTIFICATION_CONTAINER][SOUND] != null)
                    {
                        sound = jsonObject[NOTIFICATION_CONTAINER][SOUND].ToString();
                    }
                    if (jsonObject[NOTIFICATION_CONTAINER][CATEGORY] != null)
                    {
                        category = jsonObject[NOTIFICATION_CONTAINER][CATEGORY].ToString();

                    }

                    // exp sits at the top level but is read only when aps exists. It is parsed to
                    // a DateTime and kept as a string in the same format that SaveNotification
                    // later uses to turn it back into an expiration.
                    if(jsonObject[EXPIRATION_DATE] != null)
                    {
                        expiration = jsonObject[EXPIRATION_DATE].ToObject<DateTime>().ToString("yyyy-MM-ddTHH:mm:ss");
                    }

                    //FLIGHT NOTIFICATION
                    if (jsonObject[NOTIFICATION_CONTAINER][FLIGHT_ID] != null && jsonObject[NOTIFICATION_CONTAINER][ALERT] != null)
                    {
                        // HasValues is false for a plain string alert. So only a text alert
                        // together with a flightId takes the flight route; an alert object is left
                        // to the title/body route below.
                        bool alerjJsonObjectHasValues = jsonObject[NOTIFICATION_CONTAINER][ALERT].HasValues;
                        if (!alerjJsonObjectHasValues)
                        {
                            string body = jsonObject[NOTIFICATION_CONTAINER][ALERT].ToString();
                            string flightId = jsonObject[NOTIFICATION_CONTAINER][FLIGHT_ID].ToString();
                            // The flight record gets a fixed title and an action link built from
                            // the flight id, but no expiration.
                            SaveNotification("Tracking Flight Notification", body, CATEGORY_FLIGHT, string.Format(ACTION_FLIGHT, flightId));
                            SendFlightNotificationCompact(body, flightId);
                        }
                    }
                    //NORMAL PUSH NOTIFICATION
                    if (jsonObject[NOTIFICATION_CONTAINER][ALERT] != null && jsonObject[NOTIFICATION_CONTAINER][ALERT][ALERT_TITLE] != null && jsonObject[NOTIFICATION_CONTAINER][ALERT][ALERT_BODY] != null)
                    {
                        title = jsonObject[NOTIFICATION_CONTAINER][ALERT][ALERT_TITLE].ToString();
                        body = jsonObject[NOTIFICATION_CONTAINER][ALERT][ALERT_BODY].ToString();

                        switch (category)
                        {
                            // PRM records get an empty action; the tap target still depends on
                            // whether the payload carried a url.
                            case CATEGORY_PRM:
                                SaveNotification(title, body, category, "", expiration);
                                SendPrmNotificationCompact(title, body, url);
                                break;
                            case CATEGORY_CHAT:
                                SaveNotification(title, body, category, ACTION_CHAT, expiration);
                                SendChatNotificationCompact(title, body);
                                break;
                            case CATEGORY_GENERIC:
                                SaveNotification(title, body, category, "", expiration);
                                SendBeaconNotificationCompact(title, body);
                                break;
                            case CATEGORY_SHOP:
                                SaveNotification(title, body, category, ACTION_ESHOP, expiration);
                                SendShopNotificationCompact(title, body);
                                break;
                            case CATEGORY_PROMO:
                                // Promo records store the payload's url as their action.
                                SaveNotification(title, body, category, url, expiration);
                                SendPromoNotificationCompact(title, body, url);
                                break;
                        }
                    }
                }
                else
                {
                    Console.WriteLine("invalid notification");
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error parsing notification {0}", e);
            }
        }

        /// <summary>
        /// Builds a NewPushNotification and hands it to the shared PushNotifications manager. Unset
        /// arguments are empty strings, and an empty exp leaves Expiration unset. Errors are logged
        /// with the title and body and not rethrown, so a failed save does not stop the
        /// notification from being shown.
        /// </summary>
        void SaveNotification(string title = "", string body = "", string category = "", string action = "", string exp = "")
        {
            try
            {
                NewPushNotification push = new NewPushNotification();
                if (!string.IsNullOrEmpty(exp))
                {
                    push.Expiration = SharedUtils.GetDateTimeOffset(exp, "yyyy-MM-ddTHH:mm:ss");
                }
                push.Title = title;
                push.Body = body;
                push.Category = category;
                push.Action = action;
                
				BrateFen.Utils.PushNotifications.NotificationManager.SavePush(push);
            }
            catch (System.Exception)
            {
                Console.Error.WriteLine("[NotificationFactory.SaveNotification] error for title {0} body {1} ", title, body);

            }
        }
        /// <summary>
        /// With no url, a tap opens the app's launch intent. With a url, it opens WebViewCustom
        /// with the url in the "UrlToLoad" extra.
        /// </summary>
        private void SendPrmNotificationCompact(string title, string body, string url = null)
        {
            try
            {
                Intent resultIntent;
                PendingIntent resultPendingIntent;
                if (url == null)
                {
                    resultIntent = ctx.PackageManager.GetLaunchIntentForPackage(BrateFen.Constants.Config.IdentifierApp);
                }
                else
                {
                    var bundle = new Bundle();
                    bundle.PutString("UrlToLoad", url);
                    resultIntent = new Intent(ctx, typeof(WebViewCustom));
                    resultIntent.PutExtras(bundle);
                }
                // A random request code keeps this PendingIntent apart from earlier ones, so
                // UpdateCurrent does not overwrite another notification's url extra.
                resultPendingIntent = PendingIntent.GetActivity(ctx, GetRandom(), resultIntent, PendingIntentFlags.UpdateCurrent);
                NotificationCompat.Builder mBuilder =
                        new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(resultPendingIntent);


                var notification = mBuilder.Build();
                // Sound and vibration use the device defaults, and AutoCancel removes the
                // notification once it is tapped.
                notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                notification.Flags = NotificationFlags.AutoCancel;

                // A random notification id adds this notification beside earlier ones rather than
                // replacing them.
                notificationManager.Notify(GetRandom(), notification);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("error notification {0}", e);
            }
        }
        /// <summary>
        /// Without a url, a tap opens the app. With a url, a tap starts PromoIntentService carrying
        /// the url and an id.
        /// </summary>
        private void SendPromoNotificationCompact(string title, string body, string url)
        {
		
			try
            {
                
                Intent resultIntent = ctx.PackageManager.GetLaunchIntentForPackage(BrateFen.Constants.Config.IdentifierApp);
                PendingIntent resultPendingIntent = PendingIntent.GetActivity(ctx, 0, resultIntent, PendingIntentFlags.UpdateCurrent);

                if (string.IsNullOrEmpty(url))
                {
                    NotificationCompat.Builder mBuilder =
                        new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(resultPendingIntent);


                    var notification = mBuilder.Build();
                    notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                    notification.Flags = NotificationFlags.AutoCancel;

                    notificationManager.Notify(GetRandom(), notification);
                }
                else
                {
                    // One random value serves as the request code, the notification id and the
                    // "promoid" extra, so the service receives the id of the notification that
                    // started it.
                    int uid = GetRandom();

                    var bundle = new Bundle();
                    bundle.PutString("promourl", url);
                    bundle.PutInt("promoid", uid);


                    var serviceIntent = new Intent(ctx, typeof(PromoIntentService));
                    serviceIntent.PutExtras(bundle);

                    PendingIntent resultPendingIntentService = PendingIntent.GetService(ctx, uid, serviceIntent, PendingIntentFlags.UpdateCurrent);

                    NotificationCompat.Builder mBuilder =
                        new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(resultPendingIntentService);

                    var notification = mBuilder.Build();
                    notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                    notification.Flags = NotificationFlags.AutoCancel;

                    notificationManager.Notify(uid, notification);
                }

            }
            catch (System.Exception e)
            {
                Console.WriteLine("error notification {0}", e);
            }
        }
        private void SendShopNotificationCompact(string title, string body)
        {
            try
            {
                Intent resultIntent;
                PendingIntent resultPendingIntent;
                // A logged-in user's tap starts ProfileIntentService; otherwise the tap opens the
                // app's launch intent.
                if (SharedUtils.User_IsLoggedIn())
                {
                    resultIntent = new Intent(ctx, typeof(ProfileIntentService));
                    resultPendingIntent = PendingIntent.GetService(ctx, 0, resultIntent, PendingIntentFlags.UpdateCurrent);
                }
                else
                {
                    resultIntent = ctx.PackageManager.GetLaunchIntentForPackage(BrateFen.Constants.Config.IdentifierApp);
                    resultPendingIntent = PendingIntent.GetActivity(ctx, 0, resultIntent, 0);
                }
                NotificationCompat.Builder mBuilder =
                        new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(resultPendingIntent);


                var notification = mBuilder.Build();
                notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                notification.Flags = NotificationFlags.AutoCancel;

                notificationManager.Notify(GetRandom(), notification);

            }
            catch (System.Exception e)
            {
                Console.WriteLine("error notification {0}", e);
            }
        }
        private void SendChatNotificationCompact(string title, string body)
        {
            try
            {                
                Intent resultIntent;                
                try
                {
                    // Opens the configured Messenger address with ACTION_VIEW. The catch switches
                    // to the web address if an ActivityNotFoundException is raised.
                    resultIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(Constants.Config.Messenger));
                }
                catch (Android.Content.ActivityNotFoundException)
                {   //Plan B in case the device has no Messenger installed.
                    resultIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(Constants.Config.MessengerWeb));
                }         
                
                PendingIntent resultPendingIntent = PendingIntent.GetActivity(ctx, 0, resultIntent, PendingIntentFlags.UpdateCurrent);
                NotificationCompat.Builder mBuilder =
                        new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(resultPendingIntent);


                var notification = mBuilder.Build();
                notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                notification.Flags = NotificationFlags.AutoCancel;

                notificationManager.Notify(GetRandom(), notification);

            }
            catch (System.Exception e)
            {
                Console.WriteLine("error notification {0}", e);
            }
        }
        /// <summary>
        /// Used for the generic category; a tap simply opens the app.
        /// </summary>
        private void SendBeaconNotificationCompact(string title, string body)
        {
            try
            {
                Intent resultIntent = ctx.PackageManager.GetLaunchIntentForPackage(BrateFen.Constants.Config.IdentifierApp);
                PendingIntent resultPendingIntent = PendingIntent.GetActivity(ctx, 0, resultIntent, 0);
                NotificationCompat.Builder mBuilder =
                        new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(resultPendingIntent);
                var notification = mBuilder.Build();
                notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                notification.Flags = NotificationFlags.AutoCancel;

                notificationManager.Notify(GetRandom(), notification);

            }
            catch (System.Exception e)
            {
                Console.WriteLine("error notification {0}", e);
            }
        }

        private void SendFlightNotificationCompact(string message, string flightId)
        {

            try
            {
                // A tap starts the FlightDetailIntent service with the flight id in the "flightId"
                // extra.
                Intent resultIntent = new Intent(ctx, typeof(FlightDetailIntent));
                resultIntent.PutExtra(FLIGHT_ID, flightId);

                // The flight id doubles as request code and notification id. A new message for
                // flight 1234 therefore replaces that flight's earlier notification and
                // PendingIntent, while other flights keep theirs. A flightId that is not an
                // integer throws here and is caught below, so no notification is shown, although
                // the record was already saved.
                int notificationId = int.Parse(flightId);
                PendingIntent resultPendingIntent = PendingIntent.GetService(ctx, notificationId, resultIntent, PendingIntentFlags.UpdateCurrent);

                NotificationCompat.Builder builder = new NotificationCompat.Builder(ctx, id)
                            .SetColor(ContextCompat.GetColor(ctx, Resource.Color.maincolor))
                            .SetSmallIcon(Resource.Drawable.ic_stat_new_airports_notification_icon)
                            .SetWhen(GetDateTimeMS(DateTime.Now))
                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(message))
                            .SetContentTitle("Tracking Flight Notification")
                            .SetContentText(message)
                            .SetContentIntent(resultPendingIntent);

                var notification = builder.Build();
                notification.Defaults = NotificationDefaults.Sound | NotificationDefaults.Vibrate;
                notification.Flags = NotificationFlags.AutoCancel;

                notificationManager.Notify(notificationId, notification);
            }

            catch (System.Exception e)
            {
                Console.WriteLine("error notification {0}", e);
            }

        }

        /// <summary>
        /// NextInt(8999) yields 0 to 8998, so the result ranges from 1000 to 9998. A new Random is
        /// made on each call; values can repeat, and a repeated id replaces the notification
        /// already shown under it.
        /// </summary>
        private int GetRandom()
        {
            Java.Util.Random random = new Java.Util.Random();
            return random.NextInt(8999) + 1000 ;

        }

        /// <summary>
        /// Converts dt's date, hour and minute into epoch milliseconds in the device's default time
        /// zone. Seconds and milliseconds keep the values the calendar had from GetInstance, which
        /// are those of the current time.
        /// </summary>
        private long GetDateTimeMS(DateTime dt)
        { 
            var mYear = dt.Year;
            // Java Calendar months start at 0, so March (3) becomes 2.
            var mMonth = dt.Month-1;
            var mDay = dt.Day;
            var mHour = dt.Hour;
            var mMinute = dt.Minute;

            Java.Util.Calendar calendar = Calendar.GetInstance(Java.Util.TimeZone.Default);
            calendar.Set(CalendarField.DayOfMonth, mDay);
            calendar.Set(CalendarField.HourOfDay, mHour);
            calendar.Set(CalendarField.Minute, mMinute);
            calendar.Set(CalendarField.Month, mMonth);
            calendar.Set(CalendarField.Year, mYear);
            return calendar.TimeInMillis; // your time in milliseconds.

        }
    }
}
