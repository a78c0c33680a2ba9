using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// One play asked of the LANTATRA play card service: its LANTATRA play id and the play data the
    /// drawing carries.
    /// </summary>
    public class PlayData
    {
        [JsonProperty(PropertyName = "playId")]
        public int PlayId { get; set; }

        [JsonProperty(PropertyName = "data")]
        public Dictionary<string, string> Data { get; set; }
    }
}
