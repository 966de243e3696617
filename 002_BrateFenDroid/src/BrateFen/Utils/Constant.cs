/*
 * Static lookup data for the screens: per-airport transport codes, the Malpensa Express station
 * names, and a button-colour table. Each list property builds a new List on every read, so a
 * caller can add to, remove from or sort its copy without affecting the others. The colour table
 * is one shared instance whose indexer turns a name, a hex value or nothing into a hex colour
 * string.
 */
using System;
using System.Collections.Generic;

namespace BrateFen.Utils
{
    public static class Constant
    {
        // The ways to reach each airport, as listed on the "how to get here" screen (codes of HomeMenuItem's transports).
        public static List<string> DirectionsMXP
        {
            get
            {
                return new List<string>() {
                    "TRANSPORT_CAR",
                    "TRANSPORT_TAXI",
                    "TRANSPORT_MALPENSA_EXPRESS",
                    "TRANSPORT_PULLMAN",
                    "TRANSPORT_BUS_METRO"
                };
            }
        }

        public static List<string> DirectionsLIN
        {
            get
            {
                return new List<string>() {
                    "TRANSPORT_CAR",
                    "TRANSPORT_TAXI",
                    "TRANSPORT_PULLMAN",
                    "TRANSPORT_BUS_METRO"
                };
            }
        }

        // The stations of the Malpensa Express (a new list each time: the spinners' adapters change theirs).
        public static List<string> listMalpensaExpressStations
        {
            get
            {
                // The last two names equal the airport stations that ControlMalpensaExpress
                // returns, so their spelling must stay identical in both places.
                return new List<string>() {
                    "Milano Centrale",
                    "Milano Porta Garibaldi",
                    "Milano Nord Cadorna",
                    "Milano Nord Bovisa",
                    "Saronno",
                    "Rescaldina",
                    "Castellanza",
                    "Busto Arsizio Nord",
                    "Ferno-Lonate Pozzolo",
                    "Malpensa Aeroporto T1",
                    "Malpensa Aeroporto T2"
                };
            }
        }

        // The colour of a page's call-to-action button, by the name the page gives it.
        public static readonly ButtonColors GP_BTN_COLORS_ANDROID = new ButtonColors();

        public class ButtonColors
        {
            const string DEFAULT_COLOR = "#003C7E";

            /// <summary>
            /// OrdinalIgnoreCase makes "Blue" and "BLUE" find the same entry. Several names share a
            /// colour, such as grey and gray, or lightblue and light_blue.
            /// </summary>
            readonly Dictionary<string, string> colors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
                { "blue", "#003C7E" },
                { "lightblue", "#00A0DF" },
                { "light_blue", "#00A0DF" },
                { "green", "#27B548" },
                { "red", "#DB0000" },
                { "orange", "#F39200" },
                { "yellow", "#FFCC00" },
                { "grey", "#8A8A8A" },
                { "gray", "#8A8A8A" },
                { "black", "#000000" }
            };

            public string this[string name]
            {
                get
                {
                    // Example: null gives the default #003C7E, and "#FF0000" is returned as it is
                    // with no validation. "Red" gives #DB0000, and "purple" falls back to the
                    // default.
                    if (String.IsNullOrEmpty(name))
                        return DEFAULT_COLOR;
                    if (name.StartsWith("#", StringComparison.Ordinal))
                        return name;
                    string color;
                    return colors.TryGetValue(name, out color) ? color : DEFAULT_COLOR;
                }
            }
        }
    }
}
