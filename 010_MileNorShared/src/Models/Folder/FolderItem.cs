/*
 * Describes one folder-tree entry as the API returns it, with each property bound to a camelCase
 * JSON name through System.Text.Json attributes; FolderAPI returns it from its list, add and
 * rename calls.
 */
using System;
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Folder;

public class FolderItem
{
    [JsonPropertyName("folderItemId")]
    public int FolderItemId { get; set; }

    [JsonPropertyName("parentId")]
    public int? ParentId { get; set; }

    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("hasChildren")]
    public bool HasChildren { get; set; }

    [JsonPropertyName("itemType")]
    public string? ItemType { get; set; }

    [JsonPropertyName("ownerUserId")]
    public int? OwnerUserId { get; set; }

    /// <summary>
    /// Not nullable, so an absent value leaves DateTime's default, unlike UpdatedAt.
    /// </summary>
    [JsonPropertyName("createdAt")]
    public DateTime CreatedAt { get; set; }

    [JsonPropertyName("updatedAt")]
    public DateTime? UpdatedAt { get; set; }

    [JsonPropertyName("fileSizeBytes")]
    public long? FileSizeBytes { get; set; }

    [JsonPropertyName("mimeType")]
    public string? MimeType { get; set; }

    [JsonPropertyName("jalritecType")]
    public string? JalritecType { get; set; }
}
