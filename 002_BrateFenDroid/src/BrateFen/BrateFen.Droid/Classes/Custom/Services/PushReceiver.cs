/*
 * Relays a notification broadcast to an IntentService. The receiver copies all extras into a
 * service intent. The service builds a notification only when a "message" extra is present.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Com.Google.Android.Gms.Gcm;
using AppResources;

namespace BrateFen.Droid
{
	[BroadcastReceiver(Enabled = true, Exported = false)]
	[IntentFilter(new string[] {"com.melvibex.malpensa.BROADCAST_NOTIFICATION"})]
	public class PushReceiver : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{		
			Intent service = new Intent(context, typeof(PushIntentService));
			service.PutExtras(intent.Extras);
			// Handing off to the IntentService moves the work to a worker thread, off the
			// receiver's main-thread callback.
			context.StartService(service);
		}
	}

	[Service(Exported = false)]
	public class PushIntentService : IntentService
	{
		protected override void OnHandleIntent(Intent intent)
		{
			handleNotification(intent.Extras);
		}

		private void handleNotification(Bundle extras)
		{
			// Without a "message" extra, no notification is created.
			if (extras.GetString("message") != null)
			{
				string message = extras.GetString("message");
				NotificationFactory.SharedInstance.CreateNotification(this, message);
			}			
		}
	}
}
