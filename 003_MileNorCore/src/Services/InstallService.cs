/*
 * Lists downloadable items and installation profiles from the download API, downloads a chosen
 * item and installs it according to the suffix of the downloaded file name. Install picks a target
 * folder, downloads into it and dispatches by suffix: MSI installers are launched; zip archives
 * are either registered whole or extracted and registered as libraries or settings; column-set and
 * cutup-definition files become settings; any other file becomes a library. The remaining methods
 * handle updates: checking for a newer version, prompting the user and opening its download page,
 * and showing release notes, trying beta notes first for beta testers. A wait panel is shown
 * around each remote lookup and hidden in a finally block.
 */
using MileNor.Core.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Activity;
using MileNor.Core.Structs;

namespace MileNor.Core.Services
{
    public class InstallService : IInstallService
    {
        /// <summary>
        /// Supplies download lists, profiles, version data and the file downloads themselves; it is
        /// set once by the constructor.
        /// </summary>
        private readonly IDownloadAPI _downloadAPI;
        private const string urlFormat = "https://downloads.example/publish/1033/{0}/MileNor.Setup.msi";

        public InstallService(IDownloadAPI downloadAPI)
        {
            _downloadAPI = downloadAPI;
        }

        async Task<IEnumerable<DownloadLink>> IInstallService.GetFileListForType(string type)
        {
            var downloadLinks = await _downloadAPI.GetDownloads();
            // Folder types match regardless of case, and results are sorted by Name. Filtering and
            // sorting are deferred until the sequence is enumerated, and a type with no match
            // yields an empty sequence.
            return downloadLinks.Where(x => x.FolderType.Equals(type, StringComparison.OrdinalIgnoreCase)).OrderBy(x => x.Name);
        }

        async Task<IEnumerable<InstallationProfileDownload>> IInstallService.GetInstallationProfiles()
        {
            return await _downloadAPI.GetInstallationProfiles();
        }

        void IInstallService.Install(DownloadLink toDownload, string path)
        {
            Install(toDownload, path);
        }

        private void Install(DownloadLink toDownload, string path)
        {
            // A null or empty path falls back to a Downloads folder under the app's temp path. The
            // folder is created if it is missing, because both the download and the extraction
            // write into it.
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(ServiceRegistry.AddInEnvironment.AppTempPath, "Downloads");
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The returned file name, not the link's FolderType, picks the install route;
            // FolderType only matters inside the chosen branch.
            string filename = _downloadAPI.DownloadFile(path, toDownload);
            switch (GetFileInstallType(filename))
            {
                case FileInstallType.Msi:
                    RunMSI(filename);
                    break;
                case FileInstallType.Zip:
                // Plain zips and configuration zips both go through InstallZip, which uses
                // FolderType to decide whether to extract.
                case FileInstallType.Lantatra:
                    InstallZip(toDownload, path, filename);
                    break;
                case FileInstallType.File:
                    InstallFile(toDownload, filename);
                    break;
                case FileInstallType.Cs:
                    // Column-set and cutup-definition files are registered as settings under their
                    // downloaded path, with no file list.
                    ServiceRegistry.SettingsService.Default.AddSettings(toDownload.FolderType, filename, null);
                    break;
                case FileInstallType.Cd:
                    ServiceRegistry.SettingsService.Default.AddSettings(toDownload.FolderType, filename, null);
                    break;
            }
        }

        async Task<bool> IInstallService.NewVersionAvailable(string currentVersion)
        {
            // When the environment reports no internet, the API is not called and no update is
            // reported.
            if (ServiceRegistry.AddInEnvironment.IsInternetAvailable())
            {
                return await _downloadAPI.NewVersionAvailable(currentVersion);
            }
            return false;
        }

        private void InstallFile(DownloadLink toDownload, string filename)
        {
            // Only library and master folder types accept a single file. The library entry points
            // at the file's folder, not at the file, and any other folder type throws
            // ArgumentException out of Install.
            if (toDownload.FolderType.IsLibrary() || toDownload.FolderType.IsMaster())
            {
                JALRITECLibrary library = new JALRITECLibrary()
                {
                    Name = toDownload.Name,
                    Path = Path.GetDirectoryName(filename),
                };
                ServiceRegistry.SettingsService.Default.AddLibrary(toDownload.FolderType, library);
            }
            else
            {
                throw new ArgumentException(filename + " is not a valid file for " + toDownload.FolderType + " settings.", nameof(filename));
            }
        }

