using System.Linq;
using MileNor.Integrations.Core.Models.PlayVideoData;

namespace MileNor.Integrations.Core.Interfaces
{
    /// <summary>
    /// Both Chat overloads go through the service's own key, so callers never pass credentials.
    /// </summary>
    public interface IAIModelAPIService
    {
        /// <summary>
        /// Tests whether the embedded AI API key is valid and the service is reachable.
        /// No end-user login required.
        /// </summary>
        /// <returns>True on a successful response from the service.</returns>
        bool TryConnect(out string errorMessage);

        /// <summary>
        /// Convenience overload that takes a system prompt and one user message and returns the
        /// reply as plain text.
        /// </summary>
        string Chat(string systemPrompt, string userMessage);

        /// <summary>
        /// Sends a chat completion request using the service's bundled AI key.
        /// No end-user login or API key is involved.
        /// </summary>
        /// <param name="request">The chat payload to send.</param>
        /// <returns>The parsed chat response.</returns>
        AIChatResponse Chat(AIChatRequest request);
    }
}
