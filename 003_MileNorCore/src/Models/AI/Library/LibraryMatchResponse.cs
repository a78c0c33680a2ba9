/*
 * Data contracts for a file-matching exchange: a request names its data source and carries files
 * and queries, and the response extends LibraryAIResponse with results, each giving a status, a
 * chosen file, a decision and ranked candidate files with probabilities. Lists start empty, so an
 * object built in code, or read from JSON that omits the list, holds an empty list rather than
 * null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Core.Models.AI.Library {
    public sealed class LibraryMatchRequest {
        /// <summary>
        /// Known values for Source; the property is a free string, so nothing here enforces that
        /// one of these is used.
        /// </summary>
        public const string ExcelSource = "Excel";
        public const string HudlSource = "Hudl";
        public const string CatapultSource = "Catapult";
        public const string QwikCutSource = "QwikCut";
        public const string HudlIqSource = "HudlIq";

        [JsonPropertyName("source")] public string Source { get; set; }
        [JsonPropertyName("requestVersion")] public int RequestVersion { get; set; } = 1;
        [JsonPropertyName("files")] public List<LibraryFile> Files { get; set; } = new List<LibraryFile>();
        [JsonPropertyName("queries")] public List<LibraryMatchQuery> Queries { get; set; } = new List<LibraryMatchQuery>();
    }

    public sealed class LibraryMatchCandidate {
        [JsonPropertyName("fileId")] public string FileId { get; set; }
        [JsonPropertyName("probability")] public double Probability { get; set; }
    }

    public sealed class LibraryMatchResult {
        /// <summary>
        /// Status and Decision are plain strings and are not checked against these constants when
        /// deserialized.
        /// </summary>
        public const string OkStatus = "ok";
        public const string UnavailableStatus = "unavailable";
        public const string AutoDecision = "auto";
        public const string ReviewDecision = "review";
        public const string NoneDecision = "none";

        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("status")] public string Status { get; set; }
        [JsonPropertyName("fileId")] public string FileId { get; set; }
        [JsonPropertyName("decision")] public string Decision { get; set; }
        /// <summary>
        /// Read through LibraryAIJson, a null or unparsable string confidence becomes 0, which
        /// looks the same as a real zero.
        /// </summary>
        [JsonPropertyName("confidence")] public double Confidence { get; set; }
        [JsonPropertyName("score")] public double Score { get; set; }
        [JsonPropertyName("top")] public List<LibraryMatchCandidate> Top { get; set; } = new List<LibraryMatchCandidate>();
    }

    public sealed class LibraryMatchResponse : LibraryAIResponse {
        [JsonPropertyName("results")] public List<LibraryMatchResult> Results { get; set; } = new List<LibraryMatchResult>();
    }
}
