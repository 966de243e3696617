/*
 * Single-method listener that is notified with an ApiEvent.
 */
using LabsFollowXamarin;

namespace LabsFollowXamarin.events
{
    public interface ApiEventListener
    {
        void onApiEvent(ApiEvent e);
    }
}
