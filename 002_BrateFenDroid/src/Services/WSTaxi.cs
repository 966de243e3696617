/*
 * Requests taxi information for the current header language and the airport from the UserAirport
 * preference. Connectivity failures, timeouts and other exceptions are mapped by the base-class
 * handlers, and a successful body is parsed into a TaxiResponse.
 */
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Exceptions;
using BrateFen.Services;
using Plugin.Connectivity;
using System;
using AppResources;

namespace BrateFen
{
    public class WSTaxi : WebService
    {
        private const string RESOURCE_TAXI = "taxi/{0}/{1}";

        public WSTaxi() : base(ServiceType.BY_YEXT2)
        {
        }

        public async Task<Response<TaxiResponse>> GetTaxi()
        {
            string resp;
            try
            {
                // For example, "en" and "MXP" give "taxi/en/MXP", a path without a leading slash,
                // unlike the airports resource.
                string query = string.Format(RESOURCE_TAXI, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport", "MXP"));
                resp = await callAsyncGet(query, 0, RestSharp.DataFormat.Json);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<TaxiResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<TaxiResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<TaxiResponse>(ex);
            }

            // Passes null as the second argument, where the airports call passes "airports".
            Response<TaxiResponse> parsedResp = parseJsonResponse<TaxiResponse>(resp, null);

            return parsedResp;
        }
    }
}
