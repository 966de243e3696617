/*
 * Posts the user id and a logged-in flag to the Wi-Fi registration resource and returns the parsed
 * WiFiUser. Connectivity failures, timeouts and other exceptions from the call are mapped to error
 * responses through inherited helpers.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using BrateFen.Utils;
using BrateFen.Exceptions;
using BrateFen.Models;

namespace BrateFen.Services.WiFiServices
{
    public class WiFiWS : WebService
    {
        /**
        * @brief Resource Services
        **/
        private const string RESOURCE_WIFI = "/wifi-registration";


        /**
        * @brief Constructur
        **/
        public WiFiWS()
        {

        }


        public async Task<Response<WiFiUser>> LoginWIFI(string UserID, bool UserIsLogged)
        {
            // The anonymous object takes its property names from the parameters, so a logged-in
            // user's body looks like {"UserID":"...","UserIsLogged":true}.
            string payload = JsonConvert.SerializeObject(new { UserID, UserIsLogged });
            string resp;
            try
            {
                // The resource has no placeholders, so this path carries neither language nor
                // airport.
                resp = await callAsync(RESOURCE_WIFI, payload, RestSharp.DataFormat.Json, RestSharp.Method.POST, 0, 3);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<WiFiUser>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<WiFiUser>(re);
            }
            catch (Exception e)
            {
                return manageException<WiFiUser>(e);
            }
            Response<WiFiUser> u = parseJsonResponse<WiFiUser>(resp);
            return u;
        }
    }
}
