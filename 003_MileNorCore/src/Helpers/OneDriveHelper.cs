using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Files in a OneDrive (or OneDrive for Business) synced folder: the local path of a document
    /// that Office names by its web address, and whether a file is only in the cloud, still
    /// syncing or ready to open. A file is cloud-only while Windows marks it offline or
    /// recall-on-open; reading it asks the sync client to download it.
    /// </summary>
    public static class OneDriveHelper
    {
        public enum CloudFileReadiness
        {
            Ready,
            NotFound,
            CloudUnavailable
        }

        private const FileAttributes RecallOnOpen = (FileAttributes)0x00040000;
        private const FileAttributes RecallOnDataAccess = (FileAttributes)0x00400000;
        private const FileAttributes CloudOnlyAttributes = FileAttributes.Offline | RecallOnOpen | RecallOnDataAccess;

        private static readonly string[] SyncRootVariables = { "OneDriveCommercial", "OneDriveConsumer", "OneDrive" };

        private static string[] SyncRoots =>
            SyncRootVariables.Select(Environment.GetEnvironmentVariable)
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

        /// <summary>
        /// A OneDrive web address (https://d.docs.live.net/id/Folder/File.pptx, or a business
        /// "-my.sharepoint.com/personal/user/Documents/..." one) becomes the file under the local
        /// sync root; any other path is returned as it is.
        /// </summary>
        public static string ToLocalPath(string path)
        {
            if (string.IsNullOrEmpty(path) || !Uri.TryCreate(path, UriKind.Absolute, out var uri) || uri.IsFile)
                return path;

            var segments = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
            string root;
            if (uri.Host.Equals("d.docs.live.net", StringComparison.OrdinalIgnoreCase) && segments.Count > 1)
            {
                root = Environment.GetEnvironmentVariable("OneDriveConsumer") ?? Environment.GetEnvironmentVariable("OneDrive");
                segments = segments.Skip(1).ToList();
            }
            else if (uri.Host.EndsWith("-my.sharepoint.com", StringComparison.OrdinalIgnoreCase) && segments.Count > 3
                     && segments[0].Equals("personal", StringComparison.OrdinalIgnoreCase))
            {
                root = Environment.GetEnvironmentVariable("OneDriveCommercial") ?? Environment.GetEnvironmentVariable("OneDrive");
                segments = segments.Skip(3).ToList();
            }
            else
            {
                return path;
            }

            return string.IsNullOrEmpty(root) ? path : Path.Combine(new[] { root }.Concat(segments).ToArray());
        }

        public static bool IsUnderSyncRoot(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            var full = Path.GetFullPath(path);
            return SyncRoots.Any(root => full.StartsWith(root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
        }

        public static string DescribeCloudProvider(string path)
        {
            if (string.IsNullOrEmpty(path)) return "none";
            var full = Path.GetFullPath(path);
            foreach (var variable in SyncRootVariables)
            {
                var root = Environment.GetEnvironmentVariable(variable);
                if (!string.IsNullOrEmpty(root) && full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    return variable == "OneDriveCommercial" ? "OneDrive for Business" : "OneDrive";
            }
            return "none";
        }

        public static bool IsCloudOnly(string path)
        {
            return File.Exists(path) && (File.GetAttributes(path) & CloudOnlyAttributes) != 0;
        }

        public static bool NeedsDownload(string path) => IsUnderSyncRoot(path) && IsCloudOnly(path);

        /// <summary>
        /// A synced file that another process (the sync client) holds open.
        /// </summary>
        public static bool IsSyncing(string path)
        {
            return IsUnderSyncRoot(path) && File.Exists(path) && !CanOpen(path, false);
        }

        /// <summary>
        /// Files downloaded from the internet carry a Zone.Identifier stream, which makes Office
        /// open them in Protected View.
        /// </summary>
        public static bool HasMarkOfTheWeb(string path)
        {
            try
            {
                return File.Exists(path + ":Zone.Identifier");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Downloads a cloud-only file (by reading it) and waits, up to timeoutMs, for it to be
        /// local and, when forWrite, writable.
        /// </summary>
        public static CloudFileReadiness EnsureCloudFileReady(string path, bool forWrite, out string reason, int timeoutMs = 10000, int delayMs = 500)
        {
            reason = null;
            if (!File.Exists(path))
            {
                reason = "The file was not found.";
                return CloudFileReadiness.NotFound;
            }

            if (IsCloudOnly(path))
                CanOpen(path, false);

            if (!WaitForFileReady(path, timeoutMs, delayMs, forWrite))
            {
                reason = IsCloudOnly(path)
                    ? "The file is only in the cloud and could not be downloaded."
                    : "The file is in use by another process, such as the sync client.";
                return CloudFileReadiness.CloudUnavailable;
            }
            return CloudFileReadiness.Ready;
        }

        public static string GetCloudUnavailableUserMessage(string path, string reason)
        {
            return $"'{Path.GetFileName(path)}' is not available yet ({DescribeCloudProvider(path)}). {reason} Check that the sync client is running and signed in, then try again.";
        }

        public static string GetDiagnosticSnapshot(string path)
        {
            if (string.IsNullOrEmpty(path)) return "path=(none)";
            bool exists = File.Exists(path);
            return $"path={path}; exists={exists}; attributes={(exists ? File.GetAttributes(path).ToString() : "-")}; " +
                   $"provider={DescribeCloudProvider(path)}; underSyncRoot={IsUnderSyncRoot(path)}; cloudOnly={IsCloudOnly(path)}";
        }

        /// <summary>
        /// Clears the cloud-only marks that a copy of a synced file carries.
        /// </summary>
        public static void StripCloudMetadata(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    var attributes = File.GetAttributes(path);
                    if ((attributes & CloudOnlyAttributes) != 0)
                        File.SetAttributes(path, attributes & ~CloudOnlyAttributes);
                }
            }
            catch (Exception)
            {
                // Left as it is; the file still opens.
            }
        }

        public static bool WaitForFileReady(string path, int timeoutMs, int delayMs)
        {
            return WaitForFileReady(path, timeoutMs, delayMs, false);
        }

        private static bool WaitForFileReady(string path, int timeoutMs, int delayMs, bool forWrite)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                if (File.Exists(path) && !IsCloudOnly(path) && CanOpen(path, forWrite))
                    return true;
                if (DateTime.UtcNow >= deadline)
                    return false;
                Thread.Sleep(delayMs);
            }
        }

        public static bool TryCopyLocalFile(string source, string destination, int retries, int delayMs)
        {
            string reason = null;
            return TryCopyLocalFile(source, destination, ref reason, retries, delayMs);
        }

        public static bool TryCopyLocalFile(string source, string destination, out string reason)
        {
            reason = null;
            return TryCopyLocalFile(source, destination, ref reason, 3, 500);
        }

        /// <summary>
        /// Copies the file, trying again while it is held; reason tells why the last try failed.
        /// </summary>
        public static bool TryCopyLocalFile(string source, string destination, ref string reason, int retries, int delayMs)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.Copy(source, destination, true);
                    StripCloudMetadata(destination);
                    return true;
                }
                catch (IOException ex) when (attempt < retries)
                {
                    reason = ex.Message;
                    Thread.Sleep(delayMs);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    reason = $"'{Path.GetFileName(source)}' could not be copied: {ex.Message}";
                    return false;
                }
            }
        }

        /// <summary>
        /// The local path of a library file, downloaded if it is only in the cloud.
        /// </summary>
        public static bool TryEnsureLibraryFileReady(string path, out string localPath, out string reason)
        {
            localPath = ToLocalPath(path);
            var readiness = EnsureCloudFileReady(localPath, false, out reason);
            if (readiness != CloudFileReadiness.Ready)
            {
                reason = GetCloudUnavailableUserMessage(localPath, reason);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Warns when a document that Office names by its OneDrive address has no synced local
        /// folder, so files beside it cannot be reached.
        /// </summary>
        public static void WarnIfFolderNotSynced(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            var localPath = ToLocalPath(path);
            if (localPath != path && !Directory.Exists(Path.GetDirectoryName(localPath)))
                ServiceRegistry.MessageService.HandleWarning($"The folder of '{Path.GetFileName(localPath)}' is not synced to this computer, so files beside it cannot be reached.", "OneDrive", false);
        }

        private static bool CanOpen(string path, bool forWrite)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, forWrite ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
