/*
 * JSON shapes mapped by Newtonsoft attributes: lists of titled places with optional coordinates, a
 * booking request, two requests keyed by userId and fileId, and an appointment response. Place
 * lists arrive under the keys PRMAccessPoint and PRMSalaAmica, each a list of PRMObject.
 * PRMAtAirport declares both keys at once, so a single payload holding both lists fills it in one
 * pass, while the single-list classes read only their own key. Json.NET writes the request classes
 * using the attribute names, not the C# property names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrateFen.Models.PRM
{
    public class PRMAccessPoint
    {
        [JsonProperty("PRMAccessPoint")]
        public List<PRMObject> AccessPoint { get; set; }
    }

    public class PRMObject
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Lat and Lon are nullable, so an absent or null coordinate stays null instead of becoming
        /// 0.0, which would be a real position. Check HasValue before using either one.
        /// </summary>
        [JsonProperty("lat")]
        public double? Lat { get; set; }

        [JsonProperty("lon")]
        public double? Lon { get; set; }
    }

    public class PRMSalaAmica
    {
        [JsonProperty("PRMSalaAmica")]
        public List<PRMObject> SalaAmica { get; set; }
    }

    /// <summary>
    /// Uses the same two keys as PRMAccessPoint and PRMSalaAmica. A key missing from the payload
    /// leaves its list null, not empty.
    /// </summary>
    public class PRMAtAirport
    {
        [JsonProperty("PRMAccessPoint")]
        public List<PRMObject> AccessPoint { get; set; }

        [JsonProperty("PRMSalaAmica")]
        public List<PRMObject> SalaAmica { get; set; }
    }

    public class PRMBookingRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("requestType")]
        public string RequestType { get; set; }

        [JsonProperty("prmName")]
        public string PrmName { get; set; }

        [JsonProperty("prmSurname")]
        public string PrmSurname { get; set; }

        [JsonProperty("flightSchedule")]
        public string FlightSchedule { get; set; }

        [JsonProperty("flightNumber")]
        public string FlightNumber { get; set; }

        [JsonProperty("compactRouting")]
        public string CompactRouting { get; set; }

        /// <summary>
        /// FlightId and the four With flags are value types. If left unset they are still written
        /// as 0 and false under default serializer settings, so the JSON alone cannot tell an unset
        /// flag from an explicit false.
        /// </summary>
        [JsonProperty("flightId")]
        public int FlightId { get; set; }

        [JsonProperty("transportType")]
        public string TransportType { get; set; }

        [JsonProperty("assistanceType")]
        public string AssistanceType { get; set; }

        [JsonProperty("withDog")]
        public bool WithDog { get; set; }

        [JsonProperty("withBaggage")]
        public bool WithBaggage { get; set; }

        [JsonProperty("withWheelchair")]
        public bool WithWheelchair { get; set; }

        [JsonProperty("withCompanion")]
        public bool WithCompanion { get; set; }
    }

    public class PRMGateAppointmentRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("fileId")]
        public string FileId { get; set; }

        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        [JsonProperty("deviceToken")]
        public string DeviceToken { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }
    }

    /// <summary>
    /// Same fields and keys as PRMGateAppointmentRequest, without platform.
    /// </summary>
    public class PRMRecallRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("fileId")]
        public string FileId { get; set; }

        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        [JsonProperty("deviceToken")]
        public string DeviceToken { get; set; }
    }

    public class PRMGateAppointmentResponse
    {
        [JsonProperty("fileId")]
        public string FileId { get; set; }

        [JsonProperty("schedule")]
        public string Schedule { get; set; }
    }
}
