/*
 * iBeacon is one configured beacon with its uuid, distance, major and minor, airport, workflow and
 * id; BeaconsConf wraps a list of them under the beacon key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class iBeacon
    {
        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        [JsonProperty("distance")]
        public int Distance { get; set; }

        /// <summary>
        /// A ushort, which limits major and minor to the range 0 through 65535.
        /// </summary>
        [JsonProperty("major")]
        public ushort Major { get; set; }

        [JsonProperty("minor")]
        public ushort Minor { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("workflow")]
        public string Workflow { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of JSON in both directions, so it is only ever filled in code.
        /// </summary>
        [JsonIgnore]
        public string UserId { get; set; }
    }

    public class BeaconsConf
    {
        [JsonProperty("beacon")]
        public List<iBeacon> Beacon { get; set; }
    }
}
