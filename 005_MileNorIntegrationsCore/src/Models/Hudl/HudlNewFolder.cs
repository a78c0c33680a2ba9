using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Hudl
{
    /// <summary>
    /// A folder of Hudl's new folder tree; its children are fetched with its Id.
    /// </summary>
    public class HudlNewFolder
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
