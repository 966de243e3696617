/*
 * Pairs an airport code with its name; the properties are lowercase but map to the same JSON keys.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Airport
    {
        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }
    }
}
