/*
 * Fetches the pullman list with a GET request and returns it as Response<PullmanResponse>.
 * Inherited helpers turn connectivity failures, timeouts and other exceptions from the call into
 * error responses. A reply that comes back without an exception is parsed from JSON.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Services.UtilsServices
{
    /*
    * ██╗    ██╗███████╗██████╗ ███████╗███████╗██████╗ ██╗   ██╗██╗ ██████╗███████╗███████╗
    * ██║    ██║██╔════╝██╔══██╗██╔════╝██╔════╝██╔══██╗██║   ██║██║██╔════╝██╔════╝██╔════╝
    * ██║ █╗ ██║█████╗  ██████╔╝███████╗█████╗  ██████╔╝██║   ██║██║██║     █████╗  ███████╗
    * ██║███╗██║██╔══╝  ██╔══██╗╚════██║██╔══╝  ██╔══██╗╚██╗ ██╔╝██║██║     ██╔══╝  ╚════██║
    * ╚███╔███╔╝███████╗██████╔╝███████║███████╗██║  ██║ ╚████╔╝ ██║╚██████╗███████╗███████║
    *  ╚══╝╚══╝ ╚══════╝╚═════╝ ╚══════╝╚══════╝╚═╝  ╚═╝  ╚═══╝  ╚═╝ ╚═════╝╚══════╝╚══════╝
    *                                                                                       
    */

    /**
    * @brief Web Service for PullmanRequest
    **/
    public class WSPullman : WebService
    {
        /**
        * @brief Resource Services
        **/
        private const string RESOURCE_PULLMAN = @"/pullman/{0}/{1}";


        /**
        * @brief Retrieve pullman list
        **/
        public async Task<Response<PullmanResponse>> RetrievePullmanList()
        {
            string json;
            try
            {
                // The language comes from the header info, but the airport is read from the
                // "UserAirport" preference, with "MXP" passed as the default value; language "en"
                // and a stored airport "XYZ" give "/pullman/en/XYZ".
                var query = string.Format(RESOURCE_PULLMAN, infoHeader.Language, Utils.NewPreferences.GetPreference<string>("UserAirport", "MXP"));
                // GET with no body, passing 0 as the second argument to the inherited helper.
                json = await callAsyncGet(query, 0);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<PullmanResponse>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<PullmanResponse>(re);
            }
            catch (Exception e)
            {
                return manageException<PullmanResponse>(e);
            }
            // Parsing happens after the try, so its exceptions are not mapped to error responses
            // here.
            Response<PullmanResponse> u = parseJsonResponse<PullmanResponse>(json);
            return u;
        }

        /**
        * @brief Constructur
        **/
        public WSPullman()
        {

        }
    }
}
