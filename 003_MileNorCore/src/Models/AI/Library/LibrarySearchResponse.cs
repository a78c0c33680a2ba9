/*
 * Response contracts for library search, plus the base class that match and search responses
 * share. The base carries status fields (degradation, error, retry hint, usage, diagnostics) and
 * derives two flags from them; the search response adds an overall match score, suggested column
 * filters with weighted candidate values, and a ranking.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Core.Models.AI.Library {
    public sealed class LibraryFilterValue {
        [JsonPropertyName("value")] public string Value { get; set; }
        [JsonPropertyName("probability")] public double Probability { get; set; }
    }

    public sealed class LibraryFilter {
        public const string EqualOp = "eq";
        /// <summary>
        /// Op is a free string; these are the codes for equality, at-least and at-most comparisons.
        /// </summary>
        public const string AtLeastOp = "gte";
        public const string AtMostOp = "lte";

        [JsonPropertyName("column")] public string Column { get; set; }
        [JsonPropertyName("op")] public string Op { get; set; }
        [JsonPropertyName("confidence")] public double Confidence { get; set; }
        [JsonPropertyName("values")] public List<LibraryFilterValue> Values { get; set; } = new List<LibraryFilterValue>();
    }

    public sealed class LibraryUsage {
        [JsonPropertyName("promptTokens")] public int PromptTokens { get; set; }
        [JsonPropertyName("completionTokens")] public int CompletionTokens { get; set; }
    }

    public abstract class LibraryAIResponse {
        public const string DisabledReason = "disabled";
        public const string NotConfiguredReason = "notConfigured";

        [JsonPropertyName("responseVersion")] public int ResponseVersion { get; set; }
        [JsonPropertyName("mode")] public string Mode { get; set; }
        [JsonPropertyName("model")] public string Model { get; set; }
        [JsonPropertyName("questionSetVersion")] public int QuestionSetVersion { get; set; }
        [JsonPropertyName("degraded")] public bool Degraded { get; set; }
        [JsonPropertyName("degradedReason")] public string DegradedReason { get; set; }
        [JsonPropertyName("cached")] public bool Cached { get; set; }
        [JsonPropertyName("diagnostics")] public List<string> Diagnostics { get; set; } = new List<string>();
        [JsonPropertyName("usage")] public LibraryUsage Usage { get; set; } = new LibraryUsage();
        [JsonPropertyName("error")] public string Error { get; set; }
        /// <summary>
        /// Nullable, so a missing property leaves null, distinct from an explicit 0.
        /// </summary>
        [JsonPropertyName("retryAfterSeconds")] public int? RetryAfterSeconds { get; set; }

        /// <summary>
        /// Any error text or a degraded flag counts as failure; for example Error null with
        /// Degraded true and DegradedReason "disabled" gives IsSuccess false.
        /// </summary>
        [JsonIgnore] public bool IsSuccess => string.IsNullOrEmpty(Error) && !Degraded;

        /// <summary>
        /// Separates a switched-off service from other degradation: reason "disabled" or
        /// "notConfigured" in any letter case counts, while a degraded response with reason
        /// "timeout" does not. JsonIgnore keeps both flags out of serialized output.
        /// </summary>
        [JsonIgnore] public bool IsTurnedOff => Degraded && (string.Equals(DegradedReason, DisabledReason, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(DegradedReason, NotConfiguredReason, StringComparison.OrdinalIgnoreCase));
    }

    public sealed class LibrarySearchResponse : LibraryAIResponse {
        [JsonPropertyName("anyMatch")] public double AnyMatch { get; set; }
        [JsonPropertyName("filters")] public List<LibraryFilter> Filters { get; set; } = new List<LibraryFilter>();
        [JsonPropertyName("ranking")] public List<LibraryRank> Ranking { get; set; } = new List<LibraryRank>();
    }
}
