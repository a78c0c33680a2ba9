using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents a user that a package can be shared with.</summary>
public class PackageUser
{
    [JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("email")]
    public string Email { get; set; } = string.Empty;

    /// <summary>
    /// Returns Name so a user shows by name wherever it is formatted as text.
    /// </summary>
    public override string ToString() => Name;
}
