/*
 * Binds the reply telling whether a package name already exists; being internal, it is usable only
 * inside this assembly.
 */
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents the response from the exists-package-by-name endpoint.</summary>
internal class ExistsResponse
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("exists")]
    public bool Exists { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; } = string.Empty;
}
