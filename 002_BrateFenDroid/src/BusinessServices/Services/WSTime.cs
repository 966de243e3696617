/*
 * Requests time data for the user's airport with a GET call and returns it as a Response, with
 * failures mapped by WebService helpers.
 */
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;


namespace BrateFen.Services
{
    public class WSTime : WebService
    {
        private const string RESOURCE_TIME = "/time/{0}/{1}";

        public async Task<Response<TimeResponse>> RetrievePullmanList()
        {
            string json;
            try
            {
                // The airport comes from the saved UserAirport preference and defaults to MXP,
                // while the language comes from the inherited infoHeader, so language "it" with no
                // saved preference gives /time/it/MXP.
                string apt = NewPreferences.GetPreference<string>("UserAirport", "MXP");
                string query = string.Format(RESOURCE_TIME, infoHeader.Language, apt);
                json = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<TimeResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<TimeResponse>(re);
            }
            catch (System.Exception ex)
            {
                return manageException<TimeResponse>(ex);
            }

            return parseJsonResponse<TimeResponse>(json);
        }

    }
}
