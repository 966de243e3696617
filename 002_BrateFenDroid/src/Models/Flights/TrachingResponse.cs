/*
 * Wraps the server reply to a tracking call as a nested result that holds a message string and a
 * status string.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class TrackingResponse
    {
        public TrackingResponse() { }

        [JsonProperty("result")]
        public Result result { get; set; }

        public class Result
        {
            [JsonProperty("message")]
            public string message { get; set; }

            [JsonProperty("status")]
            public string status { get; set; }
        }
    }
}
