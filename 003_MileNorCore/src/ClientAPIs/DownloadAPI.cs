/*
 * Talks to the application API about installable files: listing downloads and installation
 * profiles, checking for a newer version, fetching the latest release or beta link, and saving a
 * file to disk. Every call posts a JSON body carrying the license key, and all but the version
 * check also send a product id and the host Office application. All requests share one lazily
 * built REST client that carries the functions key header. Listing and version checks are
 * asynchronous, while the latest-link lookups and the file download block on the request.
 */
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Activity;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace MileNor.Core.ClientAPIs
{
  internal class DownloadAPI : IDownloadAPI
  {
    private static readonly string downloadsResource = "downloads";
    private static readonly string installationProfilesResource = "installationprofiles";
    private static readonly string versionCheckResource = "versionchecks";
    private static readonly string getLatestResource = "getlatest";

    /// <summary>
    /// Maps the configured product id to the product id requested by GetLatestBeta; for example, a
    /// configured id of 12 sends ProductId 222. Products missing here have no beta lookup.
    /// </summary>
    private static readonly Dictionary<int, int> betaDownloadIds = new Dictionary<int, int>() {
      { 1, 7 },
      { 12, 222 },
      { 13, 225 },
      { 16, 303 },

    };

    private RestClient _client = null;

    /// <summary>
    /// Created on the first request, reading the host then; later host changes do not reach this
    /// instance.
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

    async Task<IEnumerable<DownloadLink>> IDownloadAPI.GetDownloads()
    {
      var toPost = new DownloadRequest {
        Key = ServiceRegistry.LicensingService.Key,
        ProductId = ServiceRegistry.ConfigurationService.ProductId,
        OfficeApp = ServiceRegistry.AddInEnvironment.OfficeApplication
      };

      var request = new RestRequest(downloadsResource, Method.Post).AddJsonBody(toPost);
      var response = await client.ExecuteAsync<List<DownloadLink>>(request);
      client.EnsureResponseWasSuccessful(request, response);
      return response.Data;
    }

    async Task<IEnumerable<InstallationProfileDownload>> IDownloadAPI.GetInstallationProfiles()
    {
      var toPost = new DownloadRequest {
        Key = ServiceRegistry.LicensingService.Key,
        ProductId = ServiceRegistry.ConfigurationService.ProductId,
        OfficeApp = ServiceRegistry.AddInEnvironment.OfficeApplication
      };

      var request = new RestRequest(installationProfilesResource, Method.Post).AddJsonBody(toPost);
      var response = await client.ExecuteAsync<List<InstallationProfileDownload>>(request);
      client.EnsureResponseWasSuccessful(request, response);
      return response.Data;
    }

    async Task<bool> IDownloadAPI.NewVersionAvailable(string currentVersion)
    {
      var toPost = new VersionCheck {
        Key = ServiceRegistry.LicensingService.Key,
        Version = currentVersion
      };

      var request = new RestRequest(versionCheckResource, Method.Post).AddJsonBody(toPost);
      // The same VersionCheck type carries both the request and the answer; only its
      // NewVersionAvailable flag is read back.
      var response = await client.ExecuteAsync<VersionCheck>(request);
      client.EnsureResponseWasSuccessful(request, response);
      return response.Data.NewVersionAvailable;
    }

    DownloadLink IDownloadAPI.GetNewVersion()
    {
      var toGetLatest = new DownloadRequest {
        Key = ServiceRegistry.LicensingService.Key,
        ProductId = ServiceRegistry.ConfigurationService.ProductId,
        OfficeApp = ServiceRegistry.AddInEnvironment.OfficeApplication
      };

      var request = new RestRequest(getLatestResource, Method.Post).AddJsonBody(toGetLatest);
      // Synchronous, unlike the listing calls, so the caller blocks until the server answers.
      var response = client.Execute<DownloadLink>(request);
      client.EnsureResponseWasSuccessful(request, response);
      return response.Data;
    }

    DownloadLink IDownloadAPI.GetLatestBeta()
    {
      // Returns null without any request when the current product has no beta entry.
      if (!betaDownloadIds.TryGetValue(ServiceRegistry.ConfigurationService.ProductId, out int betaProductId))
        return null;

      var toGetLatest = new DownloadRequest {
        Key = ServiceRegistry.LicensingService.Key,
        ProductId = betaProductId,
        OfficeApp = ServiceRegistry.AddInEnvironment.OfficeApplication
      };

      var request = new RestRequest(getLatestResource, Method.Post).AddJsonBody(toGetLatest);
      var response = client.Execute<DownloadLink>(request);
      client.EnsureResponseWasSuccessful(request, response);
      return response.Data;
    }

    string IDownloadAPI.DownloadFile(string path, DownloadLink download)
    {
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }

      var toPost = new DownloadRequest {
        Key = ServiceRegistry.LicensingService.Key,
        ProductId = ServiceRegistry.ConfigurationService.ProductId,
        OfficeApp = ServiceRegistry.AddInEnvironment.OfficeApplication
      };

      // The download id goes in the path, e.g. downloads/42, while the body still identifies the
      // license, product and Office application.
      var request = new RestRequest($"{downloadsResource}/{download.DownloadId}", Method.Post).AddJsonBody(toPost);
      // The file name comes from the server's link, so the saved file lands directly inside path.
      var filePath = Path.Combine(path, download.FileName);
      
      try
      {
        var response = client.Execute(request);

        // An unsuccessful response is thrown here and then rewrapped by the catch below, giving a
        // message like "Failed to download file: Download failed: " followed by the error text.
        if (!response.IsSuccessful)
        {
          throw new Exception("Download failed: " + response.ErrorMessage);
        }

        // File.Create truncates any existing file of the same name, so a repeated download
        // overwrites it.
        using (var fs = File.Create(filePath))
        {
          fs.Write(response.RawBytes, 0, response.RawBytes.Length);
        }
        return filePath;
      }
      catch (Exception ex)
      {
        throw new Exception("Failed to download file: " + ex.Message, ex);
      }
    }
  }
}
