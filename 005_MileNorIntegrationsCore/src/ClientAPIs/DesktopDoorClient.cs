/*
 * Sends HTTP requests through RestSharp to a base URL that is reread on every request, adds a
 * function key and a licence id header, retries once on a 502, 503 or 504, and turns any other
 * failure into a DesktopDoorException. Send calls Execute once or twice, and Execute reads the
 * Client property, which rebuilds the shared RestClient under a lock whenever the URL function
 * returns a different value. A failure is logged as a warning before the exception is thrown.
 * CoachMessage prefers a JSON "detail" string from the body over its fixed texts.
 */
using MileNor.Core;
using System;
using System.Linq;
using MileNor.Core.Interfaces;
using RestSharp;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>Thrown when a desktop door request fails; the message is meant for the user.</summary>
    public class DesktopDoorException : Exception
    {
        /// <summary>
        /// Status is 0 when no HTTP response arrived, and requestId is null when the response
        /// carried no x-request-id header.
        /// </summary>
        public DesktopDoorException(string message, int status, string requestId) : base(message)
        {
            Status = status;
            RequestId = requestId;
        }

        public int Status { get; }
        public string RequestId { get; }
    }

    /// <summary>
    /// Keeps one RestClient per base URL, sends the function key and licence id headers,
    /// and turns a failed call into one sentence the user can act on.
    /// </summary>
    internal sealed class DesktopDoorClient
    {
        /// <summary>
        /// Send sleeps the calling thread this long before its one retry.
        /// </summary>
        const int RetryDelayMs = 2000;

        /// <summary>
        /// This is invoked on every Client access, so a changed URL takes effect on the next
        /// request without building a new DesktopDoorClient.
        /// </summary>
        readonly Func<string> _baseUrl;
        readonly string _functionKey;
        readonly TimeSpan _timeout;
        readonly string _serviceName;

        /// <summary>
        /// _client and _clientBaseUrl are only touched inside the lock in Client, so the cached
        /// client always matches the URL it was built for.
        /// </summary>
        RestClient _client;
        string _clientBaseUrl;
        readonly object _lock = new object();

        public DesktopDoorClient(Func<string> baseUrl, string functionKey, TimeSpan timeout, string serviceName)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            _functionKey = functionKey;
            _timeout = timeout;
            _serviceName = serviceName;
        }

        RestClient Client
        {
            get
            {
                lock (_lock)
                {
                    var current = _baseUrl();
                    if (_client == null || _clientBaseUrl != current)
                    {
                        // MaxTimeout is in milliseconds, so a 30-second TimeSpan becomes 30000,
                        // and the cast drops any fraction of a millisecond.
                        _client = new RestClient(new RestClientOptions(current) { MaxTimeout = (int)_timeout.TotalMilliseconds });
                        // A null key becomes an empty string, so the header is still added.
                        _client.AddDefaultHeader("x-functions-key", _functionKey ?? string.Empty);
                        _clientBaseUrl = current;
                    }
                    return _client;
                }
            }
        }

        /// <summary>
        /// Sends a request, retrying once on a 502/503/504. A success, or a 404 when allowNotFound is set,
        /// is returned; any other answer logs a warning (method, resource, status, x-request-id, message)
        /// and throws a DesktopDoorException whose Message is meant for the user.
        /// </summary>
        public RestResponse Send(Func<RestRequest> build, bool allowNotFound = false)
        {
            // build is invoked once per attempt, so each attempt sends a newly built request that
            // Execute decorates separately.
            var response = Execute(build());
            var code = (int)response.StatusCode;

            // Only these three codes are retried, and only once, so a second 503 falls through to
            // the error path below.
            if (code == 502 || code == 503 || code == 504)
            {
                Log($"{_serviceName}: {response.Request?.Resource} answered {code}; retrying once.", response);
                System.Threading.Thread.Sleep(RetryDelayMs);
                response = Execute(build());
                code = (int)response.StatusCode;
            }

            if (code >= 200 && code < 300) return response;
            // With allowNotFound the caller gets the 404 response back and must check StatusCode
            // itself.
            if (allowNotFound && code == 404) return response;

            var requestId = RequestId(response);
            var message = CoachMessage(response, code);
            // Code 0 means RestSharp got no HTTP answer, and the transport status and error text
            // then go into the log line only, never into the user's message.
            var transport = code == 0 ? $" [{response.ResponseStatus}: {response.ErrorMessage}]" : string.Empty;

            ServiceRegistry.AddInLogService.AddWarning(
                $"{_serviceName}: {response.Request?.Method} {response.Request?.Resource} failed with {code}{transport} " +
                $"(x-request-id {requestId ?? "none"}): {message}");

            throw new DesktopDoorException(message, code, requestId);
        }

        RestResponse Execute(RestRequest request)
        {
            // The licensing key is read on every attempt, so a key that changes between attempts
            // is picked up by the retry.
            request.AddHeader("x-lic-id", ServiceRegistry.LicensingService.Key ?? string.Empty);

            IAddInLoggingService logger = ServiceRegistry.AddInLogService;
            if (logger.IsDebugEnabled) logger.AddDebug($"{_serviceName}: {request.Method} {request.Resource}", null);

            // Client is evaluated per attempt, so a retry may go through a rebuilt client if the
            // base URL changed in between.
            var response = Client.Execute(request);

            if (logger.IsDebugEnabled)
                logger.AddDebug($"{_serviceName}: {request.Resource} answered {(int)response.StatusCode} (x-request-id {RequestId(response) ?? "none"}).", null);

            return response;
        }

        static void Log(string message, RestResponse response) =>
            ServiceRegistry.AddInLogService.AddWarning(message + " (x-request-id " + (RequestId(response) ?? "none") + ")");

        /// <summary>
        /// Header names are matched case-insensitively and the first match wins. The result is null
        /// when the response, its headers or the header itself is missing.
        /// </summary>
        static string RequestId(RestResponse response) =>
            response?.Headers?.FirstOrDefault(h => string.Equals(h.Name, "x-request-id", StringComparison.OrdinalIgnoreCase))?.Value?.ToString();

        /// <summary>Builds the sentence shown to the user for a failed call.</summary>
        string CoachMessage(RestResponse response, int status)
        {
            // The timeout case has to be tested before the general status-0 case, or it would get
            // the connection message.
            if (status == 0 && response.ResponseStatus == ResponseStatus.TimedOut)
                return $"{_serviceName} took too long to answer. Try again.";

            if (status == 0)
                return $"{_serviceName} could not be reached. Check your internet connection and try again.";

            // A server-supplied detail overrides every status-based text below, including those
            // for 401 and 5xx.
            var detail = Detail(response.Content);
            if (!string.IsNullOrWhiteSpace(detail))
                return detail;

            switch (status)
            {
                case 401:
                    return $"{_serviceName} refused this version of MileNor. Check for an update to MileNor.";
                case 502:
                case 503:
                case 504:
                    return $"{_serviceName} is not responding right now. Try again in a minute.";
                default:
                    return $"{_serviceName} answered with an error ({status}). Try again, and contact support if it keeps happening.";
            }
        }

        /// <summary>The "detail" string of a JSON object body, if there is one.</summary>
        static string Detail(string content)
        {
            if (string.IsNullOrWhiteSpace(content)) return null;

            // Malformed JSON is swallowed and yields null, so CoachMessage falls back to its fixed
            // texts.
            try
            {
                using (var json = System.Text.Json.JsonDocument.Parse(content))
                {
                    // For example, {"detail":"Licence expired"} returns "Licence expired", while
                    // {"detail":5} or a top-level array returns null.
                    if (json.RootElement.ValueKind == System.Text.Json.JsonValueKind.Object &&
                        json.RootElement.TryGetProperty("detail", out var detail) &&
                        detail.ValueKind == System.Text.Json.JsonValueKind.String)
                    {
                        return detail.GetString();
                    }
                }
            }
            catch (System.Text.Json.JsonException) { }

            return null;
        }
    }
}
