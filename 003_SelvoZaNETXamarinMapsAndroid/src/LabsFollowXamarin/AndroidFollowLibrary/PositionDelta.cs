namespace LabsFollowXamarin
{
    /// <summary>
    /// Class used to provide shifts in the position reported by the Locator Service.
    /// Primarily used to apply corrections to the reported position.
    /// </summary>
    public class PositionDelta
    {
        public double? endBearing;
        public double metricShiftNorth;
        public double metricShiftEast;

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal PositionDelta()
        {
            metricShiftEast = 0;
            metricShiftNorth = 0;
            endBearing = null;
        }

        /// <summary>
        /// Fully specified constructor not including a new bearing.
        /// </summary>
        /// <param name="metersEast"></param>
        /// <param name="metersNorth"></param>
        internal PositionDelta(double metersEast, double metersNorth)
        {
            metricShiftEast = metersEast;
            metricShiftNorth = metersNorth;
            endBearing = null;
        }

        /// <summary>
        /// Fully specified constructor including a new bearing.
        /// </summary>
        /// <param name="metersEast"></param>
        /// <param name="metersNorth"></param>
        /// <param name="bearing"></param>
        internal PositionDelta(double metersEast, double metersNorth, double bearing)
        {
            metricShiftEast = metersEast;
            metricShiftNorth = metersNorth;
            endBearing = bearing;
        }

        /// <summary>
        /// Adds a position shift to this position delta without changing the bearing.
        /// </summary>
        /// <param name="metersEast"></param>
        /// <param name="metersNorth"></param>
        private void addMetricShift(double metersEast, double metersNorth)
        {
            metricShiftEast += metersEast;
            metricShiftNorth += metersNorth;
        }

        /// <summary>
        /// Updates this position shift with another position shift, including any new bearing.
        /// </summary>
        /// <param name="update"></param>
        private void update(PositionDelta update)
        {
            metricShiftEast += update.metricShiftEast;
            metricShiftNorth += update.metricShiftNorth;
            endBearing = update.endBearing;
        }

        private bool hasBearing()
        {
            return endBearing != null;
        }
    }
}
