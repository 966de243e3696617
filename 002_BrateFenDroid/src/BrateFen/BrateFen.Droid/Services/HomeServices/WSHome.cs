/*
 * Fetches home-screen content and the first-level menu from the backend and wraps each outcome in
 * a Response. Both GetInfoHome overloads refresh the inherited infoHeader from SharedUtils before
 * building the URL from its airport and language. One overload posts an optional request body and
 * the other issues a GET. Transport failures are routed by exception type to the base-class
 * handlers, while the menu JSON is parsed locally.
 */
using System;
using System.Threading.Tasks;
using System.Reactive;
using System.Collections.Generic;

using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using BrateFen.Utils;
using BrateFen.Models;

using BrateFen.Exceptions;



namespace BrateFen.Services.HomeServices
{
	public class WSHome : WebService
	{
		/// <summary>
		/// The placeholders run opposite to the argument order: formatting with airport MXP and
		/// language en yields /home/en/MXP.
		/// </summary>
		private const string RESOURCE_HOME = "/home/{1}/{0}";
		/// <summary>
		/// Unlike the home path, airport and language go in the query string here, e.g.
		/// /menu?airport=MXP&amp;lang=en.
		/// </summary>
		private const string RESOURCE_MENU = "/menu?airport={0}&lang={1}";
		/// <summary>
		/// Name of the JSON property holding the array that parseJsonMenu reads.
		/// </summary>
		private const string KEY_FIRST_LEVEL_MENU = "firstMenuItems";

		public WSHome() : base(0)
		{
		}

		public async Task<Response<Home>> GetInfoHome(QuickMenuRequest req)
		{
			// Refreshed on every call so the URL reflects the current airport and language.
			infoHeader = SharedUtils.GetHeaderInfo();
			string payloadReq = null;

			// A null request leaves payloadReq null, so the POST goes out without a body.
			if (req != null)
			{
				payloadReq = JsonConvert.SerializeObject(req);
			}

			String json;
			// The catches run from most specific to most general, and Exception must stay last
			// because C# rejects a catch made unreachable by an earlier, broader one.
			try
			{
				var query = String.Format(RESOURCE_HOME, infoHeader.Airport, infoHeader.Language);

				json = await callAsync(query, payload: payloadReq, contentType: DataFormat.Json, method: Method.POST);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<Home>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<Home>(re);
			}
			catch (Exception ex)
			{
				return manageException<Home>(ex);
			}
			// Reached only when the call succeeded; parsing failures are left to
			// parseJsonResponse.
			return parseJsonResponse<Home>(json, null);
		}

		public async Task<Response<Home>> GetInfoHome()
		{
			// Same flow as the POST overload, but with a GET and no body.
			infoHeader = SharedUtils.GetHeaderInfo();

			String json;
			try
			{
				var query = String.Format(RESOURCE_HOME, infoHeader.Airport, infoHeader.Language);

				json = await callAsyncGet(query);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<Home>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<Home>(re);
			}
			catch (Exception ex)
			{
				return manageException<Home>(ex);
			}
			return parseJsonResponse<Home>(json, null);
		}

		/// <summary>
		/// Airport and language come from the arguments instead of the header info, so infoHeader
		/// is not touched here.
		/// </summary>
		public async Task<Response<List<HomeMenuItem>>> GetMenu(string airport, string language)
		{
			String json;
			try
			{
				var query = String.Format(RESOURCE_MENU, airport, language);
				json = await callAsyncGet(query, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<List<HomeMenuItem>>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<List<HomeMenuItem>>(re);
			}
			catch (Exception ex)
			{
				return manageException<List<HomeMenuItem>>(ex);
			}

			return parseJsonMenu(json);
		}

		private Response<List<HomeMenuItem>> parseJsonMenu(string json)
		{
			// Preset as an error with code 0000, so a response that lacks firstMenuItems is
			// returned as a failure without further work.
			Response<List<HomeMenuItem>> infoResponse = new Response<List<HomeMenuItem>>
			{
				Error = true,
				CodeError = "0000"
			};

			try
			{
				JObject apiResponse = JObject.Parse(json);

				if (apiResponse[KEY_FIRST_LEVEL_MENU] == null) return infoResponse;

				List<HomeMenuItem> list1 = new List<HomeMenuItem>();

				// Each array element is deserialized on its own and added in JSON order, so an
				// empty array yields a successful empty list.
				foreach (var f in apiResponse[KEY_FIRST_LEVEL_MENU])
				{
					HomeMenuItem flight = JsonConvert.DeserializeObject<HomeMenuItem>(f.ToString());
					list1.Add(flight);
				}

				infoResponse.Error = false;
				infoResponse.Value = list1;

				return infoResponse;
			}
			catch (Exception ex)
			{
				// Malformed JSON or an element that fails to deserialize ends up here, and any
				// items already read are discarded.
				return manageException<List<HomeMenuItem>>(ex);
			}
		}
	}
}
