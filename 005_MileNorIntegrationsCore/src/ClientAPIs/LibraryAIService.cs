/*
 * Sends library search and match requests to a remote AI service over HTTP POST and turns every
 * outcome into a response object, so callers never see an exception unless their own token is
 * cancelled. SearchAsync and MatchAsync trim or chunk their payload and hand each request to
 * SendAsync, which maps status codes onto shared availability state. That state is either a timed
 * pause (a Stopwatch deadline with its error or degraded reason) or a switch that turns the
 * service off for the rest of the instance's life. While either is in force, calls are skipped
 * without any HTTP traffic. Warnings are limited to one per failure kind per interval, and a debug
 * line describes each call.
 */
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.AI.Library;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RestSharp;

namespace MileNor.Integrations.Core.ClientAPIs
{
    public sealed class LibraryAIService : ILibraryAIService
    {
        /// <summary>
        /// Per-request timeout for search; a requestTimeout passed to the constructor replaces both
        /// this and the match default.
        /// </summary>
        private static readonly TimeSpan DefaultSearchTimeout = TimeSpan.FromSeconds(15);

        // Each chunk is a bounded, known cost; this ceiling only guards against a hung socket.
        private static readonly TimeSpan DefaultMatchTimeout = TimeSpan.FromSeconds(90);

        private const string SearchResource = "ai/library/search";
        private const string MatchResource = "ai/library/match";
        /// <summary>
        /// Used three ways: the cap on a 429 pause, the fixed length of a transport-failure pause,
        /// and the longest 429 wait a match chunk will sit out before retrying.
        /// </summary>
        private const int MaxBusyWaitSeconds = 60;
        /// <summary>
        /// Cap on a pause set by a degraded 503, so a large Retry-After cannot stop calls for
        /// longer than five minutes.
        /// </summary>
        private const int MaxDegradedWaitSeconds = 300;
        private const string DefaultDegradedReason = "error";
        /// <summary>
        /// Search retries a 429 only when the pause is this short, so an interactive search does
        /// not stall behind a long wait.
        /// </summary>
        private const int SearchMaxRetryWaitSeconds = 5;

        /// <summary>
        /// In DateTime ticks, because ShouldLog compares it against DateTime.UtcNow.Ticks.
        /// </summary>
        private static readonly long WarningIntervalTicks = TimeSpan.FromMinutes(5).Ticks;

        /// <summary>
        /// Passed to LogCall for calls that did not succeed, so their responses are not validated.
        /// </summary>
        private static readonly IReadOnlyList<string> NoLines = new string[0];

        //Bound for the shared failure cases, so a session opened while offline does not write a
        //warning for every call.
        private enum FailureKind { License, Version, Transport, Busy, Rejected, Internal }

        private readonly string _baseUrl;
        /// <summary>
        /// Invoked only when the client is first built, so the header keeps the key that was
        /// current at that moment.
        /// </summary>
        private readonly Func<string> _licenseKey;
        private readonly string _functionKey;
        private readonly IAddInLoggingService _log;
        /// <summary>
        /// When true, GetLog resolves the logger from the registry on every call and _log is
        /// ignored.
        /// </summary>
        private readonly bool _logFromRegistry;
        private readonly TimeSpan _searchTimeout;
        private readonly TimeSpan _matchTimeout;

        /// <summary>
        /// Guards only the lazy creation of _client.
        /// </summary>
        private readonly object _clientLock = new object();
        /// <summary>
        /// Guards the pause and disable fields so the deadline, error and degraded reason change
        /// together.
        /// </summary>
        private readonly object _blockLock = new object();
        /// <summary>
        /// Last time a line was logged for each kind; a value of 0 means never.
        /// </summary>
        private readonly ConcurrentDictionary<FailureKind, long> _lastLogTicks =
            new ConcurrentDictionary<FailureKind, long>();

        private RestClient _client;

        /// <summary>
        /// An int so it can be read and written with Volatile. A value of 1 means off for this
        /// instance, and nothing here sets it back to 0.
        /// </summary>
        private int _disabledForSession;

