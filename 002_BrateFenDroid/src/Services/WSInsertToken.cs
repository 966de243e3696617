/*
 * Posts an InsertTokenRequest, serialized as JSON, to the insert-token resource and parses the
 * reply as GenericResponse. Connectivity failures, timeouts and other exceptions each come back as
 * error responses from base helpers, so the caller only has to check Error.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using AppResources;
using Newtonsoft.Json;

namespace BrateFen.Services
{  
    public class WSInsertToken : WebService
    {
        private const string RESOURCE_INSERT_TOKEN = "/insert-token";

        public WSInsertToken() : base(Constants.AEPEU_SERVICE_TYPE)
        {

        }

        public async Task<Response<GenericResponse>> SendInsertTokenReq (InsertTokenRequest req)
        {

            string payloadReq = JsonConvert.SerializeObject(req);

            string resp;
            try
            {
                // The format string has no placeholders and no arguments are given, so the query
                // is "/insert-token" unchanged.
                string query = string.Format(RESOURCE_INSERT_TOKEN);

                // Uses the same trailing arguments to callAsync as the save-log client.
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
