using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Playbook
{
    /// <summary>
    /// Root path mappings: a file authored under one root (another machine, user or server) is
    /// looked for under the new root that replaces it. Roots match case-insensitively and only at
    /// a folder boundary; either separator is accepted.
    /// </summary>
    public static class PathMapperHelper
    {
        private static readonly char[] Separators = { '\\', '/' };

        /// <summary>
        /// Replaces the longest source root that the path starts with by its new root.
        /// </summary>
        public static bool TryGetMappedFilePath(string originalPath, IEnumerable<RootPathMapping> mappings, out string mappedPath)
        {
            mappedPath = null;
            if (string.IsNullOrEmpty(originalPath) || mappings == null)
                return false;

            RootPathMapping match = mappings
                .Where(m => !string.IsNullOrEmpty(m?.SourceRoot) && m.NewRoot != null && StartsWithRoot(originalPath, m.SourceRoot))
                .OrderByDescending(m => m.SourceRoot.TrimEnd(Separators).Length)
                .FirstOrDefault();
            if (match == null)
                return false;

            mappedPath = match.NewRoot.TrimEnd(Separators) + originalPath.Substring(match.SourceRoot.TrimEnd(Separators).Length);
            return true;
        }

        /// <summary>
        /// Derives the roots of two paths of the same file: the trailing folders and file name that
        /// both share are dropped, and what remains of each is its root. Fails when the paths are
        /// the same or share no trailing name.
        /// </summary>
        public static bool TryGetRootPathMapping(string originalFilePath, string newFilePath, out RootPathMapping mapping)
        {
            mapping = null;
            if (string.IsNullOrEmpty(originalFilePath) || string.IsNullOrEmpty(newFilePath))
                return false;

            string[] original = originalFilePath.Split(Separators);
            string[] moved = newFilePath.Split(Separators);
            int shared = 0;
            while (shared < original.Length - 1 && shared < moved.Length - 1 &&
                   string.Equals(original[original.Length - 1 - shared], moved[moved.Length - 1 - shared], StringComparison.OrdinalIgnoreCase))
            {
                shared++;
            }
            if (shared == 0)
                return false;

            string sourceRoot = originalFilePath.Substring(0, originalFilePath.Length - TailLength(original, shared));
            string newRoot = newFilePath.Substring(0, newFilePath.Length - TailLength(moved, shared));
            if (string.Equals(sourceRoot, newRoot, StringComparison.OrdinalIgnoreCase))
                return false;

            mapping = new RootPathMapping { SourceRoot = sourceRoot, NewRoot = newRoot };
            return true;
        }

        /// <summary>The length of the last <paramref name="count"/> names with the separator before each.</summary>
        private static int TailLength(string[] names, int count) => names.Skip(names.Length - count).Sum(n => n.Length + 1);

        private static bool StartsWithRoot(string path, string root)
        {
            string trimmed = root.TrimEnd(Separators);
            return path.StartsWith(trimmed, StringComparison.OrdinalIgnoreCase) &&
                   (path.Length == trimmed.Length || Separators.Contains(path[trimmed.Length]));
        }
    }
}
