/*
 * Wraps a REST package service. Each method builds a RestRequest whose path is relative to a
 * RestClient built lazily from IApiConfiguration, and sends it synchronously with Execute. The
 * request and response then go to EnsureResponseWasSuccessful, and the method returns the
 * deserialized Data or one field of it. Paths put the folder, partner or email segment first and a
 * resource name from the static fields after it, so folder 7 and group 3 give "7/groups/3".
 */
using MileNor.Shared.Extensions;
using MileNor.Shared.Interfaces;
using MileNor.Shared.Models.Packages;
using RestSharp;
using System.Collections.Generic;

namespace MileNor.Shared.ClientAPIs
{
    public class PackageAPI : IPackageAPI
    {
        /// <summary>
        /// Read only when the client is first built, so configuration changes made after that do
        /// not reach the cached client.
        /// </summary>
        IApiConfiguration _config;
        RestClient? _client = null;
        /// <summary>
        /// Builds the RestClient on first access and keeps it in _client for every later request.
        /// </summary>
        RestClient client
        {
            get
            {
                if (_client is null)
                {
                    // When configured, every resource path below is resolved against
                    // ApplicationAPIHost plus "/packages/".
                    if (_config.IsInitialized)
                    {
                        var apiHost = _config.ApplicationAPIHost + "/packages/";
                        var options = new RestClientOptions(apiHost);
                        _client = new RestClient(options);
                        // Both keys become default headers, sent with every request made through
                        // this client.
                        _client.AddDefaultHeader("x-functions-key", _config.FunctionKey);
                        _client.AddDefaultHeader("x-lic-id", _config.LicenseKey);
                    }
                    else
                    {
                        // Without an initialized configuration, a fixed default host is used and
                        // only the function key header is added; no license header is set.
                        var apiHost = "https://applicationapi.packagehost.example/api/packages/";
                        var options = new RestClientOptions(apiHost);
                        _client = new RestClient(options);
                        _client.AddDefaultHeader("x-functions-key", _config.FunctionKey);
                    }
                }
                return _client;
            }
        }
        /// <summary>
        /// Path segments shared by the methods below, each placed after a folder id.
        /// </summary>
        static readonly string rootResource = "root";
        static readonly string groupsResource = "groups";
        static readonly string usersResource = "users";
        static readonly string uploadsResource = "uploads";
        static readonly string existsResource = "exists";

        public PackageAPI(IApiConfiguration config)
        {
            _config = config;
        }

