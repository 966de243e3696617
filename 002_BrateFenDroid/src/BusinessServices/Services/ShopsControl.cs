/*
 * Fetches shop lists and single-shop details for the header's language and airport, with a cache
 * layered over ShopsWS. Each method builds a cache key and returns a cached entry from Get when
 * one is present. Otherwise it calls the service and saves a good answer with an expiry. On a
 * service error, a null value or an exception it falls back to the persistent copy from
 * GetPersistent before reporting failure. The callback overload of RetrieveShopDetails awaits the
 * task version and passes its result on.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Services
{
	public class ShopsControl
	{
		private static ShopsControl instance = null;

		private ShopsWS ws;

		private ShopsControl()
		{
			ws = new ShopsWS();
		}

		public static ShopsControl SharedInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new ShopsControl();
				}
				return instance;
			}
		}

		public async Task<Response<ShopsListResponse>> RetrieveShopsList(string category, int type = -1, string name = null, bool vmp = false)
		{
			// A null or empty category stops here, before any cache or service access.
			if (string.IsNullOrEmpty(category))
			{
				return new Response<ShopsListResponse>()
				{
					Error = true,
					Value = null,
					MessageError = AppResources.Strings.ERR_REQUEST
				};
			}

			Response<ShopsListResponse> response = new Response<ShopsListResponse>();

			// Optional parts are appended in a fixed order: name, then VMP, then type. For
			// example, en, MXP, category "food", name "bar", vmp true and type 2 give
			// SHOPS_en_MXP_food_bar_VMP_2; the default type -1 and vmp false add nothing.
			string key = string.Format("SHOPS_{0}_{1}_{2}", SharedUtils.GetHeaderInfo().Language, SharedUtils.GetHeaderInfo().Airport, category);
			if (!string.IsNullOrEmpty(name))
			{
				key = string.Format("{0}_{1}", key, name);
			}
			if (vmp)
			{
				key = string.Format("{0}_{1}", key, "VMP");
			}
			if (type > -1)
			{
				key = string.Format("{0}_{1}", key, type);
			}

			var CachedObj = await CacheManager.SharedInstance.Get<ShopsListResponse>(key);

			if (CachedObj != null)
			{
				return new Response<ShopsListResponse>()
				{
					Error = false,
					Value = CachedObj
				};
			}

			try
			{
				Response<ShopsListResponse> wsRes = await ws.RetrieveShopsList(category, type, name, vmp);
				if (wsRes.Error)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<ShopsListResponse>(key);
					if (CachedObj != null)
					{
						return new Response<ShopsListResponse>()
						{
							Error = false,
							Value = CachedObj
						};
					}
					// With no persistent copy, the service's own code and message are passed
					// through unchanged.
					return new Response<ShopsListResponse>()
					{
						Error = true,
						CodeError = wsRes.CodeError,
						MessageError = wsRes.MessageError,
						Value = null
					};
				}
				if (wsRes.Value == null)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<ShopsListResponse>(key);
					if (CachedObj != null)
					{
						return new Response<ShopsListResponse>()
						{
							Error = false,
							Value = CachedObj
						};
					}
					// A null value with nothing persisted yields Error false together with a null
					// Value and the ERR_REQUEST message.
					return new Response<ShopsListResponse>()
					{
						Error = false,
						MessageError = AppResources.Strings.ERR_REQUEST,
						Value = null
					};
				}
				response.Error = false;
				response.Value = wsRes.Value;
				// Lists filtered by name are kept for 5 minutes, all others for 15.
				int ttl = 15;
				if (!string.IsNullOrEmpty(name))
				{
					ttl = 5;
				}
				CacheManager.SharedInstance.Save<ShopsListResponse>(key, wsRes.Value, DateTime.Now.AddMinutes(ttl));
			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to retrieve shops list info: {0}", e.Message);
				CachedObj = await CacheManager.SharedInstance.GetPersistent<ShopsListResponse>(key);
				if (CachedObj != null)
				{
					return new Response<ShopsListResponse>()
					{
						Error = false,
						Value = CachedObj
					};
				}
				response = new Response<ShopsListResponse>()
				{
					Error = true,
					MessageError = AppResources.Strings.ERR_REQUEST,
					Value = null
				};
			}

			return response;
		}

		/// <summary>
		/// This callback form awaits the task-returning overload and then invokes action once with
		/// its result, error results included.
		/// </summary>
		public async Task RetrieveShopDetails(string id, Action<Response<ShopsDetailsResponse>> action)
		{
			Response<ShopsDetailsResponse> res = await RetrieveShopDetails(id);
			action(res);
		}

		public async Task<Response<ShopsDetailsResponse>> RetrieveShopDetails(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return new Response<ShopsDetailsResponse>()
				{
					Error = true,
					Value = null,
					MessageError = AppResources.Strings.ERR_REQUEST
				};
			}

			Response<ShopsDetailsResponse> response = new Response<ShopsDetailsResponse>();

			string key = string.Format("SHOP_{0}_{1}_{2}", SharedUtils.GetHeaderInfo().Language, SharedUtils.GetHeaderInfo().Airport, id);
			var CachedObj = await CacheManager.SharedInstance.Get<ShopsDetailsResponse>(key);

			// A cached entry counts only when its ShopsDetails is non-null; otherwise the service
			// is asked again.
			if (CachedObj != null && CachedObj.ShopsDetails != null)
			{
				return new Response<ShopsDetailsResponse>()
				{
					Error = false,
					Value = CachedObj
				};
			}

			try
			{
				Response<ShopsDetailsResponse> wsRes = await ws.RetrieveShopsDetails(id);
				if (wsRes.Error)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<ShopsDetailsResponse>(key);
					if (CachedObj != null)
					{
						return new Response<ShopsDetailsResponse>()
						{
							Error = false,
							Value = CachedObj
						};
					}
					// Unlike the list call, this keeps the service's code but replaces its message
					// with the generic ERR_REQUEST.
					return new Response<ShopsDetailsResponse>()
					{
						Error = true,
						CodeError = wsRes.CodeError,
						MessageError = AppResources.Strings.ERR_REQUEST,
						Value = null
					};
				}
				if (wsRes.Value == null)
				{
					CachedObj = await CacheManager.SharedInstance.GetPersistent<ShopsDetailsResponse>(key);
					if (CachedObj != null)
					{
						return new Response<ShopsDetailsResponse>()
						{
							Error = false,
							Value = CachedObj
						};
					}
					return new Response<ShopsDetailsResponse>()
					{
						Error = false,
						MessageError = AppResources.Strings.ERR_REQUEST,
						Value = null
					};
				}
				response.Error = false;
				response.Value = wsRes.Value;
				// Details are kept for 15 minutes under SHOP_{language}_{airport}_{id}.
				CacheManager.SharedInstance.Save<ShopsDetailsResponse>(key, wsRes.Value, DateTime.Now.AddMinutes(15));
			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to retrieve shops list info: {0}", e.Message);
				CachedObj = await CacheManager.SharedInstance.GetPersistent<ShopsDetailsResponse>(key);
				if (CachedObj != null)
				{
					return new Response<ShopsDetailsResponse>()
					{
						Error = false,
						Value = CachedObj
					};
				}
				response = new Response<ShopsDetailsResponse>()
				{
					Error = true,
					MessageError = AppResources.Strings.ERR_REQUEST,
					Value = null
				};
			}

			return response;
		}
	}
}
