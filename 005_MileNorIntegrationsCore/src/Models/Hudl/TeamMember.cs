using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Hudl
{
    /// <summary>
    /// A member of the signed-in Hudl team that an upload can be shared with, by Id.
    /// </summary>
    public class TeamMember
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
