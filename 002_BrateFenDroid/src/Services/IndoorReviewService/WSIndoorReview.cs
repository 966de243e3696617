/*
 * Posts indoor-navigation feedback to the indoor navigation service, building the JSON body as
 * text from device data, trip data and the feedback fields. SendFeedback returns the server's
 * reply on success and the exception's message on any failure. The caller gets a string either way
 * and cannot tell the two apart by type.
 */
using System;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using BrateFen.Models;
using AppResources;
using Newtonsoft.Json;
using RestSharp;

using BrateFen.Utils;

namespace BrateFen.Services.IndoorReviewService
{
    public class WSIndoorReview : WebService
    {
        public readonly string ENDPOINT_INDOOR_REVIEW = "/indoornavigation/v1/feedback/";

        public WSIndoorReview() : base(Constants.INDOOR_NAVIGATION) { }

        public async Task<string> SendFeedback(string UUID, string feedback, int rating, DeviceInfo deviceInfo, IndoorTrip trip)
        {

            // The order of fragments matters. DeviceInfo.ToJSON ends with "}, " and
            // IndoorTrip.ToJSON ends with a comma, so each expects another field after it. Only
            // the final "data" field omits the comma, which closes the object.
            string json = "{ ";
            json += deviceInfo.ToJSON();
            json += trip.ToJSON();
            json += AppendParam("uuid", UUID, true);
            json += AppendParam("rating", rating.ToString(), true);
            json += AppendParam("message", feedback, true);
            // Local date as a long date string, formatted by the current culture.
            json += AppendParam("data", DateTime.Now.ToLongDateString(), false);
            json += " }";

            try
            {
                string result = await AsyncPOST(ENDPOINT_INDOOR_REVIEW, json);
                return result;
            }
            catch (ConnectivityException ce)
            {
                return ce.Message;
            }
            catch (RequestTimedOutException re)
            {
                return re.Message;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Produces "name":"value" followed by ",\n" or just "\n". For example, rating 4 becomes
        /// "rating":"4", so every value, the rating included, is sent as a JSON string.
        /// </summary>
        private string AppendParam(string ParamName, string ParamValue, bool AddComma = true)
        {
            return "\"" + ParamName + "\":\"" + ParamValue + "\"" + (AddComma ? ",\n" : "\n");
        }
    }
}
