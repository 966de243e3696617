/*
 * Subscribes to or suspends flight tracking for a user and a list of recipients, through
 * WSFlightTrack. Each method checks its input and fills a missing user id from the first recipient
 * with a non-null Receiver. It then sends a TrackingRequest and maps the web result to a Response
 * with a localized message. After a success with a value, it deletes the cached MyFlights entry
 * for the current language and user and clears the home cache, so later reads fetch fresh data.
 * Exceptions inside each method become a generic error Response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.FlightServices
{
	public class ControlFlightTrack
	{
		/// <summary>
		/// One web client per instance, created when the object is built.
		/// </summary>
		private readonly WSFlightTrack wsft = new WSFlightTrack();
		/// <summary>
		/// {0} is the header language and {1} the user id; deletion only takes effect if this
		/// matches the key under which MyFlights was stored.
		/// </summary>
		private const string CACHE_KEY = "ControlMyFlights_{0}_{1}";
		/// <summary>
		/// Server error codes, compared as strings against the response's CodeError.
		/// </summary>
		private const string ERROR_CODE_MAX_FLIGHTS = "4000";
		private const string ERROR_CODE_ALREADY_SUBSCRIBED = "4005";

		public ControlFlightTrack()
		{
		}

		/// <summary>
		/// Returns the service's TrackingResponse on success; failures carry a message chosen from
		/// the server's error code.
		/// </summary>
		public async Task<Models.Response<TrackingResponse>> TrackingSubcribe(string flightId, string userId, List<Recipient> recipients)
		{
			var response = new Models.Response<TrackingResponse>();
			try
			{
				// A null flight id or an empty or null recipient list is rejected before any
				// network call; an empty flightId string is not rejected here.
				if (flightId == null || recipients == null || recipients.Count == 0)
				{
					return new Models.Response<TrackingResponse>
					{
						Error = true,
						MessageError = AppResources.Strings.TRACKING_SUBSCRIBE_GENERIC_ERROR,
						Value = null
					};
				}

				// Takes the first recipient whose Receiver is non-null: for Receivers [null, "r2",
				// "r3"] the user id becomes "r2". If none is found, the request is sent with the
				// empty or null id.
				if (string.IsNullOrEmpty(userId))
				{
					var notFound = true;
					var recEnum = recipients.GetEnumerator();
					while (recEnum.MoveNext() && notFound)
					{
						if (recEnum.Current.Receiver != null)
						{
							userId = recEnum.Current.Receiver;
							notFound = false;
						}
					}
				}

				var req = new TrackingRequest
				{
					FlightId = flightId,
					UserId = userId,
					Recipients = recipients
				};

				var wsRes = await wsft.TrackingSubscribe(req);

				if (wsRes.Error)
				{
					var errorMsg = AppResources.Strings.TRACKING_SUBSCRIBE_GENERIC_ERROR;
					// Already-subscribed is checked before the max-flights code, and any other
					// code keeps the generic message; a null CodeError would throw here and end in
					// the catch.
					if (wsRes.CodeError.Equals(ERROR_CODE_ALREADY_SUBSCRIBED))
					{
						errorMsg = AppResources.Strings.TRACKING_ALREDY_SUBSCRIBED_ERROR;
					}
					else if (wsRes.CodeError.Equals(ERROR_CODE_MAX_FLIGHTS))
					{
						errorMsg = AppResources.Strings.TRACKING_MAX_FLIGHTS_ERROR;
					}

					return new Models.Response<TrackingResponse>
					{
						Error = true,
						CodeError = wsRes.CodeError,
						MessageError = errorMsg,
						Value = null
					};
				}

				// A reply without a value returns Error false with a message and null Value, and
				// the caches are left untouched.
				if (wsRes.Value == null)
				{
					return new Models.Response<TrackingResponse>
					{
						Error = false,
						MessageError = AppResources.Strings.TRACKING_SUBSCRIBE_GENERIC_ERROR,
						Value = null
					};
				}

				response.Error = false;
				response.Value = wsRes.Value;
				// Delete inactive flights list since it has changed
				CacheManager.SharedInstance.Delete<MyFlights>(string.Format(CACHE_KEY, WSHeaderInfo.SharedInstance.Language, userId));
				SharedUtils.DeleteHomeCache();
			}
			catch (Exception)
			{
				response = new Models.Response<TrackingResponse>
				{
					Error = true,
					MessageError = AppResources.Strings.TRACKING_SUBSCRIBE_GENERIC_ERROR,
					Value = null
				};
			}

			return response;
		}

		/// <summary>
		/// Same flow as TrackingSubcribe, but every web error maps to one suspend message whatever
		/// the code, and exceptions are logged.
		/// </summary>
		public async Task<Models.Response<TrackingResponse>> TrackingSuspend(string flightId, string userId, List<Recipient> recipients)
		{
			var response = new Models.Response<TrackingResponse>();
			try
			{
				if (flightId == null || recipients == null || recipients.Count == 0)
				{
					return new Models.Response<TrackingResponse>
					{
						Error = true,
						MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
						Value = null
					};
				}

				if (string.IsNullOrEmpty(userId))
				{
					var notFound = true;
					var recEnum = recipients.GetEnumerator();
					while (recEnum.MoveNext() && notFound)
					{
						if (recEnum.Current.Receiver != null)
						{
							userId = recEnum.Current.Receiver;
							notFound = false;
						}
					}
				}

				var req = new TrackingRequest
				{
					FlightId = flightId,
					UserId = userId,
					Recipients = recipients
				};

				var wsRes = await wsft.TrackingSuspend(req);

				if (wsRes.Error)
				{

					return new Models.Response<TrackingResponse>
					{
						Error = true,
						CodeError = wsRes.CodeError,
						MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
						Value = null
					};
				}

				if (wsRes.Value == null)
				{
					return new Models.Response<TrackingResponse>
					{
						Error = false,
						MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
						Value = null
					};
				}

				response.Error = false;
				response.Value = wsRes.Value;
				// Delete inactive flights list since it has changed
				CacheManager.SharedInstance.Delete<MyFlights>(string.Format(CACHE_KEY, WSHeaderInfo.SharedInstance.Language, userId));
				SharedUtils.DeleteHomeCache();
			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to suspend tracking: {0}", e.Message);
				response = new Models.Response<TrackingResponse>
				{
					Error = true,
					MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
					Value = null
				};
			}

			return response;
		}

		/// <summary>
		/// Same flow as TrackingSuspend against the second suspend endpoint, returning a
		/// GenericResponse instead of a TrackingResponse.
		/// </summary>
		public async Task<Models.Response<GenericResponse>> TrackingSuspendV2(string flightId, string userId, List<Recipient> recipients)
		{
			var response = new Models.Response<GenericResponse>();
			try
			{
				if (flightId == null || recipients == null || recipients.Count == 0)
				{
					return new Models.Response<GenericResponse>
					{
						Error = true,
						MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
						Value = null
					};
				}

				if (string.IsNullOrEmpty(userId))
				{
					var notFound = true;
					var recEnum = recipients.GetEnumerator();
					while (recEnum.MoveNext() && notFound)
					{
						if (recEnum.Current.Receiver != null)
						{
							userId = recEnum.Current.Receiver;
							notFound = false;
						}
					}
				}

				var req = new TrackingRequest
				{
					FlightId = flightId,
					UserId = userId,
					Recipients = recipients
				};

				var wsRes = await wsft.TrackingSuspendV2(req);

				if (wsRes.Error)
				{

					return new Models.Response<GenericResponse>
					{
						Error = true,
						CodeError = wsRes.CodeError,
						MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
						Value = null
					};
				}

				if (wsRes.Value == null)
				{
					return new Models.Response<GenericResponse>
					{
						Error = false,
						MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
						Value = null
					};
				}

				response.Error = false;
				response.Value = wsRes.Value;
				// Delete inactive flights list since it has changed
				CacheManager.SharedInstance.Delete<MyFlights>(string.Format(CACHE_KEY, WSHeaderInfo.SharedInstance.Language, userId));
				SharedUtils.DeleteHomeCache();
			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to suspend tracking: {0}", e.Message);
				response = new Models.Response<GenericResponse>
				{
					Error = true,
					MessageError = AppResources.Strings.TRACKING_SUSPEND_GENERIC_ERROR,
					Value = null
				};
			}

			return response;
		}
	}
}
