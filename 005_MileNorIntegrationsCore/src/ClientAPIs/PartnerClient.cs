using System;
using System.IO;
using Newtonsoft.Json;
using RestSharp;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// The plumbing shared by the Hudl, QwikCut and Catapult services: every request carries the
    /// function key and the licence id, and the sign-in token once there is one. Bodies and
    /// answers are JSON (Json.NET, as the partner models are marked); a failed answer throws with
    /// its status.
    /// </summary>
    internal sealed class PartnerClient
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(120);

        private readonly Func<string> _baseUrl;
        private readonly Func<string> _licenseKey;
        private readonly string _functionKey;
        private readonly string _serviceName;

        public PartnerClient(Func<string> baseUrl, Func<string> licenseKey, string functionKey, string serviceName)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            _licenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            _functionKey = functionKey;
            _serviceName = serviceName;
        }

        /// <summary>The header that carries the sign-in token (x-ident-cookie or Authorization) and its value; null when signed out.</summary>
        public string TokenHeader { get; set; }
        public string TokenValue { get; set; }

        /// <summary>The resource and the raw body of the last answer.</summary>
        public string LastResource { get; private set; }
        public string LastContent { get; private set; }

        public T Get<T>(string resource)
        {
            return Send<T>(new RestRequest(resource, Method.Get));
        }

        public T Post<T>(string resource, object body)
        {
            var request = new RestRequest(resource, Method.Post);
            request.AddStringBody(JsonConvert.SerializeObject(body), DataFormat.Json);
            return Send<T>(request);
        }

        /// <summary>Sends one file as multipart form data, its bare file name as the field name.</summary>
        public void Upload(string resource, string filename, string contentType)
        {
            var request = new RestRequest(resource, Method.Post) { AlwaysMultipartFormData = true };
            request.AddFile(Path.GetFileName(filename), filename, contentType);
            Send<object>(request);
        }

        private T Send<T>(RestRequest request)
        {
            request.AddHeader("x-functions-key", _functionKey ?? string.Empty);
            request.AddHeader("x-lic-id", _licenseKey() ?? string.Empty);
            if (TokenHeader != null && TokenValue != null)
                request.AddHeader(TokenHeader, TokenValue);

            var client = new RestClient(new RestClientOptions(_baseUrl()) { MaxTimeout = (int)Timeout.TotalMilliseconds });
            var response = client.Execute(request);
            LastResource = request.Resource;
            LastContent = response.Content;
            if (!response.IsSuccessful)
                throw new InvalidOperationException($"{_serviceName} answered {(int)response.StatusCode} to {request.Resource}: {response.ErrorMessage ?? response.Content}");

            return string.IsNullOrWhiteSpace(response.Content) ? default(T) : JsonConvert.DeserializeObject<T>(response.Content);
        }
    }
}
