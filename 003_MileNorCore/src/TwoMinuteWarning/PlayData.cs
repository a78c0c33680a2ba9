using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// The Two Minute Warning data of one play: its id, the analysis job it came from and its field
    /// values by column name.
    /// </summary>
    public class PlayData
    {
        [JsonProperty(PropertyName = "playId")]
        public string PlayId { get; set; }

        [JsonProperty(PropertyName = "jobId")]
        public string JobId { get; set; }

        [JsonProperty(PropertyName = "playFieldValues")]
        public Dictionary<string, string> PlayFieldValues { get; set; }
    }
}
