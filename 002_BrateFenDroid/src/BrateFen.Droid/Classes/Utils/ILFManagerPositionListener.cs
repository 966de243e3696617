using System;
using LabsFollowXamarin.events;

namespace BrateFen.Droid.Classes.Utils
{
    // What a screen hears of the indoor location, on the UI thread.
    public interface ILFManagerPositionListener
    {
        void OnPositionReceived(PositionUpdate location);

        void OnLocationEvent(LocationEvent locationEvent);
    }
}
