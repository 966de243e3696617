/*
 * Describes one consent entry, with a numeric id, a label, a text, an external link and a
 * language, mapped from JSON.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Android.Content;
using BrateFen.Utils;
using Android.Runtime;

namespace BrateFen.Models
{
    public class Consent
    {
        [JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("label")]
		public string Label { get; set; }

		/// <summary>
		/// The text comes from the JSON key value, not text.
		/// </summary>
		[JsonProperty("value")]
		public string Text { get; set; }

		[JsonProperty("extUrl")]
		public string Url { get; set; }

		[JsonProperty("lang")]
		public string Lang { get; set; }
    }
}
