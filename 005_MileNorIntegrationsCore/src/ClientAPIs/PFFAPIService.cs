using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.LANTATRA;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Talks to the LANTATRA render service:
    ///   POST playcards   {plays, configuration, league} -> [{playId, playCard, data}]
    ///   POST diagrams    {playIds, configuration, league} -> {svgs: [{play_id, svg}], league}
    /// Requests are written with the names that the request models give (camel case), the
    /// configuration with its own; answers are read by the models' names.
    /// </summary>
    public class PFFAPIService : IPFFAPIService
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(170);

        private static readonly JsonSerializerSettings RequestSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() }
        };

        private readonly Func<string> _baseUrl;
        private readonly Func<string> _licenseKey;
        private readonly string _functionKey;

        /// <summary>The add-in's own service: the LANTATRA host and the licence key come from the registry.</summary>
        public PFFAPIService()
            : this(() => ServiceRegistry.HostService.LANTATRAHost, () => ServiceRegistry.LicensingService.Key, APIs.LANTATRA)
        {
        }

        public PFFAPIService(Func<string> baseUrl, Func<string> licenseKey, string functionKey)
        {
            _baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            _licenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            _functionKey = functionKey;
        }

        /// <summary>The play cards of the plays, drawn with the configuration and its league.</summary>
        public IEnumerable<PlayCardSvg> GetPlayCards(IEnumerable<PlayData> playData, ConfigurationOverride config)
        {
            var request = new PlayCardRequest { Plays = (playData ?? Enumerable.Empty<PlayData>()).ToArray(), Configuration = config, League = config?.League };
            var cards = Post<List<PlayCardResponse>>("playcards", request) ?? new List<PlayCardResponse>();
            return cards.Select(c => c.PlayCard).ToList();
        }

        public IEnumerable<SvgResult> GetPlayDiagrams(IEnumerable<int> playIds, string league, ConfigurationOverride config = null)
        {
            var request = new DiagramRequest { PlayIds = (playIds ?? Enumerable.Empty<int>()).ToArray(), League = league, Configuration = config };
            return Post<DiagramResult>("diagrams", request)?.Svgs ?? new List<SvgResult>();
        }

        private T Post<T>(string resource, object body) where T : class
        {
            var request = new RestRequest(resource, Method.Post);
            request.AddHeader("x-functions-key", _functionKey ?? string.Empty);
            request.AddHeader("x-lic-id", _licenseKey() ?? string.Empty);
            request.AddStringBody(JsonConvert.SerializeObject(body, RequestSettings), DataFormat.Json);

            var client = new RestClient(new RestClientOptions(_baseUrl()) { MaxTimeout = (int)Timeout.TotalMilliseconds });
            var response = client.Execute(request);
            if (!response.IsSuccessful)
                throw new InvalidOperationException($"LANTATRA answered {(int)response.StatusCode} to {resource}: {response.ErrorMessage ?? response.Content}");

            return string.IsNullOrWhiteSpace(response.Content) ? null : System.Text.Json.JsonSerializer.Deserialize<T>(response.Content);
        }
    }
}
