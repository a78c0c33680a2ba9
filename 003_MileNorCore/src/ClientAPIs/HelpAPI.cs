/*
 * Fetches help links from the application API with a GET to the help links resource.
 */
using MileNor.Core.Extensions;
using MileNor.Core.Models.Help;
using RestSharp;
using System.Collections.Generic;

namespace MileNor.Core.ClientAPIs
{
  public class HelpAPI : IHelpAPI
  {
    private static readonly string linksResource = "links";

    private RestClient _client = null;

    private RestClient client
    {
      get
      {
        if (_client == null)
        {
          // The trailing slash keeps the help segment, so the links resource resolves under
          // host/help/links; the license key header is fixed when the client is first built.
          var options = new RestClientOptions(ServiceRegistry.HostService.ApplicationAPIHost + "/help/");
          _client = new RestClient(options);
          _client.AddDefaultHeader("x-functions-key", APIs.FunctionKey);
          _client.AddDefaultHeader("x-lic-id", ServiceRegistry.LicensingService.Key);
        }
        return _client;
      }
    }

    public IEnumerable<HelpLinks> GetHelpLinks()
    {
      var request = new RestRequest(linksResource, Method.Get);
      var response = client.Execute<IEnumerable<HelpLinks>>(request);
      client.EnsureResponseWasSuccessful(request, response);
      return response.Data;
    }
  }
}
