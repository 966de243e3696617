/*
 * Fetches FAQ content for a category in the current header language. It calls the FAQ web service
 * first and falls back to a persistent cache entry when that call fails. Successful responses are
 * saved for six hours under a key made from the FAQ prefix, the language and the category. The
 * parameterless overload asks for the "general" category.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using BrateFen.Exceptions;
using AppResources;

namespace BrateFen.Services
{
    public class ControlFaq
    {
        private static ControlFaq instance;
        private WSFaq ws;

        private const string PREFS_FAQ = "FAQ";

        private ControlFaq()
        {
            ws = new WSFaq();
        }

        public static ControlFaq SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlFaq();
                }
                return instance;
            }
        }

        /// <summary>
        /// Shortcut for the default "general" category.
        /// </summary>
        public async Task<Response<FaqResponse>> GetFaqs()
        {
            return await GetFaqs("general");
        }

        /// <summary>
        /// The service is requested on every call; cached data is returned only when the request
        /// reports an error or throws. An error response carries a null Value after a service error
        /// and an empty FaqResponse after an exception.
        /// </summary>
        public async Task<Response<FaqResponse>> GetFaqs(string category)
        {
            Response<FaqResponse> response = new Response<FaqResponse>();

            //check cache
            string lang = SharedUtils.GetHeaderInfo().Language;
            // For example, language "en" with the default category gives "FAQ_en_general".
            string key = string.Format("{0}_{1}_{2}", PREFS_FAQ, lang, category);

            FaqResponse CachedObj = await CacheManager.SharedInstance.Get<FaqResponse>(key, null);


            try
            {
                Response<FaqResponse> wsRes = await ws.retrieveFaqs(category);
                if (wsRes.Error)
                {
                    //check persistent cache
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<FaqResponse>(key, null);

                    // A cached response whose faqs list is empty is treated as absent, and the
                    // service error is returned instead.
                    if (CachedObj != null && CachedObj.faqs.Count > 0)
                    {
                        return new Response<FaqResponse>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    else
                    {
                        // Keeps the service's error code with the generic localized message and a
                        // null Value.
                        return new Response<FaqResponse>()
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
                await CacheManager.SharedInstance.Save<FaqResponse>(key, wsRes.Value, DateTime.Now.AddHours(6));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve FAQs: {0}", e.Message);

                //check persistent cache
                CachedObj = await CacheManager.SharedInstance.GetPersistent<FaqResponse>(key, null);

                if (CachedObj != null && CachedObj.faqs.Count > 0)
                {
                    return new Response<FaqResponse>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                // With no usable cached copy, an error is returned holding an empty FaqResponse
                // rather than null.
                response = new Response<FaqResponse>()
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = new FaqResponse()
                };
            }

            return response;
        }
    }
}
