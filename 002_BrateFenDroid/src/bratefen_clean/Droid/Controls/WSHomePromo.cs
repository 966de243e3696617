/*
 * Fetches the home promotion carousel for the current airport and language with a GET request.
 * Connectivity, timeout and other failures become error responses through base-class helpers;
 * otherwise the JSON body is parsed into the response.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;

namespace BrateFen
{
    class WSHomePromo : WebService
    {

        private const string RESOURCE_CAROUSEL = "/carousel?airport={0}&lang={1}";

        public async Task<Response<HomePromotionList>> GetHomePromo()
        {
            // The header is re-read on every call, so the query uses the airport and language
            // current at that moment.
            infoHeader = SharedUtils.GetHeaderInfo();
            string json;
            try
            {

                // Example: airport "AAA" and language "en" give "/carousel?airport=AAA&lang=en".
                string query = string.Format(RESOURCE_CAROUSEL, infoHeader.Airport, infoHeader.Language);
                // The value 10 is passed as the second argument to callAsyncGet.
                json = await this.callAsyncGet(query, Convert.ToInt32(10));
            }
            catch (ConnectivityException ce)
            {
                return this.manageConnectivityResponse<HomePromotionList>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return this.manageRequestTimedOutResponse<HomePromotionList>(re);
            }
            catch (Exception ex)
            {
                return this.manageException<HomePromotionList>(ex);
            }
            return this.parseJsonResponse<HomePromotionList>(json);
        }

    }
}