        /// <summary>
        /// Stopwatch timestamp, not DateTime ticks, until which calls are skipped; 0 means no
        /// pause.
        /// </summary>
        private long _blockedUntil;
        /// <summary>
        /// Error text and degraded reason that Blocked hands to skipped calls.
        /// </summary>
        private string _blockedError;
        private string _blockedDegradedReason;

        /// <summary>
        /// Uses the given logger directly. A null log means no logging at all.
        /// </summary>
        public LibraryAIService(string baseUrl,
            Func<string> licenseKey,
            string functionKey,
            IAddInLoggingService log = null,
            TimeSpan? requestTimeout = null)
            : this(baseUrl, licenseKey, functionKey, log, logFromRegistry: false, requestTimeout: requestTimeout)
        {
        }

        /// <summary>
        /// The add-in's own service: the AI model host, licence key and log come from the registry.
        /// </summary>
        public LibraryAIService()
            : this(ServiceRegistry.HostService.AIModelHost, () => ServiceRegistry.LicensingService.Key, APIs.AIModel, null, logFromRegistry: true, requestTimeout: null)
        {
        }

        /// <summary>
        /// A single requestTimeout sets both the search and the match timeout; without it they
        /// default to 15 s and 90 s.
        /// </summary>
        private LibraryAIService(string baseUrl,
            Func<string> licenseKey,
            string functionKey,
            IAddInLoggingService log,
            bool logFromRegistry,
            TimeSpan? requestTimeout)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            _licenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            _functionKey = functionKey;
            _log = log;
            _logFromRegistry = logFromRegistry;
            _searchTimeout = requestTimeout ?? DefaultSearchTimeout;
            _matchTimeout = requestTimeout ?? DefaultMatchTimeout;
        }

        /// <summary>
        /// A deadline of 0 is always in the past, so with no pause only the session switch decides.
        /// </summary>
        public bool IsAvailable =>
            Volatile.Read(ref _disabledForSession) == 0 &&
            Stopwatch.GetTimestamp() >= Interlocked.Read(ref _blockedUntil);

        private RestClient Client
        {
            get
            {
                lock (_clientLock)
                {
                    if (_client == null)
                    {
                        // The client-wide ceiling is the larger of the match timeout and 90 s. For
                        // example, requestTimeout 120 s gives 120000 ms, while 5 s gives 90000 ms
                        // and leaves the 5000 ms per-request timeout to apply.
                        var options = new RestClientOptions(_baseUrl)
                        {
                            MaxTimeout = (int)(_matchTimeout > DefaultMatchTimeout ? _matchTimeout : DefaultMatchTimeout).TotalMilliseconds
                        };

                        var client = new RestClient(options);
                        // Default headers are fixed when the client is built, and the client is
                        // then reused for every call.
                        client.AddDefaultHeader("x-functions-key", _functionKey ?? string.Empty);
                        client.AddDefaultHeader("x-lic-id", _licenseKey() ?? string.Empty);
                        _client = client;
                    }

                    return _client;
                }
            }
        }

