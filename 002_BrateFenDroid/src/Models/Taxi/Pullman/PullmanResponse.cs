/*
 * Nests coach data three levels deep: PullmanResponse holds a pullman list, each Pullman has an id
 * and a companyTravel list, and each CompanyTravel names a company with its site, travel time and
 * info text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class PullmanResponse
    {
        [JsonProperty("pullman")]
        public List<Pullman> Pullman { get; set; }
    }

    public class Pullman
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("companyTravel")]
        public List<CompanyTravel> CompanyTravel { get; set; }
    }

    public class CompanyTravel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("site")]
        public string Site { get; set; }

        [JsonProperty("travelTime")]
        public string TravelTime { get; set; }

        [JsonProperty("info")]
        public string Info { get; set; }
    }
}
