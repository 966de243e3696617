/*
 * Makes two POST calls on the user resources, each with the header language as the path segment.
 * One asks whether the password may be changed; the other submits the change. Both serialize the
 * request object to JSON, turn connectivity, timeout and other exceptions into error responses,
 * and parse the reply as the matching response type.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using AppResources;
using Newtonsoft.Json;

namespace BrateFen.Services
{
    public class WSModifyPwd : WebService
    {
        private const string RESOURCE = "user/modify-pwd/{0}";

        private const string RESOURCE_CHECK = "user/check-modify-pwd/{0}";

        public WSModifyPwd() : base(Constants.AEPEU_SERVICE_TYPE)
        {

        }

        /// <summary>
        /// Its GenericResponse is read by ControlModifyPwd, which accepts only a Status of "OK".
        /// </summary>
        public async Task<Response<GenericResponse>> CheckModifyPwdRequest(CheckModifyPwdRequest req)
        {

            string payloadReq = JsonConvert.SerializeObject(req);

            string resp;
            try
            {
                // With language "en" this becomes "user/check-modify-pwd/en".
                string query = string.Format(RESOURCE_CHECK, infoHeader.Language);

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

        /// <summary>
        /// Its ModifyPwdResponse carries the CodeError the controller maps to messages and the two
        /// tokens it stores on success.
        /// </summary>
        public async Task<Response<ModifyPwdResponse>> SendModifyPwdRequest(ModifyPwdRequest req)
        {

            string payloadReq = JsonConvert.SerializeObject(req);

            string resp;
            try
            {
                // With language "en" this becomes "user/modify-pwd/en".
                string query = string.Format(RESOURCE, infoHeader.Language);

                // Passes 30, 1, 0 as the trailing callAsync arguments, where the check call passes
                // 0, 3, 0.
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 30, 1, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<ModifyPwdResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<ModifyPwdResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<ModifyPwdResponse>(ex);
            }

            return parseJsonResponse<ModifyPwdResponse>(resp);
        }

    }
}
