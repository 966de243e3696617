/*
 * Pairs an airline code with its name, as read from JSON.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Airline
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
