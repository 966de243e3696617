/*
 * Data-only promotion entry read by Newtonsoft.Json; each property maps to the lowercase key in
 * its attribute, and every value stays a string.
 */
using Newtonsoft.Json;

namespace BrateFen.Models
{
  public class HomePromotion
  {
    [JsonProperty("producttype")]
    public string ProductType { get; set; }

    [JsonProperty("labelup")]
    public string LabelUp { get; set; }

    [JsonProperty("labeldown")]
    public string LabelDown { get; set; }

    [JsonProperty("discountlabel")]
    public string DiscountLabel { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }
  }
}
