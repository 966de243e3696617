/*
 * Fetches parking data for the current header language and airport with a GET request and returns
 * it as Response<Parkings>. Inherited helpers map connectivity errors, timeouts and other
 * exceptions from the call to error responses. A reply that comes back without an exception is
 * parsed from JSON.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;

namespace BrateFen.Services.ParkingsService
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
    * @brief Web Service for Parkings
    **/
    public class ParkingsWS : WebService
    {
        /**
        * @brief Resource Services
        **/
        private const string RESOURCE_PARKINGS = @"parkings/{0}/{1}";

        /**
        * @brief RetrieveParkings
        **/
        public async Task<Response<Parkings>> RetrieveParkings()
        {

            string resp;
            try
            {
                // This template has no leading slash, unlike the other paths here; language "en"
                // and airport "XYZ" give "parkings/en/XYZ".
                var query = string.Format(RESOURCE_PARKINGS, infoHeader.Language, infoHeader.Airport);
                resp = await callAsyncGet(query, 0);

            }
            catch (ConnectivityException ce)
            {
                return manageConnectivityResponse<Parkings>(ce);
            }
            catch (RequestTimedOutException re)
            {
                return manageRequestTimedOutResponse<Parkings>(re);
            }
            catch (Exception e)
            {

                return manageException<Parkings>(e);
            }

            // Reached only when the call returned without throwing; an exception raised while
            // parsing is not caught here.
            Response<Parkings> u = parseJsonResponse<Parkings>(resp);
            return u;
        }
    }
}
