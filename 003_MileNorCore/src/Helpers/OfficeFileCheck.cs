using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Looks at a file's bytes before an Office engine is asked to open it, and
    /// reports files that cannot be opened in terms the user can act on.
    /// </summary>
    public static class OfficeFileCheck
    {
        public const string Caption = "File cannot be opened";
        private const uint FileCorrupt = 0x80070570u;
        public const string CloudCaption = "File not available from OneDrive";

        private enum PackageState { NotPackage, Ok, Damaged, Unreadable }

        private static readonly HashSet<string> PackageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".pptx", ".pptm", ".potx", ".potm", ".ppsx", ".ppsm",
            ".vsdx", ".vsdm", ".vssx", ".vssm", ".vstx", ".vstm",
        };

        /// <summary>
        /// This set throttles repeated dialogs for the whole session. It is separate from the
        /// read-once record below, which ForgetWarning and WasWarned clear.
        /// </summary>
        private static readonly HashSet<string> _warnedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Paths whose problem has already been reported to the user.
        private static readonly HashSet<string> _recentWarnings = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static void ForgetWarning(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            lock (_recentWarnings) { _recentWarnings.Remove(path); }
        }

        public static bool WasWarned(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            // Reading the record also clears it, so this returns true only once for each recorded
            // warning. A second call for the same path returns false until the path is warned
            // about again.
            lock (_recentWarnings) { return _recentWarnings.Remove(path); }
        }

        private static void RecordWarning(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            lock (_recentWarnings) { _recentWarnings.Add(path); }
        }

        /// <summary>
        /// An OOXML package is a zip that always carries [Content_Types].xml. A file
        /// missing it, or one that is not a zip at all, will not open in any Office
        /// application, so this is a certainty rather than a guess.
        /// </summary>
        public static bool IsDamagedPackage(string path)
        {
            return CheckPackage(path, out _) == PackageState.Damaged;
        }

        /// <summary>
        /// What was found out about a file, for the failure report written when it
        /// cannot be opened.
        /// </summary>
        public static string DescribePackage(string path)
        {
            try
            {
                // A cloud-only placeholder is not opened here, so its report says it was skipped
                // instead of giving a package state.
                if (OneDriveHelper.IsCloudOnly(path)) return "package=skipped (cloud-only)";

                var state = CheckPackage(path, out var signature);
                return "package=" + state + ", signature=" + (signature ?? "none");
            }
            catch (Exception ex)
            {
                // The description goes into a failure report, so any error becomes text instead of
                // escaping.
                return "package=check failed (" + ex.Message + ")";
            }
        }

        private static PackageState CheckPackage(string path, out string signature)
        {
            signature = null;
            try
            {
                if (string.IsNullOrEmpty(path) || !PackageExtensions.Contains(Path.GetExtension(path)))
                    return PackageState.NotPackage;

                // The sharing flags let the check open a file that another process holds open for
                // writing or deleting. A missing file makes this throw, and the outer catch
                // reports it as Unreadable.
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                {
                    // An empty file with a package extension cannot be a zip, so it counts as
                    // damaged rather than unreadable.
                    if (stream.Length == 0) return PackageState.Damaged;

                    var head = new byte[4];
                    var read = stream.Read(head, 0, head.Length);
                    // The first bytes are kept for the failure report.
                    signature = BitConverter.ToString(head, 0, read).Replace("-", string.Empty);

                    // The stream is rewound so the archive reader starts from the beginning after
                    // the signature was read.
                    stream.Position = 0;
                    try
                    {
                        using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
                        {
                            return archive.GetEntry("[Content_Types].xml") != null
                                ? PackageState.Ok
                                : PackageState.Damaged;
                        }
                    }
                    catch (InvalidDataException)
                    {
                        return PackageState.Damaged;
                    }
                }
            }
            catch (Exception)
            {
                // Any other failure, such as access denied or a missing file, means the bytes
                // could not be judged at all.
                return PackageState.Unreadable;
            }
        }

        /// <summary>
        /// Finds, anywhere in the exception chain, an error code by which PowerPoint
        /// refuses a file: one from the 0x80CBxxxx range, or ERROR_FILE_CORRUPT.
        /// </summary>
        public static bool TryGetPowerPointRefusal(Exception exception, out int hresult)
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                // The cast to uint lets the comparison use hex constants above int.MaxValue
                // without sign trouble.
                var code = (uint)current.HResult;
                // The mask keeps the top 16 bits. For example, 0x80CB1234 masked gives 0x80CB0000,
                // so every code in that range matches.
                if ((code & 0xFFFF0000u) == 0x80CB0000u || code == FileCorrupt)
                {
                    // The outermost matching exception wins, and its signed value is returned
                    // unchanged.
                    hresult = current.HResult;
                    return true;
                }
            }
            hresult = 0;
            return false;
        }

        public static string DescribeRefused(string path, int hresult)
        {
            var provider = OneDriveHelper.DescribeCloudProvider(path);
            var syncNote = provider == null
                ? string.Empty
                : " The file is on " + provider + ", so also make it available offline and let it finish syncing.";

            return "PowerPoint could not open this file:" + Environment.NewLine
                + Environment.NewLine + path + Environment.NewLine
                + Environment.NewLine + "Open it directly in PowerPoint to see what PowerPoint reports about it, then try again here." + syncNote
                + Environment.NewLine
                + Environment.NewLine + "PowerPoint error code: 0x" + hresult.ToString("X8");
        }

        /// <summary>
        /// Reports a file that PowerPoint refused to open.
        /// </summary>
        public static void WarnRefused(string path, Exception exception, int hresult)
        {
            var message = DescribeRefused(path, hresult);

            // The path is recorded before any message is shown, so WasWarned sees it even if
            // showing the message throws.
            RecordWarning(path);
            ServiceRegistry.MessageService.HandleException(message, exception, null);
            ServiceRegistry.MessageService.HandleWarning(message, Caption);
        }

        /// <summary>
        /// The message for a file that is damaged or did not finish downloading.
        /// </summary>
        public static string Describe(string path)
        {
            return "This file cannot be opened because it is damaged or did not finish downloading:"
                + Environment.NewLine
                + Environment.NewLine + path
                + Environment.NewLine
                + Environment.NewLine + "If it is on Google Drive or OneDrive, make it available offline or let it finish syncing, then try again. If it still fails, open it directly in PowerPoint or Visio to check it, or replace it with a good copy.";
        }

        /// <param name="oncePerSession">
        /// Throttles a routine check (the search and the link scan) so a damaged file
        /// is not reported repeatedly. Otherwise the failure is always reported.
        /// </param>
        public static void WarnDamaged(string path, Exception exception = null, bool oncePerSession = true)
        {
            var message = Describe(path);

            RecordWarning(path);
            // This step always records the failure. Only the call at the end shows the warning
            // that can be throttled.
            if (exception != null)
                ServiceRegistry.MessageService.HandleException(message, exception, null);
            else
                ServiceRegistry.MessageService.HandleWarning(message, Caption, true);

            if (oncePerSession)
            {
                lock (_warnedFiles)
                {
                    // Add returns false when the path was already warned about in this session.
                    // The log entry above is still written, but the dialog is skipped. The shown
                    // code never clears this set.
                    if (!_warnedFiles.Add(path)) return;
                }
            }

            ServiceRegistry.MessageService.HandleWarning(message, Caption);
        }

        /// <summary>
        /// OneDrive raises this when a file is a cloud placeholder with no local
        /// content. It is saying the file has to be fetched before it can be opened,
        /// which is not the same statement as it being damaged.
        /// </summary>
        public static void WarnCloudUnavailable(string path, CloudFileUnavailableException exception)
        {
            // This is recorded like a damaged-file warning, but the user sees OneDrive's own
            // message under a separate caption.
            RecordWarning(path);
            ServiceRegistry.MessageService.HandleException(
                "OneDrive could not provide '" + path + "'.",
                exception,
                null);

            ServiceRegistry.MessageService.HandleWarning(exception.Message, CloudCaption);
        }
    }
}
