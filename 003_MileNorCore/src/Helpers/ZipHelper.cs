/*
 * Helpers for moving text and files in and out of a ZipArchive: extracting one entry under a root
 * folder while refusing paths that resolve outside it, and writing or reading a whole entry as
 * text.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace MileNor.Core.Helpers
{
    public static class ZipHelper
    {
        public static string SafeExtractEntry(ZipArchiveEntry entry, string destinationRoot, string relativePath = null)
        {
            if (entry == null) { throw new ArgumentNullException(nameof(entry)); }
            if (string.IsNullOrEmpty(destinationRoot)) { throw new ArgumentException("Destination root cannot be null or empty.", nameof(destinationRoot)); }

            string rootPath = Path.GetFullPath(destinationRoot);

            // The trailing separator stops prefix matches on sibling folders, e.g. root C:\out
            // would otherwise accept C:\outside\x.
            if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString())) { rootPath += Path.DirectorySeparatorChar; }

            // GetFullPath resolves '..' parts, so an entry named ../x.txt lands outside the root
            // and is rejected; relativePath, when given, replaces the entry's own name.
            var destinationPath = Path.GetFullPath(Path.Combine(rootPath, relativePath ?? entry.FullName));
            if (!destinationPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException($"Archive entry \"{entry.FullName}\" would extract outside the destination folder.");
            }

            string directory = Path.GetDirectoryName(destinationPath);
            if (!Directory.Exists(directory)) { Directory.CreateDirectory(directory); }

            // Overwrites any existing file.
            entry.ExtractToFile(destinationPath, true);
            return destinationPath;
        }


        public static void WriteTextEntry(ZipArchive archive, string entryName, string content)
        {
            var entry = archive.CreateEntry(entryName, CompressionLevel.Fastest);
            using var s = entry.Open();
            // Disposing the writer before the stream flushes the text into the entry.
            using var sw = new StreamWriter(s);
            sw.Write(content);

        }

        public static string ReadTextEntry(ZipArchive archive, string entryName)
        {
            var entry = archive.GetEntry(entryName);
            // A missing entry gives null rather than an exception.
            if (entry is null) return null;

            using var s = entry.Open();
            using var sr = new StreamReader(s);
            return sr.ReadToEnd();
        }
    }
}
