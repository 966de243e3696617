/*
 * Reads a middleware reply that carries only its JSON "status" field.
 */
using System;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class GenericResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
