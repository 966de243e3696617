/*
 * Handles password changes for the current user through one WSModifyPwd client. CheckModifyPwd
 * asks the backend whether a change is allowed and reduces the answer to a bool. SendModifyPwd
 * submits the current, new and confirmation passwords and maps the backend's error codes to
 * localized messages. On success it stores the two tokens from the response as preferences.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Exceptions;
using AppResources;

namespace BrateFen.Services
{
    public class ControlModifyPwd
    {
        private static ControlModifyPwd instance;
        private WSModifyPwd ws = null;

        private ControlModifyPwd()
        {
            ws = new WSModifyPwd();
        }

        public static ControlModifyPwd SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlModifyPwd();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns true only when the call has no error flag, carries a value, and its Status is
        /// exactly "OK". The comparison is case-sensitive, so any other status, an error response
        /// or an exception gives false.
        /// </summary>
        public async Task<bool> CheckModifyPwd()
        {
            bool response = false;

            try
            {
                CheckModifyPwdRequest req = new CheckModifyPwdRequest
                {
                    UserId = SharedUtils.GetUserId()
                };

                Response<GenericResponse> wsRes = await ws.CheckModifyPwdRequest(req);
                // Value is checked before Status is read. A null Status throws here, which the
                // catch turns into false.
                if (!wsRes.Error && wsRes.Value != null && wsRes.Value.Status.Equals("OK"))
                {
                    response = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to send request to check change pwd: {0}", e.Message);
            }

            return response;
        }        

        /// <summary>
        /// The three passwords are sent as given. Required-field, matching and same-password checks
        /// come back from the backend as codes, which are translated below.
        /// </summary>
        public async Task<Response<ModifyPwdResponse>> SendModifyPwd(string currentPwd, string newPwd, string confirmNewPwd)
        {
            Response<ModifyPwdResponse> response = new Response<ModifyPwdResponse>();

            try
            {
                ModifyPwdRequest req = new ModifyPwdRequest
                {
                    UserId = SharedUtils.GetUserId(),
                    CurrentPwd = currentPwd,
                    NewPwd = newPwd,
                    ConfirmNewPwd = confirmNewPwd
                };

                Response<ModifyPwdResponse> wsRes = await ws.SendModifyPwdRequest(req);
                if (wsRes.Error)
                {
                    // Starts from the generic request error, so a code missing from the switch
                    // still produces a message.
                    string errorMessage = Strings.ERR_REQUEST;
                    switch (wsRes.CodeError)
                    {
                        // Several codes share one message. For example, CodeError "1021" returns
                        // Error true with PWDs_NOT_MATCH as the message and "1021" kept in
                        // CodeError; "1037" gives ERR_REQUIRED_FIELDS.
                        case "1002":
                        case "1037":
                        case "1038":
                            errorMessage = Strings.ERR_REQUIRED_FIELDS;
                            break;
                        case "1006":
                            errorMessage = Strings.ERR_WRONG_PASSWORD;
                            break;
                        case "1021":
                            errorMessage = Strings.PWDs_NOT_MATCH;
                            break;
                        case "1039":
                            errorMessage = Strings.CURRENT_NEW_PWD_SAME;
                            break;
                        default:
                            // Unmapped codes are printed so they can be added to the switch; the
                            // user sees the generic request error.
                            Console.WriteLine("ChangePWD ResponseCode: {0}", wsRes.CodeError);
                            errorMessage = Strings.ERR_REQUEST;
                            break;
                    }

                    return new Response<ModifyPwdResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = errorMessage,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
                // After a successful change, both tokens in the response overwrite the values
                // stored under USER_TOKEN and app_token.
                NewPreferences.SetPreference<string>("USER_TOKEN", wsRes.Value.Token);
                NewPreferences.SetPreference<string>("app_token", wsRes.Value.TokenEshop);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to semd request to change pwd: {0}", e.Message);

                // Exceptions give a generic error with no CodeError and a null Value.
                response = new Response<ModifyPwdResponse>()
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = null
                };
            }


            return response;
        }        
    }
}
