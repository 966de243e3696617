/*
 * Holds the device name, OS name and OS version, and renders them as a "DeviceData" JSON fragment
 * for the indoor feedback body.
 */
namespace BrateFen.Services.IndoorReviewService
{
    public class DeviceInfo
    {
        private string DeviceName;
        private string OSName;
        private string OSVersion;        

        /// <summary>
        /// The parameter order (OS name, OS version, device name) differs from the field order, so
        /// arguments must follow this signature.
        /// </summary>
        public DeviceInfo(string osName, string osVersion, string deviceName)
        {
            DeviceName = deviceName;
            OSName = osName;
            OSVersion = osVersion;
        }

        /// <summary>
        /// For example, DeviceInfo("os", "1.0", "dev") gives "DeviceData" :
        /// {"deviceName":"dev","deviceOs":"os","deviceVersion":"1.0"}, with the trailing comma
        /// letting the next fragment follow.
        /// </summary>
        public string ToJSON()
        {
            string result = "\"DeviceData\" : {";
            result += AppendParam("deviceName", DeviceName, true);
            result += AppendParam("deviceOs", OSName, true);
            result += AppendParam("deviceVersion", OSVersion, false);
            result += "}, ";
            return result;
        }

        private string AppendParam(string ParamName, string ParamValue, bool AddComma = true)
        {
            return "\"" + ParamName + "\":\"" + ParamValue + "\"" + (AddComma ? "," : "");
        }
    }
}
