/*
 * Loads the home screen data and the home menu for the current airport and language. Each is
 * looked up first in a short-lived cache, then fetched from the web service, and then read from a
 * persistent cache; if all of these fail, the code returns an error response or a built-in default
 * menu. One shared instance holds the last home it returned, which the getters read and which
 * stays null until a retrieval succeeds from any source. The first successful home retrieval also
 * starts a loop that moves a parsed airport clock forward every 30 seconds and raises timeChanged.
 */
using System;

using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using BrateFen.Models;
using BrateFen.Utils;

using System.Globalization;

namespace BrateFen.Services.HomeServices
{
	/// <summary>
	/// Singleton with a private constructor, so every caller shares the same cached home and the
	/// same clock loop.
	/// </summary>
	public class ControlHome
	{
		private WSHome wsh;
		private Home home;
		public event EventHandler timeChanged;
		private DateTime lastCheck;
		/// <summary>
		/// Stays at MinValue until a home's time has been parsed, after which the clock loop
		/// advances it.
		/// </summary>
		private DateTime currentTimeAirport = DateTime.MinValue;
		/// <summary>
		/// Matches the 30-second delay in Timer, so the clock moves forward by exactly the time
		/// that has passed.
		/// </summary>
		private const int SECONDS_UPDATE = 30;
		private const short MAX_FLIGTH_IN_LIST = 7;
		private bool running;
		private const string SAVED_HOME = "SavedHome";
		private const string SAVED_MENU = "SavedMenu";

		private static ControlHome instance;

		private ControlHome()
		{
			wsh = new WSHome();
			running = false;
		}

