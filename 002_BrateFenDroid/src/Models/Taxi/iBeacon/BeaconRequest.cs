/*
 * BeaconRequest reports a beacon by uuid, major and minor, together with user, airport, workflow
 * and a Recipient list; Recipient pairs a type with a receiver and is also used by TrackingRequest
 * and GPSRequest.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrateFen.Models
{
    public class BeaconRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// An int here, while iBeacon stores major and minor as ushort, so values copied from an
        /// iBeacon always fit.
        /// </summary>
        [JsonProperty("major")]
        public int Major { get; set; }

        [JsonProperty("minor")]
        public int Minor { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("workflow")]
        public string Workflow { get; set; }

        [JsonProperty("recipients")]
        public List<Recipient> Recipients { get; set; }
    }

    public class Recipient
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("receiver")]
        public string Receiver { get; set; }
    }
}
