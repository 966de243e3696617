/*
 * A request body whose six string fields serialize under the lowercase JsonProperty names,
 * including the user id alongside the filter values.
 */
using Newtonsoft.Json;
using System.Linq;

namespace BrateFen
{
    public class FlightsPostRequest
    {
        [JsonProperty("from")]
        public string from { get; set; }
        [JsonProperty("to")]
        public string to { get; set; }
        [JsonProperty("code")]
        public string code { get; set; }
        [JsonProperty("handler")]
        public string handler { get; set; }
        [JsonProperty("airline")]
        public string airline { get; set; }
        [JsonProperty("userId")]
        public string userId { get; set; }
    }
}
