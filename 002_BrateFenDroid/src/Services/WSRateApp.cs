/*
 * Posts a rating request to the rate-app resource for the current language and airport and parses
 * the reply as GenericResponse. Exceptions come back as error responses instead of being thrown.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using AppResources;
using Newtonsoft.Json;

namespace BrateFen.Services
{  
    public class WSRateApp : WebService
    {
        private const string RESOURCE_RATE_APP = "rate-app/{0}/{1}";

        public WSRateApp() : base(Constants.AEPEU_SERVICE_TYPE)
        {

        }

        public async Task<Response<GenericResponse>> SendRateAppReq (RateAppRequest req)
        {

            string payloadReq = JsonConvert.SerializeObject(req);

            string resp;
            try
            {
                // Both values are read from the header info when the call is made; for example
                // "en" and airport "X" give "rate-app/en/X".
                string query = string.Format(RESOURCE_RATE_APP, infoHeader.Language, infoHeader.Airport);

                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 30, 1, 0);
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

            return parseJsonResponse<GenericResponse>(resp);
        }

    }
}
