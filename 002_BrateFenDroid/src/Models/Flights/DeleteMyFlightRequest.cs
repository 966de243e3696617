/*
 * Request body naming a flight by numeric id, together with the user and a tracking state, the
 * same three fields MyFlight carries.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class DeleteMyFlightRequest
    {
        [JsonProperty("flightId")]
        public int FlightId { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("trackingState")]
        public string TrackingState { get; set; }
    }
}
