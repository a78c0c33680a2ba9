using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents the package file fetch response, with the package as a JSON string.</summary>
internal class PackageFileResponse
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    /// <summary>
    /// Nullable, because the package text may be absent from the response.
    /// </summary>
    [JsonPropertyName("asJsonString")]
    public string? AsJsonString { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; } = string.Empty;
}
