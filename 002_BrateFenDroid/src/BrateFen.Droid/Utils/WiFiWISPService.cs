/*
 * Singleton that, once Initialize supplies an Android context, checks whether the device is on the
 * ViaMilano.WiFi network and then either prompts the user or starts a WISPr login.
 * CheckWiFiAndLogin picks the case from four things: Wi-Fi state, the connected SSID, the app
 * login state, and a stored next-notification time that limits prompts to one per six hours.
 * InitializeWISPr probes a portal page, fetches credentials through ControlWiFi, sends the WISPr
 * request and records success in WifiLogged. Notifications are not shown directly:
 * SendNotification schedules an exact AlarmManager broadcast to LocalNotificationReceiver.
 */
using System;
using Android.Content;
using Android.Net.Wifi;
using BrateFen.Models;
using BrateFen.Services.WiFiServices;
using BrateFen.Utils;
using AppResources;
using System.Net;
using Java.Util;
using Android.OS;
using Android.App;

namespace BrateFen.Droid
{
    public class WiFiWISPService
    {
		/// <summary>
		/// Backing field for SharedInstance, created on first access.
		/// </summary>
		private static WiFiWISPService instance;

        private WiFiUser _WiFiUser;
		private WifiManager wifiManager;
        private Context ctx;
		private bool notificationSent = false;
		/// <summary>
		/// Set true only after a successful WISPr request and reset whenever the device is off the
		/// target SSID or Wi-Fi is off; while true, CheckWiFiAndLogin does nothing on the target
		/// network.
		/// </summary>
		public bool WifiLogged = false;
		private string userLogged = null;

		public static WiFiWISPService SharedInstance
   		{
           	get
           	{
               	if (instance == null)
               	{
                   instance = new WiFiWISPService();
               	}
               	return instance;
           	}
		}

        private WiFiWISPService()
        {

        }

		/// <summary>
		/// Must run before CheckWiFiAndLogin, because wifiManager is used at StartScan outside the
		/// try block and ctx is needed to schedule notifications.
		/// </summary>
		public void Initialize(Context context)
        {
            ctx = context;
			wifiManager = (WifiManager) ctx.GetSystemService(Context.WifiService);
        }

