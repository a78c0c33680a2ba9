/*
 * A JSON request for an image at a point in a video, carrying the source URL, a start time and
 * output dimensions.
 */
using System.Text;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.FFMpeg
{
    public class ImageRequest
    {
        [JsonPropertyName("url")]
        public string Url { get; set; }

        /// <summary>
        /// Start, Width and Height are non-nullable, so a missing JSON value deserializes as 0
        /// rather than null.
        /// </summary>
        [JsonPropertyName("start")]
        public double Start { get; set; }

        [JsonPropertyName("width")]
        public int Width { get; set; }

        [JsonPropertyName("height")]
        public int Height { get; set; }

        /// <summary>
        /// Prints all four properties, each on its own line.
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

            builder.Append("Width: ");
            builder.Append(Width);
            builder.AppendLine();

            builder.Append("Height: ");
            builder.Append(Height);
            builder.AppendLine();

            return builder.ToString();
        }
    }
}
