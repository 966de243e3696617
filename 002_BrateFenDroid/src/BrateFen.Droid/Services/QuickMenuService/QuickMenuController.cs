/*
 * Retrieves the quick menu through one shared instance, created on first use, that holds a single
 * WSQuickMenu client, and normalizes the outcome into a Response<QuickMenu>. An error reply and a
 * missing value both become an error carrying the generic request message and the service's error
 * code. A thrown exception becomes the same error, but without a code.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.QuickMenuService
{
    public class QuickMenuController
    {
            private WSQuickMenu ws;
            private static QuickMenuController instance;

            private QuickMenuController()
            {
                ws = new WSQuickMenu();
            }

            public static QuickMenuController SharedInstance
            {
                get
                {
                    if(instance==null)
                    {
                        // First access creates the controller; every later access reuses it, along
                        // with its client.
                        instance = new QuickMenuController();
                    }
                    return instance;
                }
            }

        /**
        * @brief retrieveQuickMenu
        **/
        public async Task<Response<QuickMenu>> RetrieveQuickMenu()
        {
            Response<QuickMenu> response = new Response<QuickMenu>();
            try
            {
                // A logged-in user is identified by the user id; otherwise the device token is
                // sent in the same UserId field.
                var req = new QuickMenuRequest { UserId = SharedUtils.User_IsLoggedIn() ? SharedUtils.GetUserId() : SharedUtils.GetDeviceToken() };
                var wsRes = await ws.RetrieveQuickMenu(req);
                // A successful reply with a null Value is treated as a failure, so callers never
                // receive Error false without a menu.
                if (wsRes.Error || wsRes.Value == null)
                {
                    return new Response<QuickMenu> { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_REQUEST, Value = null };
                }
                response.Error = false;
                response.Value = wsRes.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);
                return new Response<QuickMenu> { Error = true, MessageError = AppResources.Strings.ERR_REQUEST, Value = null };
            }

            return response;
        }
    }
}
