/*
 * Balance reply for a user, with a check flag, card, points, telepass and barcode values.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class VMPBalanceResponse
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("checkVMP")]
        public bool CheckVMP { get; set; }

        [JsonProperty("cardVMP")]
        public string CardVMP { get; set; }

        /// <summary>
        /// Nullable, so a missing or null points key stays null instead of becoming zero.
        /// </summary>
        [JsonProperty("points")]
        public int? Points { get; set; }

        [JsonProperty("telepass")]
        public string Telepass { get; set; }

        [JsonProperty("barcode")]
        public string Barcode { get; set; }
    }
}
