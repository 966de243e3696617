/*
 * Registers the stored push-notification device token with the backend and attaches the saved
 * user's ID when there is one. SendInsertToken is async void, so callers cannot await it or see
 * whether it worked. Failures are only written to the console.
 */
using System;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services
{
    
    public class ControlInsertToken
    {
        private static ControlInsertToken instance;
        private WSInsertToken ws = null;

        private ControlInsertToken()
        {
            ws = new WSInsertToken();
        }

        public static ControlInsertToken SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlInsertToken();
                }
                return instance;
            }
        }

        public async void SendInsertToken()
        {
            try
            {
                // When the preference is null or empty, nothing is sent at all.
                string token = NewPreferences.GetPreference<string>("PushDeviceToken", null);
                if (!string.IsNullOrEmpty(token))
                {
                    InsertTokenRequest req = new InsertTokenRequest
                    {
                        deviceToken = token
                    };                                          

                    // The user ID is optional: a device without a saved profile still registers
                    // its token, just without a userId.
                    User u = SharedUtils.RetrieveSavedUserProfile();
                    if (u != null && !string.IsNullOrEmpty(u.UserID))
                    {
                        req.userId = u.UserID;
                    }

                    // A service-reported error is only logged; there is no retry and no value
                    // comes back to the caller.
                    Response<GenericResponse> resp = await ws.SendInsertTokenReq(req);
                    if (resp.Error)
                    {
                        Console.WriteLine("An error has occured while trying to send InsertToken request - {0}", resp.MessageError);                        
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("An error has occured while trying to send InsertToken request - {0}", e.Message);
            }
        }
    }
}
