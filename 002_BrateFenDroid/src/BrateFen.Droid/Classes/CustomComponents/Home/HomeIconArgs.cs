using System;

namespace BrateFen.Droid.Classes.CustomComponents.Home
{
    // A home icon, by its angle (radians) around the knob.
    public class HomeIconArgs : EventArgs
    {
        public double Angle { get; private set; }

        public HomeIconArgs(double angle)
        {
            Angle = angle;
        }
    }
}
