/*
 * Queues push payloads as JobIntentService work under a fixed job id and turns each "message"
 * extra into a notification. On Android O and later, the work first calls StartForeground with a
 * low-priority notification on a silent channel created on demand.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Com.Google.Android.Gms.Gcm;
using BrateFen.Services;
using BrateFen.Models;
using AppResources;

namespace BrateFen.Droid {
	[Service (Exported = false, Permission = "android.permission.BIND_JOB_SERVICE")]
	public class PushReceiverIntentService : JobIntentService {

		/// <summary>
		/// Every enqueue for this class must use the same job id. ID is separate from it and serves
		/// as the foreground notification id.
		/// </summary>
		public static readonly int JOB_ID = 1101;
		readonly int ID = 1100;

		public static void EnqueueWork(Context ctx, Intent i) {

			EnqueueWork(ctx, Java.Lang.Class.FromType(typeof(PushReceiverIntentService)), JOB_ID, i);
		}

		Notification GetNotification() {

			var channelId = "AppSilentChannel";
			var builder = new NotificationCompat.Builder(this, channelId)
				.SetSmallIcon(Resource.Drawable.notification_icon)
				.SetPriority((int)NotificationPriority.Low);

			// Notification channels exist only from Android O. Creating a channel whose id already
			// exists does not add a duplicate.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.O) {

				var notificationManager = (NotificationManager)ApplicationContext.GetSystemService(Context.NotificationService);
				var channel = new NotificationChannel(channelId, "Silent Channel", NotificationImportance.Low);
				notificationManager.CreateNotificationChannel(channel);
			}

			return builder.Build();
		}

		protected override void OnHandleWork(Intent intent) {

			if (Build.VERSION.SdkInt >= BuildVersionCodes.O) {

				// On Android O and later, the service is put in the foreground with the silent
				// notification before the message is handled.
				StartForeground(ID, GetNotification());
			}

			var extras = intent.Extras;
			// A missing "message" extra yields null, which is passed to CreateNotification
			// unchanged.
			var message = extras.GetString ("message");

			NotificationFactory.SharedInstance.CreateNotification(this, message);
		}
	}
}
