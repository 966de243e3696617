/*
 * Holds one weather report read from JSON. Json.NET maps each key to the property named in its
 * attribute, for example "tPerc" to TPerc.
 */
using System;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class WeatherDetail
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("img")]
        public string Img { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// A key missing from the JSON leaves its property at its default: 0 for the numbers and
        /// null for the strings.
        /// </summary>
        [JsonProperty("temp")]
        public int Temp { get; set; }

        [JsonProperty("tPerc")]
        public int TPerc { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("snow")]
        public double Snow { get; set; }

        [JsonProperty("wind")]
        public double Wind { get; set; }

        [JsonProperty("uv")]
        public int Uv { get; set; }

        [JsonProperty("humidity")]
        public int Humidity { get; set; }

        [JsonProperty("pressure")]
        public double Pressure { get; set; }

        [JsonProperty("rain")]
        public double Rain { get; set; }
    }
}
