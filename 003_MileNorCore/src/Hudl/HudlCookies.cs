using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Hudl
{
    /// <summary>
    /// A secure cookie returned by the sign-in and sent back with the 2FA code.
    /// </summary>
    public class CodeCookie
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// A cookie of a signed-in MFA identity, kept so the sign-in can be reused.
    /// </summary>
    public class IdentityCookie
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
