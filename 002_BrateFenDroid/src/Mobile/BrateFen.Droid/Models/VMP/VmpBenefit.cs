/*
 * JSON shapes for a benefits catalogue response and for the request that asks for one benefit.
 * VmpBenefitsResponse carries two independent lists: catalogue items with nested description
 * entries, and benefits with point values. Nothing in these classes links an item to a benefit.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrateFen.Models.VMP
{
    public class VmpCatalogueItemDescription
    {
        [JsonProperty("description")]
        public string description { get; set; }
    }

    public class VmpCatalogueItem
    {
        [JsonProperty("title")]
        public string title { get; set; }
        [JsonProperty("subtitle")]
        public string subtitle { get; set; }
        [JsonProperty("VmpCatalogueItemDescriptions")]
        public List<VmpCatalogueItemDescription> VmpCatalogueItemDescriptions { get; set; }
    }

    public class VmpBenefit
    {
        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("userCanRequestBenefit")]
        public bool userCanRequestBenefit { get; set; }

        [JsonProperty("points")]
        public int points { get; set; }

        /// <summary>
        /// The three codes are nullable, so a missing or null key stays null rather than becoming
        /// 0.
        /// </summary>
        [JsonProperty("loyaltyBouquetCode")]
        public int? loyaltyBouquetCode { get; set; }

        [JsonProperty("loyaltyPolicyCode")]
        public int? loyaltyPolicyCode { get; set; }

        [JsonProperty("remainingPoints")]
        public int? remainingPoints { get; set; }
    }

    public class VmpBenefitsResponse
    {
        [JsonProperty("VmpCatalogueItems")]
        public List<VmpCatalogueItem> VmpCatalogueItems { get; set; }

        [JsonProperty("VmpBenefits")]
        public List<VmpBenefit> VmpBenefits { get; set; }
    }

    public class VmpRequestBenefitsRequest
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        /// <summary>
        /// These ids are plain ints. A nullable code needs an explicit conversion before it can be
        /// copied in, and an unset id is sent as 0.
        /// </summary>
        [JsonProperty("accessChannelId")]
        public int accessChannelId { get; set; }
        [JsonProperty("rewardBouquetId")]
        public int rewardBouquetId { get; set; }
        [JsonProperty("rewardPolicyId")]
        public int rewardPolicyId { get; set; }
    }
}
