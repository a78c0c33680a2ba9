/*
 * Defines the JSON body of a player command, holding play and angle ids, player choices and a free
 * text value, and the URL the command returns.
 */
using MileNor.Integrations.Core.Enums;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.PlayVideoData
{
    public class CommandParams
    {
        [JsonPropertyName("playIds")]
        public List<string> PlayIds { get; set; }
        [JsonPropertyName("angleIds")]
        public List<string> AngleIds { get; set; }
        [JsonPropertyName("launchPlayer")]
        public bool LaunchPlayer { get; set; }
        [JsonPropertyName("openThunderPlaylist")]
        public bool OpenThunderPlaylist { get; set; }
        /// <summary>
        /// This key is written as "Value", capitalized unlike the other camel-case keys.
        /// </summary>
        [JsonPropertyName("Value")]
        public string Value { get; set; }
        [JsonPropertyName("playerType")]
        public ThunderPlayerType PlayerType { get; set; }
    }

    public class CommandResult
    {
        [JsonPropertyName("url")]
        public string Url { get; set; }
    }
}
