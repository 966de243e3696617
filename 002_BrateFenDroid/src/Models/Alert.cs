/*
 * Holds a message with an id and a link, read from the JSON keys id, msg and url; Home reuses it
 * for its shortcuts, alert and promo.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Alert
    {
        public Alert()
        {
        }

        public Alert(string id, string message, string url, bool isLabsFollowMessage = false)
        {
            this.Id = id;
            this.Message = message;
            this.Url = url;
            this.IsLabsFollowMessage = isLabsFollowMessage;
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so by Json.NET's default it maps under its own member
        /// name.
        /// </summary>
        public bool IsLabsFollowMessage { get; set; }

    }
}
