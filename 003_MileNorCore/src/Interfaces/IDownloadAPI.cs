/*
 * Declares access to a download source: fetching a link's file to a path, listing downloads and
 * installation profiles asynchronously, and looking up new or beta versions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using MileNor.Core.Activity;

namespace MileNor.Core.Interfaces
{
    public interface IDownloadAPI
    {
        string DownloadFile(string path, DownloadLink download);
        Task<IEnumerable<DownloadLink>> GetDownloads();
        Task<IEnumerable<InstallationProfileDownload>> GetInstallationProfiles();
        DownloadLink GetNewVersion();
        DownloadLink GetLatestBeta();
        Task<bool> NewVersionAvailable(string currentVersion);
    }
}