        public async Task<LibrarySearchResponse> SearchAsync(LibrarySearchRequest request, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // A null request returns the generic error without a call, a log line or a pause.
            if (request == null)
            {
                return new LibrarySearchResponse { Error = "AI service returned an error." };
            }

            try
            {
                // Mutates the request in place before the query is checked. Anything it throws
                // ends in InternalFailure.
                LibraryAIBudget.TrimToBudget(request);

                //An empty query returns nothing, so there is no point spending the call.
                if (string.IsNullOrWhiteSpace(request.Query))
                {
                    return new LibrarySearchResponse { ResponseVersion = 1 };
                }

                var call = await SendAsync<LibrarySearchResponse>(
                    SearchResource,
                    request,
                    _searchTimeout,
                    SearchMaxRetryWaitSeconds,
                    ct).ConfigureAwait(false);

                //An over-budget request gets 422. Send half of the candidates (never fewer than
                //ten) and take one more attempt.
                if (call.StatusCode == 422 && request.Files.Count > 10)
                {
                    // Logs the rejected first attempt so both attempts appear in the log.
                    LogSearch(call, request);

                    // Cuts from the end, so the first candidates survive. For example, 30 files
                    // keep 15, 15 files keep 10 (15/2 is 7, raised to 10), and 11 files keep 10.
                    // The Count > 10 test keeps the removal count positive.
                    var keep = Math.Max(10, request.Files.Count / 2);

                    request.Files.RemoveRange(keep, request.Files.Count - keep);

                    // This is the only retry; a second 422 is returned to the caller as it stands.
                    call = await SendAsync<LibrarySearchResponse>(
                        SearchResource,
                        request,
                        _searchTimeout,
                        SearchMaxRetryWaitSeconds,
                        ct).ConfigureAwait(false);
                }

                LogSearch(call, request);

                return call.Response;
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                // Only a cancellation of the caller's token escapes. Any other exception,
                // including a cancellation not raised by ct, becomes a generic error response.
                throw;
            }
            catch (Exception ex)
            {
                return InternalFailure<LibrarySearchResponse>(SearchResource, ex);
            }
        }

