/*
 * Plain data classes that are serialized to JSON under fixed lower-camel-case property names for
 * requests about a video source at a URL. ToString gives a short multi-line summary for logs.
 */
using System.Text;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.FFMpeg
{
    public class ClipRequest
    {
        [JsonPropertyName("url")]
        public string Url { get; set; }

        [JsonPropertyName("angle")]
        public string Angle { get; set; }

        [JsonPropertyName("extract")]
        public bool Extract { get; set; }

        /// <summary>
        /// Start and End are nullable, so a request can leave either bound unset, and the property
        /// is then written as JSON null.
        /// </summary>
        [JsonPropertyName("start")]
        public double? Start { get; set; }

        [JsonPropertyName("end")]
        public double? End { get; set; }

        [JsonPropertyName("startFrame")]
        public int? StartFrame { get; set; }

        [JsonPropertyName("endFrame")]
        public int? EndFrame { get; set; }


        /// <summary>
        /// Only Url, Start and End are printed, each on its own line. A null Start or End appends
        /// nothing, which leaves for example "Start: " with an empty value.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append("Url: ");
            builder.Append(Url);
            builder.AppendLine();

            builder.Append("Start: ");
            builder.Append(Start);
            builder.AppendLine();

            builder.Append("End: ");
            builder.Append(End);
            builder.AppendLine();

            return builder.ToString();
        }
    }
}
