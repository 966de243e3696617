/*
 * Supplies the floor-map list for an airport terminal in the current header language, trying four
 * sources in order: the cache entry from Get, the web service through WSMap, the persistent cache
 * copy, and finally JSON built into the class. The cache key combines language, airport and
 * terminal, so each combination is stored separately. A successful service answer is saved for ten
 * minutes only when it holds at least one map. Except when an argument is empty, the result
 * carries Error false, and isLocal marks answers taken from the built-in JSON.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using Newtonsoft.Json;

namespace BrateFen.Services {

	public class MapImgControl
	{
        private static MapImgControl instance = null;

		private WSMap ws;

        /// <summary>
        /// Built-in fallback data: one JSON document per airport, terminal and language, each
        /// listing floor labels with their image file names. The it_ constants carry Italian labels
        /// and the en_ ones carry English labels for the same files.
        /// </summary>
        private const string it_LIN_T0 = "{\"mapsImg\":{\"airport\":\"LIN\",\"terminal\":\"T0\",\"lang\":\"it\",\"maps\":[{\"label\":\"Piano terra\",\"map\":\"lin_t0_0.jpg\"},{\"label\":\"Primo piano\",\"map\":\"lin_t0_1.jpg\"},{\"label\":\"Secondo piano\",\"map\":\"lin_t0_2.jpg\"}]}}";

        private const string en_LIN_T0 = "{\"mapsImg\":{\"airport\":\"LIN\",\"terminal\":\"T0\",\"lang\":\"en\",\"maps\":[{\"label\":\"Ground floor\",\"map\":\"lin_t0_0.jpg\"},{\"label\":\"First floor\",\"map\":\"lin_t0_1.jpg\"},{\"label\":\"Second floor\",\"map\":\"lin_t0_2.jpg\"}]}}";

        private const string it_MXP_T1 = "{\"mapsImg\":{\"airport\":\"MXP\",\"terminal\":\"T1\",\"lang\":\"it\",\"maps\":[{\"label\":\"Ingresso stazione, Sheraton e park multipiano\",\"map\":\"mxp_t1_-1.jpg\"},{\"label\":\"Piano terra\",\"map\":\"mxp_t1_0.jpg\"},{\"label\":\"Primo piano\",\"map\":\"mxp_t1_1.jpg\"},{\"label\":\"Secondo piano\",\"map\":\"mxp_t1_2.jpg\"},{\"label\":\"Terzo piano\",\"map\":\"mxp_t1_3.jpg\"}]}}";

        private const string en_MXP_T1 = "{\"mapsImg\":{\"airport\":\"MXP\",\"terminal\":\"T1\",\"lang\":\"en\",\"maps\":[{\"label\":\"Station entrance, Sheraton and multifloor parking\",\"map\":\"mxp_t1_-1.jpg\"},{\"label\":\"Ground floor\",\"map\":\"mxp_t1_0.jpg\"},{\"label\":\"First floor\",\"map\":\"mxp_t1_1.jpg\"},{\"label\":\"Second floor\",\"map\":\"mxp_t1_2.jpg\"},{\"label\":\"Third floor\",\"map\":\"mxp_t1_3.jpg\"}]}}";

        private const string it_MXP_T2 = "{\"mapsImg\":{\"airport\":\"MXP\",\"terminal\":\"T2\",\"lang\":\"it\",\"maps\":[{\"label\":\"Piano terra\",\"map\":\"mxp_t2_0.jpg\"},{\"label\":\"Primo piano\",\"map\":\"mxp_t2_1.jpg\"}]}}";

        private const string en_MXP_T2 = "{\"mapsImg\":{\"airport\":\"MXP\",\"terminal\":\"T2\",\"lang\":\"en\",\"maps\":[{\"label\":\"Ground floor\",\"map\":\"mxp_t2_0.jpg\"},{\"label\":\"First floor\",\"map\":\"mxp_t2_1.jpg\"}]}}";

		public MapImgControl()
		{
			ws = new WSMap();
		}

        public static MapImgControl SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MapImgControl();
                }
                return instance;
            }

        }

		public async Task<Response<MapsImgResponse>> RetrieveMaps(string airport, string terminal)
        {
            Response<MapsImgResponse> response = new Response<MapsImgResponse>();
            if (string.IsNullOrEmpty(airport) || string.IsNullOrEmpty(terminal))
            {
                return new Response<MapsImgResponse>()
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_GENERIC,
                    Value = null
                };
            }
            // Language is read once, so the cache key and the service call use the same value even
            // if the header changes during the awaits.
            string lang = WSHeaderInfo.SharedInstance.Language;
            // For example, language "en", airport "MXP" and terminal "T1" give the key
            // MapsImgResponse_en_MXP_T1; the same key is used for Get, GetPersistent and Save.
            string cacheKey = string.Format("MapsImgResponse_{0}_{1}_{2}", lang, airport, terminal);

            var CachedObj = await CacheManager.SharedInstance.Get<MapsImgResponse>(cacheKey);

            if (CachedObj != null)
            {
                return new Response<MapsImgResponse>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }
            try
            {
                Response<MapsImgResponse> wsRes = await ws.RetrieveMaps(lang, airport, terminal);
                // A service error, a null value and an exception below all end the same way: the
                // persistent copy if one exists, otherwise the built-in maps.
                if (wsRes.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<MapsImgResponse>(cacheKey);
                    if (CachedObj != null)
                    {
                        return new Response<MapsImgResponse>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return RetrieveMapsLocal(lang, airport, terminal);
                }
                if (wsRes.Value == null)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<MapsImgResponse>(cacheKey);
                    if (CachedObj != null)
                    {
                        return new Response<MapsImgResponse>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return RetrieveMapsLocal(lang, airport, terminal);
                }

                response.Error = false;
                response.Value = wsRes.Value;

				// Empty map lists are still returned to the caller but are not cached, so the next
				// call asks the service again.
				if (response.Value.mapsImg.maps != null && response.Value.mapsImg.maps.Count > 0)
				{
					// The ten-minute expiry is computed from DateTime.Now at the moment of saving.
					CacheManager.SharedInstance.Save<MapsImgResponse>(cacheKey, wsRes.Value, DateTime.Now.AddMinutes(10));
				}
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve user flights: {0}", e.Message);
                CachedObj = await CacheManager.SharedInstance.GetPersistent<MapsImgResponse>(cacheKey);
                if (CachedObj != null)
                {
                    return new Response<MapsImgResponse>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }
                response = RetrieveMapsLocal(lang, airport, terminal);
            }
            return response;
        }

        /// <summary>
        /// Chooses a constant by airport, terminal and language with no service call. Any airport
        /// other than LIN gets MXP data, any MXP terminal other than T1 gets the T2 maps, and any
        /// language other than "it" (case-insensitive) gets English, so ("fr", "MXP", "T3") yields
        /// en_MXP_T2.
        /// </summary>
        private static Response<MapsImgResponse> RetrieveMapsLocal(string lang, string airport, string terminal)
        {
            Response<MapsImgResponse> ret = new Response<MapsImgResponse>()
            {
                Error = false,
                isLocal=true,
                Value = null
            };
            // LIN has a single map set here, so the terminal argument is ignored for it; this
            // airport match is case-sensitive, unlike the terminal and language matches.
            if (airport.Equals("LIN"))
            {
                if (lang.Equals("it", StringComparison.OrdinalIgnoreCase))
                {
                    ret.Value = JsonConvert.DeserializeObject<MapsImgResponse>(it_LIN_T0);
                }
                else
                {
                    ret.Value = JsonConvert.DeserializeObject<MapsImgResponse>(en_LIN_T0);
                }
            }
            else
            {
                if (terminal.Equals("T1", StringComparison.OrdinalIgnoreCase))
                {
                    if (lang.Equals("it", StringComparison.OrdinalIgnoreCase))
                    {
                        ret.Value = JsonConvert.DeserializeObject<MapsImgResponse>(it_MXP_T1);
                    }
                    else
                    {
                        ret.Value = JsonConvert.DeserializeObject<MapsImgResponse>(en_MXP_T1);
                    }
                }
                else
                {
                    if (lang.Equals("it", StringComparison.OrdinalIgnoreCase))
                    {
                        ret.Value = JsonConvert.DeserializeObject<MapsImgResponse>(it_MXP_T2);
                    }
                    else
                    {
                        ret.Value = JsonConvert.DeserializeObject<MapsImgResponse>(en_MXP_T2);
                    }
                }
            }
            return ret;
        }
    }
}
