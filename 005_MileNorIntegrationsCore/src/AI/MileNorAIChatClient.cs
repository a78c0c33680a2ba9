/*
 * Adapts an IAIModelAPIService to the IChatClient interface. GetResponseAsync turns incoming chat
 * messages into an AIChatRequest, prepends a configured system prompt when the caller supplied
 * none, and copies temperature and output-token limit. It then calls the service synchronously and
 * wraps the reply or error text as one assistant message. Streaming reuses that path: a nested
 * enumerable builds an enumerator that calls GetResponseAsync on its first MoveNextAsync and then
 * yields one update per response message.
 */
using Microsoft.Extensions.AI;
using MileNor.Integrations.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MileNor.Integrations.Core.AI
{
    /// <summary>
    /// IChatClient implementation that wraps MileNor's IAIModelAPIService.
    /// </summary>
    public class MileNorAIChatClient : IChatClient
    {
        private readonly IAIModelAPIService _aiService;
        /// <summary>
        /// Null or empty means no system prompt is ever injected.
        /// </summary>
        private readonly string _systemPrompt;

        public MileNorAIChatClient(
            IAIModelAPIService aiService,
            string systemPrompt = null)
        {
            _aiService = aiService ?? throw new ArgumentNullException(nameof(aiService));
            _systemPrompt = systemPrompt;
        }

        /// <summary>
        /// A new metadata object is built on each read, with only the provider name set.
        /// </summary>
        public ChatClientMetadata Metadata => new ChatClientMetadata(
            providerName: "MileNorAI");

        public Task<ChatResponse> GetResponseAsync(
            IEnumerable<ChatMessage> chatMessages,
            ChatOptions options = null,
            CancellationToken cancellationToken = default)
        {
            if (chatMessages == null)
                throw new ArgumentNullException(nameof(chatMessages));

            // Cancellation is checked only here, before any work; the service call receives no
            // token, so a later cancellation does not stop the request.
            cancellationToken.ThrowIfCancellationRequested();

            // Build message list
            var request = new AIChatRequest();
            
            var messageList = chatMessages.ToList();
            // The input is materialized once so it is not enumerated twice. Any system message
            // from the caller takes precedence over the configured prompt.
            var hasSystemMessage = messageList.Any(m => m.Role == ChatRole.System);
            
            // Inject system prompt if provided and no system message exists
            if (!string.IsNullOrEmpty(_systemPrompt) && !hasSystemMessage)
            {
                // Added before the converted messages so the prompt leads the conversation.
                request.Messages.Add(new AIChatMessage("system", _systemPrompt));
            }

            // Convert other messages
            foreach (var msg in messageList)
            {
                var role = MapRole(msg.Role);
                // Only the message's Text is forwarded, and a null Text becomes an empty string.
                var content = msg.Text ?? string.Empty;
                request.Messages.Add(new AIChatMessage(role, content));
            }

            // Apply options
            if (options != null)
            {
                // Converts float? to double? while keeping null as null. When options is null,
                // both request fields keep their defaults.
                request.Temperature = options.Temperature != null ? (double?)options.Temperature : null;
                request.MaxTokens = options.MaxOutputTokens;
            }

            // Call MileNor's AI service
            var response = _aiService.Chat(request);

            // Build result
            ChatMessage responseMessage;
            // Failures are not thrown: an error such as "timeout" comes back as the assistant text
            // "Error: timeout".
            if (response.IsSuccess)
            {
                responseMessage = new ChatMessage(ChatRole.Assistant, response.Content);
            }
            else
            {
                responseMessage = new ChatMessage(ChatRole.Assistant, $"Error: {response.Error}");
            }

            var chatResponse = new ChatResponse(responseMessage);
            // All work has already run on the caller's thread, so the returned task is already
            // completed.
            return Task.FromResult(chatResponse);
        }

        public IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
            IEnumerable<ChatMessage> chatMessages,
            ChatOptions options = null,
            CancellationToken cancellationToken = default)
        {
            // Calls the non-streaming method and emits each message as an update
            return new SingleResponseAsyncEnumerable(this, chatMessages, options, cancellationToken);
        }

        public object GetService(Type serviceType, object key = null)
        {
            // Only IChatClient resolves, and the key is ignored.
            if (serviceType == typeof(IChatClient))
                return this;
            return null;
        }

        public TService GetService<TService>(object key = null) where TService : class
        {
            // Unlike the non-generic overload, this returns the client for any type it can be cast
            // to, including the class itself; the key is ignored.
            return this as TService;
        }

        public void Dispose()
        {
            // Nothing to dispose
        }

        private static string MapRole(ChatRole role)
        {
            if (role == ChatRole.System) return "system";
            if (role == ChatRole.Assistant) return "assistant";
            // Any other role, such as a tool role, is sent as "user".
            return "user";
        }

        /// <summary>
        /// Wraps a single response as an async enumerable for streaming interface compatibility.
        /// </summary>
        private class SingleResponseAsyncEnumerable : IAsyncEnumerable<ChatResponseUpdate>
        {
            private readonly MileNorAIChatClient _client;
            private readonly IEnumerable<ChatMessage> _messages;
            private readonly ChatOptions _options;
            private readonly CancellationToken _cancellationToken;

            public SingleResponseAsyncEnumerable(
                MileNorAIChatClient client,
                IEnumerable<ChatMessage> messages,
                ChatOptions options,
                CancellationToken cancellationToken)
            {
                _client = client;
                _messages = messages;
                _options = options;
                _cancellationToken = cancellationToken;
            }

            public IAsyncEnumerator<ChatResponseUpdate> GetAsyncEnumerator(
                CancellationToken cancellationToken = default)
            {
                // A token given here, for example through WithCancellation, overrides the token
                // captured at creation. A default token falls back to the captured one.
                var token = cancellationToken == default ? _cancellationToken : cancellationToken;
                return new SingleResponseAsyncEnumerator(_client, _messages, _options, token);
            }
        }

        private class SingleResponseAsyncEnumerator : IAsyncEnumerator<ChatResponseUpdate>
        {
            private readonly MileNorAIChatClient _client;
            private readonly IEnumerable<ChatMessage> _messages;
            private readonly ChatOptions _options;
            private readonly CancellationToken _cancellationToken;
            private ChatResponse _response;
            /// <summary>
            /// Starts at -1 so the first increment selects message 0.
            /// </summary>
            private int _index;
            private bool _started;

            public SingleResponseAsyncEnumerator(
                MileNorAIChatClient client,
                IEnumerable<ChatMessage> messages,
                ChatOptions options,
                CancellationToken cancellationToken)
            {
                _client = client;
                _messages = messages;
                _options = options;
                _cancellationToken = cancellationToken;
                _index = -1;
                _started = false;
            }

            public ChatResponseUpdate Current { get; private set; }

            public async ValueTask<bool> MoveNextAsync()
            {
                if (!_started)
                {
                    _started = true;
                    // The full response is fetched once, lazily, on the first call; later calls
                    // only step through its messages.
                    _response = await _client.GetResponseAsync(_messages, _options, _cancellationToken)
                        .ConfigureAwait(false);
                }

                _index++;
                // GetResponseAsync returns one message, so the first call yields index 0 and the
                // second finds index 1 >= 1 and ends the sequence.
                if (_response == null || _index >= _response.Messages.Count)
                {
                    Current = null;
                    return false;
                }

                var message = _response.Messages[_index];
                // Each update carries only the message's role and text.
                Current = new ChatResponseUpdate(
                    role: message.Role,
                    content: message.Text);
                return true;
            }

            public ValueTask DisposeAsync()
            {
                // Holds no resources, so disposal completes immediately.
                return default;
            }
        }
    }
}
