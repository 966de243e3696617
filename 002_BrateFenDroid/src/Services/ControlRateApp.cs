/*
 * Submits an app rating. The yes/no answer becomes "Y" or "N", and the saved user's ID is attached
 * when present, along with an optional message and email. The result is true only when the service
 * returns a non-null response without an error flag; anything else, including an exception, gives
 * false.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services
{
    public class ControlRateApp
    {
        private static ControlRateApp instance;
        private WSRateApp ws = null;
      
        private ControlRateApp()
        {
            ws = new WSRateApp();
        }

        public static ControlRateApp SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlRateApp();
                }
                return instance;
            }
        }        

        /// <summary>
        /// The parameter named response is the user's yes/no answer, not a service response;
        /// message and email default to null and are sent as given.
        /// </summary>
        public async Task<bool> SendRateApp( bool response, string message = null,string email = null)
        {
            bool result = false;
            try
            {
                User u = SharedUtils.RetrieveSavedUserProfile();
                string userId = null;
                // A null, empty or whitespace-only ID is treated as missing, so userId stays null.
                if (u != null && !string.IsNullOrWhiteSpace(u.UserID))
                {
                    userId = u.UserID;
                }

                // true is sent as "Y" and false as "N".
                string RateReponse = response ? "Y" : "N";
                RateAppRequest req = new RateAppRequest
                {
                    Response = RateReponse,
                    UserId = userId,
                    Email = email,
                    Message = message
                };

                Response<GenericResponse> resp = await ws.SendRateAppReq(req);
                // A null response leaves result false without printing anything.
                if( resp != null)
                {
                    if (resp.Error)
                    {
                        Console.WriteLine("An error has occured while trying to send RateApp request - {0}", resp.MessageError);
                    }
                    result = !resp.Error;
                }
                
            }
            catch (Exception e)
            {
                Console.WriteLine("An error has occured while trying to send RateApp request - {0}", e.Message);
            }
            return result;
        }

    }
}
