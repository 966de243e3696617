/*
 * Supplies the mail type and mail area lists for the current header language, and both methods
 * follow the same three-step lookup. The short-lived cache is tried first. On a miss the
 * WSAppProperties client is called, and a successful result is saved for six hours. When that call
 * reports an error or throws, a persistent cache entry under the same key is the fallback before
 * an error response is returned. Both methods share the one controller instance and its single
 * web-service client.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using AppResources;
using BrateFen.Exceptions;
using Newtonsoft.Json;

namespace BrateFen.Services
{
    public class ControlAppProperties
    {
        private static ControlAppProperties instance;
        private WSAppProperties ws = null;

        /// <summary>
        /// Cache key prefixes; the language code is appended after an underscore, so the mail type
        /// key becomes MAIL_TYPES_ followed by the code and a list cached for one language is never
        /// served for another.
        /// </summary>
        private const string PREFS_MAIL_TYPES = "MAIL_TYPES";
        private const string PREFS_MAIL_AREAS = "MAIL_AREAS";

        private ControlAppProperties()
        {
            ws = new WSAppProperties();
        }

        public static ControlAppProperties SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlAppProperties();
                }
                return instance;
            }
        }

        /// <summary>
        /// The result is a success holding cached or fresh data, or an error response. The two
        /// error shapes differ: a service-reported error returns a null Value and keeps the
        /// service's CodeError, while an exception returns an empty list and no CodeError.
        /// </summary>
        public async Task<Response<List<AppProperties>>> GetMailAreas()
        {
            Response<List<AppProperties>> response = new Response<List<AppProperties>>();

            //check cache
            string lang = SharedUtils.GetHeaderInfo().Language;
            // For example, with language "en" the key is "MAIL_AREAS_en".
            string key = string.Format("{0}_{1}", PREFS_MAIL_AREAS, lang);

            List<AppProperties> CachedObj = await CacheManager.SharedInstance.Get<List<AppProperties>>(key, null);
            // An empty cached list counts as a miss, so a stored empty result leads to a fresh
            // request instead of being served.
            if (CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<AppProperties>>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                Response<List<AppProperties>> wsRes = await ws.retrieveMailAreas(lang);
                // The service answered but flagged an error, so the persistent copy under the same
                // key is tried before giving up.
                if (wsRes.Error)
                {
                    //check persistent cache
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<AppProperties>>(key, null);
                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<AppProperties>>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    else
                    {
                        // Keeps the service's error code but replaces its message with the
                        // localized generic request error; Value is null here, unlike the
                        // exception branch below.
                        return new Response<List<AppProperties>>()
                        {
                            Error = true,
                            CodeError = wsRes.CodeError,
                            MessageError = Strings.ERR_REQUEST,
                            Value = null
                        };
                    }
                }

                response.Error = false;
                // The fresh value is returned as received, even if the list is empty.
                response.Value = wsRes.Value;

                //save in cache
                CacheManager.SharedInstance.Save<List<AppProperties>>(key, wsRes.Value, DateTime.Now.AddHours(6));             
            }
            catch (Exception e)
            {
                // Any exception from the request ends here, and the persistent copy is tried as in
                // the service-error branch.
                Console.WriteLine("Error while trying to retrieve Countries: {0}", e.Message);

                //check persistent cache
                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<AppProperties>>(key, null);
                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<AppProperties>>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                // No cached fallback was found, so an error is returned with an empty list instead
                // of null. Callers that skip the Error check can still iterate over it.
                response = new Response<List<AppProperties>>()
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = new List<AppProperties>()
                };
            }

            return response;
        }

        /// <summary>
        /// Same lookup order and error shapes as GetMailAreas, but it calls retrieveMailTypes and
        /// caches under the MAIL_TYPES key for the current language.
        /// </summary>
        public async Task<Response<List<AppProperties>>> GetMailTypes()
        {
            Response<List<AppProperties>> response = new Response<List<AppProperties>>();

            //check cache
            string lang = SharedUtils.GetHeaderInfo().Language;
            string key = string.Format("{0}_{1}", PREFS_MAIL_TYPES, lang);

            List<AppProperties> CachedObj = await CacheManager.SharedInstance.Get<List<AppProperties>>(key, null);
            if (CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<AppProperties>>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {   
                Response<List<AppProperties>> wsRes = await ws.retrieveMailTypes(lang);
                if (wsRes.Error)
                {
                    //check persistent cache
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<AppProperties>>(key, null);
                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<AppProperties>>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    else
                    {
                        // Same error shape as the mail area method: service code kept, generic
                        // localized message, null Value.
                        return new Response<List<AppProperties>>()
                        {
                            Error = true,
                            CodeError = wsRes.CodeError,
                            MessageError = Strings.ERR_REQUEST,
                            Value = null
                        };
                    }
                }

                response.Error = false;
                response.Value = wsRes.Value;

                //save in cache
                CacheManager.SharedInstance.Save<List<AppProperties>>(key, wsRes.Value, DateTime.Now.AddHours(6));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve Countries: {0}", e.Message);

                //check persistent cache
                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<AppProperties>>(key, null);
                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<AppProperties>>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                // Exception with no usable persistent copy: generic error, no CodeError, empty
                // list.
                response = new Response<List<AppProperties>>()
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = new List<AppProperties>()
                };
            }

            return response;
        }

    }
}
