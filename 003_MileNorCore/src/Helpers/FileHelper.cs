using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MileNor.Core.LANTATRA;
using MileNor.Core.Models;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// A play file as the task panels list it (a local file, a LearnToWin file that is downloaded
    /// when used, or a video's placeholder image), and the file helpers that the parts share:
    /// temporary paths, valid names, extensions, and reads and writes that retry while another
    /// process holds the file.
    /// </summary>
    public class FileHelper
    {
        public static readonly string L2WLocalFolder = Path.Combine(Path.GetTempPath(), "JALRITECL2W");

        private const int DefaultRetries = 3;
        private const int DefaultRetryDelayMs = 100;

        public FileHelper(string fullName)
        {
            FullName = fullName;
            Name = Path.GetFileName(fullName);
        }

        /// <summary>
        /// A local file that carries a play's data (a still image taken from a partner's clip).
        /// </summary>
        public FileHelper(string fullName, Dictionary<string, string> playData)
            : this(fullName)
        {
            PlayData = playData;
        }

        public FileHelper(LearnToWin.File file)
            : this(Path.Combine(L2WLocalFolder, file.ImgName ?? file.Id.ToString()))
        {
            Name = file.Title;
            RemoteURL = file.ContentImgFullPath;
        }

        public FileHelper(MileNor.Core.VideoInfo video)
            : this(video.WithImage ? video.ImageFileName : video.PlaceholderFilename)
        {
            Name = video.Name;
            PlayData = video.PlayData;
        }

        public static explicit operator FileHelper(FileInfo file) => new FileHelper(file.FullName);

        public string FullName { get; }

        public string Name { get; }

        /// <summary>
        /// Where a LearnToWin file is downloaded from; null for a local file.
        /// </summary>
        public string RemoteURL { get; }

        public bool IsRemoteFile => !string.IsNullOrEmpty(RemoteURL);

        public Dictionary<string, string> PlayData { get; set; }

        public ImportOptions ImportOptions { get; set; }

        public override string ToString() => Name;

        #region Temporary paths
        public static string GetTemporaryFolderPath(string folderName)
        {
            var folder = Path.Combine(Path.GetTempPath(), folderName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string GetRandomFilePathForExtension(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + WithDot(extension));
        }

        public static string GetRandomFilePathForExtension(string subFolder, string extension)
        {
            return Path.Combine(GetTemporaryFolderPath(subFolder), Path.GetRandomFileName() + WithDot(extension));
        }

        /// <summary>
        /// The file keeps its name, inside a new random folder under the temporary sub folder.
        /// </summary>
        public static string GetRandomFilePathForNameAndExtension(string subFolder, string name, string extension)
        {
            var folder = GetTemporaryFolderPath(Path.Combine(subFolder, Path.GetRandomFileName()));
            return Path.Combine(folder, MakeValidFileName(name) + WithDot(extension));
        }

        /// <summary>
        /// A path in the temporary sub folder named after fileName (its extension replaced), not
        /// taken by another file.
        /// </summary>
        public static string GetTempPathForFile(string subFolder, string fileName, string extension)
        {
            var name = MakeValidFileName(Path.GetFileNameWithoutExtension(fileName));
            return GetUniqueFilePath(Path.Combine(GetTemporaryFolderPath(subFolder), name + WithDot(extension)));
        }
        #endregion

        #region Names and extensions
        /// <summary>
        /// Adds " (1)", " (2)"... before the extension until no file has the name.
        /// </summary>
        public static string GetUniqueFilePath(string filePath)
        {
            if (!File.Exists(filePath)) return filePath;
            var folder = Path.GetDirectoryName(filePath) ?? string.Empty;
            var name = Path.GetFileNameWithoutExtension(filePath);
            var extension = Path.GetExtension(filePath);
            int number = 1;
            string path;
            do
            {
                path = Path.Combine(folder, $"{name} ({number++}){extension}");
            } while (File.Exists(path));
            return path;
        }

        public static string MakeValidFileName(string name, string replacement = "_")
        {
            if (name == null) return null;
            var invalid = Path.GetInvalidFileNameChars();
            return string.Concat(name.Select(c => invalid.Contains(c) ? replacement : c.ToString())).Trim();
        }

        public static bool IsFileNameValid(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        public static string GetExtensionNoDot(string filePath)
        {
            return (Path.GetExtension(filePath) ?? string.Empty).TrimStart('.');
        }

        /// <summary>
        /// Appends the extension unless the path already ends with it (any case).
        /// </summary>
        public static string EnsureExtension(string filePath, string extension)
        {
            var ext = WithDot(extension);
            return filePath.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? filePath : filePath + ext;
        }

        /// <summary>
        /// Ends the path with the (possibly multi-part) extension exactly once: repeats of it, and
        /// a trailing last part of it, are dropped first. "a.backup" and "a.jalritec.backup.jalritec.backup"
        /// both give "a.jalritec.backup".
        /// </summary>
        public static string EnsureSingleExtension(string filePath, string extension)
        {
            var ext = WithDot(extension);
            var lastPart = Path.GetExtension(ext);
            var path = filePath;
            while (path.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                path = path.Substring(0, path.Length - ext.Length);
            if (path.EndsWith(lastPart, StringComparison.OrdinalIgnoreCase))
                path = path.Substring(0, path.Length - lastPart.Length);
            return path + ext;
        }

        /// <summary>
        /// A name typed without an extension gets the file's extension; a name with another
        /// extension is refused with a warning.
        /// </summary>
        public static bool TryKeepExtension(string fileName, string extension, string title, out string result)
        {
            var ext = WithDot(extension);
            var typed = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(typed))
            {
                result = fileName + ext;
                return true;
            }
            if (string.Equals(typed, ext, StringComparison.OrdinalIgnoreCase))
            {
                result = fileName;
                return true;
            }
            MessageBox.Show($"The file must keep its {ext} extension.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            result = null;
            return false;
        }

        public static string GetFullFilePath(string filePath, bool createFolder)
        {
            var fullPath = Path.GetFullPath(filePath);
            if (createFolder)
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            return fullPath;
        }

        private static string WithDot(string extension)
        {
            if (string.IsNullOrEmpty(extension)) return string.Empty;
            return extension.StartsWith(".") ? extension : "." + extension;
        }
        #endregion

        #region Finding files
        public static bool Exists(string filePath) => !string.IsNullOrEmpty(filePath) && File.Exists(filePath);

        public static IEnumerable<string> GetFiles(string folder, string extension, SearchOption searchOption)
        {
            return GetFiles(folder, new[] { extension }, searchOption);
        }

        /// <summary>
        /// Files whose names end with one of the extensions (any case), so multi-part extensions
        /// such as ".jalritec.cs" match. A missing folder has no files.
        /// </summary>
        public static IEnumerable<string> GetFiles(string folder, IEnumerable<string> extensions, SearchOption searchOption)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return Enumerable.Empty<string>();
            var exts = extensions.Select(WithDot).ToList();
            return Directory.EnumerateFiles(folder, "*", searchOption)
                .Where(f => exts.Any(e => f.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }

        public static IEnumerable<string> SearchFiles(string folder, string searchPattern, SearchOption searchOption)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return Enumerable.Empty<string>();
            return Directory.EnumerateFiles(folder, searchPattern, searchOption);
        }
        #endregion

        #region Reads and writes that retry
        public static string ReadAllTextWithRetry(string filePath, int retries = DefaultRetries, int delayMs = DefaultRetryDelayMs)
        {
            return Retry(() => File.ReadAllText(filePath), retries, delayMs);
        }

        public static void WriteAllTextWithRetry(string filePath, string text, int retries = DefaultRetries, int delayMs = DefaultRetryDelayMs)
        {
            Retry(() => { File.WriteAllText(filePath, text); return true; }, retries, delayMs);
        }

        public static void AppendAllTextWithRetry(string filePath, string text, int retries = DefaultRetries, int delayMs = DefaultRetryDelayMs)
        {
            Retry(() => { File.AppendAllText(filePath, text); return true; }, retries, delayMs);
        }

        public static void CopyWithRetry(string source, string destination, int retries = DefaultRetries, int delayMs = DefaultRetryDelayMs)
        {
            Retry(() => { File.Copy(source, destination, true); return true; }, retries, delayMs);
        }

        public static void SetAttributesWithRetry(string filePath, FileAttributes attributes, int retries = DefaultRetries, int delayMs = DefaultRetryDelayMs)
        {
            Retry(() => { File.SetAttributes(filePath, attributes); return true; }, retries, delayMs);
        }

        /// <summary>
        /// Retries only an IOException (a file held by another process); the last one, and any
        /// other error, reaches the caller.
        /// </summary>
        private static T Retry<T>(Func<T> action, int retries, int delayMs)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return action();
                }
                catch (IOException) when (attempt < retries)
                {
                    Thread.Sleep(delayMs);
                }
            }
        }

        /// <summary>
        /// Deletes the file if it is there; a file that cannot be deleted is left.
        /// </summary>
        public static void SafeDeleteFile(string filePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    File.Delete(filePath);
            }
            catch (Exception)
            {
                // Left behind, e.g. a temporary file still open in Office.
            }
        }
        #endregion

        #region Showing files
        public static void OpenFile(string filePath)
        {
            Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
        }

        /// <summary>
        /// Waits (up to retries times, delayMs apart, timeoutMs at most) for a new file to be
        /// readable, e.g. while a sync client holds it, then offers to open it.
        /// </summary>
        public static void OpenFileWaitForSync(string filePath, string message, string caption, int retries, int timeoutMs, int delayMs)
        {
            var watch = Stopwatch.StartNew();
            for (int attempt = 0; attempt <= retries && watch.ElapsedMilliseconds < timeoutMs; attempt++)
            {
                try
                {
                    using (File.OpenRead(filePath))
                        break;
                }
                catch (IOException)
                {
                    Thread.Sleep(delayMs);
                }
            }
            if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                OpenFile(filePath);
        }

        public static void ExploreFolder(string folder, bool createFolder = false)
        {
            if (createFolder)
                Directory.CreateDirectory(folder);
            if (Directory.Exists(folder))
                Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
        }

        public static void ViewInFolder(string filePath)
        {
            Process.Start("explorer.exe", $"/select,\"{filePath}\"");
        }
        #endregion
    }
}
