/*
 * A plain property bag of one user's choices and trip figures for a referenced flight, with no
 * serialization attributes or logic.
 */
using System;

namespace BrateFen
{
    public class PersonalFlyerInfos
    {
        public string ReferredFlightId { get; set; }
        /// <summary>
        /// Nullable bools give three states, so "not answered" (null) stays distinct from an
        /// explicit false.
        /// </summary>
        public bool? OnlineCheckIn { get; set; }
        public bool? CheckedBaggage { get; set; }
        public string SelectedTransport { get; set; }
        public string DepartureLocation { get; set; }
        public double StartPositionLatitude { get; set; }
        public double StartPositionLongitude { get; set; }
        public double ArrivalPositionLatitude { get; set; }
        public double ArrivalPositionLongitude { get; set; }
        public string TripTime { get; set; }
        public int TripMinutes { get; set; }
        public DateTime ActualFlightTime { get; set; }
        public int Delay { get; set; }
        /// <summary>
        /// Nullable, so a missing estimate is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? EstimatedDepartureTime { get; set; }
        public bool isTrackingActive { get; set; }
        public string userId { get; set; }
        public string SelectedTrainDeparture { get; set; }
    }
}
