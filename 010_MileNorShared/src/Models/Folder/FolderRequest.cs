/*
 * Body carrying just the name for FolderAPI's add and rename calls.
 */
using System.Text.Json.Serialization;

namespace MileNor.Shared.Models.Folder;

public class FolderRequest
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;
}
