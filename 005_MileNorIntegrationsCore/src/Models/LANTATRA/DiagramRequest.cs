using System.Linq;
using System.Text.Json.Serialization;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    /// <summary>
    /// Request body for the diagram render endpoint.
    /// </summary>
    internal class DiagramRequest
    {
        /// <para>Configuration object</para>
        /// <para>See also: <see cref="Configuration"/></para>
        /// <para>
        /// <b>Required Parameters:</b>
        /// <br /> - <c>offense_direction</c>
        /// <br /> - <c>height</c>
        /// <br /> - <c>width</c>
        /// </para>
        [JsonPropertyName("configuration")]
        public ConfigurationOverride? Configuration { get; set; }

        /// <para>Specific play IDs.</para>
        [JsonPropertyName("playIds")]
        public int[] PlayIds { get; set; } = new int[0];

        /// <para>
        /// The league in which the plays are being called from.
        /// </para>
        /// <para>See also: <see cref="Leagues"/></para>
        /// <para>
        /// <b>Default:</b> <c>null</c>
        /// </para>
        [JsonPropertyName("league")]
        public string League { get; set; } = null;
    }
}
