/*
 * Looks up the current user's flights and the details of one of them, and removes tracked flights,
 * using the my-flights web service, the quick menu and flight tracking. ControlMyFlights is used
 * through one lazily created instance, which owns one WSUserInfoMyFlights client and one
 * ControlFlightTrack. RetrieveFlights identifies the list by the saved user's UserID, or else by
 * the device token. It serves a non-empty cached list when allowed; otherwise it calls the service
 * and caches the reply for five minutes, falling back to a persistent cached copy when the call
 * fails. GetActiveFlight and GetLastActiveFlight build on it for signed-in users and use the quick
 * menu otherwise. Both DeleteFlight overloads validate the flight, call a delete or suspend
 * service, and then clear cached data.
 */
using AppResources;
using BrateFen.Models;
using BrateFen.Services.FlightServices;
using BrateFen.Services.QuickMenuService;
using BrateFen.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrateFen.Services.MyFlightsService
{
    /// <summary>
    /// Callers reach it only through SharedInstance, because the constructor is private, so every
    /// caller shares the same wsf and cFlightTrack.
    /// </summary>
    public class ControlMyFlights
    {
        private static ControlMyFlights instance;
        /// <summary>
        /// Client for the my-flights endpoints; RetrieveFlights and both DeleteFlight overloads use
        /// it.
        /// </summary>
        private WSUserInfoMyFlights wsf = null;

        /// <summary>
        /// Used only by the QMFlight overload of DeleteFlight, to suspend tracking for users who
        /// are not logged in.
        /// </summary>
        private ControlFlightTrack cFlightTrack = new ControlFlightTrack();

        private ControlMyFlights()
        {
            wsf = new WSUserInfoMyFlights();
        }

        public static ControlMyFlights SharedInstance
        {
            get
            {
                // Created on first access; every later read returns that same object.
                if (instance == null)
                {
                    instance = new ControlMyFlights();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns the detail of the first active flight, or null when no flight is found or the
        /// list could not be loaded. With a saved profile it passes useCache false, so the list
        /// always comes from the service or its persistent fallback, never from the short-lived
        /// cache. Without a profile it uses the first quick-menu flight.
        /// </summary>
        public async Task<FlightDetail> GetActiveFlight()
        {
            var user = SharedUtils.RetrieveSavedUserProfile();
            if (user != null)
            {
                Response<MyFlights> flightListResponse = await SharedInstance.RetrieveFlights(user, false);
                // When RetrieveFlights fails with nothing cached, Value is null, and the check
                // below turns that into a null result.
                MyFlights flightList = flightListResponse.Value;

                if (flightList != null && flightList.Active != null && flightList.Active.Count > 0)
                {
                    Response<FlightDetail> detailResponse = await ControlFlight.SharedInstance.RetrieveFlightDetail(flightList.Active[0].FlightId.ToString());
                    return detailResponse.Value;
                }
            }
            else
            {
                var res = await QuickMenuController.SharedInstance.RetrieveQuickMenu();
                // A quick-menu error ends the lookup with null before its flights are inspected.
                if (res.Error) return null;
                if (res != null && res.Value != null && res.Value.Flights != null && res.Value.Flights.Count > 0)
                {
                    QMFlight element = res.Value.Flights[0];
                    Response<FlightDetail> detailResponse = await ControlFlight.SharedInstance.RetrieveFlightDetail(element.FlightId.ToString());
                    return detailResponse.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as GetActiveFlight, but in the signed-in branch it loads the last entry of Active;
        /// with three active flights it loads Active[2]. The quick-menu branch still takes
        /// Flights[0].
        /// </summary>
        public async Task<FlightDetail> GetLastActiveFlight()
        {
            var user = SharedUtils.RetrieveSavedUserProfile();
            if (user != null)
            {
                Response<MyFlights> flightListResponse = await SharedInstance.RetrieveFlights(user, false);
                MyFlights flightList = flightListResponse.Value;

                if (flightList != null && flightList.Active != null && flightList.Active.Count > 0)
                {
                    Response<FlightDetail> detailResponse = await ControlFlight.SharedInstance.RetrieveFlightDetail(flightList.Active[flightList.Active.Count - 1].FlightId.ToString());
                    return detailResponse.Value;
                }
            }
            else
            {
                var res = await QuickMenuController.SharedInstance.RetrieveQuickMenu();
                if (res.Error) return null;
                if (res != null && res.Value != null && res.Value.Flights != null)
                {
                    QMFlight element = res.Value.Flights[0];
                    Response<FlightDetail> detailResponse = await ControlFlight.SharedInstance.RetrieveFlightDetail(element.FlightId.ToString());
                    return detailResponse.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns Error false with fresh or cached flights. It returns Error true only when the
        /// service failed or threw and the persistent cache had nothing. A reply with no value also
        /// gives Error false with a null Value, so callers must check Value as well as Error.
        /// </summary>
        public async Task<Response<MyFlights>> RetrieveFlights(User user, bool useCache = true)
        {
            Response<MyFlights> response = new Response<MyFlights>();
            string userId = "";
            // Without a saved user or UserID, the device token identifies the list, so anonymous
            // and signed-in lists are kept under different keys.
            if (user == null || user.UserID == null)
            {
                userId = SharedUtils.GetDeviceToken();
            }
            else
            {
                userId = user.UserID;
            }
            // The key combines the request language and the identifier: language en and user 42
            // give ControlMyFlights_en_42. Both DeleteFlight overloads rebuild this format to drop
            // the entry, so all three must stay in step.
            string cacheKey = string.Format("ControlMyFlights_{0}_{1}", WSHeaderInfo.SharedInstance.Language, userId);
            if (useCache)
            {
                MyFlights CachedObj = await CacheManager.SharedInstance.Get<MyFlights>(cacheKey);
                // A cached list whose Active and History are both null or empty counts as a miss,
                // so an empty result is always fetched again rather than served from cache.
                if (CachedObj != null && ((CachedObj.Active != null && CachedObj.Active.Count > 0) || (CachedObj.History != null && CachedObj.History.Count > 0)))
                {
                    return new Response<MyFlights>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }
            }

            try
            {
                Response<MyFlights> wsRes = await wsf.RetrieveMyFlights(userId);
                if (wsRes.Error)
                {
                    // On a service error, a persistent copy under the same key is returned as a
                    // success, and the service's CodeError is not passed on.
                    MyFlights CachedObj = await CacheManager.SharedInstance.GetPersistent<MyFlights>(cacheKey);
                    if (CachedObj != null)
                    {
                        return new Response<MyFlights>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return new Response<MyFlights>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_FLIGHTS,
                        Value = null
                    };
                }
                // A successful call with no value gets the same persistent-cache fallback; only if
                // that is missing does the caller see a null Value.
                if (wsRes.Value == null)
                {
                    MyFlights CachedObj = await CacheManager.SharedInstance.GetPersistent<MyFlights>(cacheKey);
                    if (CachedObj != null)
                    {
                        return new Response<MyFlights>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return new Response<MyFlights>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_FLIGHTS,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
                // Only a successful non-null reply is stored, with an expiry five minutes from
                // now.
                CacheManager.SharedInstance.Save<MyFlights>(cacheKey, wsRes.Value, DateTime.Now.AddMinutes(5));
            }
            catch (Exception e)
            {
                // An exception from the call gets the same persistent-cache fallback as a service
                // error, but the error response built below has no CodeError.
                Console.WriteLine("Error while trying to retrieve user flights: {0}", e.Message);
                MyFlights CachedObj = await CacheManager.SharedInstance.GetPersistent<MyFlights>(cacheKey);
                if (CachedObj != null)
                {
                    return new Response<MyFlights>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }
                response = new Response<MyFlights>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_FLIGHTS,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Removes a quick-menu flight. Logged-in users delete it through the my-flights service;
        /// for other users, tracking is suspended for this device's push token. If no push token is
        /// stored, no service is called and the response is returned as it was first constructed.
        /// </summary>
        public async Task<Response<GenericResponse>> DeleteFlight(QMFlight f)
        {
            Response<GenericResponse> response = new Response<GenericResponse>();
            try
            {
                // Rejects a missing flight, a missing UserId or a FlightId of zero or less before
                // any request, even on the anonymous path, which never sends UserId.
                if (f == null || f.UserId == null || f.FlightId <= 0)
                {
                    return new Response<GenericResponse>()
                    {
                        Error = true,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                if (SharedUtils.IsLoggedIn())
                {

                    DeleteMyFlightRequest req = new DeleteMyFlightRequest();
                    req.FlightId = f.FlightId;
                    req.UserId = f.UserId;
                    req.TrackingState = f.TrackingState;

                    Response<GenericResponse> wsRes = await wsf.DeleteMyFlight(req);
                    if (wsRes.Error)
                    {
                        return new Response<GenericResponse>()
                        {
                            Error = true,
                            CodeError = wsRes.CodeError,
                            MessageError = AppResources.Strings.ERR_REQUEST,
                            Value = null
                        };
                    }
                    if (wsRes.Value == null)
                    {
                        return new Response<GenericResponse>()
                        {
                            Error = false,
                            MessageError = AppResources.Strings.ERR_REQUEST,
                            Value = null
                        };
                    }

                    response.Error = false;
                    response.Value = wsRes.Value;
                    // Reached only after a successful delete. The flight's pf_ preference and the
                    // cached list under this user's key are removed, so the next cached
                    // RetrieveFlights for that key goes to the service.
                    string cacheKey = string.Format("ControlMyFlights_{0}_{1}", WSHeaderInfo.SharedInstance.Language, f.UserId);
                    NewPreferences.DeletePreference("pf_" + f.FlightId);
                    CacheManager.SharedInstance.Delete<MyFlights>(cacheKey);
                }
                else
                {
                    var recipients = new List<Recipient>();
                    // The push token stored in preferences is the only possible recipient; an
                    // empty or missing token leaves the list empty.
                    string deviceToken = NewPreferences.GetPreference<string>("PushDeviceToken", null);
                    if (!string.IsNullOrEmpty(deviceToken))
                    {
                        var pushRecipient = new Recipient()
                        {
                            Type = "push",
                            Receiver = deviceToken
                        };
                        recipients.Add(pushRecipient);
                    }
                    if(recipients.Count > 0)
                    {
                        // Suspends tracking of this flight for the push recipient instead of
                        // removing it through the my-flights service.
                        Response<GenericResponse> wsRes = await cFlightTrack.TrackingSuspendV2(f.FlightId.ToString(), null, recipients);
                        if (wsRes.Error)
                        {
                            return new Response<GenericResponse>()
                            {
                                Error = true,
                                CodeError = wsRes.CodeError,
                                MessageError = AppResources.Strings.ERR_REQUEST,
                                Value = null
                            };
                        }
                        if (wsRes.Value == null)
                        {
                            return new Response<GenericResponse>()
                            {
                                Error = false,
                                MessageError = AppResources.Strings.ERR_REQUEST,
                                Value = null
                            };
                        }

                        response.Error = false;
                        response.Value = wsRes.Value;
                    }
                }

                // Runs after either branch unless an earlier return happened, including the
                // anonymous case in which no request was sent.
                SharedUtils.DeleteHomeCache();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user flights: {0}", e.Message);
                // Any exception, including one from the request or from cache cleanup, becomes an
                // error response instead of propagating.
                response = new Response<GenericResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_PURCHASES,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Repeats the validation, delete request and cleanup of the logged-in branch of the
        /// QMFlight overload, without checking login state.
        /// </summary>
        public async Task<Response<GenericResponse>> DeleteFlight(MyFlight f)
        {
            Response<GenericResponse> response = new Response<GenericResponse>();
            try
            {
                if (f == null || f.UserId == null || f.FlightId <= 0)
                {
                    return new Response<GenericResponse>()
                    {
                        Error = true,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                DeleteMyFlightRequest req = new DeleteMyFlightRequest();
                req.FlightId = f.FlightId;
                req.UserId = f.UserId;
                req.TrackingState = f.TrackingState;

                Response<GenericResponse> wsRes = await wsf.DeleteMyFlight(req);
                if (wsRes.Error)
                {
                    return new Response<GenericResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<GenericResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
                string cacheKey = string.Format("ControlMyFlights_{0}_{1}", WSHeaderInfo.SharedInstance.Language, f.UserId);
                NewPreferences.DeletePreference("pf_" + f.FlightId);
                CacheManager.SharedInstance.Delete<MyFlights>(cacheKey);

                // Here the home cache is cleared only on success, since every failure path returns
                // or jumps to the catch first.
                SharedUtils.DeleteHomeCache();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user flights: {0}", e.Message);
                response = new Response<GenericResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_PURCHASES,
                    Value = null
                };
            }
            return response;
        }
    }
}
