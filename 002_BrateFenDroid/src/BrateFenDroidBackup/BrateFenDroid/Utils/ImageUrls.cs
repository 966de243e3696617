/*
 * Builds an absolute image URL from a relative asset path, choosing the host by the selected
 * airport and the image size by the detail flag.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrateFen.Utils
{
    public class ImageUrls
    {
        public static string imageUrlFoodAndShop(string url, bool detail = false)
        {
            var airportSelected = SharedUtils.GetHeaderInfo().Airport;
            var urlFormatted = url;
            // When detail is true the path gets the smaller 200/127 size; when false it gets
            // 800/450.
            urlFormatted = urlFormatted.Replace("/Assets/afm", detail ? "/service/image/api/v1/afm/s/200/127" : "/service/image/api/v1/afm/s/800/450");

            // Only paths starting with "/" get a host prefix; any other input is returned
            // unchanged, without the size rewrite.
            var imageUrl = url.StartsWith("/", StringComparison.Ordinal) ? (airportSelected == "LIN" ? "https://www.city-hub.example" : "https://www.north-hub.example") + urlFormatted : url;

            return imageUrl;
        }
    }
}
