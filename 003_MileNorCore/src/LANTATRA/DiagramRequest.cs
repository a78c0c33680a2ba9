/*
 * Defines the JSON body of a diagram request: play ids, a configuration override and an optional
 * league, serialized under the names set by JsonProperty.
 */
using Newtonsoft.Json;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Extensions;
using RestSharp;
using System.Windows.Forms;

namespace MileNor.Core.LANTATRA
{
    internal class DiagramRequest
    {
        [JsonProperty("playIds")]
        public int[] PlayIds { get; set; }
        [JsonProperty("configuration")]
        public ConfigurationOverride Configuration { get; set; }
        [JsonProperty("league")]
        public string League { get; set; } = null;
    }
}
