/*
 * Sends a GPS request for the current user to a single recipient, using one shared instance that
 * is created on first use and owns one GPSWs client. SendGPSRequest builds the request from the
 * stored user id, the optional airport and the recipient. It then awaits the web call and reduces
 * the result to a boolean. For a failure it logs either the service's error message or, when an
 * exception was thrown, its stack trace.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.GPSService
{
    public class GPSControl
    {
        /**
        * @brief pull WS
        **/
        private GPSWs ws;

        /**
        * @brief sharedInstance
        **/
        private static GPSControl instance;

        /**
        * @brief Constructur
        **/
        private GPSControl()
        {
            ws = new GPSWs();
        }

        /**
        * @brief sharedInstance
        **/
        public static GPSControl SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access; every later access returns this same instance, so
                    // all callers share one GPSWs.
                    instance = new GPSControl();
                }
                return instance;
            }
        }


        public async Task<bool> SendGPSRequest(Recipient rec, string airport = null)
        {
            // Stays false unless the service answers without Error, so an error reply and a thrown
            // exception both give false.
            var response = false;
            try
            {
                var userId = SharedUtils.GetUserId();
                var request = new GPSRequest { UserId = userId, Airport = airport };
                request.Recipients = new List<Recipient>();
                request.Recipients.Add(rec);

                var res = await ws.SendGPSRequest(request);
                if (res.Error)
                {
                    Console.WriteLine("[GPSControl] - Error while sending GPS request {0}", res.MessageError);
                }
                else
                {
                    response = true;
                    Console.WriteLine("[GPSControl] - GPS request properly sent");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[GPSControl] - Error while sending GPS request \n {0}", e.StackTrace);
            }
            return response;
        }

    }
}
