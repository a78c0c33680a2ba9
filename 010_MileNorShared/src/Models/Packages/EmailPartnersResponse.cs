/*
 * Binds the reply listing partner names for an email, with a success flag and message.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents the response from the partners-for-email endpoint.</summary>
public class EmailPartnersResponse
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    /// <summary>
    /// Left null when the reply has no partners field, while the string fields default to empty
    /// instead.
    /// </summary>
    [JsonPropertyName("partners")]
    public IEnumerable<string>? Partners { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; } = string.Empty;

    [JsonPropertyName("email")]
    public string Email { get; set; } = string.Empty;
}
