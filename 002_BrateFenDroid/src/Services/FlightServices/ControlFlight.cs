/*
 * Wraps the flight web-service client in one shared object that checks search input, fills in
 * default date windows and turns raw service results into Response objects with localized
 * messages. Each search calls one WSFlight method through the wsf field. Service errors become
 * Error=true responses that keep the service's CodeError. Empty results become non-error responses
 * with an empty list and a "no flight found" message. Exceptions are logged to the console and
 * turned into error responses. Scheduled flights and airlines also go through CacheManager: a
 * cache hit skips the service, good results are saved with an expiry, and failures try the
 * persistent cache entry before reporting an error.
 */
using BrateFen.Models;
using BrateFen.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrateFen.Services.FlightServices
{
    /// <summary>
    /// Lazy singleton: callers reach it through SharedInstance, because the constructor is private.
    /// </summary>
    public class ControlFlight
    {
        /// <summary>
        /// Holds the single instance and is created on first access to SharedInstance. It stays
        /// null until then.
        /// </summary>
        static ControlFlight instance;

        /// <summary>
        /// One service client shared by every call on the singleton, so all requests go through the
        /// same WSFlight object.
        /// </summary>
        readonly WSFlight wsf = new WSFlight();

        private ControlFlight()
        {
        }

        /// <summary>
        /// The first read builds the instance. Every later read returns that same object.
        /// </summary>
        public static ControlFlight SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlFlight();
                }

                return instance;
            }
        }

        #region GET FLIGHTS BY CODE 
        /// <summary>
        /// Searches a default window that starts 30 minutes before now and ends at 23:59 four days
        /// after that start.
        /// </summary>
        public async Task<Response<List<Flights>>> GetFlightsByFlightCode(string FlightCode)
        {
            DateTime from = DateTime.Now.AddMinutes(-30);

            // Example: at 10:15 on day D, from is 09:45 on D, and to becomes 09:45 on D+4, then
            // 23:59 on D+4. At 00:10, from falls on the previous day, so the window ends at 23:59
            // on D+3.
            DateTime to = from.AddDays(4);
            //fix date to endday
            to = new DateTime(to.Year, to.Month, to.Day, 23, 59, 0);

            return await GetFlightsByFlightCode(FlightCode, from, to);
        }

        /// <summary>
        /// Null or empty codes are rejected before any service call. An empty service result counts
        /// as success with an empty list, not as an error.
        /// </summary>
        public async Task<Response<List<Flights>>> GetFlightsByFlightCode(string FlightCode, DateTime from, DateTime to)
        {
            var response = new Response<List<Flights>>();

            try
            {

                // Returns early with a localized "missing flight code" error and a null Value, so
                // the service is never asked for an empty code.
                if (String.IsNullOrEmpty(FlightCode))
                {
                    return new Response<List<Flights>>() { Error = true, MessageError = AppResources.Strings.RICERCAVOLO_MISSING_FLIGHT_CODE, Value = null };
                }

                var wsRes = await wsf.GetFlightsByFlightCode(FlightCode, from, to);

                // A service error keeps the service's CodeError and replaces its message with the
                // generic localized flights error.
                if (wsRes.Error)
                {
                    return new Response<List<Flights>>() { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = null };
                }
                else if (wsRes.Value == null || wsRes.Value.Count == 0)
                {
                    // Error stays false here, so callers must check for an empty list, not for
                    // Error, to show "no flight found".
                    return new Response<List<Flights>>() { Error = false, MessageError = AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, Value = new List<Flights>() };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error while trying to retrieve flights by flight code: {0}", e.Message);

                // An exception returns an empty list rather than null, unlike the explicit error
                // branches above, which return null.
                response = new Response<List<Flights>>() { Error = true, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = new List<Flights>() };
            }

            return response;
        }
        #endregion

        #region GET FLIGHTS BY AIRPORT CODE 
        /// <summary>
        /// Uses the same window as the flight-code search: 30 minutes before now up to 23:59 on the
        /// fourth day after that start.
        /// </summary>
        public async Task<Response<List<Flights>>> GetFlightsByAirportCode(string AirportCode)
        {
            DateTime from = DateTime.Now.AddMinutes(-30);
            DateTime to = from.AddDays(4);
            //fix date to endday
            to = new DateTime(to.Year, to.Month, to.Day, 23, 59, 0);

            return await GetFlightsByAirportCode(AirportCode, from, to);
        }

        /// <summary>
        /// Follows the same validate, call, map steps as the flight-code overload, with a localized
        /// "missing airport code" message for null or empty input.
        /// </summary>
        public async Task<Response<List<Flights>>> GetFlightsByAirportCode(string AirportCode, DateTime from, DateTime to)
        {
            var response = new Response<List<Flights>>();

            try
            {
                if (String.IsNullOrEmpty(AirportCode))
                {
                    return new Response<List<Flights>>() { Error = true, MessageError = AppResources.Strings.RICERCAVOLO_MISSING_AIRPORT_CODE, Value = null };
                }

                var wsRes = await wsf.GetFlightsByAirportCode(AirportCode, from, to);

                if (wsRes.Error)
                {
                    return new Response<List<Flights>>() { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = null };
                }
                else if (wsRes.Value == null || wsRes.Value.Count == 0)
                {
                    return new Response<List<Flights>>() { Error = false, MessageError = AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, Value = new List<Flights>() };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error while trying to retrieve flights by airport code: {0}", e.Message);

                response = new Response<List<Flights>>() { Error = true, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = new List<Flights>() };
            }

            return response;
        }
        #endregion

        #region GET FLIGHTS ADVANCED SEARCH 
        /// <summary>
        /// Searches only by date range; airline, flight code and airport are passed as null to the
        /// full overload.
        /// </summary>
        public async Task<Response<List<Flights>>> NewGetFlights(DateTime from, DateTime to)
        {
            return await NewGetFlights(from, to, null, null, null);
        }

        /// <summary>
        /// No-argument form: uses the default window of 30 minutes before now to 23:59 four days
        /// later, with no other filters.
        /// </summary>
        public async Task<Response<List<Flights>>> NewGetFlights()
        {
            DateTime from = DateTime.Now.AddMinutes(-30);
            DateTime to = from.AddDays(4);
            //fix date to endday
            to = new DateTime(to.Year, to.Month, to.Day, 23, 59, 0);
            return await NewGetFlights(from, to, null, null, null);
        }

        /// <summary>
        /// Has no input checks. Null airline, codeFlight or airport are passed straight to
        /// WSFlight.GetFlights.
        /// </summary>
        public async Task<Response<List<Flights>>> NewGetFlights(DateTime from, DateTime to, string airline, string codeFlight, string airport)
        {
            var response = new Response<List<Flights>>();

            try
            {
                var wsRes = await wsf.GetFlights(from, to, airline, codeFlight, airport);

                // A service error returns at once with the service's CodeError and a null Value.
                if (wsRes.Error)
                    return new Response<List<Flights>>() { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = null };
                if (wsRes == null || wsRes.Value.Count == 0)
                    response = new Response<List<Flights>>() { Error = false, MessageError = AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, Value = new List<Flights>() };

                // These two assignments run after the empty check as well, so Error ends up false
                // and Value is whatever the service returned.
                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error while trying to retrieve flights: {0}", e.Message);

                response = new Response<List<Flights>>() { Error = true, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = new List<Flights>() };
            }

            return response;
        }
        #endregion

        #region GET FLIGHTS SCHEDULED 
        /// <summary>
        /// The three short overloads only pick which of airport, terminal and moveType to leave
        /// null before calling the full version.
        /// </summary>
        public async Task<Response<FlightsScheduled>> GetFlightsScheduled(DateTime day)
        {
            return await GetFlightsScheduled(day, null, null, null);
        }
        public async Task<Response<FlightsScheduled>> GetFlightsScheduled(DateTime day, string airport, string terminal)
        {
            return await GetFlightsScheduled(day, airport, terminal, null);
        }
        public async Task<Response<FlightsScheduled>> GetFlightsScheduled(DateTime day, string moveType)
        {
            return await GetFlightsScheduled(day, null, null, moveType);
        }

        /// <summary>
        /// Checks the short-lived cache first, then the service, and on failure the persistent
        /// cache. A good service result is cached for 120 minutes under a key built from language,
        /// day and filters.
        /// </summary>
        public async Task<Response<FlightsScheduled>> GetFlightsScheduled(DateTime day, string airport = null, string terminal = null, string moveType = null)
        {
            var response = new Response<FlightsScheduled>();

            string language = SharedUtils.GetHeaderInfo().Language;

            // An empty airport is replaced by the airport in the shared header info, so the cache
            // key and the service call always carry an airport value.
            if (String.IsNullOrEmpty(airport))
                airport = WSHeaderInfo.SharedInstance.Airport;

            // Null terminal or moveType format as empty text, giving consecutive underscores in
            // the key. The date part comes from ToShortDateString, so it follows the current
            // culture's date format.
            string key = String.Format(FlightsScheduled.CACHE_KEY + "_{0}_{1}_{2}_{3}_{4}", language, day.ToShortDateString(), airport, terminal, moveType);

            // A hit returns at once with Error=false and makes no service call.
            var CachedObj = await CacheManager.SharedInstance.Get<FlightsScheduled>(key);

            if (CachedObj != null)
            {
                // return cache value
                return new Response<FlightsScheduled>() { Error = false, Value = CachedObj };
            }

            try
            {
                var wsRes = await wsf.GetFlightsScheduled(airport, day, terminal, moveType);

                // On a service error, a persistent cached copy is returned as a success when one
                // exists. Otherwise the service's CodeError is reported.
                if (wsRes.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<FlightsScheduled>(key);

                    if (CachedObj != null)
                        return new Response<FlightsScheduled>() { Error = false, Value = CachedObj };

                    response = new Response<FlightsScheduled>() { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = null };
                    return response;
                }

                if (wsRes == null )
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<FlightsScheduled>(key);

                    if (CachedObj != null)
                        return new Response<FlightsScheduled>() { Error = false, Value = CachedObj };
                    
                    response = new Response<FlightsScheduled>() { Error = false, MessageError = AppResources.Strings.SEARCHFLIGHT_NO_FLIGHT_FOUND, Value = new FlightsScheduled() };
                }

                response.Error = false;
                response.Value = wsRes.Value;

                // Entries expire 120 minutes after saving. Save is given the same key that Get and
                // GetPersistent use.
                CacheManager.SharedInstance.Save<FlightsScheduled>(key, response.Value, DateTime.Now.AddMinutes(120));

                return response;
            }
            catch (Exception e)
            {
                // Any exception also falls back to the persistent cache. Without a cached copy it
                // returns an error with an empty FlightsScheduled, not null.
                CachedObj = await CacheManager.SharedInstance.GetPersistent<FlightsScheduled>(key);

                if (CachedObj != null)
                {
                    return new Response<FlightsScheduled>() { Error = false, Value = CachedObj };
                }
                
                response = new Response<FlightsScheduled>() { Error = true, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = new FlightsScheduled() };
            }

            return response;
        }

        #endregion

        #region GET FLIGHTS DETAIL
        /// <summary>
        /// schedAirport is optional and passed to GetFlightDetails unchanged, including when it is
        /// null.
        /// </summary>
        public async Task<Response<FlightDetail>> RetrieveFlightDetail(string FlightId, string schedAirport = null)
        {
            var response = new Response<FlightDetail>();

            try
            {
                // Blank IDs made only of whitespace are rejected as well as null or empty ones,
                // because of Trim.
                if (FlightId == null || FlightId.Trim().Length == 0)
                {
                    return new Response<FlightDetail>() { Error = true, MessageError = AppResources.Strings.FLIGHTDETAIL_MISSING_FLIGHT_ID, Value = null };
                }

                var wsRes = await wsf.GetFlightDetails(FlightId, schedAirport);

                if (wsRes.Error)
                {
                    return new Response<FlightDetail>() { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.FLIGHTDETAIL_ERROR, Value = null };
                }
                else if (wsRes.Value == null)
                {
                    // A missing detail is not flagged as an error, but it still carries the detail
                    // error message and a null Value, so callers must check Value.
                    return new Response<FlightDetail>() { Error = false, MessageError = AppResources.Strings.FLIGHTDETAIL_ERROR, Value = null };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error while trying to retrieve flight deails with flight id: {0} - {1}", FlightId, e.Message);

                // Exceptions use the generic flights message, not the detail-specific one used in
                // the branches above.
                response = new Response<FlightDetail>() { Error = true, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = null };
            }

            return response;
        }
        #endregion

        #region GET AIRLINES
        /// <summary>
        /// The airport comes from the stored "UserAirport" preference. When none is stored, the
        /// preference call's default string is used.
        /// </summary>
        public async Task<Response<List<Airline>>> LoadAirlines()
        {
            string airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");

            return await LoadAirlines(airport);
        }

        public async Task<Response<List<Airline>>> LoadAirlines(string airport)
        {
            // An empty airport is rejected before any cache or service access, with a generic
            // request error.
            if (String.IsNullOrEmpty(airport))
            {
                return new Response<List<Airline>>() { Error = true, MessageError = AppResources.Strings.ERR_REQUEST, Value = null };
            }

            var response = new Response<List<Airline>>();

            string language = SharedUtils.GetHeaderInfo().Language;

            // The key combines language and airport, so switching either one misses entries cached
            // for the other.
            string key = String.Format("Airline_{0}_{1}", language, airport);

            var CachedObj = await CacheManager.SharedInstance.Get<List<Airline>>(key);

            if (CachedObj != null)
                return new Response<List<Airline>>() { Error = false, Value = CachedObj };

            try
            {
                // Unlike the flight searches, the language is also sent to the service, so airline
                // data can differ per language.
                var result = await wsf.GetAirlines(language,airport);

                // Both the error and the empty-result branches try the persistent cache first. A
                // cached list is returned as a success.
                if (result.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Airline>>(key);

                    if (CachedObj != null)
                    {
                        return new Response<List<Airline>>() { Error = false, Value = CachedObj };
                    }
                    return response = new Response<List<Airline>>() { Error = true, CodeError = result.CodeError, MessageError = AppResources.Strings.ERR_FLIGHTS, Value = null };
                }
                else if (result.Value == null || result.Value.Count == 0)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Airline>>(key);

                    if (CachedObj != null)
                    {
                        return new Response<List<Airline>>() { Error = false, Value = CachedObj };
                    }
                    // With no cached copy, an empty result is a non-error response with an empty
                    // list and the "no airlines" message.
                    return response = new Response<List<Airline>>() { Error = false, CodeError = result.CodeError, MessageError = AppResources.Strings.ERR_NO_AIRLINES_FOUND, Value = new List<Airline>() };
                }

                response.Value = result.Value;
                response.Error = false;

                // Airlines are cached for 4320 minutes (72 hours), much longer than the 120
                // minutes used for scheduled flights.
                CacheManager.SharedInstance.Save<List<Airline>>(key, result.Value, DateTime.Now.AddMinutes(4320));

                return response;
            }
            catch (Exception ex)
            {
                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Airline>>(key);

                if (CachedObj != null)
                {
                    return new Response<List<Airline>>() { Error = false, Value = CachedObj };
                }
                // With no persistent copy, an exception returns an error with a null Value and the
                // "no airlines" message.
                return new Response<List<Airline>>() { Error = true, MessageError = AppResources.Strings.ERR_NO_AIRLINES_FOUND, Value = null };
            }

        }
        #endregion
    }
}
