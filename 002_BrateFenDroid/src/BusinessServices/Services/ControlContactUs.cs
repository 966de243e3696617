/*
 * Validates contact requests from the UI, stamps them with the saved user's profile data and
 * forwards them to WSContactUs, turning every failure into a Response with Error set and a
 * localized message. Both methods follow the same path: field checks, profile lookup, the
 * web-service call, then mapping of a service error code either to a specific "already sent"
 * message or to a generic request error. Exceptions are caught and logged, so callers get a
 * Response rather than a throw.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using AppResources;

namespace BrateFen.Services
{
	public class ControlContactUs
	{
        /// <summary>
        /// Created lazily by SharedInstance; every caller shares this one object and its
        /// WSContactUs.
        /// </summary>
        private static ControlContactUs instance = null;
        /// <summary>
        /// Service error code that SendRecallRequest maps to the "recall already sent" message;
        /// ERROR_CODE_MAIL_ALREADY_SENT plays the same role for SendMailRequest.
        /// </summary>
        private const string ERROR_CODE_RECALL_ALREADY_SENT = "8001";
        private const string ERROR_CODE_MAIL_ALREADY_SENT = "8002";

		private WSContactUs ws = null;

        private ControlContactUs()
        {
			ws = new WSContactUs();
        }

        public static ControlContactUs SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlContactUs();
                }
                return instance;
            }

        }

		public async Task<Response<GenericResponse>> SendRecallRequest(string prefix, string phone, string timeRange)
		{
			Response<GenericResponse> response = new Response<GenericResponse>() { Error = true, Value = null };
			try
			{
				// The time range also counts as missing when, after trimming, it still equals the
				// localized hint text that is shown before a choice is made.
				if (string.IsNullOrEmpty(prefix) || string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(timeRange) || timeRange.Trim().Equals(Strings.TEL_LATER_WHEN_HINT))
				{
					return new Response<GenericResponse>() { Error = true, MessageError = Strings.LOGIN_ERROR_FILL_ALL_FIELDS };
				}
				// The localized "as soon as possible" label is replaced with the fixed token ASAP,
				// so the service receives the same value whatever the UI language.
				if (timeRange.Equals(Strings.ASAP))
				{
					timeRange = "ASAP";
				}

				User u = SharedUtils.RetrieveSavedUserProfile();
				// Prefix and number are joined with no separator, so "+39" and "123" become
				// "+39123".
				RecallRequest req = new RecallRequest() { userId = u.UserID, mail = u.Email, phoneNumber = prefix+phone, hours = timeRange };

				Response<GenericResponse> resp = await ws.SendRecallReq(req);
				if (resp.Error)
				{
					Console.WriteLine("An error has occured while trying to send Recall request - {0}", resp.MessageError);
					// Only code 8001 gets its own message; any other service error collapses to
					// ERR_REQUEST.
					if (resp.CodeError.Equals(ERROR_CODE_RECALL_ALREADY_SENT))
					{
						return new Response<GenericResponse>()
						{
							Error = true,
							MessageError = Strings.RECALL_REQ_ALREADY_SENT
						};
					}
					return new Response<GenericResponse>()
					{
						Error = true,
						MessageError = Strings.ERR_REQUEST
					};
				}
				return resp;
			}
			catch (Exception e)
			{
				Console.WriteLine("An error has occured while trying to send Recall request - {0}", e.Message);
				response.Error = true;
				response.MessageError = Strings.ERR_REQUEST;
			}
			return response;
		}

        public async Task<Response<GenericResponse>> SendMailRequest(MailRequest req)
        {
            Response<GenericResponse> response = new Response<GenericResponse>() { Error = true, Value = null };
            try
            {
                if (string.IsNullOrEmpty(req.type) || string.IsNullOrEmpty(req.areaCode) || 
                    string.IsNullOrEmpty(req.area) || string.IsNullOrEmpty(req.subject) || string.IsNullOrEmpty(req.subjectCode))
                {
                    return new Response<GenericResponse>() { Error = true, MessageError = Strings.LOGIN_ERROR_FILL_ALL_FIELDS };
                }

                User u = SharedUtils.RetrieveSavedUserProfile();
                // The caller's request object is changed in place: its userId is overwritten with
                // the saved profile's id before sending.
                req.userId = u.UserID;

                Response<GenericResponse> resp = await ws.SendMailReq(req);
                if (resp.Error)
                {
                    Console.WriteLine("An error has occured while trying to send MAIL request - {0}", resp.MessageError);
                    if (resp.CodeError.Equals(ERROR_CODE_MAIL_ALREADY_SENT))
                    {
                        return new Response<GenericResponse>()
                        {
                            Error = true,
                            MessageError = Strings.MAIL_REQ_ALREADY_SENT
                        };
                    }
                    return new Response<GenericResponse>()
                    {
                        Error = true,
                        MessageError = Strings.ERR_REQUEST
                    };
                }
                return resp;
            }
            catch (Exception e)
            {
                Console.WriteLine("An error has occured while trying to send MAIL request - {0}", e.Message);
                response.Error = true;
                response.MessageError = Strings.ERR_REQUEST;
            }
            return response;
        }
    }
}
