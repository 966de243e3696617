using System;
using System.Collections.Generic;

namespace BrateFen.Droid.Classes.Utils
{
    // The colour (0xRRGGBB) of a flight's status: green as planned, orange late or changed, red cancelled.
    public class FlightStatusColors
    {
        public const int GREEN = 0x27B548;
        public const int ORANGE = 0xFF5A00;
        public const int RED = 0xDB0000;

        private static FlightStatusColors _instance;

        public static FlightStatusColors Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FlightStatusColors();
                }
                return _instance;
            }
        }

        readonly Dictionary<string, int> colors = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "SCH", GREEN },  // scheduled
            { "ONT", GREEN },  // on time
            { "BRD", GREEN },  // boarding
            { "GTO", GREEN },  // gate open
            { "APP", GREEN },  // approaching
            { "LND", GREEN },  // landed
            { "ARR", GREEN },  // arrived
            { "DEP", GREEN },  // departed
            { "AIR", GREEN },  // airborne
            { "DEL", ORANGE }, // delayed
            { "GCL", ORANGE }, // gate closed
            { "LCL", ORANGE }, // last call
            { "DIV", ORANGE }, // diverted
            { "RER", ORANGE }, // rerouted
            { "CNL", RED },    // cancelled
            { "CAN", RED },
            { "CX", RED }
        };

        private FlightStatusColors()
        {
        }

        public int GetColorFromStatusCode(string statusCode)
        {
            int color;
            if (!String.IsNullOrEmpty(statusCode) && colors.TryGetValue(statusCode.Trim(), out color))
                return color;
            return GREEN;
        }
    }
}
