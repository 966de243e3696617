/*
 * Loads the home promotion carousel list. It tries a short-lived cache first, then the web
 * service, then a persistent cache as a fallback. All three use one key built from the current
 * language and airport read from WSHeaderInfo. A successful service result is saved back to the
 * cache with a five-minute expiry. Callers reach the single instance through SharedInstance.
 */
using System;
using System.Threading.Tasks;
using AppResources;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen
{
    class ControlHomePromo
    {
        private WSHomePromo Ws;
        public string SAVED_HOME_PROMO = "SavedHomePromo";
        /// <summary>
        /// Created on the first read of SharedInstance; every later read returns this object and so
        /// reuses the same WSHomePromo.
        /// </summary>
        private static ControlHomePromo Instance;
        private ControlHomePromo()
        {
            this.Ws = new WSHomePromo();
        }


        public static ControlHomePromo SharedInstance
        {
            get
            {
                if (Instance == null)
                {
                    Instance = new ControlHomePromo();
                }
                return Instance;
            }
        }

        public async Task<Response<HomePromotionList>> RetrieveHomePromo()
        {
            var airport = WSHeaderInfo.SharedInstance.Airport;
            var lang = WSHeaderInfo.SharedInstance.Language;
            // Example: language "en" and airport "AAA" give "SavedHomePromo_en_AAA", so each
            // language and airport pair has its own cache entry.
            var key = string.Format("{0}_{1}_{2}", SAVED_HOME_PROMO, lang, airport);

            var CachedHomePromo = await CacheManager.SharedInstance.Get<HomePromotionList>(key);
            
            Response<HomePromotionList> response = new Response<HomePromotionList>
            {
                Value = null,
                Error = true
            };
            // A cache hit returns at once and the web service is not called.
            if (CachedHomePromo != null)
            {
                Console.WriteLine("CachedHomePromo");
                return new Response<HomePromotionList>
                {
                    Value = CachedHomePromo,
                    Error = false
                };
            }
            try
            {


                var wsRes = await this.Ws.GetHomePromo();

                // A service-reported error returns the generic message but keeps the service's
                // CodeError; the persistent cache is not consulted on this path.
                if (wsRes.Error)
                {
                    return new Response<HomePromotionList>
                    {
                        Error = true,
                        MessageError = Strings.ERR_GENERIC,
                        CodeError = wsRes.CodeError,
                        Value = null
                    };
                }

                // A successful call that carries no value falls back to the persistent copy; if
                // there is none, execution continues and returns Error false with a null Value.
                if (wsRes.Value == null)
                {
                    //ws no error 
                    CachedHomePromo = await CacheManager.SharedInstance.GetPersistent<HomePromotionList>(key);
                    if (CachedHomePromo != null)
                    {
                        Console.WriteLine("CachedHome");
                        return new Response<HomePromotionList>
                        {
                            Value = CachedHomePromo,
                            Error = false
                        };
                    }
                }

                response = new Response<HomePromotionList>
                {
                    Error = false,
                    Value = wsRes.Value
                };

                // A failed save is only logged, so a good service result is still returned to the
                // caller.
                try
                {
                    CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddMinutes(5));
                }
                catch (Exception e)
                {
                    Console.WriteLine("CACHE SAVE ERROR - " + e.Message);
                }
            }

            catch (Exception ex)
            {
                // Any exception thrown above, including one from the service call, falls back to
                // the persistent copy; if there is none, the error response has no CodeError.
                CachedHomePromo = await CacheManager.SharedInstance.GetPersistent<HomePromotionList>(key);
                if (CachedHomePromo != null)
                {
                    return new Response<HomePromotionList>
                    {
                        Error = false,
                        Value = CachedHomePromo
                    };
                }
                return new Response<HomePromotionList>
                {
                    Error = true,
                    MessageError = Strings.ERR_GENERIC,
                    Value = null
                };
            }

            return response;
        }
    }
}
