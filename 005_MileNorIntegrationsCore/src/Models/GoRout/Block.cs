using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    /// <summary>
    /// Block of a practice; its id is the BlockId an upload is sent to.
    /// </summary>
    public class Block
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