		/// <summary>
		/// Created on first access and reused for every later call.
		/// </summary>
		public static ControlHome SharedInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new ControlHome();
				}
				return instance;
			}
		}

		/// <summary>
		/// lastCheck starts at DateTime.MinValue, so before any retrieval this returns true and the
		/// first call skips the short-lived cache.
		/// </summary>
		private bool isInfoOld()
		{
			return (lastCheck.AddDays(1) < DateTime.Now);
		}

		public async Task<Response<Home>> retrieveInfo()
		{
			return await retrieveInfo(isInfoOld());
		}

		/// <summary>
		/// A null airport falls back to the header airport. For example, language "en" and airport
		/// "XYZ" give the key "SavedHome_en_XYZ". The short-lived cache is used only when force is
		/// false. An error, a null value or an exception each fall back to the persistent copy
		/// under the same key.
		/// </summary>
		public async Task<Response<Home>> retrieveInfo(bool force, string airport = null)
		{
			Response<Home> response = null;
			if (airport == null)
			{
				airport = WSHeaderInfo.SharedInstance.Airport;
			}

			var lang = WSHeaderInfo.SharedInstance.Language;

			var key = $"{SAVED_HOME}_{lang}_{airport}"; 
			var CachedHome = await CacheManager.SharedInstance.Get<Home>(key);
			if (CachedHome != null && !force) {
				Console.WriteLine("CachedHome");
				return this.ReturnCachedHome(CachedHome);
			}

			try
			{
				response = await wsh.GetInfoHome();
				if (response.Error)
				{
					CachedHome = await CacheManager.SharedInstance.GetPersistent<Home>(key);
					if (CachedHome != null)
					{
						return this.ReturnCachedHome(CachedHome);
					}
					return new Response<Home> { Error = true, CodeError = response.CodeError, MessageError = response.MessageError };
				}
				home = response.Value;
				if (home == null)
				{
					CachedHome = await CacheManager.SharedInstance.GetPersistent<Home>(key);
					if (CachedHome != null)
					{
						return this.ReturnCachedHome(CachedHome);
					}
					return new Response<Home> { Error = true, CodeError = response.CodeError, MessageError = response.MessageError };
				}

				try {
					// Fresh data is cached for 15 minutes. A failed save is only logged, and the
					// fresh response is still returned.
					CacheManager.SharedInstance.Save(key, response.Value, DateTime.Now.AddMinutes(15));
					home.isCached = false;
				} catch (Exception e) {
					Console.WriteLine("Error while saving home into cache - {0}", e.Message);
				}

				lastCheck = DateTime.Now;
				// Expects "HH:mm", so "14:05" becomes today at 14:05:00. A value with no colon
				// throws on time[1], and the outer catch then turns that into the persistent-cache
				// fallback.
				var time = home.Time.Split(':');
				if (time.Length > 0)
				{
					currentTimeAirport = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Int32.Parse(time[0]), Int32.Parse(time[1]), 0);
				}

				// Timer is not awaited; it starts the endless clock loop only on the first
				// success.
				if (!running)
				{
					Timer();
					return response;
				}

				return response;
			}
			catch (Exception e)
			{
				Console.WriteLine("An error has occurred while retrieving home - {0}", e.Message);

				CachedHome = await CacheManager.SharedInstance.GetPersistent<Home>(key);
				if (CachedHome != null)
				{
					return this.ReturnCachedHome(CachedHome);
				}
				// response is still null only when GetInfoHome itself threw, so no service error
				// code is available and the generic message is used.
				if (response == null)
				{
					return new Response<Home> { Error = true, MessageError = AppResources.Strings.ERR_GENERIC };
				}
				return new Response<Home> { Error = true, CodeError = response.CodeError, MessageError = response.MessageError };
			}
		}

		/// <summary>
		/// Also resets lastCheck, so cached data counts as checked now and isInfoOld stays false
		/// for a day.
		/// </summary>
		private Response<Home> ReturnCachedHome(Home CachedHome) {
			Console.WriteLine("HOME is cached");
			home = CachedHome;
			home.isCached = true;
			Response<Home> response = new Response<Home> { Error = false, Value = CachedHome };

			lastCheck = DateTime.Now;
			var time = home.Time.Split(':');
			currentTimeAirport = new DateTime(lastCheck.Year, lastCheck.Month, lastCheck.Day, Int32.Parse(time[0]), Int32.Parse(time[1]), 0);

			Console.WriteLine("[HOME] - Retrieved home from cache");
			if (!running)
			{
				Timer();
				return response;
			}

			return response;
		}

		public Weather getMeteo()
		{
			if (home != null && home.Meteo != null)
			{
				return home.Meteo;
			}
			return null;
		}

		/// <summary>
		/// Ignores the home data and converts the device's current UTC time to the "CET" zone. The
		/// result uses the invariant short-time pattern, for example "14:05". If the zone lookup
		/// throws, the method returns "--:--".
		/// </summary>
		public string getTime()
		{
			var italianTime = "--:--";

			try
			{
				DateTime utcTime1 = DateTime.Now.ToUniversalTime();
				var cstZone = TimeZoneInfo.FindSystemTimeZoneById("CET");
				var cstTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime1, cstZone);
				italianTime = cstTime.ToString("t", CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception while trying to retrieve italian Time - {0}", ex.Message);
				italianTime = "--:--";
			}

			return italianTime;
		}

		public Alert getAlert()
		{
			if (home != null)
			{
				return home.Alert;
			}
			return null;
		}

		public Alert getPromo()
		{
			if (home != null)
			{
				return home.Promo;
			}
			return null;
		}

		public List<Alert> getShortcut()
		{
			if (home != null)
			{
				return home.Shortcut;
			}
			return null;
		}

		/// <summary>
		/// Nothing in this class sets running back to false once the loop starts, so it runs for as
		/// long as the instance lives.
		/// </summary>
		async void Timer()
		{
			running = true;
			while (running)
			{
				await Task.Delay(30 * 1000);
				currentTimeAirport = currentTimeAirport.AddSeconds(SECONDS_UPDATE);
				OnTimeChanged();
			}
		}

		protected void OnTimeChanged()
		{
			// Raise the event by using the () operator.
			if (timeChanged != null)
				timeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Eight fixed entries (Codes menu01 to menu08, Tags 2001 to 2008), used as the fallback
		/// when neither the service nor the persistent cache gives a menu.
		/// </summary>
		public List<HomeMenuItem> defaultMenu()
		{
			var homeMenuItemList = new List<HomeMenuItem>();
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_FLIGHTS, Image = "icon_voli.png", SubMenuItems = null, Code = "menu01", Url = "", Tag = 2001 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_DIRECTIONS, Image = "icon_trasporti.png", SubMenuItems = null, Code = "menu02", Url = "", Tag = 2002 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_SHOPPING, Image = "icon_shopping.png", SubMenuItems = null, Code = "menu03", Url = "", Tag = 2003 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_MAP, Image = "icon_mappe.png", SubMenuItems = null, Code = "menu04", Url = "", Tag = 2004 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_CONTACTS, Image = "icon_contatti.png", SubMenuItems = null, Code = "menu05", Url = "", Tag = 2005 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_AIRPORT, Image = "icon_in_aeroporto.png", SubMenuItems = null, Code = "menu06", Url = "", Tag = 2006 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_PARKING, Image = "icon_parcheggio.png", SubMenuItems = null, Code = "menu07", Url = "", Tag = 2007 });
			homeMenuItemList.Add(new HomeMenuItem { Title = AppResources.Strings.MENU_ESHOP, Image = "icon_acquisti_online.png", SubMenuItems = null, Code = "menu08", Url = "", Tag = 2008 });
			return homeMenuItemList;
		}

		/// <summary>
		/// The airport comes from SharedUtils header info, while the overload reads the language
		/// from WSHeaderInfo.
		/// </summary>
		public async Task<Response<List<HomeMenuItem>>> GetMenu()
		{
			var infoHeader = SharedUtils.GetHeaderInfo();
			var airportCode = infoHeader.Airport;
			return await GetMenu(airportCode);
		}

		/// <summary>
		/// ImgPath serves as the client's base URL. The synchronous DownloadData call runs on the
		/// thread pool, so the caller's thread is not blocked.
		/// </summary>
		public async Task<byte[]> DownloadImg(string ImgPath)
		{

			var client = new RestSharp.RestClient(ImgPath);
			var request = new RestSharp.RestRequest(RestSharp.Method.GET);
			byte[] response = await Task.Run(() => client.DownloadData(request));
			return response;
		}

		/// <summary>
		/// The key order here is airport then language, the reverse of the home key. There is no
		/// force option, so a hit in the short-lived cache always wins.
		/// </summary>
		public async Task<Response<List<HomeMenuItem>>> GetMenu(string airport)
		{
			List<HomeMenuItem> menu = new List<HomeMenuItem>();
			Response<List<HomeMenuItem>> response = new Response<List<HomeMenuItem>>();

			var language = WSHeaderInfo.SharedInstance.Language;

			var key = $"{SAVED_MENU}_{airport}_{language}";
			var CachedObj = await CacheManager.SharedInstance.Get<List<HomeMenuItem>>(key: key);
			if (CachedObj != null) {
				menu = CachedObj;
				return new Response<List<HomeMenuItem>> { Error = false, Value = CachedObj };
			}

			try
			{
				var result = await wsh.GetMenu(airport, language);

				if (result.Error)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<List<HomeMenuItem>>(key: key);
					if (CachedObj != null)
					{
						menu = CachedObj;
						return new Response<List<HomeMenuItem>> { Error = false, Value = CachedObj };
					}
					// Error stays true, but Value still carries the default menu, so callers
					// always have items to show.
					return new Response<List<HomeMenuItem>> { Error = true, Value = defaultMenu(), CodeError = result.CodeError, MessageError = result.MessageError };
				}
				
				response.Error = false;

				// An empty list is treated like a failure: the persistent copy is used if one
				// exists, otherwise the default menu, and both are still reported as success. Any
				// other result is cached for 5 minutes.
				if (result.Value != null && result.Value.Count == 0)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<List<HomeMenuItem>>(key: key);
					if (CachedObj != null)
					{
						menu = CachedObj;
						return new Response<List<HomeMenuItem>> { Error = false, Value = CachedObj };
					}
					response.Value = defaultMenu();
				}
				else {
					response.Value = result.Value;
					CacheManager.SharedInstance.Save(key, result.Value, DateTime.Now.AddMinutes(5));
				}
				return response;
			}
			catch (Exception ex) {
				Console.WriteLine("Exception: " + ex.Message);
				CachedObj = await CacheManager.SharedInstance.GetPersistent<List<HomeMenuItem>>(key: key);
				if (CachedObj != null)
				{
					menu = CachedObj;
					return new Response<List<HomeMenuItem>> { Error = false, Value = CachedObj };
				}
				// An exception falls back the same way as a service error, but uses the generic
				// message because no service error code is available.
				return new Response<List<HomeMenuItem>> { Error = true, Value = defaultMenu(), MessageError = AppResources.Strings.ERR_GENERIC };
			}
		}
	}
}
