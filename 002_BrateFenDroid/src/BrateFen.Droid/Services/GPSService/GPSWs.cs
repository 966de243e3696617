/*
 * Posts a serialized GPSRequest to the GPS resource and turns every outcome into a
 * Response<GenericResponse> instead of letting exceptions escape. Only the header language fills
 * the path, so a language of "en" sends the call to "/gps/en", and the airport travels inside the
 * request body. Inherited WebService helpers map connectivity failures, timeouts and any other
 * exception thrown by the call to error responses. A reply that comes back without an exception is
 * parsed from JSON.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Services.GPSService
{
    /*
    * ██╗    ██╗███████╗██████╗ ███████╗███████╗██████╗ ██╗   ██╗██╗ ██████╗███████╗███████╗
    * ██║    ██║██╔════╝██╔══██╗██╔════╝██╔════╝██╔══██╗██║   ██║██║██╔════╝██╔════╝██╔════╝
    * ██║ █╗ ██║█████╗  ██████╔╝███████╗█████╗  ██████╔╝██║   ██║██║██║     █████╗  ███████╗
    * ██║███╗██║██╔══╝  ██╔══██╗╚════██║██╔══╝  ██╔══██╗╚██╗ ██╔╝██║██║     ██╔══╝  ╚════██║
    * ╚███╔███╔╝███████╗██████╔╝███████║███████╗██║  ██║ ╚████╔╝ ██║╚██████╗███████╗███████║
    *  ╚══╝╚══╝ ╚══════╝╚═════╝ ╚══════╝╚══════╝╚═╝  ╚═══╝  ╚═══╝   ╚═╝ ╚═════╝╚══════╝╚══════╝
    *                                                                                       
    */

    /**
    * @brief Web Service for GPS
    **/
    public class GPSWs : WebService
    {
        /**
        * @brief Resource Services
        **/
        private const string RESOURCE_GPS = @"/gps/{0}";

        public async Task<Response<GenericResponse>> SendGPSRequest(GPSRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                var query = string.Format(RESOURCE_GPS, infoHeader.Language);
                // POST with the trailing arguments 0 and 3, passed unchanged to the inherited call
                // helper.
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 0, 3);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<GenericResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<GenericResponse>(re);
            }
            catch (Exception e)
            {
                return manageException<GenericResponse>(e);
            }
            // Parsing sits outside the try, so anything it throws is not converted by the catch
            // clauses above.
            Response<GenericResponse> u = parseJsonResponse<GenericResponse>(resp);
            return u;
        }

    }
}
