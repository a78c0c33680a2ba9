using System.Collections.Generic;

namespace MileNor.Core.Models
{
    /// <summary>
    /// The older add-in's downloads: checks for a new version, shows the downloads dialog and
    /// installs the new version.
    /// </summary>
    public interface IDownloadFile
    {
        bool NewVersionAvailable();

        List<PlayDiagramSettings> ShowDownloads();

        void InstallNewVersion();
    }
}
