/*
 * Wraps the folder endpoints of the application API: listing a parent's children, creating,
 * renaming and deleting folders. Each call builds a request whose path is the folder or parent id,
 * relative to the shared client's folders base URL. It runs the request, passes the response to
 * EnsureResponseWasSuccessful, then returns the deserialized body.
 */
using System.Collections.Generic;
using MileNor.Shared.Extensions;
using MileNor.Shared.Interfaces;
using MileNor.Shared.Models.Folder;
using RestSharp;

namespace MileNor.Shared.ClientAPIs;

public class FolderAPI : IFolderAPI
{
    private readonly IApiConfiguration _config;

    /// <summary>
    /// Created on first access and reused after that. The host, function key and license key are
    /// read from the configuration only at that moment, so later changes to the configuration don't
    /// reach this client.
    /// </summary>
    private RestClient client
    {
        get
        {
            if (_client is null)
            {
                // The trailing slash makes request paths relative to it, for example id 42
                // resolves to {ApplicationAPIHost}/folders/42.
                var options = new RestClientOptions($"{_config.ApplicationAPIHost}/folders/");
                _client = new RestClient(options);
                _client.AddDefaultHeader("x-functions-key", _config.FunctionKey);
                _client.AddDefaultHeader("x-lic-id", _config.LicenseKey);
            }
            return _client;
        }
    }
    private RestClient _client = null!;

    public FolderAPI(IApiConfiguration config)
    {
        _config = config;
    }

    /// <summary>
    /// These are explicit interface implementations, so the members are reachable only through an
    /// IFolderAPI reference.
    /// </summary>
    IEnumerable<FolderItem> IFolderAPI.GetFoldersForParentId(int parentId)
    {
        var request = new RestRequest($"{parentId}");
        var response = client.Execute<IEnumerable<FolderItem>>(request);
        client.EnsureResponseWasSuccessful(request, response);
        return response.Data!;
    }

    FolderItem IFolderAPI.AddFolder(int parentId, string name)
    {
        var request = new RestRequest($"{parentId}", Method.Post);
        request.AddJsonBody(new FolderRequest { Name = name });
        var response = client.Execute<FolderItem>(request);
        client.EnsureResponseWasSuccessful(request, response);
        return response.Data!;
    }

    FolderItem IFolderAPI.RenameFolder(int folderId, string name)
    {
        var request = new RestRequest($"{folderId}", Method.Patch);
        request.AddJsonBody(new FolderRequest { Name = name });
        var response = client.Execute<FolderItem>(request);
        client.EnsureResponseWasSuccessful(request, response);
        return response.Data!;
    }

    void IFolderAPI.RemoveFolder(int folderId)
    {
        var request = new RestRequest($"{folderId}", Method.Delete);
        var response = client.Execute(request);
        client.EnsureResponseWasSuccessful(request, response);
    }
}
