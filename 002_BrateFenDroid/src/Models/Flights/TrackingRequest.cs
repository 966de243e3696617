/*
 * Request body that asks to track a flight by string id for a user, with a list of Recipient
 * entries, each one a type and receiver pair.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class TrackingRequest
    {
        [JsonProperty("flightId")]
        public string FlightId { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("recipients")]
        public List<Recipient> Recipients { get; set; }

        public TrackingRequest() { }

    }
}