        /// <summary>
        /// GET {partnerName}/root, with the partner name inserted into the path as given.
        /// </summary>
        PackageRootResponse IPackageAPI.GetRootPackage(string partnerName)
        {
            var request = new RestRequest($"{partnerName}/{rootResource}");
            var response = client.Execute<PackageRootResponse>(request);
            // Every method passes the request and response here before reading Data.
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        IEnumerable<PackageGroup> IPackageAPI.GetGroups(int packageFolderId)
        {
            var request = new RestRequest($"{packageFolderId}/{groupsResource}");
            var response = client.Execute<IEnumerable<PackageGroup>>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        PackageGroup IPackageAPI.AddGroup(int packageFolderId, PackageGroup group)
        {
            var request = new RestRequest($"{packageFolderId}/{groupsResource}", Method.Post);
            request.AddJsonBody(group);
            var response = client.Execute<PackageGroup>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        PackageGroup IPackageAPI.UpdateGroup(int packageFolderId, PackageGroup group)
        {
            // The group's own Id selects the target in the path, and the whole group is sent as
            // the JSON body of a PATCH.
            var request = new RestRequest($"{packageFolderId}/{groupsResource}/{group.Id}", Method.Patch);
            request.AddJsonBody(group);
            var response = client.Execute<PackageGroup>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }
        void IPackageAPI.RemoveGroup(int packageFolderId, int id)
        {
            var request = new RestRequest($"{packageFolderId}/{groupsResource}/{id}", Method.Delete);
            // The body is deserialized as a group, but nothing is returned to the caller.
            var response = client.Execute<PackageGroup>(request);
            client.EnsureResponseWasSuccessful(request, response);
        }

        IEnumerable<PackageUser> IPackageAPI.GetUsers(int packageFolderId)
        {
            var request = new RestRequest($"{packageFolderId}/{usersResource}");
            var response = client.Execute<IEnumerable<PackageUser>>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        PackageUser IPackageAPI.AddUser(int packageFolderId, PackageUser user)
        {
            var request = new RestRequest($"{packageFolderId}/{usersResource}", Method.Post);
            request.AddJsonBody(user);
            var response = client.Execute<PackageUser>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        PackageUser IPackageAPI.UpdateUser(int packageFolderId, PackageUser user)
        {
            var request = new RestRequest($"{packageFolderId}/{usersResource}/{user.Id}", Method.Patch);
            request.AddJsonBody(user);
            var response = client.Execute<PackageUser>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }
        void IPackageAPI.RemoveUser(int packageFolderId, int id)
        {
            var request = new RestRequest($"{packageFolderId}/{usersResource}/{id}", Method.Delete);
            var response = client.Execute<PackageUser>(request);
            client.EnsureResponseWasSuccessful(request, response);
        }

        IEnumerable<PackageUser> IPackageAPI.AddGroupUsers(int packageFolderId, int id, IEnumerable<PackageUser> users)
        {
            // Posts the user list to {folder}/groups/{id}/users and returns the users the service
            // sends back.
            var request = new RestRequest($"{packageFolderId}/{groupsResource}/{id}/{usersResource}", Method.Post);
            request.AddJsonBody(users);
            var response = client.Execute<IEnumerable<PackageUser>>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        IEnumerable<PackageUser> IPackageAPI.RemoveGroupUsers(int packageFolderId, int id, IEnumerable<PackageUser> users)
        {
            // Removal uses PATCH on the same path that AddGroupUsers posts to, so only the HTTP
            // method tells the two apart.
            var request = new RestRequest($"{packageFolderId}/{groupsResource}/{id}/{usersResource}", Method.Patch);
            request.AddJsonBody(users);
            var response = client.Execute<IEnumerable<PackageUser>>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        PackageUploadResult IPackageAPI.Upload(PackageUploadOptions uploadOptions, string packageAsJson)
        {
            // Copies the chosen groups, users, package name and file id from the options into the
            // body, together with the package JSON.
            var uploadRequest = new PackageUploadRequest
            {
                GroupIds = uploadOptions.SelectedGroupIds,
                UserIds = uploadOptions.SelectedUserIds,
                PackageName = uploadOptions.PackageName,
                FileId = uploadOptions.FileId,
                PackageAsJson = packageAsJson,
            };
            // Folder ids travel in the path, not the body: PackageFolderId 7 and FolderItemId 12
            // give "7/uploads/12".
            var request = new RestRequest($"{uploadOptions.PackageFolderId}/{uploadsResource}/{uploadOptions.FolderItemId}", Method.Post);
            request.AddJsonBody(uploadRequest);

            var response = client.Execute<PackageUploadResult>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        bool IPackageAPI.PackageExists(int folderId, string packageName)
        {
            // GET {folderId}/exists/{packageName}, and only the Exists flag of the reply is
            // returned.
            var request = new RestRequest($"{folderId}/{existsResource}/{packageName}");
            var response = client.Execute<ExistsResponse>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data.Exists;
        }

        string IPackageAPI.GetPackageAsJson(string? key, int fileId)
        {
            // The path is just the file id, for example "42", and the caller's key is sent as
            // x-lic-id on this request only.
            var request = new RestRequest($"{fileId}");
            request.AddHeader("x-lic-id", key);
            var response = client.Execute<PackageFileResponse>(request);
            client.EnsureResponseWasSuccessful(request, response);
            // Returns the package text from AsJsonString rather than the response object.
            return response.Data.AsJsonString;
        }

        EmailPartnersResponse IPackageAPI.GetPartnersForEmail(string email)
        {
            // Email lookups put the address first, then "partners", then optionally a partner and
            // an item id.
            var request = new RestRequest($"{email}/partners");
            var response = client.Execute<EmailPartnersResponse>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        IEnumerable<Models.Folder.FolderItem> IPackageAPI.GetPartnerEmailPackages(string email, string partner)
        {
            var request = new RestRequest($"{email}/partners/{partner}");
            var response = client.Execute<IEnumerable<Models.Folder.FolderItem>>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }

        string IPackageAPI.GetPartnerEmailPackageAsJson(string email, string partner, int folderItemId)
        {
            // Fetches one item for an email and partner; folder item 5 gives
            // "{email}/partners/{partner}/items/5". Its JSON text is returned.
            var request = new RestRequest($"{email}/partners/{partner}/items/{folderItemId}");
            var response = client.Execute<PackageFileResponse>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data.AsJsonString;
        }
    }
}
