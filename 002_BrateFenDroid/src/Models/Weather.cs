/*
 * Holds one airport's weather, with temperature, description and icon URL; setting the icon URL at
 * once downloads the image into Image with RestSharp, so deserialization does network work.
 */
using System;
using Android.Graphics;
using Newtonsoft.Json;
using RestSharp;

namespace BrateFen.Models
{
    public class Weather
    {
        private string imageUrl;
        const string ENDPOINT_WEATHER = "";

        [JsonProperty("temp")]
        public int Temperature { get; set; }

        [JsonProperty("iataAirport")]
        public string IataAirport { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("icon")]
        public string ImageUrl
        {
            get
            {
                return this.imageUrl;
            }
            set
            {
                this.imageUrl = value;
                // Runs synchronously on every assignment, including the one Json.NET makes while
                // reading icon.
                this.getImage();
            }
        }

        public byte[] Image { get; set; }

        /// <summary>
        /// Swaps a /M/ path segment for /L/, then splits the URL into its authority for the client
        /// and its path for the request, so any query string is dropped; for example .../M/01.png
        /// becomes .../L/01.png. Any failure, including a null URL, leaves Image as an empty array.
        /// </summary>
        private void getImage()
        {
            try
            {
                if (ImageUrl.Contains("/M/"))
                {
                    ImageUrl = ImageUrl.Replace("/M/", "/L/");
                }

                Uri uri = new Uri(this.ImageUrl);
                RestClient client = new RestClient(uri.GetLeftPart(UriPartial.Authority));

                RestRequest request = new RestRequest(uri.AbsolutePath, RestSharp.Method.GET);

                this.Image = client.DownloadData(request);
            }
            catch (Exception)
            {
                this.Image = new byte[0];
            }
        }
    }
}
