/*
 * Holds the arrival and departure lists for one date, with the date kept as the string the JSON
 * sends.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Flights
    {
        [JsonProperty("date")]
        public string date { get; set; }

        [JsonProperty("arrivals")]
        public List<Flight> arrivalFlights { get; set; }

        [JsonProperty("departures")]
        public List<Flight> departureFlights { get; set; }
    }
}
