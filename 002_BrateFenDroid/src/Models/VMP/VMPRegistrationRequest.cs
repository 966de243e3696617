/*
 * Registration body with the user id, the telepass and card strings and bool flags for the check
 * and consent fields; the bools are always written, as false when unset.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class VMPRegistrationRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("checkVMP")]
        public bool CheckVMP { get; set; }

        [JsonProperty("telepass")]
        public string Telepass { get; set; }

        [JsonProperty("checkCardVMP")]
        public bool CheckCardVMP { get; set; }

        [JsonProperty("cardVMP")]
        public string CardVMP { get; set; }

        [JsonProperty("consentVMP")]
        public bool ConsentVMP { get; set; }

        [JsonProperty("consent02")]
        public bool Consent02 { get; set; }
    }
}
