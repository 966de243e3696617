/*
 * Returns the airport list for the current language and a chosen airport. It tries a cached copy
 * first, then the web service, then a copy read through GetPersistent when the service fails or
 * throws. A preference flag per language and airport records a successful download, and the cache
 * is consulted up front only when that flag is set and the cached list is non-empty. Fresh lists
 * are cached until 23:59:59 of the current day, and when nothing is available the caller gets an
 * error Response with the generic message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;

namespace BrateFen
{
    public class ControlAirports
    {
        private static ControlAirports instance;
        private WSAirports wsa = new WSAirports();

        /// <summary>
        /// The constructor is private, so SharedInstance is the only way to get an instance.
        /// </summary>
        private ControlAirports()
        {
        }

        public static ControlAirports SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlAirports();
                }

                return instance;
            }
        }

        /// <summary>
        /// Uses the airport stored in the UserAirport preference, or a fixed default code when that
        /// preference is unset.
        /// </summary>
        public async Task<Response<List<Airport>>> getAirports()
        {
            string airport = NewPreferences.GetPreference<string>("UserAirport", "MXP");
            return await getAirports(airport);
        }

        public async Task<Response<List<Airport>>> getAirports(string airport)
        {
            List<Airport> airports = new List<Airport>();
            Response<List<Airport>> res = new Response<List<Airport>>();

            string lang = SharedUtils.GetHeaderInfo().Language;

            // For example, language "it" and airport "MXP" give "AIRPORTS_it_MXP". The download
            // flag key below follows the same pattern.
            string key = string.Format("AIRPORTS_{0}_{1}", lang, airport);

            List<Airport> CachedObj = await CacheManager.SharedInstance.Get<List<Airport>>(key, defaultValue: null);

            string NewAirportListDownloadedKey = string.Format("NEW_AIRPORTS_LIST_{0}_{1}", lang, airport);
            bool HasNewAirportListDownloaded = NewPreferences.GetPreference<bool>(NewAirportListDownloadedKey, false);

            // A missing or empty cached list, or a flag not yet set, forces a network call even if
            // something is cached.
            if (HasNewAirportListDownloaded && CachedObj != null && CachedObj.Count > 0)
            {
                return new Response<List<Airport>>
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                Response<List<Airport>> resAiports = await wsa.getAirports(lang, airport);

                if (resAiports.Error)
                {
                    // On a service error the list is read again through GetPersistent instead of
                    // Get. A non-empty result is returned with Error = false, so the caller cannot
                    // tell it from a fresh download.
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Airport>>(key, defaultValue: null);

                    if (CachedObj != null && CachedObj.Count > 0)
                    {
                        return new Response<List<Airport>>
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }

                    return new Response<List<Airport>>
                    {
                        Error = true,
                        MessageError = AppResources.Strings.ERR_GENERIC,
                        Value = null
                    };
                }

                airports = resAiports.Value;
                res.Error = false;
                res.Value = airports;

                DateTime now = DateTime.Now;
                // A list downloaded at 10:00 is kept until 23:59:59 that day, about 14 hours.
                DateTime today2359 = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);

                // Save is not awaited, so the flag below is set before the cache write has
                // finished.
                CacheManager.SharedInstance.Save<List<Airport>>(
                    key,
                    airports,
                    today2359
                );
                NewPreferences.SetPreference<bool>(NewAirportListDownloadedKey, true);

                return res;
            }
            catch (Exception)
            {
                // Any exception, including one from the service call, takes the same fallback as a
                // service error.
                CachedObj = await CacheManager.SharedInstance.GetPersistent<List<Airport>>(key, defaultValue: null);

                if (CachedObj != null && CachedObj.Count > 0)
                {
                    return new Response<List<Airport>>
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }

                return new Response<List<Airport>>
                {
                    Error = true,
                    MessageError = AppResources.Strings.ERR_GENERIC,
                    Value = null
                };
            }
        }
    }
}
