/*
 * Builds flight, flight-detail, airline and schedule requests for a REST service, sends them
 * through the WebService base class, and returns typed Response objects parsed from the JSON
 * reply. Each GET method fills a resource template with the app language, an airport and filters,
 * then goes through callAsyncGet, which adds a userId parameter when the user is logged in; the
 * advanced search instead serializes a FlightsPostRequest and POSTs it. Connectivity, timeout and
 * other exceptions become Response values through base-class handlers, so callers inspect the
 * Response rather than catching. Date bounds are converted to CET strings before they go on the
 * wire.
 */
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Utils.PRM;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrateFen.Services.FlightServices
{
    public class WSFlight : WebService
    {
        const string RESOURCE_FLIGHT = "flights/{0}/{1}?from={2}&to={3}";
        /// <summary>
        /// Placeholders: language, home airport, flight code, start instant, end of day.
        /// </summary>
        const string RESOURCE_FLIGHT_BY_FLIGHT_CODE = "flights/{0}/{1}?code={2}&from={3}&to={4}";
        const string RESOURCE_FLIGHT_BY_AIRPORT_CODE = "flights/{0}/{1}?handler={2}&from={3}&to={4}";
        const string RESOURCE_FLIGHT_DETAIL = "flightDetails/{0}/{1}?flightId={2}";
        const string RESOURCE_FLIGHT_ADVSEARCH = "flights/{0}/{1}?handler={2}&from={3}&to={4}&airline={5}&code={6}";
        const string RESOURCE_FLIGHT_COMPAGNIE = "airlines/{0}/{1}";
        const string RESOURCE_FLIGHT_SCHEDULE = "{0}/{1}/flights/scheduled?day={2}";

        public WSFlight() : base(0)
        {
        }

        public async Task<Response<List<Flights>>> GetFlightsByFlightCode(string FlightCode)
        {
            // Default window runs from now to two days later; formatDateTo moves the end to 23:59
            // CET, so a call at 10:00 CET covers 10:00 today to 23:59 two days on.
            return await _getFlightsByFlightCode(FlightCode, DateTime.Now, DateTime.Now.AddDays(2));
        }

        public async Task<Response<List<Flights>>> GetFlightsByFlightCode(string FlightCode, DateTime dateFrom, DateTime dateTo)
        {
            return await _getFlightsByFlightCode(FlightCode, dateFrom, dateTo);
        }

        private async Task<Response<List<Flights>>> _getFlightsByFlightCode(string FlightCode, DateTime dateFrom, DateTime dateTo) 
        {
            string json;
            try
            {
                // The path airport is the "UserAirport" preference, falling back to "MXP" when it
                // is unset.
                string query = String.Format(RESOURCE_FLIGHT_BY_FLIGHT_CODE, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport", "MXP"), FlightCode, formatDate(dateFrom), formatDateTo(dateTo));
                json = await callAsyncGet(query, 20);
            }
            catch (ConnectivityException ce)
            {

                // The specific catches come before the general one, so connectivity and timeout
                // failures get their own Response shape instead of the generic error.
                return manageConnectivityResponse<List<Flights>>(ce);

            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Flights>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Flights>>(ex);
            }

            // Reached only when the call returned; "flights" is passed as the key for the list in
            // the reply.
            return parseJsonResponse<List<Flights>>(json, "flights");
        }

        public async Task<Response<List<Flights>>> GetFlightsByAirportCode(string AirportCode)
        {
            return await _getFlightsByAirportCode(AirportCode, DateTime.Now, DateTime.Now.AddDays(2));
        }

        public async Task<Response<List<Flights>>> GetFlightsByAirportCode(string AirportCode, DateTime dateFrom, DateTime dateTo)
        {
            return await _getFlightsByAirportCode(AirportCode, dateFrom, dateTo);
        }

        private async Task<Response<List<Flights>>> _getFlightsByAirportCode(string AirportCode, DateTime dateFrom, DateTime dateTo)
        {
            string json;
            try
            {
                // AirportCode goes into the handler filter, while the path still carries the
                // user's own airport preference.
                string query = String.Format(RESOURCE_FLIGHT_BY_AIRPORT_CODE, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport", "MXP"), AirportCode, formatDate(dateFrom), formatDateTo(dateTo));
                json = await callAsyncGet(query, 20);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Flights>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Flights>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Flights>>(ex);
            }

            return parseJsonResponse<List<Flights>>(json, "flights");
        }

        public async Task<Response<FlightDetail>> GetFlightDetails(string FlightId) 
        {
            // A one-argument call binds to this overload, because C# prefers the candidate that
            // needs no default arguments; passing null then selects the preference airport below.
            return await GetFlightDetails(FlightId, null);
        }

        public async Task<Response<FlightDetail>> GetFlightDetails(string FlightId, string schedAirport = null)
        {
            string json;
            try
            {
                // Only null falls back to the preference; an empty string is kept and placed in
                // the path as-is.
                if (schedAirport == null)
                {
                    schedAirport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
                } 

            // The template has three placeholders, so the trailing empty argument has no effect.
            string query = String.Format(RESOURCE_FLIGHT_DETAIL, infoHeader.Language, schedAirport, FlightId, "");
                json = await callAsyncGet(query, 15);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<FlightDetail>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<FlightDetail>(re);
            }
            catch (Exception ex)
            {
                return manageException<FlightDetail>(ex);
            }

            return parseJsonResponse<FlightDetail>(json, "flightDetails");
        }

        /// <summary>
        /// Unlike the other queries, language and airport come from the caller, not from infoHeader
        /// or preferences.
        /// </summary>
        public async Task<Response<List<Airline>>> GetAirlines(string language, string airport)
        {
            return await _getAirlines(language, airport);
        }

        private async Task<Response<List<Airline>>> _getAirlines(string lang, string airport)
        {
          
            string json;
            try
            {
                string query = String.Format(RESOURCE_FLIGHT_COMPAGNIE, lang, airport);
                json = await callAsyncGet(query, 20);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Airline>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Airline>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Airline>>(ex);
            }

            return parseJsonResponse<List<Airline>>(json, "airlines");
        }

        public async Task<Response<List<Flights>>> GetFlights(DateTime dateFrom, DateTime dateTo,string airline, string codeFlight, string airport)
        {
            FlightsPostRequest postReq = new FlightsPostRequest();

            // Both bounds use the minute-precise format here; the end is not pushed to 23:59 as in
            // the GET searches. These calls sit outside any try, so an exception from date
            // formatting reaches the caller.
            postReq.from = formatDate(dateFrom);
            postReq.to = formatDate(dateTo);

            // Empty or null filters are left at their default values on the request.
            if (!String.IsNullOrEmpty(airport))
                postReq.handler = airport;
            if (!String.IsNullOrEmpty(airline))
                postReq.airline = airline;
            if (!String.IsNullOrEmpty(codeFlight))
                postReq.code = codeFlight;

            // The caller is always identified in the body: the user id when logged in, otherwise
            // the device token.
            postReq.userId = SharedUtils.IsLoggedIn() ? SharedUtils.GetUserId() : SharedUtils.GetDeviceToken();


            return await _getFlightsPost(postReq);
        }

        private async Task<Response<List<Flights>>> _getFlightsPost(FlightsPostRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);

            // The path airport comes from infoHeader.Airport rather than the UserAirport
            // preference.
            string resource = "flights/{0}/{1}";

            string resp;
            try
            {
                string query = String.Format(resource, infoHeader.Language, infoHeader.Airport);
                // This goes straight to callAsync, bypassing callAsyncGet, so no userId query
                // parameter is appended; the id travels only in the payload.
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 0, 3, 0); // timeout 3 sec
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Flights>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Flights>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Flights>>(ex);
            }

            return parseJsonResponse<List<Flights>>(resp, "flights");
        }


        public async Task<Response<FlightsScheduled>> GetFlightsScheduled(string airport, DateTime day, string terminal = null, string movetype = null)
        {
            string json;
            try
            {
                // The day is formatted from the given value without any time-zone conversion,
                // unlike formatDate.
                string query = String.Format(RESOURCE_FLIGHT_SCHEDULE, infoHeader.Language, airport, day.ToString("yyyy-MM-dd"));

                // A terminal is appended only when it matches one of the three PRMAirport
                // terminals; any other value is dropped without error. The template already
                // contains '?', so '&' is correct.
                if (!String.IsNullOrEmpty(terminal))
                    if(terminal.Equals(PRMAirport.LIN_T0.terminal) || 
                       terminal.Equals(PRMAirport.MXP_T1.terminal) ||
                    terminal.Equals(PRMAirport.MXP_T2.terminal))
                         query += "&terminal=" + terminal;
                // Only the exact uppercase values "D" and "A" are forwarded.
                if (!String.IsNullOrEmpty(movetype) && (movetype.Equals("D") || movetype.Equals("A")))
                    query += "&mv=" + movetype;

                json = await callAsyncGet(query, 30);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<FlightsScheduled>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<FlightsScheduled>(re);
            }
            catch (Exception ex)
            {
                return manageException<FlightsScheduled>(ex);
            }

            // null is passed instead of a key, unlike every other parse in this class.
            return parseJsonResponse<FlightsScheduled>(json, null);
        }

        private async Task<string> callAsyncGet(string resource, int timeout = 0)
        {
            // The userId parameter is appended before the base call, so every GET here carries it
            // when logged in.
            resource = CheckIfUserIsLoggedInAndAppendParameter(resource);
            return await callAsyncGet(resource, timeout, DataFormat.Json);
        }

        private string CheckIfUserIsLoggedInAndAppendParameter(string resource)
        {
            if (SharedUtils.IsLoggedIn())
            {
                // Picks the separator from the existing query: "airlines/it/MXP" becomes
                // "airlines/it/MXP?userId=…", while a template that already has '?' gets
                // "&userId=…".
                resource += resource.Contains("?") ? "&" : "?";
                resource += "userId=" + SharedUtils.GetUserId();
            }

            return resource;
        }

        /// <summary>
        /// ToUniversalTime treats Local and Unspecified values as local time, then the UTC instant
        /// is shifted into CET; 09:30 UTC in winter yields "…T10:30" with invariant digits.
        /// </summary>
        static string formatDate(DateTime dTime)
        {
            var UtcTime = dTime.ToUniversalTime();
            var italianZone = TimeZoneInfo.FindSystemTimeZoneById("CET");
            return TimeZoneInfo.ConvertTimeFromUtc(UtcTime, italianZone).ToString("yyyy-MM-ddTHH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Keeps only the CET calendar date and fixes the time at 23:59; 23:30 UTC in winter is
        /// 00:30 CET, so the date moves to the next day.
        /// </summary>
        static string formatDateTo(DateTime dTime)
        {
            var UtcTime = dTime.ToUniversalTime();
            var italianZone = TimeZoneInfo.FindSystemTimeZoneById("CET");
            return TimeZoneInfo.ConvertTimeFromUtc(UtcTime, italianZone).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "T23:59";
        }
    }
}
