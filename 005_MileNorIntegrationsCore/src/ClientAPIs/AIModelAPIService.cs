/*
 * Sends chat requests to the AI model service over RestSharp and folds every outcome into an
 * AIChatResponse. TryConnect and Chat(string, string) build a request and defer to
 * Chat(AIChatRequest). That method checks the request, posts it as camelCase JSON with the
 * function key and licence key headers, then maps the HTTP status and body onto Error and
 * ErrorKind. The base URL and licence key are delegates called on each request, so changes to them
 * apply without a new instance.
 */
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using RestSharp;
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// The AI model service's chat door:
    ///   POST ai/chat   {messages:[{role,content}], temperature, maxTokens} -> {content, promptTokens, completionTokens}
    /// A failed call comes back as a response carrying Error (a sentence for the user), ErrorKind
    /// and, when the service asks for a pause, RetryAfterSeconds; nothing is thrown.
    /// </summary>
    public class AIModelAPIService : IAIModelAPIService
    {
        private const string ChatResource = "ai/chat";
        /// <summary>
        /// Applied as the RestClient's MaxTimeout: 90 seconds, or 90000 milliseconds.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(90);

        /// <summary>
        /// CamelCase naming turns MaxTokens into "maxTokens" on the way out, and case-insensitive
        /// matching lets the reply's fields bind whatever their casing.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true
        };

        private readonly Func<string> _baseUrl;
        private readonly Func<string> _licenseKey;
        private readonly string _functionKey;

        /// <summary>
        /// The add-in's own service: the AI model host and the licence key come from the registry.
        /// </summary>
        public AIModelAPIService()
            : this(() => ServiceRegistry.HostService.AIModelHost, () => ServiceRegistry.LicensingService.Key, APIs.AIModel)
        {
        }

        public AIModelAPIService(Func<string> baseUrl, Func<string> licenseKey, string functionKey)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            _licenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            _functionKey = functionKey;
        }

        /// <summary>
        /// Sends a one-line chat; true when the service answers it.
        /// </summary>
        public bool TryConnect(out string errorMessage)
        {
            // One token is enough to show that the service answers and accepts the licence; the
            // reply text itself is ignored.
            var response = Chat(new AIChatRequest
            {
                Messages = { new AIChatMessage(AIChatMessage.Roles.User, "ping") },
                MaxTokens = 1
            });
            errorMessage = response.IsSuccess ? null : response.Error;
            return response.IsSuccess;
        }

        /// <summary>
        /// One system prompt and one user message; the reply's text, or null when the call fails.
        /// </summary>
        public string Chat(string systemPrompt, string userMessage)
        {
            var request = new AIChatRequest();
            // A null or empty system prompt sends only the user message; a null user message is
            // sent as an empty string.
            if (!string.IsNullOrEmpty(systemPrompt))
                request.Messages.Add(new AIChatMessage(AIChatMessage.Roles.System, systemPrompt));
            request.Messages.Add(new AIChatMessage(AIChatMessage.Roles.User, userMessage ?? string.Empty));

            var response = Chat(request);
            return response.IsSuccess ? response.Content : null;
        }

        public AIChatResponse Chat(AIChatRequest request)
        {
            // An empty request is refused before any network call, with ErrorKind "rejected".
            if (request == null || request.Messages == null || request.Messages.Count == 0)
                return new AIChatResponse { Error = "There is nothing to send to the AI service.", ErrorKind = "rejected" };

            RestResponse response;
            try
            {
                // A new client is built for each call. An exception from the URL delegate, the
                // client or Execute ends in the catch below as a "transport" failure.
                var client = new RestClient(new RestClientOptions(_baseUrl()) { MaxTimeout = (int)Timeout.TotalMilliseconds });
                var restRequest = new RestRequest(ChatResource, Method.Post);
                restRequest.AddHeader("x-functions-key", _functionKey ?? string.Empty);
                restRequest.AddHeader("x-lic-id", _licenseKey() ?? string.Empty);
                restRequest.AddStringBody(JsonSerializer.Serialize(request, JsonOptions), DataFormat.Json);
                response = client.Execute(restRequest);
            }
            catch (Exception ex)
            {
                return new AIChatResponse { Error = "The AI service could not be reached: " + ex.Message, ErrorKind = "transport" };
            }

            var status = (int)response.StatusCode;
            // A status of 0 means no answer arrived (timeout or connection failure).
            if (status == 0)
                return new AIChatResponse { Error = "The AI service could not be reached.", ErrorKind = "transport" };

            // Parsed once and reused by every branch below; null for an empty body or one that is
            // not valid JSON.
            var parsed = Deserialize(response.Content);

            if (status >= 200 && status < 300)
            {
                // A 2xx answer is returned as parsed only when it carries no Error. A 2xx whose
                // body cannot be read becomes a "transport" failure, and one with an Error keeps
                // that error and its kind.
                return parsed != null && string.IsNullOrEmpty(parsed.Error)
                    ? parsed
                    : new AIChatResponse { Error = parsed?.Error ?? "The AI service's answer could not be read.", ErrorKind = parsed?.ErrorKind ?? "transport" };
            }

            if (status == 429 || status == 503)
            {
                // The Retry-After header wins over a retryAfterSeconds value in the body; if both
                // are absent, RetryAfterSeconds stays null.
                return new AIChatResponse
                {
                    Error = "The AI service is busy, try again shortly.",
                    ErrorKind = "busy",
                    RetryAfterSeconds = RetryAfterSeconds(response) ?? parsed?.RetryAfterSeconds
                };
            }

            if (status == 401 || status == 403)
                return new AIChatResponse { Error = "AI is not enabled for this license.", ErrorKind = "license" };

            // Any other status keeps the service's own error text when present, otherwise the text
            // reads like "The AI service answered 404.". Statuses below 500 count as "rejected",
            // and 500 and above as "transport".
            return new AIChatResponse
            {
                Error = string.IsNullOrEmpty(parsed?.Error)
                    ? string.Format(CultureInfo.InvariantCulture, "The AI service answered {0}.", status)
                    : parsed.Error,
                ErrorKind = status < 500 ? "rejected" : "transport"
            };
        }

        private static AIChatResponse Deserialize(string content)
        {
            if (string.IsNullOrWhiteSpace(content))
                return null;
            try
            {
                return JsonSerializer.Deserialize<AIChatResponse>(content, JsonOptions);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static int? RetryAfterSeconds(RestResponse response)
        {
            var header = response.Headers?.FirstOrDefault(h => string.Equals(h.Name, "Retry-After", StringComparison.OrdinalIgnoreCase));
            // Only the whole-seconds form of Retry-After parses; a date form or a missing header
            // gives null.
            return header != null && int.TryParse(header.Value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds)
                ? seconds
                : (int?)null;
        }
    }
}
