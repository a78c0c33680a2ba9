using System;
using System.IO;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The path lengths that Office and the Windows file dialogs still hold to (MAX_PATH), whatever
    /// .NET itself allows: a file path must stay under 260 characters and a folder under 248.
    /// </summary>
    public static class PathLimits
    {
        public const int MaxFilePath = 260;
        public const int MaxFolderPath = 248;

        public static readonly string Explanation =
            $"Office cannot open or save a file whose full path is {MaxFilePath} characters or longer. Choose a shorter folder or file name.";

        public static bool IsFileTooLong(string filePath) => filePath != null && filePath.Length >= MaxFilePath;

        public static bool IsFolderTooLong(string folder) => folder != null && folder.Length >= MaxFolderPath;

        public static bool IsPathTooLongError(Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
                if (e is PathTooLongException) return true;
            return false;
        }

        public static string Describe(string path) => $"{path?.Length ?? 0} characters, {path}";

        /// <summary>
        /// Joins folder, name and suffix (e.g. " (1).pptx"), cutting the name short so that the
        /// path stays under the limit.
        /// </summary>
        public static string FitFilePath(string folder, string baseName, string suffix)
        {
            var path = Path.Combine(folder, baseName + suffix);
            int over = path.Length - (MaxFilePath - 1);
            if (over > 0 && over < baseName.Length)
                path = Path.Combine(folder, baseName.Substring(0, baseName.Length - over).TrimEnd() + suffix);
            return path;
        }
    }
}
