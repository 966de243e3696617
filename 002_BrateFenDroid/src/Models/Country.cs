/*
 * Maps a country from JSON, with its display name under label, its code under value and a numeric
 * position under pos.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Country
    {
        [JsonProperty("label")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Code { get; set; }

        [JsonProperty("pos")]
        public int Position { get; set; }
    }
}
