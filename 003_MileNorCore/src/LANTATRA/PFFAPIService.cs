using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// The older add-in's LANTATRA play card service (VisioLANTATRAImportController,
    /// PowerPointLANTATRAImportController): sends the plays with the import's diagram settings and
    /// gets back each play's card, placed and scaled, with the play's data.
    /// </summary>
    public static class PFFAPIService
    {
        private static readonly string playCardsResource = "playcards";
        // the older add-in's hosts, chosen by its HostEnvironments setting (as Constants does)
        private static readonly Interfaces.IHostService Hosts = new Services.HostService();

        public static IEnumerable<PlayCardCloud> DownloadPlayCards(IEnumerable<PlayData> playData, ImportOptions options, string key)
        {
            var client = new RestClient(Hosts.LANTATRAHost);
            // RestSharp's own settings but for the names: the play data's column names (dictionary keys) go out as they are
            client.UseNewtonsoftJson(new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
                NullValueHandling = NullValueHandling.Ignore,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            });

            var request = new RestRequest(playCardsResource, Method.Post);
            request.AddHeader("x-lic-id", key ?? "");
            request.AddJsonBody(new PlayCardRequest
            {
                Plays = playData.ToArray(),
                Configuration = new ConfigurationOverride(options),
                League = options.League
            });

            var response = client.Execute<List<PlayCardResponse>>(request);
            if (!response.IsSuccessful)
                throw new Exception("The LANTATRA play cards could not be downloaded: " + (response.ErrorMessage ?? response.StatusCode.ToString()));

            return response.Data?.Where(x => x.PlayCard != null).Select(x =>
            {
                x.PlayCard.Data = x.Data;
                return x.PlayCard;
            }).ToList();
        }
    }
}
