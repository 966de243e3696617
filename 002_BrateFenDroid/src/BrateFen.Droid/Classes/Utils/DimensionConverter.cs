/*
 * Splits a dimension string into a number and a unit suffix with one regular expression, maps the
 * suffix to Android's unit type, and lets TypedValue.ApplyDimension scale the number by the given
 * display metrics; the pixel-size variant turns that float into a whole pixel count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Android.Util;

namespace BrateFen.Droid.Classes.Utils
{
    // Sizes written as in the layouts ("8dp", "14sp", "2px", "1in", "3mm", "10pt") to pixels.
    public static class DimensionConverter
    {
        /// <summary>
        /// Group 1 is the optionally negative decimal number and group 3 the unit letters;
        /// whitespace around and between them is allowed, so " 8 dp " matches.
        /// </summary>
        static readonly Regex DimensionPattern = new Regex(@"^\s*(-?\d+(\.\d+)?)\s*([a-zA-Z]+)\s*$");

        static readonly Dictionary<string, ComplexUnitType> Units = new Dictionary<string, ComplexUnitType>
        {
            { "px", ComplexUnitType.Px },
            { "dip", ComplexUnitType.Dip },
            { "dp", ComplexUnitType.Dip },
            { "sp", ComplexUnitType.Sp },
            { "pt", ComplexUnitType.Pt },
            { "in", ComplexUnitType.In },
            { "mm", ComplexUnitType.Mm }
        };

        public static float stringToDimension(string dimension, DisplayMetrics metrics)
        {
            var match = DimensionPattern.Match(dimension ?? "");
            if (!match.Success)
                throw new ArgumentException("Invalid dimension: " + dimension);

            float value = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            // Lowercased so "DP" and "dp" find the same Units entry.
            string unit = match.Groups[3].Value.ToLowerInvariant();
            ComplexUnitType unitType;
            if (!Units.TryGetValue(unit, out unitType))
                throw new ArgumentException("Invalid unit in dimension: " + dimension);

            return TypedValue.ApplyDimension(unitType, value, metrics);
        }

        public static int stringToDimensionPixelSize(string dimension, DisplayMetrics metrics)
        {
            float value = stringToDimension(dimension, metrics);
            // Adds 0.5 and truncates, so 2.6 gives 3; a nonzero value that lands on 0, such as
            // 0.3, becomes 1 (or -1 when negative), so a tiny size never collapses to nothing.
            int res = (int)(value + 0.5f);
            if (res != 0)
                return res;
            if (value == 0)
                return 0;
            return value > 0 ? 1 : -1;
        }
    }
}
