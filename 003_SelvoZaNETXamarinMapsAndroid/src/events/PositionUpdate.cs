/*
 * Immutable wrapper that carries one LFLocation as a position event.
 */
using LabsFollowXamarin.Locators;

namespace LabsFollowXamarin.events {
    public class PositionUpdate {
        public readonly LFLocation location;

        public PositionUpdate(LFLocation location) {
            this.location = location;
        }
    }
}
