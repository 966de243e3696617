/*
 * Holds the promotions from the JSON "items" array, plus an isCached flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
  public class HomePromotionList
  {
    /// <summary>
    /// Starts false.
    /// </summary>
    public bool isCached = false;
    [JsonProperty("items")]
    public List<HomePromotion> HomePromotions { get; set; }
  }
}
