/*
 * Single-method listener that is called with a PositionUpdate.
 */
using LabsFollowXamarin;

namespace LabsFollowXamarin.events
{
    public interface IPositionUpdateListener
    {
        void OnPositionUpdate(PositionUpdate e);
    }

}
