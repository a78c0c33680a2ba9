/*
 * Reply holding one URL, read from the JSON key "url".
 */
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class SsoUrlResponse
    {
        [JsonPropertyName("url")]
        public string Url { get; set; }
    }
}
