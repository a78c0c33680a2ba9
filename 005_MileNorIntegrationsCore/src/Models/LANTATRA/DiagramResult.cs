using System.Collections.Generic;

using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    /// <summary>
    /// The response body of the diagram render. Svgs defaults to an empty list, so a response
    /// without "svgs" can still be enumerated.
    /// </summary>
    internal class DiagramResult
    {
        [JsonPropertyName("svgs")]
        public IEnumerable<SvgResult> Svgs { get; set; } = new List<SvgResult>();

        /// <para>
        /// The previously specified league used to authenticate the API, which is used for the response to follow.
        /// </para>
        /// <para>See also: <see cref="Leagues"/></para>
        [JsonPropertyName("league")]
        public string League { get; set; } = string.Empty;
    }

    /// <summary>
    /// One rendered play. PlayId is an int here, so matching it to string play ids needs a
    /// conversion. Svg may be null when nothing was drawn.
    /// </summary>
    public class SvgResult
    {
        [JsonPropertyName("play_id")]
        public int PlayId { get; set; }

        [JsonPropertyName("svg")]
        public string? Svg { get; set; }
    }
}
