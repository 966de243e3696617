/*
 * TaxiResponse holds a list under the taxi key; each Taxis entry gives one service's id, name,
 * phone, site and info, all as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class TaxiResponse
    {
        [JsonProperty("taxi")]
        public List<Taxis> Taxis { get; set; }
    }

    public class Taxis
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("site")]
        public string Site { get; set; }

        [JsonProperty("info")]
        public string Info { get; set; }
    }
}
