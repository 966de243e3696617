/*
 * Sends a beacon request to the backend and fetches the beacon configuration through the
 * WebService base. Each call builds a path from the header language and awaits the base HTTP
 * helper. Connectivity failures, timeouts and other exceptions become an error Response via the
 * base manage helpers. A body that arrives is parsed as JSON into the typed Response.
 */
using System;
using BrateFen.Exceptions;
using BrateFen.Models;
using Newtonsoft.Json;
using RestSharp;
using BrateFen.Services;

namespace BrateFen.Services.BeaconsService
{
    public class BeaconsWS : WebService
    {
        /// <summary>
        /// Both templates take only the header language as {0}; for example, language "en" yields
        /// "/beacons/en".
        /// </summary>
        const string RESOURCE_BEACONS = "/beacons/{0}";
        const string RESOURCE_BEACONS_CONF = "/beacons/configuration/{0}";

        public BeaconsWS() : base(0) { }

        public async System.Threading.Tasks.Task<Response<GenericResponse>> SendBeaconRequest(BeaconRequest req)
        {
            // Serialization runs before the try block, so an exception thrown here is not turned
            // into a Response and reaches the caller instead.
            var payloadReq = JsonConvert.SerializeObject(req);

            string resp;

            // The catch clauses go from specific to general, as C# requires; putting the Exception
            // catch first would not compile.
            try
            {
                var query = String.Format(RESOURCE_BEACONS, infoHeader.Language);

                resp = await callAsync(query, payloadReq, DataFormat.Json, Method.POST, 0, 3, 0);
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

        public async System.Threading.Tasks.Task<Response<BeaconsConf>> RetrieveBeaconsConf()
        {
            string resp;

            try
            {
                var query = String.Format(RESOURCE_BEACONS_CONF, infoHeader.Language);
                resp = await callAsyncGet(query, 0);

            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<BeaconsConf>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<BeaconsConf>(re);
            }
            catch (Exception ex)
            {
                return manageException<BeaconsConf>(ex);
            }

            return parseJsonResponse<BeaconsConf>(resp, null);
        }


    }
}
