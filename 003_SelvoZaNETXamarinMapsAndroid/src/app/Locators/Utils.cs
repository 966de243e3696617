using System;

namespace LabsFollowXamarin.Locators {
    /// <summary>
    /// Small helpers of the locator modules.
    /// </summary>
    public static class Utils {
        /// <summary>
        /// Wall-clock time in milliseconds since the Unix epoch (as Java's System.currentTimeMillis()).
        /// </summary>
        public static long CurrentTimeMillis() {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
