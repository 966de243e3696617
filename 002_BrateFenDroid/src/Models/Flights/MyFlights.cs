/*
 * MyFlight is one flight a user follows, with its flight and tracking ids, schedule, tracking
 * state, type and a PDF link; MyFlights splits such flights into active and history lists under
 * the JSON keys of those names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class MyFlight
    {
        /// <summary>
        /// Numeric here, while FlightDetail keeps its id as a string.
        /// </summary>
        [JsonProperty("flightId")]
        public int FlightId { get; set; }

        [JsonProperty("trackingId")]
        public int TrackingId { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("schedairport")]
        public string Schedairport { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("schedule")]
        public string Schedule { get; set; }

        [JsonProperty("trackingState")]
        public string TrackingState { get; set; }

        [JsonProperty("flightType")]
        public string FlightType { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        /// <summary>
        /// Stays null when the JSON has no pdfUrl key.
        /// </summary>
        [JsonProperty("pdfUrl")]
        public string PdfUrl { get; set; }
    }

    public class MyFlights
    {
        [JsonProperty("active")]
        public List<MyFlight> Active { get; set; }

        [JsonProperty("history")]
        public List<MyFlight> History { get; set; }
    }
}
