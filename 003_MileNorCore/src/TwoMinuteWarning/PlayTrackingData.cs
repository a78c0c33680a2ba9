using System;
using Newtonsoft.Json;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// One Two Minute Warning tracking sample of one player of a play: who (jersey, position, team)
    /// and where, in yards on the field, at which time.
    /// </summary>
    public class PlayTrackingData
    {
        [JsonProperty(PropertyName = "playId")]
        public string PlayId { get; set; }

        [JsonProperty(PropertyName = "jersey")]
        public string Jersey { get; set; }

        [JsonProperty(PropertyName = "position")]
        public string Position { get; set; }

        [JsonProperty(PropertyName = "team")]
        public string Team { get; set; }

        [JsonProperty(PropertyName = "time")]
        public DateTime Time { get; set; }

        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }

        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }
    }
}
