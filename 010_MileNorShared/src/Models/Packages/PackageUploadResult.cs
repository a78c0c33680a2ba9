/*
 * Binds the upload reply: a success flag, an optional message, and a FolderItem in the same shape
 * FolderAPI returns.
 */
using System.Text.Json.Serialization;
using MileNor.Shared.Models.Folder;

namespace MileNor.Shared.Models.Packages;

/// <summary>Represents the result of uploading a package file.</summary>
public class PackageUploadResult
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("message")]
    public string? Message { get; set; }

    [JsonPropertyName("folderItem")]
    public FolderItem? FolderItem { get; set; }
}
