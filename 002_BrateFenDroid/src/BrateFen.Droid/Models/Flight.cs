/*
 * Data-only flight record that Newtonsoft.Json fills from, or writes to, the JSON key named in
 * each attribute; every field but IsTracked stays a raw string, so schedule dates and statuses are
 * not parsed here.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Flight
    {
        /// <summary>
        /// The JSON key "id" lands in FlightNumber, so the feed's identifier is used as the flight
        /// number.
        /// </summary>
        [JsonProperty("id")]
        public string FlightNumber { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("via")]
        public string Via { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("codeStatus")]
        public string CodeStatus { get; set; }

        [JsonProperty("schedule")]
        public string ScheduleDate { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("schedairport")]
        public string ScheduledAirport { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("isTracked")]
        public bool IsTracked { get; set; }
    }
}
