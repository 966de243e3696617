/*
 * Sends tracking subscribe and suspend requests as JSON POSTs through the WebService base class.
 * Each method serializes the TrackingRequest with Newtonsoft.Json and builds the path from the
 * header language and the stored "UserAirport" preference. It posts through callAsync and maps
 * connectivity, timeout and other exceptions to error Responses. Replies are parsed with no node
 * name, unlike WSProperties.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Exceptions;
using Newtonsoft.Json;
using BrateFen.Utils;

namespace BrateFen.Services.FlightServices
{
	public class WSFlightTrack : WebService
	{
		/// <summary>
		/// {0} is the language and {1} the airport, e.g. "/tracking/subscribe/en/ABC" for language
		/// "en" and airport "ABC".
		/// </summary>
		private const string RESOURCE_TRACKING_SUBSCRIBE = "/tracking/subscribe/{0}/{1}";
		private const string RESOURCE_TRACKING_SUSPEND = "/tracking/suspend/{0}/{1}";
		private const string RESOURCE_TRACKING_SUSPEND_V2 = "/tracking/suspend-v2/{0}/{1}";

		public async Task<Models.Response<TrackingResponse>> TrackingSubscribe(TrackingRequest req)
		{
			// Serialization happens before the try, so a failure here is not turned into a
			// Response but reaches ControlFlightTrack's catch.
			var payloadReq = JsonConvert.SerializeObject(req);
			string resp;
			try
			{
				// The airport preference is read on every call, with a fixed default when none is
				// stored; it is inside the try, so a failure reading it becomes a manageException
				// response.
				var airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
				var query = string.Format(RESOURCE_TRACKING_SUBSCRIBE, infoHeader.Language, airport);
				resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<TrackingResponse>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<TrackingResponse>(re);
			}
			catch (Exception ex)
			{
				return manageException<TrackingResponse>(ex);
			}

			// A null node name is passed, where WSProperties names the node holding its list.
			Models.Response<TrackingResponse> parsedResp = parseJsonResponse<TrackingResponse>(resp, null);
			return parsedResp;
		}

		/// <summary>
		/// Same as TrackingSubscribe but posts to the suspend resource.
		/// </summary>
		public async Task<Models.Response<TrackingResponse>> TrackingSuspend(TrackingRequest req)
		{
			var payloadReq = JsonConvert.SerializeObject(req);
			string resp;
			try
			{
				var airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
				var query = string.Format(RESOURCE_TRACKING_SUSPEND, infoHeader.Language, airport);
				resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<TrackingResponse>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<TrackingResponse>(re);
			}
			catch (Exception ex)
			{
				return manageException<TrackingResponse>(ex);
			}

			return parseJsonResponse<TrackingResponse>(resp, null);
		}

		/// <summary>
		/// Posts to the second suspend resource and parses the reply as a GenericResponse.
		/// </summary>
		public async Task<Models.Response<GenericResponse>> TrackingSuspendV2(TrackingRequest req)
		{
			var payloadReq = JsonConvert.SerializeObject(req);
			string resp;
			try
			{
				var airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
				var query = string.Format(RESOURCE_TRACKING_SUSPEND_V2, infoHeader.Language, airport);
				resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<GenericResponse>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<GenericResponse>(re);
			}
			catch (Exception ex)
			{
				return manageException<GenericResponse>(ex);
			}

			return parseJsonResponse<GenericResponse>(resp, null);
		}
	}
}
