/*
 * Request body carrying a user id, an airport code and a list of Recipient type and receiver
 * pairs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class GPSRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("recipients")]
        public List<Recipient> Recipients { get; set; }
    }
}
