/*
 * Binds a named group with its member users from JSON; ToString returns Name, so wherever a group
 * is turned into text it shows its name.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents a group and its members.</summary>
public class PackageGroup
{
    [JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("users")]
    public IEnumerable<PackageUser>? Users { get; set; }

    public override string ToString() => Name;
}
