/*
 * Shapes of one prizes response: a VmpAccesses object with three access counts, plus a list of
 * VmpPrize entries, each with a code, date text, points and a gift flag.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrateFen.Models.VMP
{
    /// <summary>
    /// The counts are ints, so a key missing from the payload reads as 0. An absent VmpAccesses
    /// object leaves the whole property null.
    /// </summary>
    public class VmpAccesses
    {
        [JsonProperty("fastTrack")]
        public int FastTrack { get; set; }

        [JsonProperty("vipLounge")]
        public int VipLounge { get; set; }

        [JsonProperty("voucher")]
        public int Voucher { get; set; }
    }

    public class VmpPrize
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("points")]
        public int Points { get; set; }

        [JsonProperty("isAGift")]
        public bool IsAGift { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }
    }

    public class VmpPrizesResponse
    {
        [JsonProperty("VmpAccesses")]
        public VmpAccesses VmpAccesses { get; set; }

        [JsonProperty("VmpPrizes")]
        public List<VmpPrize> VmpPrizes { get; set; }
    }
}
