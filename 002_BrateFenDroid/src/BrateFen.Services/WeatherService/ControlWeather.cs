/*
 * Serves weather details through one shared instance that puts a cache in front of WeatherWS.
 * RetrieveWeather first returns any cached entry for the current airport. On a miss it calls the
 * service and saves a successful result for three hours. When the service reports an error,
 * returns no value or throws, it tries the persistent cache before returning an error Response.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Models;
using BrateFen.Utils;
using AppResources;

namespace BrateFen.Services.WeatherService
{
    public class ControlWeather
    {
        WeatherWS ws;
        /// <summary>
        /// Created lazily on the first read of SharedInstance; the private constructor keeps every
        /// caller on this one instance and its WeatherWS.
        /// </summary>
        static ControlWeather instance = null;

        ControlWeather()
        {
            ws = new WeatherWS();
        }


        public static ControlWeather SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlWeather();
                }

                return instance;
            }
        }

        public async Task<Response<WeatherDetail>> RetrieveWeather()
        {
            var response = new Response<WeatherDetail>();

            // The key holds only the airport, for example "WEATHER_ABC", so one cached entry
            // serves every language.
            var key = String.Format(
                  "WEATHER_{0}",
                  SharedUtils.GetHeaderInfo().Airport);

            //gets the cached page in case there is one.
            var CachedObj = await CacheManager.SharedInstance.Get<WeatherDetail>(key);
            if ((CachedObj != null))
            {
                return new Response<WeatherDetail>
                {
                    Error = false,
                    Value = CachedObj
                };
            }

            try
            {
                //goes looking for the page to the webservice.
                var wsRes = await ws.RetrieveWeather();
                // The error Response keeps the service's CodeError only when no persistent copy
                // exists; a persistent copy is reported as a success.
                if (wsRes.Error)
                {
                    //Get persistent in case webservice was unsuccessful.
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<WeatherDetail>(key);
                    if (CachedObj != null)
                    {
                        return new Response<WeatherDetail>
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return new Response<WeatherDetail>
                    {
                        Error = true,
                        CodeError = wsRes.CodeError,
                        MessageError = Strings.ERR_REQUEST,
                        Value = null
                    };

                }

                // A call that succeeded but returned no value is treated like a failure and gets
                // the same persistent fallback.
                if (wsRes.Value == null)
                {
                    //Get persistent in case webservice was unsuccessful.
                    CachedObj = await CacheManager.SharedInstance.GetPersistent<WeatherDetail>(key);
                    if (CachedObj != null)
                    {
                        return new Response<WeatherDetail>
                        {
                            Error = false,
                            Value = CachedObj
                        };
                    }
                    return new Response<WeatherDetail>
                    {
                        Error = true,
                        MessageError = Strings.ERR_REQUEST,
                        Value = null
                    };
                }

                response.Error = false;
                response.Value = wsRes.Value;

                // 180 minutes is three hours; an entry is saved only after a non-null value has
                // arrived.
                CacheManager.SharedInstance.Save(key, wsRes.Value, DateTime.Now.AddMinutes(180));
            }
            catch (Exception e)
            {
                // Any exception from the call or the checks above ends here; the resulting error
                // Response carries no CodeError.
                Console.WriteLine("Error while trying to retrieve weather info: {0}", e.Message);
                CachedObj = await CacheManager.SharedInstance.GetPersistent<WeatherDetail>(key);
                if (CachedObj != null)
                {
                    return new Response<WeatherDetail>
                    {
                        Error = false,
                        Value = CachedObj
                    };
                }
                response = new Response<WeatherDetail>
                {
                    Error = true,
                    MessageError = Strings.ERR_REQUEST,
                    Value = null
                };
            }


            return response;
        }
    }

}