        private void InstallZip(DownloadLink toDownload, string path, string filename)
        {
            // Configuration archives are registered as the zip file itself and are not extracted.
            if (toDownload.FolderType.IsLANTATRAConfiguration())
            {
                ServiceRegistry.SettingsService.Default.AddSettings(toDownload.FolderType, filename, null);
            }
            else
            {
                var files = ExtractZip(toDownload, path, filename);
                // Archive folder types are extracted only; nothing is added to settings.
                if (!toDownload.FolderType.IsArchive())
                {
                    if (toDownload.FolderType.IsLibrary())
                    {
                        ServiceRegistry.SettingsService.Default.AddLibraries(toDownload.FolderType, path, files);
                    }
                    else if (toDownload.FolderType.IsMaster())
                    {
                        // For master types, ExtractZip puts the extraction root first in its list,
                        // so FirstOrDefault yields that folder's full path.
                        ServiceRegistry.SettingsService.Default.AddLibrary(toDownload.FolderType, new JALRITECLibrary()
                        {
                            Name = toDownload.Name,
                            Path = files.FirstOrDefault()
                        });
                    }
                    else
                    {
                        ServiceRegistry.SettingsService.Default.AddSettings(toDownload.FolderType, path, files);
                    }
                }
            }
            // The downloaded zip is deleted after the branch above completes; if that branch
            // throws, the zip stays on disk.
            File.Delete(filename);
        }

        private IEnumerable<string> ExtractZip(DownloadLink download, string folder, string zipFilename)
        {
            // Collects each relative folder name found in the archive once; for master types the
            // full extraction root comes first.
            var returnFiles = new List<string>();
            // Root-level entries, which have no folder part, are put into a folder named from the
            // download's Name made valid for the file system.
            var subFolder = FileHelper.MakeValidFileName(download.Name, "_");

            if (download.FolderType.IsMaster())
            {
                folder = Path.Combine(folder, subFolder);
                returnFiles.Add(folder);
            }

            using (ZipArchive archive = ZipFile.OpenRead(zipFilename))
            {
                foreach (var entry in archive.Entries)
                {
                    // Entries with a name and compressed data are written out; folder entries only
                    // ensure that their folder exists. For example, "set/a.txt" is written to
                    // folder\set\a.txt and "set" is recorded, while "b.txt" goes under the
                    // subfolder derived from the download's Name.
                    if (entry.CompressedLength > 0 && !string.IsNullOrEmpty(entry.Name))
                    {
                        string zipFolder = Path.GetDirectoryName(entry.FullName);
                        if (string.IsNullOrEmpty(zipFolder)) zipFolder = subFolder;

                        string newFolder = Path.Combine(folder, zipFolder);
                        // The check runs before anything is created or opened, so an entry whose
                        // relative path climbs out of the root with ".." stops the extraction with
                        // an IOException. Files already written by earlier entries remain.
                        EnsureWithinFolder(folder, newFolder, entry.FullName);
                        if (!returnFiles.Contains(zipFolder)) returnFiles.Add(zipFolder);
                        if (!Directory.Exists(newFolder)) Directory.CreateDirectory(newFolder);

                        string newFilename = Path.Combine(newFolder, entry.Name);
                        // Existing files are kept rather than overwritten, so extracting the same
                        // archive again leaves the earlier copies in place.
                        if (!File.Exists(newFilename))
                        {
                            using (FileStream writer = File.OpenWrite(newFilename))
                            using (Stream reader = entry.Open())
                            {
                                reader.CopyTo(writer);
                            }
                        }
                    }
                    else
                    {
                        string zipFolder = Path.GetDirectoryName(entry.FullName);
                        if (string.IsNullOrEmpty(zipFolder)) zipFolder = subFolder;
                        string newFolder = Path.Combine(folder, zipFolder);
                        EnsureWithinFolder(folder, newFolder, entry.FullName);
                        if (!Directory.Exists(newFolder)) Directory.CreateDirectory(newFolder);
                    }
                }
            }
            return returnFiles;
        }

        private static void EnsureWithinFolder(string folder, string target, string entryName)
        {
            // Both paths are made absolute and stripped of trailing separators, so "C:\Dl\" and
            // "C:\Dl" compare equal.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(target).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The target must equal the root or begin with the root plus a separator, ignoring
            // case. With root C:\Dl, C:\Dl\set passes but C:\Dl2\set fails, although a bare prefix
            // test would accept it.
            if (!string.Equals(full, root, StringComparison.OrdinalIgnoreCase) &&
                !full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Zip entry '" + entryName + "' lies outside the extraction folder.");
            }
        }

        private void RunMSI(string filename)
        {
            // The installer is launched and not waited for; Install returns as soon as the process
            // starts.
            System.Diagnostics.Process.Start(filename);
        }

