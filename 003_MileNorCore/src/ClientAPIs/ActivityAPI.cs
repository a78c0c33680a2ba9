/*
 * Sends activity messages to the application API by posting each one as JSON to the activities
 * resource. It uses one REST client that is built once and reused for every call.
 */
using System.Threading.Tasks;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Activity;
using RestSharp;

namespace MileNor.Core.ClientAPIs
{
    public class ActivityAPI : IActivityAPI
    {
        private RestClient _client = null;

        /// <summary>
        /// Built on first use, so the host is read from ServiceRegistry at that moment; a null host
        /// gives an empty base URL.
        /// </summary>
        private RestClient client
        {
            get
            {
                if (_client == null)
                {
                    var options = new RestClientOptions(ServiceRegistry.HostService.ApplicationAPIHost ?? "");
                    _client = new RestClient(options);
                    _client.AddDefaultHeader("x-functions-key", APIs.FunctionKey);
                }
                return _client;
            }
        }

        async Task IActivityAPI.AddActivity(ActivityMessage activity)
        {
            var request = new RestRequest("activities", Method.Post).AddJsonBody(activity);
            RestResponse response = await client.ExecuteAsync(request);
            client.EnsureResponseWasSuccessful(request, response);
        }
    }
}
