/*
 * Builds request paths for the user's flight list and for deleting a flight, sends them through
 * the inherited WebService calls, and turns the reply or any failure into a Response. Both methods
 * fill the path with infoHeader.Language and the UserAirport preference, falling back to MXP when
 * none is stored, so a change to either alters which resource the server is asked for. The two
 * methods share no other state and can be called in any order.
 */
using AppResources;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Threading.Tasks;

namespace BrateFen.Services.MyFlightsService
{
    public class WSUserInfoMyFlights : WebService
    {
        /// <summary>
        /// Placeholders are language, airport and user id in that order, matching the string.Format
        /// call in RetrieveMyFlights; for example language it, no stored airport and user 42 give
        /// /user-info/my-flights/it/MXP?userId=42.
        /// </summary>
        private const string RESOURCE_USERINFO_MYFLIGHTS = "/user-info/my-flights/{0}/{1}?userId={2}";

        private const string RESOURCE_USERINFO_DELETE_MYFLIGHTS = "/user-info/my-flights/delete/{0}/{1}";


        public WSUserInfoMyFlights() : base()
        {

        }

        //GET
        public async Task<Response<MyFlights>> RetrieveMyFlights(string userId)
        {
            string json;
            try
            {                
                var query = string.Format(RESOURCE_USERINFO_MYFLIGHTS, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport","MXP"), userId);
                json = await callAsyncGet(query, timeout: 25, contentType: DataFormat.Json);
            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<MyFlights>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<MyFlights>(re);
            }
            catch(Exception ex)
            {
                return manageException<MyFlights>(ex);
            }
            // Reached only when the GET returned without an exception; the raw text is handed to
            // parseJsonResponse together with the key myflights.
            return parseJsonResponse<MyFlights>(json, "myflights");
        }

        //POST 
        public async Task<Response<GenericResponse>> DeleteMyFlight(DeleteMyFlightRequest req)
        {
            // Serialization runs before the try block, so an exception thrown here is not turned
            // into a Response and reaches the caller.
            string payloadReq = JsonConvert.SerializeObject(req);
            string resp;
            try
            {
                var query = string.Format(RESOURCE_USERINFO_DELETE_MYFLIGHTS, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport", "MXP"));
                resp = await callAsync(query, payloadReq, contentType: DataFormat.Json, method: Method.POST, timeout: 15);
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
            return parseJsonResponse<GenericResponse>(resp, "result");
        }
    }
}
