/*
 * Binds the reply carrying the root package folder: a success flag and message wrapped around a
 * PackagesRoot payload in the data field.
 */
using System;
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents the root package response.</summary>
public class PackageRootResponse
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("data")]
    public PackagesRoot? Data { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; } = string.Empty;
}

/// <summary>Represents the data for a root package.</summary>
public class PackagesRoot
{
    [JsonPropertyName("packageFolderId")]
    public int PackageFolderId { get; set; }

    /// <summary>
    /// Bound to the JSON name packageFolders rather than folderItemId, so the value is read from
    /// that field.
    /// </summary>
    [JsonPropertyName("packageFolders")]
    public int FolderItemId { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("created")]
    public DateTime Created { get; set; }

    [JsonPropertyName("hasChildren")]
    public bool HasChildren { get; set; }
}
