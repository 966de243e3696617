using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    // One Malpensa Express train: departure and arrival times (HH:mm) and the trip's duration.
    public class Connection
    {
        [JsonProperty("startTime")]
        public string StartTime { get; set; }

        [JsonProperty("endTime")]
        public string EndTime { get; set; }

        [JsonProperty("duration")]
        public string Duration { get; set; }
    }

    public class MalpensaConnections
    {
        [JsonProperty("connections")]
        public List<Connection> Connections { get; set; }
    }
}
