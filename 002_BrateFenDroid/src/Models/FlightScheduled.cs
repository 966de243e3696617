/*
 * Maps one scheduled flight to and from JSON. The JsonProperty attributes tie short wire names
 * such as "schedairport", "code" and "schedule" to descriptive C# names. Renaming a property keeps
 * the wire format, but editing an attribute string changes it.
 */
using System;
using Newtonsoft.Json;

namespace BrateFen
{
    public class FlightScheduled
    {
        [JsonProperty("id")]
        public int FlightID { get; set; }
        [JsonProperty("code")]
        public string FlightCode { get; set; }
        [JsonProperty("schedairport")]
        public string Airport { get; set; }
        [JsonProperty("terminal")]
        public string Terminal { get; set; }
        [JsonProperty("compactRouting")]
        public string CompactRouting { get; set; }
        [JsonProperty("provenance")]
        public string Provenance { get; set; }
        [JsonProperty("destination")]
        public string Destination { get; set; }
        [JsonProperty("via")]
        public string Via { get; set; }
        [JsonProperty("provenanceLabel")]
        public string ProvenanceLabel { get; set; }
        [JsonProperty("destinationLabel")]
        public string DestinationLabel { get; set; }
        [JsonProperty("viaLabel")]
        public string ViaLabel { get; set; }
        /// <summary>
        /// Newtonsoft.Json converts the "schedule" value into this DateTime during deserialization.
        /// </summary>
        [JsonProperty("schedule")]
        public DateTime ScheduleDate { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
