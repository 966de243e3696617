/*
 * Fetches the user's purchases with one GET whose path is built from the v4 template, the current
 * language, the UserAirport preference (falling back to MXP), the user id and the email.
 * Connectivity failures, time-outs and any other exception each become an error Response through
 * the matching inherited helper. A normal reply is parsed under the key purchases.
 */
using AppResources;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using RestSharp;
using System;
using System.Threading.Tasks;

namespace BrateFen.Services.MyPurchasesService {
    public class WSUserInfoMyPurchases : WebService {
        private const string RESOURCE_MY_PURCHASES = "/user-info/my-purchases-v3/{0}/{1}?userId={2}&email={3}";
        private const string RESOURCE_MY_PURCHASES_V2 = "/v3/{0}/{1}/user-info/my-purchases?userId={2}&email={3}";
        private const string RESOURCE_MY_PURCHASES_V3 = "/v3/{0}/{1}/user-info/my-purchases?userId={2}&email={3}";
        /// <summary>
        /// Only this template is used by RetrievePurchases; its four placeholders take language,
        /// airport, userId and email in that order.
        /// </summary>
        private const string RESOURCE_MY_PURCHASES_V4 = "/v4/{0}/{1}/user-info/my-purchases?userId={2}&email={3}";

        public WSUserInfoMyPurchases() : base()
        {

        }
        public async Task<Response<MyPurchases>> RetrievePurchases(string userId, string email) {
            string json;
            try {
                var query = string.Format(RESOURCE_MY_PURCHASES_V4, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport","MXP"), userId, email);
                json = await callAsyncGet(query, timeout: 20, contentType: DataFormat.Json);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<MyPurchases>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<MyPurchases>(re);
            }
            catch (Exception ex)
            {
                return manageException<MyPurchases>(ex);
            }
            return parseJsonResponse<MyPurchases>(json, "purchases");
        }
    }
}
