/*
 * Sends an AppLog to the save-log resource of the service chosen by AEPEU_SERVICE_TYPE. The log is
 * serialized to JSON, and that string is placed in the Json property of an AppLogsReq, which is
 * serialized again. The body therefore carries the log as an escaped string inside an outer
 * object.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using AppResources;
using Newtonsoft.Json;

namespace BrateFen.Services
{
    public class AppLogsWS : WebService
    {
        private const string RESOURCE_APP_LOGS = "/save-log";

        public AppLogsWS() : base(Constants.AEPEU_SERVICE_TYPE)
        {

        }

        public async Task<Response<GenericResponse>> saveLog(AppLog log)
        {
            string json = JsonConvert.SerializeObject(log);

            AppLogsReq req = new AppLogsReq
            {
                Json = json
            };

            string payloadReq = JsonConvert.SerializeObject(req);

            string resp;
            // Connectivity failures, timeouts and any other exception each become an error
            // response from the matching base helper, so the method never throws these to the
            // controller.
            try
            {
                string query = RESOURCE_APP_LOGS;

                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 0, 3, 0);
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
