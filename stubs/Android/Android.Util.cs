// Stand-in for Mono.Android's Android.Util: Log writes to the console.
using System;

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Lines go to standard output as level/tag: message rather than to logcat. The methods
        /// return nothing, where Android's return the number of bytes written.
        /// </summary>
        static void Write(string level, string tag, string msg)
        {
            Console.WriteLine(level + "/" + tag + ": " + msg);
        }

        public static void Debug(string tag, string msg) { Write("D", tag, msg); }
        public static void Info(string tag, string msg) { Write("I", tag, msg); }
        public static void Warn(string tag, string msg) { Write("W", tag, msg); }
        public static void Error(string tag, string msg) { Write("E", tag, msg); }
        public static void Wtf(string tag, string msg) { Write("F", tag, msg); }
    }

    public interface IAttributeSet
    {
    }

    // The stand-in's screen: 1080x1920 at density 3 (480 dpi).
    public class DisplayMetrics : Java.Lang.Object
    {
        public static readonly DisplayMetrics Screen = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, ScaledDensity = 3f, DensityDpi = Android.Util.DisplayMetricsDensity.Xxhigh, Xdpi = 480f, Ydpi = 480f };

        public int WidthPixels;
        public int HeightPixels;
        public float Density;
        public float ScaledDensity;
        public DisplayMetricsDensity DensityDpi;
        public float Xdpi;
        public float Ydpi;

        public void CopyFrom(DisplayMetrics other)
        {
            WidthPixels = other.WidthPixels; HeightPixels = other.HeightPixels; Density = other.Density;
            ScaledDensity = other.ScaledDensity; DensityDpi = other.DensityDpi; Xdpi = other.Xdpi; Ydpi = other.Ydpi;
        }
    }

    public enum DisplayMetricsDensity { Xxhigh = 480 }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }
    }
}
