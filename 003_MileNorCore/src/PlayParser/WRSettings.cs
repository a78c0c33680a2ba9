/*
 * Holds receiver split settings mapped from JSON, where the "defense" key fills RouteDepth, which
 * stays 1.0 when that key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MileNor.Core.PlayParser
{
    public class WRSettings
    {
        [JsonProperty(PropertyName = "wrSplit")]
        public IEnumerable<RecieverSplit> Splits { get; set; }
        [JsonProperty(PropertyName = "defense")]
        public double RouteDepth { get; set; } = 1.0;
    }
}
