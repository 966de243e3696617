/*
 * Immutable event passed to the master's TriggerApiEvent: a category, an optional value and an
 * optional message. The two-argument constructor leaves the message null. The BLE module sends
 * NETWORK_ERROR with a status code as the value, and LOCATOR_LOG with a null value.
 */
using System;


namespace LabsFollowXamarin.events {
    public class ApiEvent {

        public readonly ApiEventClass eventclass;
        public readonly Object eventvalue;
        public readonly String message;

        public ApiEvent(ApiEventClass eventclass, Object eventvalue, String message) {
            this.eventclass = eventclass;
            this.eventvalue = eventvalue;
            this.message = message;
        }

        public ApiEvent(ApiEventClass eventclass, Object eventvalue) {
            this.eventclass = eventclass;
            this.eventvalue = eventvalue;
            this.message = null;
        }

        public enum ApiEventClass {
            LOCATOR_EVENT,
            NETWORK_ERROR,
            GENERAL_ERROR,
            MISSING_PERMISSIONS,
            LOCATOR_START,
            LOCATOR_STOP,
            LOCATOR_PAUSE,
            LOCATOR_FAIL,
            LOCATOR_LOG,
        }
    }
}
