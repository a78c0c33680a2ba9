/*
 * Request body for a library search: query text plus the columns and files to search, with options
 * defaulting to English.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Core.Models.AI.Library {
    public sealed class LibrarySearchOptions {
        [JsonPropertyName("language")] public string Language { get; set; } = "en";

    }

    public sealed class LibrarySearchRequest {
        [JsonPropertyName("query")] public string Query { get; set; }
        [JsonPropertyName("requestVersion")] public int RequestVersion { get; set; } = 1;
        [JsonPropertyName("columns")] public List<LibraryColumn> Columns { get; set; } = new List<LibraryColumn>();
        [JsonPropertyName("files")] public List<LibraryFile> Files { get; set; } = new List<LibraryFile>();
        /// <summary>
        /// Starts as a new options object, so Language is "en" unless the caller or the payload
        /// sets it.
        /// </summary>
        [JsonPropertyName("options")] public LibrarySearchOptions Options { get; set; } = new LibrarySearchOptions();
    }
}
