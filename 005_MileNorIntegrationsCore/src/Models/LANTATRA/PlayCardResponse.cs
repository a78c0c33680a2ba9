/*
 * Reply for one play card: the play id, the parsed card, and a string-to-string data map, all read
 * from camel-case keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    internal class PlayCardResponse
    {
        [JsonPropertyName("playId")]
        public int PlayId { get; set; }

        [JsonPropertyName("playCard")]
        public PlayCardSvg PlayCard { get; set; }

        [JsonPropertyName("data")]
        public Dictionary<string, string> Data { get; set; }
    }
}
