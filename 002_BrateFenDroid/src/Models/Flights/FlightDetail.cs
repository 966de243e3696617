/*
 * Carries the details of one flight as read from JSON: codes and names of the airline, origin,
 * destination and stop, plus terminal, gate, check-in, baggage claim, times, status and weather.
 * All times, time zones and statuses stay as strings, so any parsing or formatting happens
 * wherever they are shown.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class FlightDetail
    {
        /// <summary>
        /// The id arrives here as a string, while MyFlight and DeleteMyFlightRequest carry the
        /// flight id as an int and TrackingRequest carries it as a string, so callers convert
        /// between these types.
        /// </summary>
        [JsonProperty("id")]
        public string FlightId { get; set; }

        [JsonProperty("code")]
        public string FlightCode { get; set; }

        [JsonProperty("schedairport")]
        public string SchedaAirport { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("airlineCode")]
        public string AirlineCode { get; set; }

        [JsonProperty("airline")]
        public string Airline { get; set; }

        [JsonProperty("aircraft")]
        public string Aircraft { get; set; }

        [JsonProperty("provenance")]
        public string Provenance { get; set; }

        [JsonProperty("provenanceCode")]
        public string ProvenanceCode { get; set; }

        [JsonProperty("destination")]
        public string Destination { get; set; }

        [JsonProperty("destinationCode")]
        public string DestinationCode { get; set; }

        [JsonProperty("via")]
        public string Via { get; set; }

        [JsonProperty("viaCode")]
        public string ViaCode { get; set; }

        [JsonProperty("duration")]
        public string Duration { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("trafficType")]
        public string TrafficType { get; set; }

        [JsonProperty("checkin")]
        public string CheckIn { get; set; }

        [JsonProperty("checkintime")]
        public string CheckInTime { get; set; }

        [JsonProperty("gate")]
        public string Gate { get; set; }

        [JsonProperty("claim")]
        public string Claim { get; set; }

        [JsonProperty("area")]
        public string Area { get; set; }

        [JsonProperty("timezone")]
        public string TimeZone { get; set; }

        [JsonProperty("timezoneArrival")]
        public string TimeZoneArrival { get; set; }

        [JsonProperty("actual")]
        public string Actual { get; set; }

        [JsonProperty("actualArrival")]
        public string ActualArrival { get; set; }

        [JsonProperty("schedule")]
        public string Schedule { get; set; }

        [JsonProperty("scheduleArrival")]
        public string ScheduleArrival { get; set; }

        [JsonProperty("estimate")]
        public string Estimate { get; set; }

        [JsonProperty("estimatedArrival")]
        public string EstimatedArrival { get; set; }

        [JsonProperty("statusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Both flags are plain bools, so a missing key reads as false.
        /// </summary>
        [JsonProperty("traceable")]
        public bool Traceable { get; set; }

        [JsonProperty("isTracked")]
        public bool CurrentlyTracked { get; set; }

        /// <summary>
        /// Each Weather entry fetches its icon over the network as soon as Json.NET sets its icon
        /// URL, so deserializing a flight that has weather details performs downloads.
        /// </summary>
        [JsonProperty("weatherDetails")]
        public List<Weather> WeatherDetails { get; set; }

        [JsonProperty("image")]
        public string AirlineImageUrl { get; set; }

        [JsonProperty("t2gInfo")]
        public string T2GInfo { get; set; }
    }
}
