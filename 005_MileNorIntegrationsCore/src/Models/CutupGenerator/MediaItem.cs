using System;
using System.IO;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    /// <summary>
    /// A reusable embedded media asset referenced by ID from a playlist entry.
    /// Unlike Play objects, MediaItems carry their own SourceFilePath, PageIndex, and thumbnail.
    /// </summary>
    public class MediaItem
    {
        /// <summary>GUID-prefixed ID ("media:xxxxxxxx..."). Must not collide with Play IDs.</summary>
        public string Id { get; set; }

        /// <summary>Path to the source media file. Multiple MediaItems can share the same file.</summary>
        public string SourceFilePath { get; set; }

        /// <summary>Page-index into the source file if multi-page. 0 for simple files.</summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Type of the source file, used by ToString when there is no DisplayName.
        /// </summary>
        public MediaFileType FileType { get; set; }
        public string DisplayName { get; set; }
        public string ThumbnailBase64 { get; set; }
        public DateTime? SourceFileLastModified { get; set; }

        /// <summary>Factory — generates a unique ID prefixed with "media:" for reliable serialization discrimination.</summary>
        public static MediaItem Create(string sourceFilePath, int pageIndex, MediaFileType fileType,
            string displayName, string thumbnailBase64)
        {
            // A missing or unreadable file leaves the modification time null; any file error is
            // swallowed so creation never fails.
            DateTime? lastMod = null;
            try
            {
                if (File.Exists(sourceFilePath))
                    lastMod = File.GetLastWriteTimeUtc(sourceFilePath);
            }
            catch { }

            return new MediaItem
            {
                Id = "media:" + Guid.NewGuid().ToString("N"),
                SourceFilePath = sourceFilePath,
                PageIndex = pageIndex,
                FileType = fileType,
                DisplayName = displayName,
                ThumbnailBase64 = thumbnailBase64,
                SourceFileLastModified = lastMod
            };
        }

        /// <summary>
        /// Prefix check is ordinal and case-sensitive; null is never a media ID.
        /// </summary>
        public static bool IsMediaId(string id) =>
            id != null && id.StartsWith("media:", StringComparison.Ordinal);

        public override string ToString() => DisplayName ?? $"{FileType} — Page {PageIndex}";
    }
}
