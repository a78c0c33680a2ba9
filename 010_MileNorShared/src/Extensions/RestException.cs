using System;
using RestSharp;

namespace MileNor.Shared.Extensions;

/// <summary>
/// Raised when a REST call does not succeed; the message names the address, the status and
/// the caller's message, and a call that timed out is marked so callers can warn instead of fail.
/// </summary>
public class RestException : Exception
{
    public bool IsTimeout { get; }

    private RestException(string message, bool isTimeout, Exception? innerException)
        : base(message, innerException)
    {
        IsTimeout = isTimeout;
    }

    public static RestException CreateException(Uri? uri, RestResponse response, string? message = null)
    {
        bool isTimeout = response.ResponseStatus == ResponseStatus.TimedOut
                         || (response.StatusCode == 0 && response.ErrorException is OperationCanceledException);
        string status = isTimeout
            ? "timed out"
            : $"{(int)response.StatusCode} {response.StatusDescription ?? response.ErrorMessage}".Trim();
        string text = $"Request to {uri} failed ({status})";
        if (!string.IsNullOrEmpty(message))
            text = $"{message}: {text}";
        return new RestException(text, isTimeout, response.ErrorException);
    }
}
