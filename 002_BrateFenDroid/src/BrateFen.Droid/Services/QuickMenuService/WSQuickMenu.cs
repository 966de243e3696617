/*
 * Posts a QuickMenuRequest as JSON to the quick-menu endpoint and returns the parsed QuickMenu.
 * Connectivity failures, timeouts and other exceptions from the call become error responses
 * through inherited helpers instead of being thrown.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Services.QuickMenuService
{
    public class WSQuickMenu : WebService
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
        * @brief Web Service for Quick Menu
        **/


        private const string ENDPOINT = "/quick-menu/{1}/{0}";

        /**
        * @brief Retrieve Quick Menu
        **/
        public async Task<Response<QuickMenu>> RetrieveQuickMenu(QuickMenuRequest req)
        {
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                // The arguments go in as airport then language, but the template puts {1} first,
                // so the path reads language then airport: airport "XYZ" and language "en" give
                // "/quick-menu/en/XYZ".
                var query = string.Format(ENDPOINT, infoHeader.Airport, infoHeader.Language);
                // POST with the trailing arguments 10 and 3, passed unchanged to the inherited
                // call helper.
                resp = await callAsync(query, payloadReq, RestSharp.DataFormat.Json, RestSharp.Method.POST, 10, 3);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<QuickMenu>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<QuickMenu>(re);
            }
            catch (Exception e)
            {
                return manageException<QuickMenu>(e);
            }
            // Reached only when callAsync returned; a failure while parsing is not caught by the
            // clauses above.
            Response<QuickMenu> u = parseJsonResponse<QuickMenu>(resp);
            return u;
        }

    }
}
