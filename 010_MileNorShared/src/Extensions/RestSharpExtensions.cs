/*
 * Extension methods that judge whether a RestSharp response succeeded and throw a RestException
 * when it did not. Every throwing helper relies on IsSuccessful, which needs both a 200–399 status
 * and a completed transport. The client-based variants report the URI rebuilt from the request
 * instead of the response's own URI.
 */
using System;
using System.Net;
using RestSharp;

namespace MileNor.Shared.Extensions;

public static class RestSharpExtensions
{
    /// <summary>
    /// The range is 200 inclusive to 400 exclusive, so a 302 redirect passes while a 404 fails.
    /// </summary>
    public static bool IsSuccessStatusCode(this HttpStatusCode responseCode) => 
        (int) responseCode >= 200 
        && (int) responseCode < 400;

    public static bool IsSuccessful(this RestResponse response) => response.StatusCode.IsSuccessStatusCode() 
                                                                   && response.ResponseStatus == ResponseStatus.Completed;

    public static void WasSuccessful(this RestResponse response) {
        if (response.IsSuccessful())
            return;

        throw RestException.CreateException(response.ResponseUri, response);
    }

    public static void WasSuccessful(this RestResponse response, bool? result, string? message) {
        // A null result counts as true, so only an explicit false fails an otherwise successful
        // response.
        if (response.IsSuccessful() && (result ?? true))
            return;

        throw RestException.CreateException(response.ResponseUri, response, message); 
    }

    public static void EnsureResponseWasSuccessful(this RestClient client, RestRequest request, RestResponse response) {
        if (response.IsSuccessful())
            return;

        Uri completedUri = client.BuildUri(request);
        throw RestException.CreateException(completedUri, response);
    }

    public static void EnsureResponseWasSuccessful(this RestClient client, RestRequest request, RestResponse response, bool? result, string? message)
    {
        if (response.IsSuccessful() && (result ?? true))
            return;

        Uri completedUri = client.BuildUri(request);
        throw RestException.CreateException(completedUri, response, message); 
    }
}
