using System;
using System.Collections.Generic;

namespace MileNor.Core.Indexing
{
    public class PlayFileIndex
    {
        public string FilePath { get; set; }

        /// <summary>
        /// Physical file name only.
        /// Example: ReplayA.vsdx
        /// </summary>
        public string FileName { get; set; }

        public string Extension { get; set; }

        public string Error { get; set; }

        public string LibraryRoot { get; set; }

        public string LibraryName { get; set; }

        public string RelativeFolder { get; set; } = string.Empty;

        public DateTime LastWriteTimeUtc { get; set; }

        public long Length { get; set; }

        public bool ContentSkipped { get; set; }

        /// <summary>
        /// Derived from Error, so it is left out of JSON and recomputed after loading.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public bool HasError => !string.IsNullOrEmpty(Error);

        /// <summary>
        /// MemberwiseClone copies references, so the copy shares the same Pages list and page
        /// objects with the original.
        /// </summary>
        public PlayFileIndex ShallowCopy()
        {
            return (PlayFileIndex)MemberwiseClone();
        }

        public List<PlayPageIndex> Pages { get; set; } = new List<PlayPageIndex>();
    }

    public class PlayPageIndex
    {
        /// <summary>
        /// Display name of page/tab inside the file.
        /// Example: Instance 1
        /// </summary>
        public string PageName { get; set; }

        public List<string> TextContent { get; set; } = new List<string>();

        /// <summary>
        /// Tag keys are matched ignoring case.
        /// </summary>
        public Dictionary<string, string> Tags { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, string> PlayDataFields { get; set; }
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Notes { get; set; }
    }
}
