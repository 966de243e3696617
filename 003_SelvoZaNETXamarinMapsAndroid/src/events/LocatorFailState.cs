/*
 * Records why a locator module failed, either as an exception or as an Intent for a state
 * notification. Each constructor sets one of the two and leaves the other null, so a reader checks
 * which one is present.
 */
using System;
using Android.Content;
using LabsFollowXamarin.Locators;

namespace LabsFollowXamarin.events {
    class LocatorFailState {
        public readonly LocModFactory.LocatorClass locatormodule;
        public readonly Exception failstate;
        public readonly Intent statenotification;

        public LocatorFailState(LocModFactory.LocatorClass locatormodule, Exception failstate) {
            this.locatormodule = locatormodule;
            this.failstate = failstate;
            this.statenotification = null;
        }

        public LocatorFailState(LocModFactory.LocatorClass locatormodule, Intent statenotification) {
            this.locatormodule = locatormodule;
            this.statenotification = statenotification;
            this.failstate = null;
        }
    }
}