		/// <summary>
		/// showAlwaysNotifications bypasses the six-hour limit only in the on-SSID, not-logged-in
		/// case; the other prompts always honour it.
		/// </summary>
		public void CheckWiFiAndLogin(bool showAlwaysNotifications = true)
		{
			bool loggedIn = SharedUtils.IsLoggedIn();

			wifiManager.StartScan();

			DateTimeOffset nextNotification = NewPreferences.GetPreference("WiFiNextNotification", DateTimeOffset.UtcNow);

			Console.WriteLine("---NEXT NOTIFICATION ALLOWED--->" + nextNotification.ToString());

			// True only when the stored time is already past, e.g. a prompt sent at 10:00 stores
			// 16:00, so checks until 16:00 stay silent.
			bool canSendTimedNotification = nextNotification.CompareTo(DateTimeOffset.UtcNow) < 0;

			Console.WriteLine("---canSendTimedNotification--->"+canSendTimedNotification.ToString());

			try
			{
				if (wifiManager.IsWifiEnabled)
				{
					WifiInfo wfi = wifiManager.ConnectionInfo;

					// Android reports the SSID wrapped in double quotes, so the literal is quoted
					// before comparing.
					if (wfi != null && wfi.SSID.Equals(String.Format("\"{0}\"", "ViaMilano.WiFi")))
					{
						//  SSID Correcto
						if (!WifiLogged)
						{
							if (!loggedIn)
							{
								WifiLogged = false;
								String extraText = Strings.WIFI_WANTCONNECT_NO_LOGGED_YES_WIFI;
								
								if (showAlwaysNotifications | canSendTimedNotification)
								{
									SendNotification(Strings.WIFI_POPUP_TITLE, extraText, DateTime.Now.AddSeconds(1));
									var setDate = DateTimeOffset.Now;
									setDate = setDate.AddMinutes(360);
									NewPreferences.SetPreference("WiFiNextNotification",setDate);
								}
								// Without an app login no WISPr attempt is made; only the prompt
								// may be scheduled.
								return;
							}
							else
							{
								// async void: CheckWiFiAndLogin continues at the first await
								// inside it and never waits for the login result.
								InitializeWISPr(ctx);
							}
						}
					}
					else
					{
						// Leaving the target network clears WifiLogged so a later return to it
						// triggers a new login.
						WifiLogged = false;
						String extraText = Strings.WIFI_WANTCONNECT_NO_LOGGED_NO_WIFI;
						if (loggedIn) extraText = Strings.WIFI_WANTCONNECT_YES_LOGGED_NO_WIFI;
						if (canSendTimedNotification)
						{
							SendNotification(Strings.WIFI_POPUP_TITLE, extraText, DateTime.Now.AddSeconds(1));
							var setDate = DateTimeOffset.UtcNow;
							setDate = setDate.AddMinutes(360);
							NewPreferences.SetPreference("WiFiNextNotification", setDate);
						}
					}
				}
				else
				{
					WifiLogged = false;
					String extraText = Strings.WIFI_WANTCONNECT_NO_LOGGED_NO_WIFI;
					if (loggedIn) extraText = Strings.WIFI_WANTCONNECT_YES_LOGGED_NO_WIFI;

					if (canSendTimedNotification)
					{
						SendNotification(Strings.WIFI_POPUP_TITLE, extraText, DateTime.Now.AddSeconds(1));
						var setDate = DateTimeOffset.UtcNow;
						setDate = setDate.AddMinutes(360);
						NewPreferences.SetPreference("WiFiNextNotification", setDate);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// The persisted isPerformingWifiLogin flag stops a second call from starting while a login
		/// runs; it is cleared at the end whether the host was unreachable, the request failed or
		/// an exception was caught.
		/// </summary>
		async void InitializeWISPr(Context c)
		{
			
			bool isPerformingWifiLogin = NewPreferences.GetPreference("isPerformingWifiLogin",false);

			if (!isPerformingWifiLogin)
			{
				NewPreferences.SetPreference("isPerformingWifiLogin", true);
				Console.WriteLine("[CheckWiFiAndLogin] - START Wifi login");
				ControlWiFi wf = ControlWiFi.SharedInstance;

				#region check is host reachable

				// Runs before the first await, so it blocks the calling thread for up to the 15
				// second timeout.
				bool _isHostReachable = isHostReachable();

				#endregion

			    if (_isHostReachable)
                {
					try
					{
						// Recuperar credenciales
						Response<WiFiUser> response = await wf.RetrieveWifiCredentials();

						// An error response or missing credentials ends the attempt with
						// WifiLogged unchanged.
						if (!response.Error && response.Value != null)
						{
							WiFiUser wiFiUser = response.Value;

							// Checked again after the credential fetch, since WifiLogged may have
							// changed during the await.
							if (!WifiLogged)
							{
								#region check URL login
								bool _Isconnected = await wf.SendWISPrRequest(Constants.ServerAddress("http://www.garlatec.com"), wiFiUser, true);

								if (_Isconnected)
								{
									String msg = Strings.WIFI_MESSAGE_SUCCESS;
									if (SharedUtils.IsLoggedIn()) msg = Strings.WIFI_MESSAGE_SUCCESS_LOGGED;

									WifiLogged = true;
									userLogged = wiFiUser.Username;

									SendNotification(Strings.WIFI_POPUP_TITLE, msg, DateTime.Now.AddSeconds(1));
								}
								else
								{

									WifiLogged = false;

									System.Console.WriteLine("NOT LOGGED");
								}
								#endregion
							}

						}

					}
					catch (Exception e)
					{
						Console.WriteLine("Error while login to Wifi - {0}", e.Message);
					}
                }

				NewPreferences.SetPreference("isPerformingWifiLogin", false);

				Console.WriteLine("[CheckWiFiAndLogin] - END Wifi login");
			}

		}



		#region new hostIsReachable check

		/// <summary>
		/// HttpWebRequest follows redirects by default, so a redirect chain ending on a 200 page
		/// also counts as reachable.
		/// </summary>
		private Boolean isHostReachable()
		{
			// Create a WebRequest.
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(Constants.ServerAddress("https://wifi.airport-portal.example/olswifi/wifi/welcomePage"));

			// Set the Timeout property in milliseconds (15 seconds).
			webRequest.Timeout = 15000;

			try
			{
				using (var response = (HttpWebResponse)webRequest.GetResponse())
				{
					//returns TRUE if the Status code == 200
					return ((int)response.StatusCode == 200);
				}
			}
			catch (WebException)
			{
				//WebException is threw if the status code is different from 200
				return false;
			}
		}

		#endregion

		#region Local Notifications For WiFi

		/// <summary>
		/// Converts dt to epoch milliseconds in the device time zone; seconds and milliseconds are
		/// not set, so they keep the values from when GetInstance runs.
		/// </summary>
		private long GetDateTimeMS(DateTime dt)
		{
			int year = dt.Year;
			// Java Calendar months are zero-based: March (3) becomes 2.
			int month = (dt.Month - 1);
			int day = dt.Day;
			int hour = dt.Hour;
			int minute = dt.Minute;

			Calendar c = Calendar.GetInstance(Java.Util.TimeZone.Default);

			c.Set(CalendarField.DayOfMonth, day);
			c.Set(CalendarField.HourOfDay, hour);
			c.Set(CalendarField.Minute, minute);
			c.Set(CalendarField.Month, month);
			c.Set(CalendarField.Year, year);

			return c.TimeInMillis;
		}

		/// <summary>
		/// The title and body travel in a "push" bundle to LocalNotificationReceiver, which
		/// AlarmManager fires at the given time.
		/// </summary>
		private void SendNotification(String title, String body, DateTime when)
		{
			try
			{
				Intent alarmIntent = new Intent(ctx, typeof(LocalNotificationReceiver));
				alarmIntent.SetAction("com.melvibex.malpensa.LOCAL_NOTIFIER");

				Bundle extras = new Bundle();
				extras.PutString("title", title);
				extras.PutString("body", body);

				alarmIntent.PutExtra("push", extras);

				Java.Util.Random rand = new Java.Util.Random();
				// NextInt(8999) yields 0 to 8998, so request codes range from 1000 to 9998;
				// distinct codes keep pending alarms separate, while a repeated code with
				// UpdateCurrent overwrites the earlier extras.
				int index = rand.NextInt(8999) + 1000;

				PendingIntent pendingIntent = PendingIntent.GetBroadcast(ctx, index, alarmIntent, PendingIntentFlags.UpdateCurrent);

				AlarmManager alarmManager = (AlarmManager)ctx.GetSystemService(Context.AlarmService);
				// RtcWakeup uses wall-clock time and wakes the device if it is asleep.
				alarmManager.SetExact(AlarmType.RtcWakeup, GetDateTimeMS(when), pendingIntent);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
                
		}
		#endregion
    }
}
