using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    /// <summary>
    /// Play id plus a flat string map of data fields for that play.
    /// </summary>
    public class PlayData
    {
        [JsonPropertyName("playId")]
        public int PlayId { get; set; }

        [JsonPropertyName("data")]
        public Dictionary<string, string> Data { get; set; }
    }
}
