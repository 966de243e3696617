/*
 * Calls Google's Directions and Geocoding web APIs through one shared HttpClient and wraps results
 * in a Response with Error, CodeError and MessageError. All requests go through the private
 * Get<T>, which checks connectivity, passes the URL through Constants.ServerAddress and
 * deserializes the JSON body. Network and parse failures come back as Error responses, not
 * exceptions. GetDirections and the two geocoding methods only shape the result, and geocoding
 * turns Google's results into Android Address objects built with the caller's locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using BrateFen.Models;
using BrateFen.Services;
using BrateFen.Utils;
using Newtonsoft.Json;
using Plugin.Connectivity;

namespace BrateFen
{
    // Routes (Google Directions) and addresses (Google Geocoding) for the maps of the transport screens.
    public class ControlGoogleMaps
    {
        private const string GEOCODING_URL = "https://maps.googleapis.com/maps/api/geocode/json";
        /// <summary>
        /// A timeout makes HttpClient throw; the catch in Get reports it as ERR_GENERIC.
        /// </summary>
        private const int TIMEOUT_SECONDS = 30;

        /// <summary>
        /// Created on first access and then reused, so all callers share one HttpClient and its
        /// timeout.
        /// </summary>
        private static ControlGoogleMaps instance;
        private readonly HttpClient client;

        public static ControlGoogleMaps SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlGoogleMaps();
                }
                return instance;
            }
        }

        private ControlGoogleMaps()
        {
            client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        }

        // url: a Directions request as the maps build it ("https://maps.googleapis.com/maps/api/directions/json?origin=…").
        public async Task<Response<GoogleRoutes>> GetDirections(string url)
        {
            var response = await Get<GoogleRoutes>(url);
            // A body with "routes": null overwrites the list the GoogleRoutes constructor created,
            // so it is replaced with an empty one and callers can iterate without a null check.
            // Error responses and a null Value pass through unchanged.
            if (!response.Error && response.Value != null && response.Value.routes == null)
            {
                response.Value.routes = new List<Route>();
            }
            return response;
        }

        // The addresses at a point (reverse geocoding).
        public Task<Response<IList<Address>>> AddressFromCoords(Context context, double latitude, double longitude)
        {
            // InvariantCulture keeps the decimal point. Under an Italian culture, 45.63 would
            // otherwise print as 45,63 and break the comma-separated latlng pair.
            string query = string.Format("?latlng={0},{1}&language={2}",
                                         latitude.ToString(CultureInfo.InvariantCulture),
                                         longitude.ToString(CultureInfo.InvariantCulture),
                                         SharedUtils.GetHeaderInfo().Language);
            return Geocoding(context, GEOCODING_URL + query);
        }

        // The places an address names.
        public Task<Response<IList<Address>>> Geocode(Context context, string address)
        {
            // The address is percent-encoded, and null becomes an empty query value instead of an
            // exception.
            string query = string.Format("?address={0}&language={1}", Uri.EscapeDataString(address ?? ""), SharedUtils.GetHeaderInfo().Language);
            return Geocoding(context, GEOCODING_URL + query);
        }

        private async Task<Response<IList<Address>>> Geocoding(Context context, string url)
        {
            var response = await Get<GeocodingResponse>(url);
            // The error fields are copied into a new Response of the address type, because a
            // Response<GeocodingResponse> cannot be returned as a Response<IList<Address>>.
            if (response.Error)
            {
                return new Response<IList<Address>> { Error = true, CodeError = response.CodeError, MessageError = response.MessageError };
            }

            // With no context, the device's default locale is used.
            var locale = context != null ? context.Resources.Configuration.Locale : Java.Util.Locale.Default;
            IList<Address> addresses = new List<Address>();
            // The Google status field is not checked. Any successful HTTP reply yields Error
            // false, with an empty list when results are missing.
            if (response.Value != null && response.Value.results != null)
            {
                foreach (var result in response.Value.results)
                {
                    var address = new Address(locale);
                    // Only the formatted address, plus the coordinates when present, are copied. A
                    // result without geometry leaves the Address with HasLatitude and HasLongitude
                    // false.
                    address.SetAddressLine(0, result.formatted_address);
                    if (result.geometry != null && result.geometry.location != null)
                    {
                        address.Latitude = result.geometry.location.lat;
                        address.Longitude = result.geometry.location.lng;
                    }
                    addresses.Add(address);
                }
            }
            return new Response<IList<Address>> { Error = false, Value = addresses };
        }

        private async Task<Response<T>> Get<T>(string url)
        {
            // Offline, no request is attempted; ERR_CONNECTIVITY comes back with its localized
            // message.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new Response<T> { Error = true, CodeError = Error.ERR_CONNECTIVITY, MessageError = AppResources.Strings.ERR_CONNECTIVITY };
            }
            try
            {
                // Every URL passes through ServerAddress, so when BRATEFEN_SERVER is set, the
                // Google requests go to that server instead.
                var httpResponse = await client.GetAsync(Constants.ServerAddress(url));
                string body = await httpResponse.Content.ReadAsStringAsync();
                // Any non-2xx status becomes ERR_GENERIC; the body is not inspected.
                if (!httpResponse.IsSuccessStatusCode)
                {
                    return new Response<T> { Error = true, CodeError = Error.ERR_GENERIC, MessageError = AppResources.Strings.ERR_GENERIC };
                }
                // Malformed JSON throws and lands in the catch below. An empty body deserializes
                // to null, which gives Error false with a null Value.
                return new Response<T> { Error = false, Value = JsonConvert.DeserializeObject<T>(body) };
            }
            catch (Exception ex)
            {
                // Logs the URL and the message; the caller sees only the generic error.
                Console.WriteLine("ControlGoogleMaps - {0}: {1}", url, ex.Message);
                return new Response<T> { Error = true, CodeError = Error.ERR_GENERIC, MessageError = AppResources.Strings.ERR_GENERIC };
            }
        }

        /// <summary>
        /// Only the fields that are used are declared, and Json.NET skips the other keys. The
        /// property names mirror Google's keys, such as formatted_address, so renaming one leaves
        /// it unfilled.
        /// </summary>
        private class GeocodingResponse
        {
            public string status { get; set; }
            public List<GeocodingResult> results { get; set; }
        }

        private class GeocodingResult
        {
            public string formatted_address { get; set; }
            public GeocodingGeometry geometry { get; set; }
        }

        private class GeocodingGeometry
        {
            public GoogleLocation location { get; set; }
        }
    }
}
