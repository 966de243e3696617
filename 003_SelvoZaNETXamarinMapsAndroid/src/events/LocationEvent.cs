/*
 * Immutable event for the master's TriggerLocationEvent. The BLE module sends POI events whose
 * reference is the beacon name and whose value is its distance.
 */
using System;

namespace LabsFollowXamarin.events {
    public class LocationEvent {
        public readonly EventType Type;
        public readonly String LocationReference;
        public readonly Object EventValue;

        public LocationEvent(EventType eventclass, String locref, Object eventvalue) {
            this.Type = eventclass;
            this.LocationReference = locref;
            this.EventValue = eventvalue;
        }

        public enum EventType {
            POI,
            MAP_CHANGE,
            CONTEXT_CHANGE
        }
    }
}
