/*
 * Serves a user's purchases through one shared instance, with a short-lived cache and a persistent
 * cache around WSUserInfoMyPurchases. A fresh result is saved for five minutes. If the service
 * reports an error, returns no value or throws, the persistent copy under the same key is returned
 * when one exists.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.MyPurchasesService
{
	public class ControlMyPurchases
	{
		private WSUserInfoMyPurchases wsp;

		/// <summary>
		/// Created lazily on the first read of SharedInstance and reused afterwards, so every
		/// caller shares one wsp.
		/// </summary>
		private static ControlMyPurchases instance;
		private ControlMyPurchases()
		{
			wsp = new WSUserInfoMyPurchases();
		}
		public static ControlMyPurchases SharedInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new ControlMyPurchases();
				}
				return instance;
			}
		}


		public async Task<Response<MyPurchases>> RetrievePurchases(User user, bool useCache = true)
		{
			// A missing user or user ID fails at once, without touching the caches or the service.
			if (user == null || user.UserID == null)
			{
				return new Response<MyPurchases> { Error = true, MessageError = AppResources.Strings.ERR_PURCHASES, Value = null };
			}

			Response<MyPurchases> response = new Response<MyPurchases>();

			// The key combines user, airport preference (default MXP) and language. For example,
			// user 42 with language it and no preference gives MyPurchases_42_MXP_it, so changing
			// airport or language misses earlier entries.
			var cacheKey = $"MyPurchases_{user.UserID}_{NewPreferences.GetPreference<string>("UserAirport", "MXP")}_{WSHeaderInfo.SharedInstance.Language}";
			MyPurchases CachedObj;

			// With useCache false this lookup is skipped, but the persistent fallbacks below still
			// apply.
			if (useCache)
			{
				CachedObj = await CacheManager.SharedInstance.Get<MyPurchases>(key: cacheKey);
				if (CachedObj != null)
				{
					return new Response<MyPurchases> { Error = false, Value = CachedObj };
				}
			}

			try
			{
				var wsRes = await wsp.RetrievePurchases(user.UserID, user.Email);

				if (wsRes.Error)
				{
					// The service's CodeError is passed on only on this path; the null-value and
					// exception paths return just the message.
					CachedObj = await CacheManager.SharedInstance.GetPersistent<MyPurchases>(key: cacheKey);
					if (CachedObj != null)
					{
						return new Response<MyPurchases> { Error = false, Value = CachedObj };
					}
					return new Response<MyPurchases> { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_PURCHASES, Value = null };
				}

				if (wsRes.Value == null)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<MyPurchases>(key: cacheKey);
					if (CachedObj != null)
					{
						return new Response<MyPurchases> { Error = false, Value = CachedObj };
					}
					return new Response<MyPurchases> { Error = true, MessageError = AppResources.Strings.ERR_PURCHASES, Value = null };
				}

				response.Error = false;
				response.Value = wsRes.Value;
				// Stored with an expiry five minutes from now, which limits how long the Get
				// lookup above can return it.
				CacheManager.SharedInstance.Save(cacheKey, wsRes.Value, DateTime.Now.AddMinutes(5));
			}
			catch (Exception e)
			{
				// Exceptions are logged and then handled like a service error: the persistent
				// cache first, otherwise a generic failure.
				Console.WriteLine("Error while trying to retrieve user purchases: {0}", e.Message);
				CachedObj = await CacheManager.SharedInstance.GetPersistent<MyPurchases>(key: cacheKey);
				if (CachedObj != null)
				{
					return new Response<MyPurchases> { Error = false, Value = CachedObj };
				}
				response = new Response<MyPurchases> { Error = true, MessageError = AppResources.Strings.ERR_PURCHASES, Value = null };
			}
			return response;
		}
	}
}
