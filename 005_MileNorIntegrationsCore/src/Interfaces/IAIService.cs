using System.Collections.Generic;

namespace MileNor.Integrations.Core.Interfaces
{
    /// <summary>
    /// One chat turn; Role should be one of the Roles constants.
    /// </summary>
    public class AIChatMessage
    {
        /// <summary>
        /// Parameterless constructor allows deserialization and object initializers.
        /// </summary>
        public AIChatMessage() { }
        public AIChatMessage(string role, string content) { Role = role; Content = content; }

        public string Role { get; set; }
        public string Content { get; set; }

        /// <summary>Role constants matching the OpenAI API.</summary>
        public static class Roles
        {
            public const string System = "system";
            public const string User = "user";
            public const string Assistant = "assistant";
        }
    }

    /// <summary>
    /// Messages start empty; null Temperature or MaxTokens means the value is not set by the
    /// request.
    /// </summary>
    public class AIChatRequest
    {
        public List<AIChatMessage> Messages { get; set; } = new List<AIChatMessage>();
        public double? Temperature { get; set; }
        public int? MaxTokens { get; set; }
    }

    /// <summary>
    /// Success depends only on Error being null or empty, so a response with null Content can still
    /// count as successful.
    /// </summary>
    public class AIChatResponse
    {
        /// <summary>The assistant's reply text, or null on error.</summary>
        public string Content { get; set; }
        /// <summary>Error message, or null on success.</summary>
        public string Error { get; set; }
        /// <summary>True when the request completed without errors.</summary>
        public bool IsSuccess => string.IsNullOrEmpty(Error);
        /// <summary>Number of tokens in the prompt sent to the model.</summary>
        public int PromptTokens { get; set; }
        /// <summary>Number of tokens in the model's completion.</summary>
        public int CompletionTokens { get; set; }
        /// <summary>Classified error category.</summary>
        public string ErrorKind { get; set; }
        /// <summary>Retry-After hint in seconds from the server, or null.</summary>
        public int? RetryAfterSeconds { get; set; }
    }
}
