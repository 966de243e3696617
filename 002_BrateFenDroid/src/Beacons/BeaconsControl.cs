/*
 * Sends a beacon request to the backend at most once per beacon UUID while a cached flag for that
 * UUID exists. It also fetches a per-language beacon configuration, serving it from the cache for
 * up to a day. Both methods use the one BeaconsWS created in the constructor, and both share
 * CacheManager.SharedInstance: a bool keyed by UUID for requests, and the configuration under a
 * language key. Errors inside the try blocks are logged and returned as false or as an error
 * Response instead of propagating.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Services.BeaconsService;
using BrateFen.Utils;

namespace BrateFen
{
    public class BeaconsControl
    {
        private BeaconsWS ws;
        /// <summary>
        /// Created on the first read of SharedInstance. The constructor is public, so separately
        /// constructed instances can still exist beside it.
        /// </summary>
        private static BeaconsControl instance;

        public BeaconsControl()
        {
            ws = new BeaconsWS();
        }

        public static BeaconsControl SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeaconsControl();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns true if the request was sent now or an earlier send is still cached. Returns
        /// false on a service error or an exception. The cache flag is written only after a
        /// successful send, so a failed attempt is retried on the next call for the same UUID.
        /// </summary>
        public async Task<bool> SendBeaconRequest(iBeacon b, Recipient rec)
        {
            bool response = false;

            try {
                // First check that the beacon request has not been sent previously
                bool cachedRes = await CacheManager.SharedInstance.Get<bool>(b.Uuid, defaultValue: false);

                if (cachedRes) {
                    return true;
                }

                string userId = SharedUtils.GetUserId();

                BeaconRequest request = new BeaconRequest
                {
                    UserId = userId,
                    Uuid = b.Uuid,
                    Major = b.Major,
                    Minor = b.Minor,
                    Airport = b.Airport,
                    Workflow = b.Workflow
                };

                // The request always carries exactly one recipient, the one passed in.
                request.Recipients = new System.Collections.Generic.List<Recipient>();
                request.Recipients.Add(rec);

                Response<GenericResponse> res = await ws.SendBeaconRequest(request);

                if (res.Error) {
                    Console.WriteLine("[BeaconsControl] - Error while sending beacon request {0}", res.MessageError);
                } else {
                    response = true;
                    // Expiry is midnight at the start of tomorrow, not 24 hours from now. A
                    // request sent at 23:00 is cached for one hour, after which the same UUID can
                    // be sent again.
                    await CacheManager.SharedInstance.Save<bool>(
                        b.Uuid,
                        true,
                        DateTime.Today.AddDays(1)
                    );
                    Console.WriteLine("[BeaconsControl] - Beacons request properly sent");
                }
            } catch (Exception e) {
                // Only the stack trace is logged, and the method still returns false.
                Console.WriteLine("[BeaconsControl] - Error while sending beacon request \n {0}", e.StackTrace);
            }

            return response;
        }

        /// <summary>
        /// A service error gives Error = true with the service's CodeError copied. A null value
        /// gives Error = false with Value null and a message set, so callers must check Value as
        /// well as Error.
        /// </summary>
        public async Task<Response<BeaconsConf>> RetrieveBeaconsConf()
        {
            Response<BeaconsConf> response = new Response<BeaconsConf>();

            string lang = SharedUtils.GetHeaderInfo().Language;

            // For example, language "en" gives the key "BeaconsConf_en", so each language is
            // cached on its own.
            string key = string.Format("BeaconsConf_{0}", lang);

            BeaconsConf CachedObj = await CacheManager.SharedInstance.Get<BeaconsConf>(key, defaultValue: null);

            if (CachedObj != null) {
                return new Response<BeaconsConf> {
                    Error = false,
                    Value = CachedObj
                };
            }

            try {
                Response<BeaconsConf> wsRes = await ws.RetrieveBeaconsConf();
                if (wsRes.Error) {
                    return new Response<BeaconsConf> {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                if (wsRes.Value == null) {
                    return new Response<BeaconsConf> {
                        Error = false,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;

                // Save is not awaited here, so the method returns without waiting for the cache
                // write. The entry expires 24 hours from now.
                CacheManager.SharedInstance.Save<BeaconsConf>(
                    key,
                    wsRes.Value,
                    DateTime.Now.AddDays(1)
                );
            } catch (Exception e) {
                Console.WriteLine("Error while trying to retrieve BeaconsConf: {0}", e.Message);
                response = new Response<BeaconsConf> {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }

            return response;
        }
    }
}
