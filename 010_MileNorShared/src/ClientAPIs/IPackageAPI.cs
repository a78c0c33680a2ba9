/*
 * Declares the package service calls: fetch a partner's root package, manage groups, users and
 * group membership inside a package folder, upload and fetch package JSON, and look up partners
 * and packages by email. PackageAPI implements it with one REST request per method.
 */
using MileNor.Shared.Models.Packages;
using System.Collections.Generic;

namespace MileNor.Shared.ClientAPIs
{
    public interface IPackageAPI
    {
        PackageRootResponse GetRootPackage(string partnerName);

        IEnumerable<PackageGroup> GetGroups(int packageFolderId);
        PackageGroup AddGroup(int packageFolderId, PackageGroup group);
        PackageGroup UpdateGroup(int packageFolderId, PackageGroup group);
        void RemoveGroup(int packageFolderId, int id);
        IEnumerable<PackageUser> GetUsers(int packageFolderId);
        PackageUser AddUser(int packageFolderId, PackageUser user);
        PackageUser UpdateUser(int packageFolderId, PackageUser user);
        void RemoveUser(int packageFolderId, int id);
        IEnumerable<PackageUser> AddGroupUsers(int packageFolderId, int id, IEnumerable<PackageUser> users);
        IEnumerable<PackageUser> RemoveGroupUsers(int packageFolderId, int id, IEnumerable<PackageUser> users);

        /// <summary>
        /// Upload takes the package already serialized as JSON text, while the options carry the
        /// folder ids, package name, file id and chosen groups and users.
        /// </summary>
        PackageUploadResult Upload(PackageUploadOptions uploadOptions, string packageAsJson);
        string GetPackageAsJson(string key, int fileId);
        bool PackageExists(int folderId, string packageName);

        /// <summary>
        /// These three look packages up by email and partner rather than by folder id.
        /// </summary>
        EmailPartnersResponse GetPartnersForEmail(string email);
        IEnumerable<Models.Folder.FolderItem> GetPartnerEmailPackages(string email, string partner);
        string GetPartnerEmailPackageAsJson(string email, string partner, int folderItemId);
    }
}
