/*
 * Listener told that sensor data has updated; the call itself passes no values.
 */
using LabsFollowXamarin;

namespace LabsFollowXamarin.pdr
{
    public interface StabilizedSensorReceiver
    {
        void onSensorDataUpdate();
    }
}
