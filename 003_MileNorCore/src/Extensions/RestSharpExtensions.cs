/*
 * Extension helpers that classify RestSharp responses as successful or timed out, and that turn an
 * unsuccessful response into a RestException. A response counts as successful when its status is
 * 2xx or 3xx and its transport status is Completed. Every throwing helper goes through that check.
 * The overloads that take a result flag also throw when the flag is false, and a null flag counts
 * as true. The RestClient overloads build the exception URI with BuildUri from the request rather
 * than using the response's ResponseUri.
 */
using System;
using System.Net;
using RestSharp;
using MileNor.Shared.Extensions;

namespace MileNor.Core.Extensions
{
    public static class RestSharpExtensions
    {
        /// <summary>Returns true if the HTTP status code is in the 2xx–3xx range.</summary>
        public static bool IsSuccessStatusCode(this HttpStatusCode responseCode)
        {
            int statusCode = (int)responseCode;
            // Redirects count as success. For example, 304 gives true, 404 gives false, and 0 (no
            // HTTP response) gives false.
            return statusCode >= 200 && statusCode < 400;
        }

        /// <summary>
        /// Returns true if the response completed with an OK HTTP status.
        /// </summary>
        public static bool IsSuccessful(this RestResponse response)
        {
            // Both checks are required. A 500 over a completed transport fails, and so does a
            // transport error, whatever status it carries.
            return response.StatusCode.IsSuccessStatusCode() && response.ResponseStatus == ResponseStatus.Completed;
        }

        public static bool IsTimedOut(this RestResponse response)
        {
            if (response == null) return false;
            if (response.ResponseStatus == ResponseStatus.TimedOut) return true;
            // A status of 0 means no HTTP reply arrived. A cancellation exception in that case is
            // also reported as a timeout.
            return response.StatusCode == 0 && response.ErrorException is OperationCanceledException;
        }

        public static void WasSuccessful(this RestResponse response)
        {
            if (!response.IsSuccessful())
                throw RestException.CreateException(response.ResponseUri, response, null);
        }

        public static void WasSuccessful(this RestResponse response, bool? result, string message)
        {
            bool resultOk = result ?? true;
            // A null result counts as true, so only the response decides.
            if (!(response.IsSuccessful() & resultOk))
                throw RestException.CreateException(response.ResponseUri, response, message);
        }

        public static void EnsureResponseWasSuccessful(this RestClient client, RestRequest request, RestResponse response)
        {
            if (!response.IsSuccessful())
            {
                // The URI is built only on the failure path.
                Uri uri = client.BuildUri(request);
                throw RestException.CreateException(uri, response, null);
            }
        }

        public static void EnsureResponseWasSuccessful(this RestClient client, RestRequest request, RestResponse response, bool? result, string message)
        {
            bool resultOk = result ?? true;
            if (!(response.IsSuccessful() & resultOk))
            {
                Uri uri = client.BuildUri(request);
                throw RestException.CreateException(uri, response, message);
            }
        }
    }
}
