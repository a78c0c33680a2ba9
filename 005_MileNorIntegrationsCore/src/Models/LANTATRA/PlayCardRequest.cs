/*
 * Request body sent for play cards: the plays, plus an optional configuration override, league and
 * engine, each under the JSON name its attribute gives.
 */
using System.Text.Json.Serialization;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    internal class PlayCardRequest
    {
        /// <summary>
        /// No initializer, so this stays null until a caller assigns it.
        /// </summary>
        [JsonPropertyName("plays")]
        public PlayData[] Plays { get; set; }

        // Optional
        [JsonPropertyName("configuration")]
        public ConfigurationOverride? Configuration { get; set; }

        [JsonPropertyName("league")]
        public string? League { get; set; }

        [JsonPropertyName("engine")]
        public string? Engine { get; set; }
    }
}
