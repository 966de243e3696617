/*
 * Single-method listener that receives LocationEvent notifications.
 */
using LabsFollowXamarin;

namespace LabsFollowXamarin.events
{
    public interface ILocationEventListener
    {
        void onLocationEvent(LocationEvent e);
    }
}
