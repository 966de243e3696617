/*
 * Supplies pullman data for the current language and airport, and prefers cached copies to the
 * network. RetrievePullman first looks in the cache under a key built from both values and returns
 * any hit without calling the service. On a miss it asks WSPullman and saves a good reply under
 * the same key. If the call fails, returns no value or throws, it falls back to the persistent
 * copy before reporting an error. The shared instance is created on first access and owns one
 * WSPullman.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen.Services.UtilsServices
{
    public class PullmanControl
    {
        private WSPullman ws;
        private static PullmanControl instance;

        private const string LAST_SAVED_PULLMAN = "LAST_SAVED_PULLMAN";
        private const string SAVED_PULLMAN = "SAVED_PULLMAN";

        private PullmanControl()
        {
            ws = new WSPullman();
        }

        public static PullmanControl SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PullmanControl();
                }
                return instance;
            }
        }

        /**
        * @brief RetrievePullman
        **/
        public async Task<Response<PullmanResponse>> RetrievePullman()
        {
            Response<PullmanResponse> response = new Response<PullmanResponse>();
            string airport = SharedUtils.GetHeaderInfo().Airport;
            string lang = SharedUtils.GetHeaderInfo().Language;

            // For language "en" and airport "XYZ" the key is "SAVED_PULLMAN_en_XYZ", so each
            // language and airport pair is cached separately.
            var key = string.Format("{0}_{1}_{2}", SAVED_PULLMAN, lang, airport);
            var CachedObj = await CacheManager.SharedInstance.Get<PullmanResponse>(key);
            // A cache hit returns at once, so the service is not contacted at all.
            if (CachedObj != null)
            {
                return new Response<PullmanResponse> { Error = false, Value = CachedObj };
            }

            try
            {
                var wsRes = await ws.RetrievePullmanList();
                if (wsRes.Error)
                {
                    // An error reply falls back to the persistent copy under the same key; only
                    // when that copy is also missing does the caller see an error carrying the
                    // service's code.
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<PullmanResponse>(key);
                    if (CachedObj != null)
                    {
                        return new Response<PullmanResponse> { Error = false, Value = CachedObj };
                    }
                    return new Response<PullmanResponse> { Error = true, CodeError = wsRes.CodeError, MessageError = AppResources.Strings.ERR_REQUEST, Value = null };
                }
                // An empty success also falls back to the persistent cache; without a copy it
                // returns Error false with the request message and a null Value, so callers must
                // check Value as well as Error.
                if (wsRes.Value == null)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<PullmanResponse>(key);
                    if (CachedObj != null)
                    {
                        return new Response<PullmanResponse> { Error = false, Value = CachedObj };
                    }
                    return new Response<PullmanResponse> { Error = false, MessageError = AppResources.Strings.ERR_REQUEST, Value = null };

                }
                response.Error = false;
                response.Value = wsRes.Value;
                // Stored under the key read above, so later calls for this language and airport
                // are answered from the cache.
                CacheManager.SharedInstance.Save(key, wsRes.Value);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve PullmanResponse: {0}", e.Message);
                // Exceptions get the same persistent fallback as error replies before an error
                // response is built.
                CachedObj = await CacheManager.SharedInstance.GetPersistent<PullmanResponse>(key);
                if (CachedObj != null)
                {
                    return new Response<PullmanResponse> { Error = false, Value = CachedObj };
                }
                response = new Response<PullmanResponse> { Error = true, MessageError = AppResources.Strings.ERR_REQUEST, Value = null };
            }

            return response;
        }
    }
}
