/*
 * A log entry object whose properties serialize under the exact lowercase names given in their
 * JsonProperty attributes.
 */
using Newtonsoft.Json;
using BrateFen.Utils;
using RestSharp;

namespace BrateFen
{
    public class AppLog
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("platform")]
        public string platform { get; set; }
        [JsonProperty("lang")]
        public string lang { get; set; }
        [JsonProperty("msg")]
        public string msg { get; set; }
  }
}
