/*
 * JSON body for a package upload: file id, user and group ids, package name and the package
 * content as a JSON string.
 */
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents the request to upload a package file.</summary>
public class PackageUploadRequest
{
    [JsonPropertyName("fileId")]
    public int FileId { get; set; }

    /// <summary>
    /// The id arrays default to empty, so unset ones serialize as [] rather than null.
    /// </summary>
    [JsonPropertyName("groupIds")]
    public int[] GroupIds { get; set; } = [];

    [JsonPropertyName("userIds")]
    public int[] UserIds { get; set; } = [];

    [JsonPropertyName("packageName")]
    public string PackageName { get; set; } = string.Empty;

    [JsonPropertyName("packageAsJson")]
    public string PackageAsJson { get; set; } = string.Empty;
}
