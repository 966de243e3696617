using Esri.ArcGISRuntime.Geometry;

namespace LabsFollowXamarin
{
    /// <summary>
    /// Configuration class that contains the client id and the BLE scan timing settings for the Locator.
    /// </summary>
     
    public class LocatorConfig
    {
        public string clientid { get; set; }

        public LocatorConfig()
        {

        }
        public long ble_scantime = 7000;
        public long ble_scanwait = 1000;

        public void SetTimingBLE(long? ble_scantime, long? ble_scanwait)
        {
            this.ble_scantime = ble_scantime ?? 7000;
            this.ble_scanwait = ble_scanwait ?? 1000;
        }
    }
}
