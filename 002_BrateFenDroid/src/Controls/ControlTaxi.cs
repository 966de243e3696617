/*
 * Returns taxi information for the current airport and language. It checks the cache, then calls
 * WSTaxi, and falls back to a copy read through GetPersistent when the service reports an error or
 * throws. Fresh results are cached for one hour, and if no fallback exists the caller gets an
 * error Response with the request message.
 */
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using System;

namespace BrateFen
{
    public class ControlTaxi
    {
        private static ControlTaxi instance;
        private WSTaxi wsTaxi = new WSTaxi();

        public ControlTaxi()
        {
        }

        public static ControlTaxi SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlTaxi();
                }

                return instance;
            }
        }

        public async Task<Response<TaxiResponse>> GetTaxi()
        {
            // The cache key's airport comes from the header info, while WSTaxi builds its request
            // from the UserAirport preference. Both must name the same airport for the cached data
            // to match its key.
            string airport = SharedUtils.GetHeaderInfo().Airport;
            string lang = SharedUtils.GetHeaderInfo().Language;

            string key = string.Format("TAXI_{0}_{1}", lang, airport);

            TaxiResponse CachedObj = await CacheManager.SharedInstance.Get<TaxiResponse>(key, defaultValue: null);

            if (CachedObj != null)
            {
                return new Response<TaxiResponse>
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                Response<TaxiResponse> wsRes = await wsTaxi.GetTaxi();

                if (wsRes.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<TaxiResponse>(key, defaultValue: null);

                    if (CachedObj != null)
                    {
                        return new Response<TaxiResponse>
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }

                    return new Response<TaxiResponse>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                // wsRes.Value is saved without a null check, and the save is not awaited. The
                // entry expires one hour from now.
                CacheManager.SharedInstance.Save<TaxiResponse>(
                    key,
                    wsRes.Value,
                    DateTime.Now.AddHours(1)
                );

                // The service response is returned as is, so its own fields reach the caller
                // unchanged.
                return wsRes;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while retrieving taxi info - {0}", ex.Message);

                CachedObj = await CacheManager.SharedInstance.GetPersistent<TaxiResponse>(key, defaultValue: null);

                if (CachedObj != null)
                {
                    return new Response<TaxiResponse>
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                return new Response<TaxiResponse>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }
        }
    }
}
