/*
 * Sends the recall and mail contact requests to the backend as JSON POST bodies, with the language
 * and airport taken from WSHeaderInfo in the resource path. Transport failures are turned into
 * Response objects by WebService helpers, and replies are parsed by one, so neither method throws
 * for those cases.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Services
{
	public class WSContactUs : WebService
    {
		private const string RESOURCE_RECALL = "/contact/recall/{0}/{1}";

		private const string RESOURCE_MAIL = "/contact/mail/{0}/{1}";

		public WSContactUs() : base()
        { }

		public async Task<Response<GenericResponse>> SendRecallReq(RecallRequest req)
		{
			// The request is serialized before the try, so a serialization failure escapes to the
			// caller, where ControlContactUs catches it.
			string payloadReq = JsonConvert.SerializeObject(req);
			string resp;
			try
			{
				// For example, language "it" and airport "LIN" give /contact/recall/it/LIN.
				string query = string.Format(RESOURCE_RECALL, WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);
				resp = await callAsync(query, payloadReq, DataFormat.Json, Method.POST, 20);
			}
			catch (ConnectivityException ce)
			{
				// The specific exception types are caught before the general Exception, as C#
				// requires, and each one maps to its own helper response.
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

		public async Task<Response<GenericResponse>> SendMailReq(MailRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                string query = string.Format(RESOURCE_MAIL, WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);
                resp = await callAsync(query, payloadReq, DataFormat.Json, Method.POST, 20);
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
