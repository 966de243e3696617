using System;
using Android.Content;

namespace BrateFen.Droid.Classes.CustomComponents.Profile
{
    // A tab asks its activity to start a screen.
    public class StartNewActivityArgs : EventArgs
    {
        public Intent Intent { get; private set; }

        public StartNewActivityArgs(Intent intent)
        {
            Intent = intent;
        }
    }
}
