/*
 * Carries one play's id, its SVG markup and a map of play data keyed by string.
 */
using System.Collections.Generic;

namespace MileNor.Core.Models
{
    public class SvgPlayData
    {
        public int PlayId { get; set; }
        public string Svg { get; set; }
        public Dictionary<string, string> PlayData { get; set; }
    }
}
