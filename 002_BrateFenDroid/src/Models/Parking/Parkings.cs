/*
 * Parking describes one car park by name, icon, type, place count and distance; Parkings wraps a
 * list of them under the parkings key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Parking
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("iconUrl")]
        public string IconUrl { get; set; }

        /// <summary>
        /// Despite its name, Covered holds the JSON type string, not a bool.
        /// </summary>
        [JsonProperty("type")]
        public string Covered { get; set; }

        [JsonProperty("places")]
        public int Places { get; set; }

        [JsonProperty("distance")]
        public string Distance { get; set; }
    }

    public class Parkings
    {
        [JsonProperty("parkings")]
        public List<Parking> ParkingList { get; set; }
    }
}
