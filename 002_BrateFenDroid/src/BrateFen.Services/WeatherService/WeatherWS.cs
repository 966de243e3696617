/*
 * Fetches weather details for the current language and airport, turning transport failures into an
 * error Response and parsing a successful body as JSON.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace BrateFen.Services.WeatherService
{
    public class WeatherWS : WebService
    {

        const string RESOURCE_WEATHER = "/weather/{0}/{1}";

        public WeatherWS() : base(0) { }

        public async Task<Response<WeatherDetail>> RetrieveWeather()
        {
            // The header info is reloaded into the field on every call, so the query uses the
            // language and airport in effect at call time rather than an earlier value.
            infoHeader = SharedUtils.GetHeaderInfo();

            string json;

            try
            {
                var query = String.Format(RESOURCE_WEATHER, infoHeader.Language, infoHeader.Airport);
                json = await callAsyncGet(query, 0);

            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<WeatherDetail>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<WeatherDetail>(re);
            }
            catch (Exception ex)
            {
                return manageException<WeatherDetail>(ex);
            }

            return parseJsonResponse<WeatherDetail>(json, null);
        }
    }
}
