/*
 * Declares the availability, activation, deactivation and last-position operations that each
 * locator module implements.
 */
using Org.Json;
using Object = Java.Lang.Object;

namespace LabsFollowXamarin{
    public interface ILocMod {
        bool is_available();
        bool activate();
        void Deactivate();
        LabsFollowXamarin.LFLocation getLastPosition();
    }
}
