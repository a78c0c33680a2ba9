/*
 * Declares install actions: listing files by type and installation profiles, installing a link to
 * an optional path, updating to a new version and showing release notes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MileNor.Core.Activity;

namespace MileNor.Core.Interfaces
{
	public interface IInstallService
	{
		Task<IEnumerable<DownloadLink>> GetFileListForType(string type);

		Task<IEnumerable<InstallationProfileDownload>> GetInstallationProfiles();

		void Install(DownloadLink toDownload, string path = null);

		void InstallNewVersion();

		void ShowReleaseNotes(bool newerVersionAvailable);

		Task<bool> NewVersionAvailable(string currentVersion);
	}
}