        private FileInstallType GetFileInstallType(string filename)
        {
            // Order matters: the configuration-zip suffix is tested before ".zip", because a name
            // such as team.jalritec.zip also ends in ".zip". Any name that matches no suffix is
            // treated as a plain file.
            if (filename.EndsWith(FileExtensions.Msi, StringComparison.OrdinalIgnoreCase))
            {
                return FileInstallType.Msi;
            }
            else if (filename.EndsWith(FileExtensions.Lantatra, StringComparison.OrdinalIgnoreCase))
            {
                return FileInstallType.Lantatra;
            }
            else if (filename.EndsWith(FileExtensions.Zip, StringComparison.OrdinalIgnoreCase))
            {
                return FileInstallType.Zip;
            }
            else if (filename.EndsWith(FileExtensions.ColumnSet, StringComparison.OrdinalIgnoreCase))
            {
                return FileInstallType.Cs;
            }
            else if (filename.EndsWith(FileExtensions.CutupDefinition, StringComparison.OrdinalIgnoreCase))
            {
                return FileInstallType.Cd;
            }
            else
            {
                return FileInstallType.File;
            }
        }

        private struct FileExtensions
        {
            public const string Msi = ".msi";
            public const string Zip = ".zip";
            public const string Lantatra = "jalritec.zip";
            public const string ColumnSet = "jalritec.cs";
            public const string CutupDefinition = "jalritec.cd";
        }

        private enum FileInstallType
        {
            Msi,
            Zip,
            Lantatra,
            File,
            Cs,
            Cd,
        }

        void IInstallService.InstallNewVersion()
        {
            DownloadLink newVersion = null;

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Get new version details...");
                newVersion = _downloadAPI.GetNewVersion();
            }
            catch (Exception ex)
            {
                // A failed lookup is reported and leaves newVersion null, so the method returns
                // once the wait panel is hidden.
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to get new version details", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            if (newVersion == null) return;

            var settings = ServiceRegistry.SettingsService.Default;
            // When no settings object exists, the "show when available" box starts checked.
            var checked_ = settings?.ShowWhenNewVersionIsAvailable ?? true;

            bool install = MileNor.Core.Forms.InstallUpdateForm.ShowInstallUpdateForm(newVersion, checked_, out bool nowChecked);

            // The preference is saved only when settings exist and the user changed the box. A
            // save failure is reported but does not block the install step.
            if (settings != null && checked_ != nowChecked)
            {
                try
                {
                    settings.ShowWhenNewVersionIsAvailable = nowChecked;
                    settings.Save();
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Failed to save update prompt preference.", ex, null, true);
                }
            }

            // Installing means opening the version's download URL in a browser; nothing is
            // downloaded or run here.
            if (install)
            {
                try
                {
                    if (!string.IsNullOrEmpty(newVersion.DownloadUrl))
                    {
                        ServiceRegistry.WindowService.OpenBrowserWindow(newVersion.DownloadUrl);
                    }
                    else
                    {
                        ServiceRegistry.MessageService.HandleWarning("The download URL for the new version is not available, please contact MileNor Support.");
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while trying to install the new version", ex);
                }
            }
        }

        void IInstallService.ShowReleaseNotes(bool newerVersionAvailable)
        {
            // Beta testers see beta notes when any exist. If the fetch fails or none exist, the
            // normal path below runs.
            if (ServiceRegistry.LicensingService.IsBetaTester && TryShowBetaReleaseNotes())
            {
                return;
            }

            if (newerVersionAvailable)
            {
                ((IInstallService)this).InstallNewVersion();
                return;
            }

            DownloadLink newVersion = null;

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Getting release notes...");
                newVersion = _downloadAPI.GetNewVersion();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while getting the release notes", ex);
                // Returning from the catch still runs the finally, so the wait panel is hidden
                // before the method exits.
                return;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            var env = ServiceRegistry.AddInEnvironment;
            var addInVersion = $"{env.AppName} {env.AppVersion}";

            // No version data, HasReleaseNotes false, or missing or empty note groups each produce
            // a warning that names the running app and its version.
            if (newVersion == null || !newVersion.HasReleaseNotes || newVersion.NoteGroups == null || !newVersion.NoteGroups.Any())
            {
                ServiceRegistry.MessageService.HandleWarning($"No release notes are available for {addInVersion}.", "Release Notes");
                return;
            }

            var title = $"Release Notes for {addInVersion}";
            InstallUpdateForm.ShowReleaseNotes(newVersion, title);
        }

        private bool TryShowBetaReleaseNotes()
        {
            DownloadLink betaVersion = null;

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Getting beta release notes...");
                betaVersion = _downloadAPI.GetLatestBeta();
            }
            catch (Exception ex)
            {
                // The error is reported and false is returned, so ShowReleaseNotes falls back to
                // the standard notes.
                ServiceRegistry.MessageService.HandleException("An error occurred while getting the beta release notes", ex, null, true);
                return false;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            // False here also lets the caller continue to the standard release notes.
            if (betaVersion == null || !betaVersion.HasReleaseNotes || betaVersion.NoteGroups == null || !betaVersion.NoteGroups.Any())
            {
                return false;
            }

            var title = $"Beta Release Notes: {betaVersion.Name}";
            InstallUpdateForm.ShowReleaseNotes(betaVersion, title);
            return true;
        }
    }
}