        /// <summary>
        /// A failed chunk does not stop the loop. Its error response is kept, and later chunks
        /// usually come back skipped because the failure set a pause, so AggregateMatch still gets
        /// one response per chunk.
        /// </summary>
        public async Task<LibraryMatchResponse> MatchAsync(LibraryMatchRequest request, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            try
            {
                var chunks = LibraryAIBudget.Chunk(request);
                // Responses stay in chunk order for AggregateMatch.
                var responses = new List<LibraryMatchResponse>(chunks.Count);

                //Chunks are sent one after another.
                for (var i = 0; i < chunks.Count; i++)
                {
                    var chunk = chunks[i];
                    var number = i + 1;

                    var call = await SendAsync<LibraryMatchResponse>(
                        MatchResource,
                        chunk,
                        _matchTimeout,
                        MaxBusyWaitSeconds,
                        ct).ConfigureAwait(false);

                    var response = call.Response;

                    // Only a parsed 2xx body is checked for ids the chunk never sent.
                    var rejected = call.Succeeded
                        ? LibraryAIResponseValidator.ValidateMatch(chunk, response)
                        : NoLines;

                    // The text is built in lambdas so it is only formatted when debug logging is
                    // on. The results lambda runs only for a successful call.
                    LogCall(call,
                        () => string.Format(CultureInfo.InvariantCulture,
                            "chunk {0} of {1}, {2} queries, {3} candidate files",
                            number, chunks.Count, chunk.Queries.Count, chunk.Files.Count),
                        () => "results [" + string.Join(",",
                            response.Results.Select(r => r.Id + "=" + (r.FileId ?? "none") + ":" + r.Decision)) + "]",
                        rejected);

                    responses.Add(response);
                }

                return LibraryAIResponseAggregator.AggregateMatch(request, responses);
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (Exception ex)
            {
                // An exception anywhere in chunking, sending or aggregating discards every
                // per-chunk response and returns one generic error for the whole request.
                var failure = InternalFailure<LibraryMatchResponse>(MatchResource, ex);

                // The validator's result is discarded and any exception it throws is swallowed, so
                // the generic failure is always what is returned.
                try
                {
                    LibraryAIResponseValidator.ValidateMatch(request, failure);
                }
                catch (Exception)
                {
                }

                return failure;
            }
        }

        private void LogSearch(CallResult<LibrarySearchResponse> call, LibrarySearchRequest request)
        {
            var response = call.Response;

            var rejected = call.Succeeded
                ? LibraryAIResponseValidator.ValidateSearch(request, response)
                : NoLines;

            LogCall(call,
                () => $"query \"{request.Query}\", {request.Files.Count} candidates, {request.Columns.Count} columns",
                () =>
                {
                    var ranking = string.Join(",",
                        response.Ranking.Select(r => r.Id + "=" + r.Relevance.ToString("0.00", CultureInfo.InvariantCulture)));

                    // Only the first value of each filter is shown; a filter with no values prints
                    // nothing after its operator.
                    var filters = string.Join(", ",
                        response.Filters.Select(f => f.Column + " " + f.Op + " " + f.Values.FirstOrDefault()?.Value));

                    return "ranking [" + ranking + "], filters [" + filters + "]";
                },
                rejected);
        }

        /// <summary>
        /// Sends one request and folds the shared status handling in, so each public method only
        /// has to build its payload and read its own response.
        /// </summary>
        private async Task<CallResult<T>> SendAsync<T>(string resource, object body, TimeSpan timeout,
            int maxRetryWaitSeconds, CancellationToken ct) where T : LibraryAIResponse, new()
        {
            // ElapsedMs is written in the finally block, so skipped, failed and thrown calls all
            // carry a duration.
            var call = new CallResult<T> { Resource = resource };
            var timer = Stopwatch.StartNew();

            try
            {
                // A skipped call makes no request, leaves StatusCode at 0 and returns whatever
                // Blocked reports.
                if (!IsAvailable)
                {
                    call.Skipped = true;
                    call.Response = Blocked<T>();
                    return call;
                }

                // Serialized once and reused if the 429 path sends the request a second time.
                var json = LibraryAIJson.Serialize(body);

                // Only the 429 branch continues the loop, and only on attempt 0, so at most two
                // requests are sent. The retry does not check IsAvailable again, even though the
                // 429 just set a pause.
                for (var attempt = 0; ; attempt++)
                {
                    RestResponse response;

                    try
                    {
                        var request = new RestRequest(resource, Method.Post)
                        {
                            Timeout = (int)timeout.TotalMilliseconds
                        };

                        request.AddStringBody(json, DataFormat.Json);

                        response = await Client.ExecuteAsync(request, ct).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException) when (ct.IsCancellationRequested)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the send other than the caller's cancellation is
                        // treated as a transport failure with a 60 s pause.
                        call.Response = TransportFailure<T>(ex.Message);
                        return call;
                    }

                    // Catches a cancellation that arrived while the response was coming back,
                    // before any state is changed.
                    ct.ThrowIfCancellationRequested();

                    var rawStatus = (int)response.StatusCode;
                    call.StatusCode = rawStatus;
                    // Recorded only for the debug line.
                    call.Cached = GetHeader(response, "X-Cached");

                    //A status of 0 or a request that never completed means the server did not answer.
                    var unreachable = rawStatus == 0 ||
                                      response.ResponseStatus == ResponseStatus.None ||
                                      response.ResponseStatus == ResponseStatus.TimedOut ||
                                      response.ResponseStatus == ResponseStatus.Aborted;

                    if (unreachable)
                    {
                        call.Response = TransportFailure<T>(response.ErrorMessage ?? response.ResponseStatus.ToString());
                        return call;
                    }

                    // The body is parsed for every status so retry, error and degraded fields can
                    // be read from error answers; parsed may be null.
                    var parsed = LibraryAIJson.Deserialize<T>(response.Content);

                    if (rawStatus >= 200 && rawStatus < 300)
                    {
                        if (parsed == null)
                        {
                            call.Response = TransportFailure<T>(
                                string.Format(CultureInfo.InvariantCulture, "{0} answered {1} with a body that could not be read.",
                                    resource, rawStatus));

                            return call;
                        }

                        //A confirmed answer proves the service is reachable again, so a pause
                        //left behind by an earlier failure can stop here.
                        ClearTransientWindow();

                        call.Succeeded = true;
                        call.Response = parsed;
                        return call;
                    }

                    // The header wins over the body's RetryAfterSeconds; if both are missing, the
                    // value is null.
                    var retryAfter = GetRetryAfterSeconds(response) ?? parsed?.RetryAfterSeconds;
                    var serverError = parsed?.Error;

                    if (rawStatus == 429)
                    {
                        // A missing value gives the full 60 s. Retry-After 3 gives a 3 s wait, and
                        // a search retries. Retry-After 10 makes a search give up (10 > 5) while a
                        // match retries. Retry-After 120 is cut to 60.
                        var wait = Clamp(retryAfter, MaxBusyWaitSeconds);
                        // The pause is set before any retry, so other calls are skipped during the
                        // delay; it lasts until it expires or a 2xx answer clears it.
                        Block(wait, "AI service is busy, showing local results.");

                        //Retrying into our own rate limit only extends the pause.
                        if (attempt == 0 && wait <= maxRetryWaitSeconds)
                        {
                            await Task.Delay(TimeSpan.FromSeconds(wait), ct).ConfigureAwait(false);
                            continue;
                        }

                        Warn(FailureKind.Busy,
                            string.Format(CultureInfo.InvariantCulture, "{0} is rate limited (429); AI calls pause for {1} s.",
                                resource, wait));

                        // RetryAfterSeconds carries the unclamped value, which may be null.
                        call.Response = new T { Error = "AI service is busy, showing local results.", RetryAfterSeconds = retryAfter };
                        return call;
                    }

                    // A 503 without a readable body or without the Degraded flag falls through to
                    // the transport failure at the end.
                    if (rawStatus == 503 && parsed != null && parsed.Degraded)
                    {
                        if (string.IsNullOrEmpty(parsed.DegradedReason))
                        {
                            parsed.DegradedReason = DefaultDegradedReason;
                        }

                        //A degraded answer pauses the calls only when the server says for how long.
                        if (retryAfter.HasValue)
                        {
                            // For example, Retry-After 600 gives a 300 s pause. Skipped calls then
                            // get a degraded response rather than an error, and
                            // ClearTransientWindow leaves this pause in place.
                            Block(Clamp(retryAfter, MaxDegradedWaitSeconds), null, parsed.DegradedReason);
                        }

                        call.Response = parsed;
                        return call;
                    }

                    if (rawStatus == 401 || rawStatus == 403)
                    {
                        // The switch is set before the warning. It stops every later call made
                        // through this instance.
                        DisableForSession("AI search is not enabled for this license.");

                        Warn(FailureKind.License,
                            string.Format(CultureInfo.InvariantCulture, "{0} answered {1} ({2}); AI search is off for this session.",
                                resource, rawStatus, serverError));

                        call.Response = new T { Error = "AI search is not enabled for this license." };
                        return call;
                    }

                    // Tested after 401/403 and before the generic 4xx branch; IsUnsupportedVersion
                    // decides which status and error pairs count.
                    if (LibraryAIBudget.IsUnsupportedVersion(rawStatus, serverError))
                    {
                        //This client cannot talk to this server until it is updated, so keep it off
                        //for the rest of the session instead of logging a warning on every call.
                        DisableForSession("Update MileNor to use AI search.");

                        Warn(FailureKind.Version,
                            resource + " does not accept this request version (" + serverError + "); AI search is off for this session.");

                        call.Response = new T { Error = "Update MileNor to use AI search." };
                        return call;
                    }

                    // Other 4xx answers, including the 422 that SearchAsync inspects through
                    // StatusCode, get a user message with no pause and no warning.
                    if (rawStatus >= 400 && rawStatus < 500)
                    {
                        call.Response = new T
                        {
                            Error = LibraryAIBudget.ServerErrorToUserMessage(rawStatus, serverError)
                        };

                        return call;
                    }

                    //Any other status is treated like a transport failure and pauses the calls.
                    call.Response = TransportFailure<T>(
                        string.Format(CultureInfo.InvariantCulture, "{0} answered {1} ({2}).", resource, rawStatus, serverError));

                    return call;
                }
            }
            finally
            {
                call.ElapsedMs = timer.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// Something about the client code threw, so nothing here caused the failure and
        /// repeating the call would just repeat the exception. The failure is logged and a
        /// generic error is returned; no pause is set.
        /// </summary>
        private T InternalFailure<T>(string resource, Exception ex) where T : LibraryAIResponse, new()
        {
            // Logs through ShouldLog directly rather than Warn, so the exception object reaches
            // the log as an error.
            if (ShouldLog(FailureKind.Internal))
            {
                GetLog()?.AddError("Library AI: " + resource + " failed inside the client. " + ex.Message, ex);
            }

            return new T { Error = "AI service returned an error." };
        }

        private T TransportFailure<T>(string detail) where T : LibraryAIResponse, new()
        {
            // Block keeps any longer pause already set, so a transport failure never shortens a
            // rate-limit window.
            Block(MaxBusyWaitSeconds, "AI service unavailable");

            Warn(FailureKind.Transport,
                string.Format(CultureInfo.InvariantCulture, "call failed, AI calls pause for {0} s. {1}",
                    MaxBusyWaitSeconds, detail));

            return new T { Error = "AI service unavailable" };
        }

        //Called once a confirmed answer arrives. Clears a pause unless it came from a degraded
        //answer; a session that was switched off stays off.
        private void ClearTransientWindow()
        {
            lock (_blockLock)
            {
                // A degraded pause is left for its full length, and with no pause there is nothing
                // to do. The session switch is a separate field, so it is untouched either way.
                if (_blockedDegradedReason != null || Interlocked.Read(ref _blockedUntil) == 0)
                {
                    return;
                }

                _blockedError = null;
                Interlocked.Exchange(ref _blockedUntil, 0);
            }
        }

        /// <summary>
        /// Builds the response for a call skipped while unavailable. After DisableForSession,
        /// _blockedError holds the session message.
        /// </summary>
        private T Blocked<T>() where T : LibraryAIResponse, new()
        {
            lock (_blockLock)
            {
                //The flag is read under the same lock that sets it, so this cannot report a
                //generic outage right after the local session has been switched off.
                if (_blockedDegradedReason != null && Volatile.Read(ref _disabledForSession) == 0)
                {
                    return new T { Degraded = true, DegradedReason = _blockedDegradedReason };
                }

                return new T { Error = _blockedError ?? "AI service unavailable" };
            }
        }

        private void Block(int seconds, string error, string degradedReason = null)
        {
            lock (_blockLock)
            {
                // Once switched off, no pause is recorded, so the session message in _blockedError
                // is not overwritten.
                if (Volatile.Read(ref _disabledForSession) != 0)
                {
                    return;
                }

                // Deadline in Stopwatch ticks: with a Frequency of 10,000,000, a 60 s pause adds
                // 600,000,000 ticks to the current timestamp.
                var until = Stopwatch.GetTimestamp() + seconds * Stopwatch.Frequency;

                //A longer window already in force (say a rate-limit pause) is never shortened.
                if (until <= Interlocked.Read(ref _blockedUntil))
                {
                    return;
                }

                // A longer window replaces both fields together. A transport failure outlasting a
                // degraded pause therefore turns later skipped responses back into errors.
                _blockedError = error;
                _blockedDegradedReason = degradedReason;
                Interlocked.Exchange(ref _blockedUntil, until);
            }
        }

        /// <summary>
        /// Clears the degraded reason so Blocked reports the session error. The deadline is left as
        /// it is, but IsAvailable stays false either way.
        /// </summary>
        private void DisableForSession(string error)
        {
            lock (_blockLock)
            {
                _blockedError = error;
                _blockedDegradedReason = null;
                Volatile.Write(ref _disabledForSession, 1);
            }
        }

        //At most one line per failure kind per five minutes.
        private void Warn(FailureKind kind, string message)
        {
            if (ShouldLog(kind))
            {
                GetLog()?.AddWarning("Library AI: " + message);
            }
        }

        /// <summary>
        /// GetOrAdd seeds a 0 for a new kind. TryUpdate only succeeds if the value is still the one
        /// just read, so of two concurrent callers only one logs. For example, with the last line
        /// at T, a call at T+3 min returns false and one at T+6 min returns true.
        /// </summary>
        private bool ShouldLog(FailureKind kind)
        {
            var now = DateTime.UtcNow.Ticks;
            var previous = _lastLogTicks.GetOrAdd(kind, 0L);

            if (previous != 0 && now - previous < WarningIntervalTicks)
            {
                return false;
            }

            return _lastLogTicks.TryUpdate(kind, now, previous);
        }

        private void LogCall<T>(CallResult<T> call, Func<string> summary, Func<string> answer,
            IReadOnlyList<string> rejected) where T : LibraryAIResponse
        {
            //The server returning ids the client never sent is a contract break, so it is worth
            //a warning even when debug logging is off.
            if (rejected.Count > 0)
            {
                Warn(FailureKind.Rejected,
                    call.Resource + " answered with ids the client did not send: " + string.Join(", ", rejected));
            }

            var log = GetLog();

            // Everything past this point is debug output; a rejected-id warning has already been
            // written above if needed.
            if (log == null || !log.IsDebugEnabled)
            {
                return;
            }

            var response = call.Response;

            var status = call.Skipped
                ? "skipped while unavailable"
                : call.StatusCode.ToString(CultureInfo.InvariantCulture);

            // A degraded response is described first, then an error, otherwise the response's
            // mode.
            var outcome = response.Degraded
                ? "degraded " + response.DegradedReason
                : !string.IsNullOrEmpty(response.Error)
                    ? "error \"" + response.Error + "\""
                    : "mode " + response.Mode;

            // The answer text is produced only for a successful call, whose response was parsed
            // from a 2xx body.
            log.AddDebug(
                "Library AI " + call.Resource + ": " + summary() + ", status " + status +
                ", " + call.ElapsedMs + " ms, " +
                "X-Cached " + (call.Cached ?? "none") + ", " +
                outcome +
                (call.Succeeded ? ", " + answer() : string.Empty));

            // Each rejected line is also written in full at debug level, while the warning above
            // is rate limited.
            foreach (var line in rejected)
            {
                log.AddDebug(line);
            }
        }

        /// <summary>
        /// Lookup failures return null, and every caller checks for null, so logging can never
        /// throw out of a call.
        /// </summary>
        private IAddInLoggingService GetLog()
        {
            if (!_logFromRegistry)
            {
                return _log;
            }

            try
            {
                return ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<IAddInLoggingService>(out var log)
                    ? log
                    : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Matches the header name case-insensitively and takes the first match; returns null when
        /// there are no headers or no match.
        /// </summary>
        private static string GetHeader(RestResponse response, string name)
            => response.Headers?
                   .FirstOrDefault(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase))
                   ?.Value?.ToString();

        /// <summary>
        /// Whole seconds are floored at 0 but not capped here; Clamp caps them later. A date is
        /// turned into seconds from now, bounded to 0–300 and rounded up, so a date 12.3 s ahead
        /// gives 13.
        /// </summary>
        private static int? GetRetryAfterSeconds(RestResponse response)
        {
            var raw = GetHeader(response, "Retry-After");

            if (string.IsNullOrWhiteSpace(raw))
            {
                return null;
            }

            //RFC 7231 allows either delta-seconds or an HTTP-date.
            if (int.TryParse(raw.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds))
            {
                return Math.Max(0, seconds);
            }

            // A date without an offset is read as UTC.
            if (DateTimeOffset.TryParse(raw, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal, out var when))
            {
                var delta = (when - DateTimeOffset.UtcNow).TotalSeconds;

                return (int)Math.Ceiling(Math.Min(Math.Max(delta, 0), 300));
            }

            return null;
        }

        /// <summary>
        /// A missing value gives the maximum, so an unknown wait means the longest pause. For
        /// example, Clamp(-5, 60) is 0, Clamp(30, 60) is 30 and Clamp(null, 60) is 60.
        /// </summary>
        private static int Clamp(int? seconds, int max)
            => seconds.HasValue ? Math.Min(Math.Max(seconds.Value, 0), max) : max;

        /// <summary>
        /// Mutable record passed from SendAsync to the logging methods. Succeeded is set only for a
        /// parsed 2xx body, and Skipped only when no request was sent.
        /// </summary>
        private sealed class CallResult<T> where T : LibraryAIResponse
        {
            public string Resource;
            public T Response;
            public bool Succeeded;
            public bool Skipped;
            public int StatusCode;
            public string Cached;
            public long ElapsedMs;
        }
    }
}
