/*
 * Home is the home screen payload for one airport and language: a time string, images in three
 * sizes through HomeImgs, shortcut, alert and promo entries that reuse Alert, weather and a quick
 * menu.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Home
    {
        /// <summary>
        /// A public field with no attribute, so Json.NET still reads and writes it under its own
        /// name; it stays false unless set.
        /// </summary>
        public bool isCached = false;

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("lang")]
        public string Lang { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("homeImgs")]
        public HomeImgs HomeImgs { get; set; }

        [JsonProperty("homeShortcuts")]
        public List<Alert> Shortcut { get; set; }

        [JsonProperty("homeAlert")]
        public Alert Alert { get; set; }

        [JsonProperty("homePromo")]
        public Alert Promo { get; set; }

        /// <summary>
        /// Deserializing this Weather downloads its icon through the ImageUrl setter.
        /// </summary>
        [JsonProperty("homeWeather")]
        public Weather Meteo { get; set; }

        [JsonProperty("quickMenu")]
        public QuickMenu QMenu { get; set; }
    }

    public class HomeImgs
    {
        [JsonProperty("s")]
        public string S { get; set; }

        [JsonProperty("m")]
        public string M { get; set; }

        [JsonProperty("l")]
        public string L { get; set; }
    }
}
