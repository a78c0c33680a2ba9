using MileNor.Core;
using MileNor.Core.Structs;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.GoRout;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text.Json;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Talks to the GoRout service:
    ///   GET  sso/url        the single sign-on page to open in the browser
    ///   POST sso/exchange   {token} (the code the sign-on page shows) or {refreshToken} -> {token, refreshToken, expires}
    ///   GET  practices      {orgId, practices:[...]} of the signed-in organization
    ///   POST plays          multipart: name, practiceId, blockId and the play images -> {success, files, plays}
    /// Every call but the sign-on sends the token as a bearer; an expired token is refreshed first.
    /// </summary>
    public class GoRoutAPIService : IGoRoutAPIService
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(120);

        private readonly Func<string> _baseUrl;
        private readonly Func<string> _licenseKey;
        private readonly string _functionKey;
        private readonly Action<string> _openBrowser;
        private readonly Func<string> _askCode;

        private GoRoutToken _token;

        /// <summary>
        /// The add-in's own service: host and licence key from the registry, the sign-on page in the
        /// default browser and its code typed into the verification code form.
        /// </summary>
        public GoRoutAPIService()
            : this(() => ServiceRegistry.HostService.GoRoutHost, () => ServiceRegistry.LicensingService.Key, APIs.GoRout,
                   url => Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true }),
                   () => UserVerificationCodeForm.TryGetVerificationCode(CredentialTargets.GoRout, out var code) ? code : null)
        {
        }

        public GoRoutAPIService(Func<string> baseUrl, Func<string> licenseKey, string functionKey, Action<string> openBrowser, Func<string> askCode)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            _licenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            _functionKey = functionKey;
            _openBrowser = openBrowser;
            _askCode = askCode;
        }

        public bool IsConnected => _token != null && (!_token.IsExpired || !string.IsNullOrEmpty(_token.RefreshToken));

        /// <summary>
        /// Opens the sign-on page and exchanges the code the user types for a token. Already
        /// connected returns true at once; a cancelled code or a refused exchange returns false.
        /// </summary>
        public bool LoginSSO()
        {
            if (IsConnected)
                return true;

            var sso = Send<SsoUrlResponse>(new RestRequest("sso/url", Method.Get), false);
            if (string.IsNullOrEmpty(sso?.Url))
                throw new InvalidOperationException("GoRout did not return a sign-in page.");

            _openBrowser?.Invoke(sso.Url);

            var code = _askCode?.Invoke();
            if (string.IsNullOrWhiteSpace(code))
                return false;

            _token = Exchange(new SsoExchangeRequest { Token = code.Trim() });
            return _token != null;
        }

        public void Logout()
        {
            _token = null;
        }

        public IEnumerable<Practice> GetPractices()
        {
            var response = Send<GetPracticesResponse>(new RestRequest("practices", Method.Get), true);
            return response?.Practices ?? new List<Practice>();
        }

        public UploadPlayResponse UploadPlay(UploadPlayRequest request)
        {
            var restRequest = new RestRequest("plays", Method.Post) { AlwaysMultipartFormData = true };
            restRequest.AddParameter("name", request.Name ?? string.Empty);
            restRequest.AddParameter("practiceId", request.PracticeId.ToString());
            restRequest.AddParameter("blockId", request.BlockId ?? string.Empty);
            if (!string.IsNullOrEmpty(request.ImageBase64))
                restRequest.AddParameter("imageBase64", request.ImageBase64);
            if (request.Files != null)
            {
                foreach (var (bytes, fileName) in request.Files)
                    restRequest.AddFile("files", bytes, fileName, "image/png");
            }
            return Send<UploadPlayResponse>(restRequest, true);
        }

        private GoRoutToken Exchange(SsoExchangeRequest exchange)
        {
            var request = new RestRequest("sso/exchange", Method.Post);
            request.AddStringBody(JsonSerializer.Serialize(exchange), DataFormat.Json);
            var token = Send<GoRoutToken>(request, false);
            return string.IsNullOrEmpty(token?.Token) ? null : token;
        }

        /// <summary>
        /// Sends with the function key and licence id, and the bearer token when signed in; an
        /// expired token is exchanged for a new one first. A failed answer throws with its status.
        /// </summary>
        private T Send<T>(RestRequest request, bool signedIn) where T : class
        {
            if (signedIn)
            {
                if (_token == null)
                    throw new InvalidOperationException("Sign in to GoRout first.");
                if (_token.IsExpired)
                {
                    _token = string.IsNullOrEmpty(_token.RefreshToken) ? null : Exchange(new SsoExchangeRequest { RefreshToken = _token.RefreshToken });
                    if (_token == null)
                        throw new InvalidOperationException("The GoRout sign-in has expired; sign in again.");
                }
                request.AddHeader("Authorization", "Bearer " + _token.Token);
            }

            request.AddHeader("x-functions-key", _functionKey ?? string.Empty);
            request.AddHeader("x-lic-id", _licenseKey() ?? string.Empty);

            var client = new RestClient(new RestClientOptions(_baseUrl()) { MaxTimeout = (int)Timeout.TotalMilliseconds });
            var response = client.Execute(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized && signedIn)
                _token = null;
            if (!response.IsSuccessful)
                throw new InvalidOperationException($"GoRout answered {(int)response.StatusCode} to {request.Resource}: {response.ErrorMessage ?? response.Content}");

            return string.IsNullOrWhiteSpace(response.Content) ? null : JsonSerializer.Deserialize<T>(response.Content);
        }
    }
}
