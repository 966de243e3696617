/*
 * Describes a content page by code, title, image and text, plus an optional call to action with
 * its own title and color; the action nests a Flow that carries a type and value string pair.
 */
using System;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class GenericPage
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Stays null when the JSON has no callToAction key.
        /// </summary>
        [JsonProperty("callToAction")]
        public CallToAction CallToAction { get; set; }
    }

    public class CallToAction
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonProperty("flow")]
        public Flow Flow { get; set; }
    }

    public class Flow
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
