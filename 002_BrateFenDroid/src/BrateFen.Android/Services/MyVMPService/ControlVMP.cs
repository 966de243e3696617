/*
 * Wraps a WSVMP service behind one lazily created shared instance and turns each of its replies
 * into a Response carrying a localized message for the screen. Every public method follows the
 * same path: check the input and fail without a network call when it is missing, await the
 * matching WSVMP call, then map a service error, an empty value, a success or a thrown exception
 * to a fresh Response. Service messages are replaced by resource strings; only VMPRegistration
 * picks its text from the service's error code, through GetVMPMsgError. Apart from the shared
 * WSVMP object, the methods keep no state between calls.
 */
using AppResources;
using BrateFen.Models;
using BrateFen.Models.VMP;
using BrateFen.Utils;
using System;
using System.Threading.Tasks;

namespace BrateFen.Services.MyVMPService
{
    public class ControlVMP
    {
        /// <summary>
        /// Created once in the private constructor and reused by every call made through
        /// SharedInstance.
        /// </summary>
        private WSVMP wsVmp;
        private static ControlVMP instance;

        private ControlVMP()
        {
            wsVmp = new WSVMP();
        }

        /// <summary>
        /// Creates the instance on the first read and hands back that same object on later reads;
        /// the private constructor makes this the only way to obtain one.
        /// </summary>
        public static ControlVMP SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlVMP();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns the user's credit movements between dayFrom and dayTo; the dates go to WSVMP
        /// unchanged, and this method does not compare them.
        /// </summary>
        public async Task<Response<VMPCreditMovementsResponse>> RetrieveVMPCreditMovementsByRange(User user, DateTime dayFrom, DateTime dayTo)
        {
            // A null user or user id returns an error at once, before any request is made.
            if (user == null || user.UserID == null)
            {
                Response<VMPCreditMovementsResponse> retVal = new Response<VMPCreditMovementsResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
                return retVal;
            }
            // Filled only on success; the failure branches return new objects instead.
            Response<VMPCreditMovementsResponse> response = new Response<VMPCreditMovementsResponse>();
            try
            {
                Response<VMPCreditMovementsResponse> wsRes = await wsVmp.RetrieveVMPCreditMovementsByRange(user.UserID, dayFrom, dayTo);
                // The service's CodeError is kept so callers can inspect it, but its message is
                // replaced by the generic ERR_REQUEST text.
                if (wsRes.Error)
                {
                    return new Response<VMPCreditMovementsResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                // An empty value is reported with Error false and Value null, so callers must test
                // Value as well as Error before using the result.
                if (wsRes.Value == null)
                {
                    return new Response<VMPCreditMovementsResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                // Any exception from the call is logged to the console and replaced by a generic
                // error Response without a CodeError, so nothing is thrown to the caller.
                Console.WriteLine("Error while trying to retrieve user vmp credit movements: {0}", e.Message);
                response = new Response<VMPCreditMovementsResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Same checks and mapping as RetrieveVMPCreditMovementsByRange, but the service is asked
        /// for all of the user's movements with no date bounds.
        /// </summary>
        public async Task<Response<VMPCreditMovementsResponse>> RetrieveVMPCreditMovementsAll(User user)
        {
            if (user == null || user.UserID == null)
            {
                Response<VMPCreditMovementsResponse> retVal = new Response<VMPCreditMovementsResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
                return retVal;
            }
            Response<VMPCreditMovementsResponse> response = new Response<VMPCreditMovementsResponse>();
            try
            {
                Response<VMPCreditMovementsResponse> wsRes = await wsVmp.RetrieveVMPCreditMovementsAll(user.UserID);
                if (wsRes.Error)
                {
                    return new Response<VMPCreditMovementsResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<VMPCreditMovementsResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user vmp credit movements: {0}", e.Message);
                response = new Response<VMPCreditMovementsResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Fetches the user's VMP balance; the input check, error mapping and the Error false,
        /// Value null result for an empty reply work as in the movement methods.
        /// </summary>
        public async Task<Response<VMPBalanceResponse>> RetrieveVMPBalance(User user)
        {
            if (user == null || user.UserID == null)
            {
                Response<VMPBalanceResponse> retVal = new Response<VMPBalanceResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
                return retVal;
            }
            Response<VMPBalanceResponse> response = new Response<VMPBalanceResponse>();
            try
            {
                Response<VMPBalanceResponse> wsRes = await wsVmp.RetrieveVMPBalance(user.UserID);
                if (wsRes.Error)
                {
                    return new Response<VMPBalanceResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<VMPBalanceResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user vmp balance: {0}", e.Message);
                response = new Response<VMPBalanceResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Fetches the prizes for the user, with the same input check and result mapping as the
        /// balance request.
        /// </summary>
        public async Task<Response<VmpPrizesResponse>> RetrieveVMPPrizes(User user)
        {
            if (user == null || user.UserID == null)
            {
                Response<VmpPrizesResponse> retVal = new Response<VmpPrizesResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
                return retVal;
            }
            Response<VmpPrizesResponse> response = new Response<VmpPrizesResponse>();
            try
            {
                Response<VmpPrizesResponse> wsRes = await wsVmp.RetrieveVMPPrizes(user.UserID);
                if (wsRes.Error)
                {
                    return new Response<VmpPrizesResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<VmpPrizesResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user vmp prizes: {0}", e.Message);
                response = new Response<VmpPrizesResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Fetches the benefits for the user, with the same input check and result mapping as the
        /// balance request.
        /// </summary>
        public async Task<Response<VmpBenefitsResponse>> RetrieveVMPBenefits(User user)
        {
            if (user == null || user.UserID == null)
            {
                Response<VmpBenefitsResponse> retVal = new Response<VmpBenefitsResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
                return retVal;
            }
            Response<VmpBenefitsResponse> response = new Response<VmpBenefitsResponse>();
            try
            {
                Response<VmpBenefitsResponse> wsRes = await wsVmp.RetrieveVMPBenefits(user.UserID);
                if (wsRes.Error)
                {
                    return new Response<VmpBenefitsResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<VmpBenefitsResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user vmp benefits: {0}", e.Message);
                response = new Response<VmpBenefitsResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Unlike the retrieval methods, a missing user or user id yields ERR_USER_MISSING, so the
        /// screen can tell a missing login apart from a failed request; the rest of the mapping is
        /// the same.
        /// </summary>
        public async Task<Response<GenericResponse>> Unsubscribe(User user)
        {
            if (user == null || user.UserID == null)
            {
                Response<GenericResponse> retVal = new Response<GenericResponse>()
                {
                    Error = true,
                    Value = null,
                    MessageError = AppResources.Strings.ERR_USER_MISSING
                };
                return retVal;
            }
            Response<GenericResponse> response = new Response<GenericResponse>();
            try
            {
                Response<GenericResponse> wsRes = await wsVmp.Unsubscribe(user.UserID);
                if (wsRes.Error)
                {
                    return new Response<GenericResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<GenericResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to unsubscribe user: {0}", e.Message);
                response = new Response<GenericResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Registers the user described by request and returns the resulting balance. Here the
        /// input check sits inside the try block, but it throws nothing itself, so the behavior
        /// matches the other methods.
        /// </summary>
        public async Task<Response<VMPBalanceResponse>> VMPRegistration(VMPRegistrationRequest request)
        {
            Response<VMPBalanceResponse> response = new Response<VMPBalanceResponse>();
            try
            {
                // Only request and its UserId are checked; the other fields go to WSVMP as they
                // are.
                if (request == null  || request.UserId == null)
                {
                    return new Response<VMPBalanceResponse>()
                    {
                        Error = true,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }
                Response<VMPBalanceResponse> wsRes = await wsVmp.VMPRegistration(request);
                if (wsRes.Error)
                {
                    // The error text is chosen from the service code. For example, code 5004 gives
                    // ERR_VMP_5004, while an unknown or non-numeric code gives ERR_REQUEST. The
                    // null check below falls back to ERR_REQUEST if the chosen resource string is
                    // null.
                    string msg = GetVMPMsgError(wsRes.CodeError);
                    if(msg == null)
                    {
                        msg = AppResources.Strings.ERR_REQUEST;
                    }
                    return new Response<VMPBalanceResponse>()
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = msg,
                        Value = null
                    };
                }
                if (wsRes.Value == null)
                {
                    return new Response<VMPBalanceResponse>()
                    {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to register user VMP: {0}", e.Message);
                response = new Response<VMPBalanceResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
            return response;
        }

        /// <summary>
        /// Asks the service to grant the benefit identified by a bouquet id and a policy id, and
        /// reports only success or failure as a bool. Both ids default to -1, so a call that omits
        /// either one is rejected by the range check below.
        /// </summary>
        public async Task<Response<bool>> VmpBenefitRequestService(int bouquetid = -1, int policyid = -1)
        {
            // Zero is accepted; any negative id returns an error with CodeError 000 and Value
            // false, without a request.
            if(bouquetid < 0 || policyid < 0)
            {
                var resp = new Response<bool>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    CodeError = "000",
                    Value = false
                };
                return resp;
            }

            // The user id comes from SharedUtils.GetUserId rather than from a parameter, so the
            // request is made for whichever user that call returns; accessChannelId is fixed at 3.
            var r = new VmpRequestBenefitsRequest()
            {
                accessChannelId = 3,
                rewardBouquetId = bouquetid,
                rewardPolicyId = policyid,
                userId = SharedUtils.GetUserId()
            };

            Response<bool> response = new Response<bool>();
            try
            {
                // The GenericResponse content is not passed on: a non-null value becomes true and
                // every other outcome becomes false.
                Response<GenericResponse> wsRes = await wsVmp.SendBenefitRequest(r);
                if (wsRes.Error)
                {
                    return new Response<bool>()
                    {
                        Error = true,
                        CodeError = "000",
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = false
                    };
                }
                // As in the other methods, an empty reply keeps Error false, but Value is false
                // here, so callers see a failure in Value even though Error is not set.
                if (wsRes.Value == null)
                {
                    return new Response<bool>()
                    {
                        Error = false,
                        CodeError = "000",
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = false
                    };
                }

                response.Error = false;
                response.Value = true;
            }
            catch (Exception e)
            {
                // Every failure path in this method, this one included, sets CodeError to 000 and
                // drops the service's own code.
                Console.WriteLine("Error while VmpBenefitRequestService action: {0}", e.Message);
                response = new Response<bool>()
                {
                    Error = true,
                    CodeError = "000",
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = false
                };
            }
            return response;
        }

        /// <summary>
        /// Maps a numeric error code from the service to a localized message. A code that is null
        /// or not an integer makes int.Parse throw; the exception is logged, numCode stays 0 and
        /// the switch takes the default. So abc and null both give ERR_REQUEST, while 506 gives
        /// ERR_VMP_506.
        /// </summary>
        private string GetVMPMsgError(string code)
        {
            string res = null;
            int numCode = 0;
            try
            {
                numCode = int.Parse(code);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            

            // Only the six listed codes have their own text; any other number, 0 included, maps to
            // the generic request message.
            switch(numCode)
            {
                case 12:
                    res = AppResources.Strings.ERR_VMP_12;
                    break;
                case 506:
                    res = AppResources.Strings.ERR_VMP_506;
                    break;
                case 700:
                    res = AppResources.Strings.ERR_VMP_700;
                    break;
                case 5004:
                    res = AppResources.Strings.ERR_VMP_5004;
                    break;
                case 5005:
                    res = AppResources.Strings.ERR_VMP_5005;
                    break;
                case 5022:
                    res = AppResources.Strings.ERR_VMP_5022;
                    break;
                default:
                    res = AppResources.Strings.ERR_REQUEST;
                    break;
            }
            return res;
        }
    }
}
