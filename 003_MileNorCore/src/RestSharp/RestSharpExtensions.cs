/*
 * Adds RestSharp helpers that decide whether a response succeeded and throw a RestException
 * carrying the request's full URI when it did not.
 */
using RestSharp;
using System.Net;

namespace MileNor.Core.RestSharp
{
    public static class RestSharpExtensions
    {
        /// <summary>
        /// Counts every code from 200 to 399 as success, so redirects pass too.
        /// </summary>
        public static bool IsSuccessStatusCode(this HttpStatusCode responseCode)
        {
            int numericResponse = (int)responseCode;
            return numericResponse >= 200 && numericResponse < 400;
        }

        public static bool IsSuccessful(this IRestResponse response)
        {
            // A response whose ResponseStatus is anything but Completed fails regardless of its
            // status code.
            return response.StatusCode.IsSuccessStatusCode() && (response.ResponseStatus == ResponseStatus.Completed);
        }

        public static void EnsureResponseWasSuccessful(this IRestClient client, IRestRequest request, IRestResponse response)
        {
            if (response.IsSuccessful())
                return;
            var url = client.BuildUri(request);
            throw RestException.CreateException(url, response, null);
        }

        public static void EnsureResponseWasSuccessful(this IRestClient client, IRestRequest request, IRestResponse response, bool? result, string message)
        {
            // A null result counts as success, so only an explicit false fails an otherwise
            // successful response; message is passed into the exception.
            bool checkedResult = result ?? true;

            if (response.IsSuccessful() && checkedResult)
                return;
            var url = client.BuildUri(request);
            throw RestException.CreateException(url, response, message);
        }
    }
}
