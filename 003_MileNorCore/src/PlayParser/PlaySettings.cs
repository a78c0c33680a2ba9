/*
 * Holds per-play settings read from JSON under the camelCase names in the JsonProperty attributes.
 * Any field missing from the JSON keeps the default set here. Merge returns a copy of these
 * settings with another instance laid over it, and leaves this instance unchanged.
 */
using Newtonsoft.Json;
using System;

namespace MileNor.Core.PlayParser
{
    public class PlaySettings
    {
        [JsonProperty(PropertyName = "type")]
        public PlayType Type { get; set; } = PlayType.Offense;

        [JsonProperty(PropertyName = "hashAlignment")]
        public Alignment HashAlignment { get; set; }

        [JsonProperty(PropertyName = "hashAlignmentUseLANTATRA")]
        public bool HashAlignmentUseLANTATRA { get; set; } = false;

        [JsonProperty(PropertyName = "yardline")]
        public int Yardline { get; set; } = 50;

        [JsonProperty(PropertyName = "yardlineUseLANTATRA")]
        public bool YardlineUseLANTATRA { get; set; } = false;

        /// <summary>
        /// Literals such as 10.0f widen exactly to double, so these defaults are exactly 10, 5.5, 5
        /// and 2.
        /// </summary>
        [JsonProperty(PropertyName = "runTime")]
        public double RunTime { get; set; } = 10.0f;

        [JsonProperty(PropertyName = "offensiveLine")]
        public double OffensiveLine { get; set; } = 5.5f;

        [JsonProperty(PropertyName = "quarterback")]
        public double Quarterback { get; set; } = 5.0f;

        [JsonProperty(PropertyName = "skilledPos")]
        public double SkilledPos { get; set; } = 4.6;

        [JsonProperty(PropertyName = "defense")]
        public double Defense { get; set; } = 4.7;

        [JsonProperty(PropertyName = "blockTime")]
        public double BlockTime { get; set; } = 2.0f;

        [JsonProperty(PropertyName = "directPlacement")]
        public bool DirectPlacement { get; set; } = false;

        /// <summary>
        /// TitleDisplay and ShowPlayText have no JsonProperty attribute, so Json.NET matches them
        /// by their property names as they stand.
        /// </summary>
        public TitleDisplay TitleDisplay { get; set; } = TitleDisplay.Hide;

        public bool ShowPlayText { get; set; } = true;
        public PlaySettings Merge(PlaySettings playSettings)
        {
            // MemberwiseClone is shallow: value fields are copied, but reference-type members
            // would be shared with the copy.
            var clone = (this.MemberwiseClone() as PlaySettings);
            // With a null argument, the plain copy is returned as is.
            if(playSettings != null)
            {
                clone.CopyValues(playSettings);
            }
            return clone;
        }
    }
}
