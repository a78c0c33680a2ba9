/*
 * Checks how MileNorAIChatClient turns ChatMessage lists and ChatOptions into one AIChatRequest
 * for IAIModelAPIService. It uses a recording service that keeps the last request and returns a
 * preset reply. One test follows roles, the prompt and options into the request and the reply back
 * out. The other shows a service error coming back through streaming as an assistant update.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.AI;
using MileNor.Integrations.Core.AI;
using MileNor.Integrations.Core.Interfaces;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// The AI chat client maps Microsoft.Extensions.AI chats onto the add-in's AI model service.
    /// </summary>
    public class AIChatClientTests
    {
        /// <summary>
        /// Only the Chat overload that takes a request keeps what it is sent and answers with
        /// Reply. The string overload returns null.
        /// </summary>
        class RecordingService : IAIModelAPIService
        {
            public AIChatRequest Last;
            public AIChatResponse Reply = new AIChatResponse { Content = "ok" };
            public bool TryConnect(out string errorMessage) { errorMessage = null; return true; }
            public string Chat(string systemPrompt, string userMessage) => null;
            public AIChatResponse Chat(AIChatRequest request) { Last = request; return Reply; }
        }

        [Fact]
        public void ChatSendsPromptAndRolesAndReturnsTheReply()
        {
            var service = new RecordingService();
            var client = new MileNorAIChatClient(service, "Be brief.");

            // .Result blocks on the task, so the test runs synchronously on the runner's thread.
            var response = client.GetResponseAsync(new[]
            {
                new ChatMessage(ChatRole.User, "Which plays beat cover 2?"),
                new ChatMessage(ChatRole.Assistant, "Smash."),
                new ChatMessage(ChatRole.Tool, "result"),
            }, new ChatOptions { Temperature = 0.5f, MaxOutputTokens = 200 }).Result;

            // The configured prompt goes first with the role "system", and the tool message is
            // sent with the role "user".
            Assert.Equal(new[] { "system", "user", "assistant", "user" }, service.Last.Messages.Select(m => m.Role));
            Assert.Equal("Be brief.", service.Last.Messages[0].Content);
            // Temperature 0.5f and MaxOutputTokens 200 carry over as Temperature and MaxTokens.
            Assert.Equal(0.5, service.Last.Temperature.Value, 3);
            Assert.Equal(200, service.Last.MaxTokens);
            Assert.Equal("ok", response.Text);

            // A caller's own system message replaces the configured prompt.
            client.GetResponseAsync(new[] { new ChatMessage(ChatRole.System, "Mine."), new ChatMessage(ChatRole.User, "Hi") }).Wait();
            // Only the caller's two messages go out, so "Mine." takes the configured prompt's
            // place.
            Assert.Equal(new[] { "Mine.", "Hi" }, service.Last.Messages.Select(m => m.Content));
        }

        [Fact]
        public void ServiceErrorComesBackAsAssistantText()
        {
            var service = new RecordingService { Reply = new AIChatResponse { Error = "busy" } };
            var client = new MileNorAIChatClient(service);

            var updates = new List<ChatResponseUpdate>();
            // The async enumerator is pumped by hand, blocking on each MoveNextAsync.
            var e = client.GetStreamingResponseAsync(new[] { new ChatMessage(ChatRole.User, "Hi") }).GetAsyncEnumerator();
            while (e.MoveNextAsync().AsTask().Result) updates.Add(e.Current);

            Assert.Single(updates);
            Assert.Equal(ChatRole.Assistant, updates[0].Role);
            // The service's Error comes back as one assistant update, with "Error: " before it.
            Assert.Equal("Error: busy", updates[0].Text);
        }
    }
}
