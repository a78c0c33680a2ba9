using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Core.Models.AI.Library {
    /// <summary>
    /// A library file as the AI service sees it: an id issued for the request, its name, folder,
    /// page names and play data fields.
    /// </summary>
    public sealed class LibraryFile {
        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("folder")] public string Folder { get; set; }
        [JsonPropertyName("pages")] public List<string> Pages { get; set; } = new List<string>();
        [JsonPropertyName("fields")] public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// A column that a search may filter on: its key, label, type ("text" or "number") and the
    /// values it offers.
    /// </summary>
    public sealed class LibraryColumn {
        [JsonPropertyName("key")] public string Key { get; set; }
        [JsonPropertyName("label")] public string Label { get; set; }
        [JsonPropertyName("type")] public string Type { get; set; }
        [JsonPropertyName("options")] public List<string> Options { get; set; } = new List<string>();
    }

    /// <summary>
    /// One play to match against the candidate files. LocalId stays on this side: it names the
    /// local file the query came from and is not sent.
    /// </summary>
    public sealed class LibraryMatchQuery {
        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("fields")] public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
        [JsonPropertyName("candidateIds")] public List<string> CandidateIds { get; set; } = new List<string>();
        [JsonIgnore] public string LocalId { get; set; }
    }

    /// <summary>
    /// A file's relevance to a search, from 0 to 1.
    /// </summary>
    public sealed class LibraryRank {
        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("relevance")] public double Relevance { get; set; }
    }
}
