/*
 * Holds a trip's start and end coordinates and its target name, and renders them as JSON fields
 * for the indoor feedback body.
 */
namespace BrateFen.Services.IndoorReviewService
{
    public class IndoorTrip
    {
        private double StartLatitude;
        private double StartLongitude;
        private double EndLatitude;
        private double EndLongitude;

        private string Target;

        public IndoorTrip(double startLat, double startLon, double endLat, double endLon, string target)
        {
            Target = target;
            StartLatitude = startLat;
            StartLongitude = startLon;
            EndLatitude = endLat;
            EndLongitude = endLon;
        }

        /// <summary>
        /// Each position is one string with latitude and longitude joined by ";" and formatted by
        /// the current culture; start 45.5, 9.2 gives "startPosition":"45.5;9.2". There are no
        /// braces, and every field ends with a comma because more fields follow.
        /// </summary>
        public string ToJSON()
        {
            string result = "";
            result += AppendParam("startPosition", StartLatitude.ToString() + ";" + StartLongitude.ToString(), true);
            result += AppendParam("endPosition", EndLatitude.ToString() + ";" + EndLongitude.ToString(), true);
            result += AppendParam("target", Target, true);
            return result;
        }

        private string AppendParam(string ParamName, string ParamValue, bool AddComma = true)
        {
            return "\"" + ParamName + "\":\"" + ParamValue + "\"" + (AddComma ? "," : "");
        }
    }
}
