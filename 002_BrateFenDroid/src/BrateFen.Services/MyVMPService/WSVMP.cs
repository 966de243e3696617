/*
 * Calls the backend endpoints for a user's VMP account: balance, credit movements (the latest ones
 * or a date range), benefits, prizes, registration, benefit requests and unsubscribing. Each
 * method fills a path template and awaits a GET or a JSON POST through the WebService base.
 * Connectivity failures, timeouts and other exceptions become an error Response via the base
 * helpers; otherwise the body is parsed as JSON into the typed Response. The templates differ in
 * where language and airport sit in the path, and some take the airport from the stored
 * "UserAirport" preference rather than from the header.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using Newtonsoft.Json;
using RestSharp;
using BrateFen.Models.VMP;
using BrateFen.Utils;

namespace BrateFen.Services.MyVMPService
{
    public class WSVMP : WebService
    {
        /// <summary>
        /// Sent as movementNum when fetching the latest movements, so that query string ends in
        /// movementNum=30.
        /// </summary>
        const int CREDIT_MOVEMENT_NUMBER = 30;

        /// <summary>
        /// Templates that start with "/{0}/{1}" put language and airport before the resource, while
        /// the credit-movement and registration templates put them after it; the unsubscribe
        /// template carries only the user id.
        /// </summary>
        const string RESOURCE_VMP_BALANCE = "/{0}/{1}/user-info/vmp/balance?userId={2}";
        /// <summary>
        /// Example: language "en", airport "ABC" and user "u1" give
        /// "/user-info/vmp/credit-movements/en/ABC/?userId=u1&amp;movementNum=30".
        /// </summary>
        const string RESOURCE_VMP_CREDIT_MOVEMENTS_ALL = "/user-info/vmp/credit-movements/{0}/{1}/?userId={2}&movementNum={3}";
        const string RESOURCE_VMP_CREDIT_MOVEMENTS_BY_RANGE = "/user-info/vmp/credit-movements/{0}/{1}/?userId={2}&from={3}&to={4}";
        const string RESOURCE_VMP_REGISTRATION = "/user-info/vmp/registration-v2/{0}/{1}";
        const string RESOURCE_VMP_BENEFITS = "/{0}/{1}/user-info/vmp/benefits?userId={2}";
        const string RESOURCE_VMP_BENEFIT_REQUEST = "/{0}/{1}/user-info/vmp/benefit-request";
        const string RESOURCE_VMP_PRIZES = "/{0}/{1}/user-info/vmp/prizes?userId={2}";
        /// <summary>
        /// Example: user id "u1" gives "/user-info/vmp/unsubscribe?userId=u1".
        /// </summary>
        const string RESOURCE_VMP_UNSUBSCRIBE = "/user-info/vmp/unsubscribe?userId={0}";

        public WSVMP() : base(0) { }

        /// <summary>
        /// The airport comes from the "UserAirport" preference, falling back to a fixed default
        /// when none is stored, rather than from the header.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<VMPCreditMovementsResponse>> RetrieveVMPCreditMovementsAll(string userId)
        {
            string json;

            // The specific catches must come before the catch of Exception, which C# enforces;
            // each helper builds the Response that is returned to the caller.
            try
            {
                var query = String.Format(RESOURCE_VMP_CREDIT_MOVEMENTS_ALL, infoHeader.Language,
                    NewPreferences.GetPreference<string>("UserAirport", "MXP"), userId, CREDIT_MOVEMENT_NUMBER);

                json = await callAsyncGet(query, 15);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<VMPCreditMovementsResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<VMPCreditMovementsResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<VMPCreditMovementsResponse>(ex);
            }

            // The body is parsed only when the GET returned without throwing.
            return parseJsonResponse<VMPCreditMovementsResponse>(json, null);
        }

        /// <summary>
        /// Both days are sent as a four-digit year, two-digit month and two-digit day joined by
        /// hyphens, with the time of day dropped; neither the order nor the span of the two days is
        /// checked here.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<VMPCreditMovementsResponse>> RetrieveVMPCreditMovementsByRange(string userId, DateTime dayFrom, DateTime dayTo)
        {
            string json;

            try
            {
                var query = String.Format(RESOURCE_VMP_CREDIT_MOVEMENTS_BY_RANGE, infoHeader.Language,
                    NewPreferences.GetPreference<string>("UserAirport", "MXP"), 
                    userId, dayFrom.ToString("yyyy-MM-dd"), dayTo.ToString("yyyy-MM-dd"));

                json = await callAsyncGet(query, 15);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<VMPCreditMovementsResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<VMPCreditMovementsResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<VMPCreditMovementsResponse>(ex);
            }

            return parseJsonResponse<VMPCreditMovementsResponse>(json, null);
        }

        /// <summary>
        /// Like the movement calls, this reads the airport from the stored preference, whereas
        /// benefits and prizes use the header airport.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<VMPBalanceResponse>> RetrieveVMPBalance(string userId)
        {
            string json;

            try
            {
                var query = String.Format(RESOURCE_VMP_BALANCE, infoHeader.Language,
                    NewPreferences.GetPreference<string>("UserAirport", "MXP"), userId);
                json = await callAsyncGet(query, 15);

            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<VMPBalanceResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<VMPBalanceResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<VMPBalanceResponse>(ex);
            }

            return parseJsonResponse<VMPBalanceResponse>(json, null);
        }

        /// <summary>
        /// Both language and airport come from the header info here.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<VmpBenefitsResponse>> RetrieveVMPBenefits(string userId)
        {
            string json;

            try
            {
                var query = String.Format(RESOURCE_VMP_BENEFITS, infoHeader.Language, infoHeader.Airport, userId);
                json = await callAsyncGet(query, 15);

            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<VmpBenefitsResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<VmpBenefitsResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<VmpBenefitsResponse>(ex);
            }

            return parseJsonResponse<VmpBenefitsResponse>(json, null);
        }

        public async System.Threading.Tasks.Task<Response<VmpPrizesResponse>> RetrieveVMPPrizes(string userId)
        {
            string json;

            try
            {
                var query = String.Format(RESOURCE_VMP_PRIZES, infoHeader.Language, infoHeader.Airport, userId);
                json = await callAsyncGet(query, 20);

            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<VmpPrizesResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<VmpPrizesResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<VmpPrizesResponse>(ex);
            }

            return parseJsonResponse<VmpPrizesResponse>(json, null);
        }

        /// <summary>
        /// The request is serialized before the try block, so a Json.NET failure is not mapped to a
        /// Response and reaches the caller instead; the reply is parsed as a balance response.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<VMPBalanceResponse>> VMPRegistration(VMPRegistrationRequest req)
        {

            var payloadReq = JsonConvert.SerializeObject(req);

            string resp;

            try
            {
                // Only the language and the stored airport go into the path; the rest of the
                // registration data travels in the JSON body.
                var query = String.Format(RESOURCE_VMP_REGISTRATION, infoHeader.Language,
                    NewPreferences.GetPreference<string>("UserAirport", "MXP"));
                resp = await callAsync(query, payloadReq, DataFormat.Json, Method.POST, 20, 3, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<VMPBalanceResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<VMPBalanceResponse>(re);
            }
            catch (Exception ex)
            {
                return manageException<VMPBalanceResponse>(ex);
            }

            return parseJsonResponse<VMPBalanceResponse>(resp, null);
        }

        /// <summary>
        /// Posts the serialized benefit request to a path built from the header language and
        /// airport, and parses the reply as a generic response.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<GenericResponse>> SendBenefitRequest(VmpRequestBenefitsRequest req)
        {

            var payloadReq = JsonConvert.SerializeObject(req);

            string resp;

            try
            {
                var query = String.Format(RESOURCE_VMP_BENEFIT_REQUEST, infoHeader.Language, infoHeader.Airport);
                resp = await callAsync(query, payloadReq, DataFormat.Json, Method.POST, CREDIT_MOVEMENT_NUMBER, 1, 0);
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

        /// <summary>
        /// Uses a GET with only the user id in the query string; the path carries neither language
        /// nor airport.
        /// </summary>
        public async Task<Response<GenericResponse>> Unsubscribe(string userId)
        {
            string json;

            try
            {
                var query = String.Format(RESOURCE_VMP_UNSUBSCRIBE, userId);
                json = await callAsyncGet(query, 15);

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

            return parseJsonResponse<GenericResponse>(json, null);
        }
    }

}
