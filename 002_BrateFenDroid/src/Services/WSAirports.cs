/*
 * Requests the airport list with language and airport in the path and turns every outcome into a
 * Response. Connectivity failures, timeouts and other exceptions each go to their own base-class
 * handler. A successful body is parsed into a list of airports through parseJsonResponse with the
 * "airports" argument.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;

namespace BrateFen
{
    public class WSAirports : WebService
    {
        private const string RESOURCE_AIRPORTS = "/airports/{0}/{1}";

        public WSAirports() : base(ServiceType.BY_YEXT2)
        {
        }

        public async Task<Response<List<Airport>>> getAirports(string lang, string airport)
        {
            string json;
            try
            {
                // For example, "en" and "MXP" give "/airports/en/MXP".
                string query = string.Format(RESOURCE_AIRPORTS, lang, airport);
                // Passes 15 as the second argument of callAsyncGet, where WSTaxi passes 0.
                json = await callAsyncGet(query, 15, RestSharp.DataFormat.Json);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<List<Airport>>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<List<Airport>>(re);
            }
            catch (Exception ex)
            {
                return manageException<List<Airport>>(ex);
            }

            return parseJsonResponse<List<Airport>>(json, "airports");
        }
    }
}
