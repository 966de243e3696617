/*
 * Fetches parkings data for the language and airport held in WSHeaderInfo.SharedInstance. It
 * checks the cache first, then calls ParkingsWS, and reads a copy through GetPersistent whenever
 * the service reports an error, returns no value or throws. A successful result is cached for 24
 * hours under a key built from language and airport. The class is a lazily created singleton that
 * owns a single ParkingsWS.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Services.ParkingsService;
using BrateFen.Utils;

namespace BrateFen
{
    public class ControlParkings
    {
        private ParkingsWS ws;
        private static ControlParkings instance;

        private ControlParkings()
        {
            ws = new ParkingsWS();
        }

        public static ControlParkings SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlParkings();
                }

                return instance;
            }
        }

        public async Task<Response<Models.Parkings>> RetrieveParkings()
        {
            Response<Models.Parkings> response = new Response<Models.Parkings>();

            // For example, language "en" and airport "MXP" give "Parkings_en_MXP". A change of
            // either header value therefore reads and writes a different entry.
            string key = string.Format("Parkings_{0}_{1}", WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);

            Models.Parkings CachedObj = await CacheManager.SharedInstance.Get<Models.Parkings>(key, defaultValue: null);

            // A cache hit returns at once without touching the service.
            if (CachedObj != null)
            {
                return new Response<Models.Parkings>
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                Response<Models.Parkings> wsRes = await ws.RetrieveParkings();

                if (wsRes.Error)
                {
                    // Each failure path (error flag, null value, exception) tries GetPersistent
                    // before giving up, and returns any copy it finds with Error = false.
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<Models.Parkings>(key, defaultValue: null);

                    if (CachedObj != null)
                    {
                        return new Response<Models.Parkings>
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }

                    // Only this path copies CodeError from the service. The null-value and
                    // exception paths leave it unset.
                    return new Response<Models.Parkings>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                // A null value is handled like a service error, with the same persistent fallback.
                if (wsRes.Value == null)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<Models.Parkings>(key, defaultValue: null);

                    if (CachedObj != null)
                    {
                        return new Response<Models.Parkings>
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }

                    return new Response<Models.Parkings>
                    {
                        Error = true,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;

                // Not awaited, and the entry expires 24 hours from now.
                CacheManager.SharedInstance.Save<Models.Parkings>(
                    key,
                    wsRes.Value,
                    DateTime.Now.AddDays(1)
                );
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve generic page: {0}", e.Message);

                CachedObj = await CacheManager.SharedInstance.GetPersistent<Models.Parkings>(key, defaultValue: null);

                if (CachedObj != null)
                {
                    return new Response<Models.Parkings>
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                return new Response<Models.Parkings>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_REQUEST,
                    Value = null
                };
            }

            // Reached only after a successful download, with response filled in above.
            return response;
        }
    }
}
