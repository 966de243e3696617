/*
 * Serves four lists of reference data (countries, consents, subjects and phone prefixes), each
 * through the same cache-first lookup. A method builds a key from a prefix constant and the
 * current header language and returns any non-empty list found by CacheManager's Get. Otherwise it
 * asks the WSProperties instance held by this object. A successful web reply is saved under the
 * same key for six months. When the web call reports an error or throws, GetPersistent is tried
 * for that key before an error Response is built.
 */
using BrateFen.Models;
using BrateFen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrateFen.Services.PropertiesServices
{
	public class ControlProperties
	{

		/// <summary>
		/// Web client used for every remote fetch in this class; each ControlProperties instance
		/// creates its own.
		/// </summary>
		private WSProperties wsp;

		/// <summary>
		/// Key prefixes are joined to the language with an underscore, so with language "en" the
		/// countries key is "COUNTRY_en" and each language gets its own cached list.
		/// </summary>
		private const string PREFS_COUNTRIES = "COUNTRY";
		private const string PREFS_CONSENTS = "CONSENTS";
        private const string PREFS_SUBJECTS = "SUBJS";
        private const string PREFS_PREFIXES = "PREFS_PREFIXES";

		/// <summary>
		/// Backing field for SharedInstance; it stays null until the getter is first read.
		/// </summary>
		static ControlProperties instance;

		/// <summary>
		/// The constructor is public, so code can still create separate instances beside the shared
		/// one; all of them use the same CacheManager keys.
		/// </summary>
		public ControlProperties()
		{
			wsp = new WSProperties();
		}

		/// <summary>
		/// Lazily creates the single shared instance on first access and returns that same object
		/// on every later access.
		/// </summary>
		public static ControlProperties SharedInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new ControlProperties();
				}
				return instance;
			}
		}

        public async Task<Response<List<Country>>> GetCountries()
        {
            var response = new Response<List<Country>>();
            // The language is read on every call, so after a language change the key differs and a
            // fresh fetch happens instead of returning the list in the old language.
            string lang = SharedUtils.GetHeaderInfo().Language;
            string key = string.Format("{0}_{1}", PREFS_COUNTRIES, lang);

            var CachedObj = await CacheManager.SharedInstance.Get<List<Country>>(key);
            // An empty cached list counts as a miss, so an empty list is never served from the
            // first cache and the web service is asked again.
            if (CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<Country>>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                // The language used to build the key is the same one sent to the service, so the
                // saved list matches its key.
                var wsRes = await wsp.getCountries(lang);
                // An Error flag here covers the failures WSProperties turns into responses, such
                // as connectivity and timeouts, rather than thrown exceptions.
                if (wsRes.Error)
                {
                    // Second lookup by the same key, through GetPersistent instead of Get; a
                    // non-empty hit is returned as a success, so callers cannot tell it from fresh
                    // data.
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Country>>(key);
                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<Country>>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    // With no fallback list, the service's CodeError is passed on and Value is
                    // left null.
                    return new Response<List<Country>>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_COUNTRIES,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;

                // Expiry is six months from now; calls within that window are answered by the
                // first cache check without touching the network.
                CacheManager.SharedInstance.Save<List<Country>>(key, wsRes.Value, DateTime.Now.AddMonths(6));

            }
            catch (Exception e)
            {
                // Thrown exceptions, for example from JSON parsing in WSProperties, land here and
                // try the same persistent fallback.
                Console.WriteLine("Error while trying to retrieve Countries: {0}", e.Message);

                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Country>>(key);
                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<Country>>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }
                // Unlike the web-error branch, this error carries no CodeError and an empty list
                // as Value, so callers should test Error rather than Value for null.
                response = new Response<List<Country>>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_COUNTRIES,
                    Value = new List<Country>()
                };
            }
            return response;
        }

        /// <summary>
        /// Same cache-first flow as GetCountries; isVmp picks both the key and the endpoint.
        /// </summary>
        public async Task<Response<List<Consent>>> GetConsents(bool isVmp = false)
        {
            var response = new Response<List<Consent>>();
            string lang = SharedUtils.GetHeaderInfo().Language;
            string key = string.Format("{0}_{1}", PREFS_CONSENTS, lang);
            // The "_VMP" suffix keeps the two consent lists apart, e.g. "CONSENTS_en" and
            // "CONSENTS_en_VMP", so neither overwrites the other.
            if (isVmp)
            {
                key += "_VMP";
            }

            var CachedObj = await CacheManager.SharedInstance.Get<List<Consent>>(key);
            if (CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<Consent>>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                // Get Consents from WS
                Response<List<Consent>> wsRes;
                // The consent endpoints take no language argument; WSProperties reads the language
                // from its own header info instead.
                if (isVmp)
                {
                    wsRes = await wsp.getConsentsVMP();
                }
                else
                {
                    wsRes = await wsp.getConsents();
                }

                if (wsRes.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Consent>>(key);
                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<Consent>>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return new Response<List<Consent>>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_CONSENTS,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
                // Saved under the key chosen above, so a VMP list is only ever stored under the
                // suffixed key.
                CacheManager.SharedInstance.Save<List<Consent>>(key, wsRes.Value, DateTime.Now.AddMonths(6));

            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve Consents: {0}", e.Message);

                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Consent>>(key);
                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<Consent>>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                response = new Response<List<Consent>>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_CONSENTS,
                    Value = new List<Consent>()
                };
            }
            return response;
        }
        /// <summary>
        /// Same cache-first flow for subjects, keyed by "SUBJS" and the language.
        /// </summary>
        public async Task<Response<List<Properties>>> GetSubjects()
        {
            var response = new Response<List<Properties>>();
            string lang = SharedUtils.GetHeaderInfo().Language;
            string key = string.Format("{0}_{1}", PREFS_SUBJECTS, lang);

            var CachedObj = await CacheManager.SharedInstance.Get<List<Properties>>(key);
            if (CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<Properties>>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                var wsRes = await wsp.retrieveSubjects(lang);
                if (wsRes.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Properties>>(key);
                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<Properties>>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    // A web error with no fallback yields the generic request error message along
                    // with the service's CodeError.
                    return new Response<List<Properties>>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
                CacheManager.SharedInstance.Save<List<Properties>>(key, wsRes.Value, DateTime.Now.AddMonths(6));

            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve SUBJECTS: {0}", e.Message);

                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Properties>>(key);
                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<Properties>>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                response = new Response<List<Properties>>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_CONSENTS,
                    Value = new List<Properties>()
                };
            }
            return response;
        }
        /// <summary>
        /// Same cache-first flow for prefixes, keyed by "PREFS_PREFIXES" and the language.
        /// </summary>
        public async Task<Response<List<Properties>>> GetPrefixes()
        {
            var response = new Response<List<Properties>>();
            string lang = SharedUtils.GetHeaderInfo().Language;
            string key = string.Format("{0}_{1}", PREFS_PREFIXES, lang);
            var CachedObj = await CacheManager.SharedInstance.Get<List<Properties>>(key);
            if (CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<Properties>>()
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                var wsRes = await wsp.retrievePrefixes(lang);
                if (wsRes.Error)
                {
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Properties>>(key);
                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<Properties>>()
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return new Response<List<Properties>>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = AppResources.Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;
                // Prefixes and subjects share the Properties model but use different key prefixes,
                // so their cached lists stay separate.
                CacheManager.SharedInstance.Save<List<Properties>>(key, wsRes.Value, DateTime.Now.AddMonths(6));

            }
            catch (Exception e)
            {
                Console.WriteLine("Error while trying to retrieve PREFIXES: {0}", e.Message);

                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Properties>>(key);
                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<Properties>>()
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                // As in the other getters, the exception path returns an empty list rather than
                // null.
                response = new Response<List<Properties>>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_CONSENTS,
                    Value = new List<Properties>()
                };
            }

            return response;
        }
	}
}
