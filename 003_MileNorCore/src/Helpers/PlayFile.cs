/*
 * Helpers for play-file names and paths: they classify a file by its extension or URL scheme,
 * filter a directory by extension, build temp paths and clean up names. The cleanup regexes and
 * character sets are built once in static fields and shared by MakeValidFileName and
 * MakeValidPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MileNor.Core.Enums;

namespace MileNor.Core.Helpers
{
    public static class PlayFile
    {
        private static readonly string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
        /// <summary>
        /// Each pattern has two alternatives: trailing dots at the end of the string, with any
        /// listed characters just before them, or any run of listed characters elsewhere.
        /// </summary>
        private static readonly string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);

        private static readonly string invalidOneDriveChars = Regex.Escape(",#%&");
        private static readonly string invalidRegOneDriveStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidOneDriveChars);

        private static readonly char[] invalidStdPathChars = Path.GetInvalidPathChars();
        /// <summary>
        /// These four characters are added to the standard invalid path characters; Union also
        /// drops duplicates.
        /// </summary>
        private static readonly List<char> invalidAdditionalPathChars = new List<char>() { ':','*','?','/'};

        private static readonly char[] invalidPathChars = invalidAdditionalPathChars.Union(invalidStdPathChars).ToArray();

        public static PlayFileType GetTypeForFile(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                var ext = Path.GetExtension(filename);
                if (!string.IsNullOrEmpty(ext))
                {
                    var ext1 = ext.ToLower();
                    // StartsWith lets variants such as .pptx or .vsdx match. Image lists are
                    // checked before the media list, so an extension in both counts as Image.
                    if (ext1.StartsWith(".ppt")) return PlayFileType.PowerPoint;
                    if (ext1.StartsWith(".vsd")) return PlayFileType.Visio;
                    if (ext1 == ".xps") return PlayFileType.XPS;
                    if (Constants.VisioImageExtensions.Contains(ext1)) return PlayFileType.Image;
                    if (Constants.PowerPointImageExtensions.Contains(ext1)) return PlayFileType.Image;
                    if (Constants.PowerPointMediaExtensions.Contains(ext1)) return PlayFileType.Media;
                }
                else
                {
                    // Only names with no extension reach this URL-scheme test. A URL whose last
                    // segment has an extension is classified by that extension instead.
                    if (filename.StartsWith("thunderCloud:") || filename.StartsWith("http:") || filename.StartsWith("https:"))
                    {
                        return PlayFileType.Thunder;
                    }
                }
            }

            return PlayFileType.Unknown;
        }

        public static IEnumerable<FileInfo> GetFilesByExtensions(this DirectoryInfo dir, params string[] extensions)
        {
            if (extensions == null)
                throw new ArgumentNullException("extensions");
            IEnumerable<FileInfo> files = dir.EnumerateFiles();
            // FileInfo.Extension includes the dot, so extensions must be passed as ".png";
            // matching ignores case. Only the top level of the directory is searched, and the
            // result is evaluated lazily.
            return files.Where(f => extensions.Contains(f.Extension, StringComparer.InvariantCultureIgnoreCase));
        }

        public static string GetRandomFilePathForExtension(string extension)
        {
            string fixedExtension;
            // A missing leading dot is added, so "png" and ".png" give the same suffix. The file
            // is not created, and the random name already carries its own extension before the
            // suffix.
            if (extension.StartsWith("."))
            {
                fixedExtension = extension;
            } 
            else 
            {
                fixedExtension = "." + extension;
            }
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + fixedExtension);
        }

        public static string GetRandomFilePathForFolder(string folder)
        {
            // Returns the temp subfolder itself, creating it if missing; it does not return a file
            // path inside it.
            var tempFolder = Path.Combine(Path.GetTempPath(), folder);
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            return tempFolder;
        }

        /// <summary>
        /// Strips out invalid characters and trims to valid for path.
        /// </summary>
        public static string MakeValidFileName(string name)
        {   
            // The first pass turns each run of invalid file-name characters, and any trailing
            // dots, into one underscore. The second pass deletes runs of ",#%&", and then outer
            // whitespace is trimmed. For example, "Play #1, Q2" passes the first step unchanged
            // and becomes "Play 1 Q2".
            var stripped = Regex.Replace(name, invalidRegStr, "_");
            return Regex.Replace(stripped, invalidRegOneDriveStr, "").Trim();
        }

        /// <summary>
        /// Replaces invalid path characters with a dash.
        /// </summary>
        public static string MakeValidPath(string name)
        {
            // Each invalid character becomes its own dash, so "a:b?c" gives "a-b-c" and "a::b"
            // gives "a--b".
            return String.Join("-", name.Split(invalidPathChars));
        }
    }
}
