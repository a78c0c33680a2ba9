using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// The file's name and every page's name, text, tag and play-data values, notes and shape
        /// names and text, one per line, for the search tokenizer.
        /// </summary>
        public string ToSearchableText()
        {
            var parts = new List<string> { FileName };
            foreach (var page in Pages)
            {
                parts.Add(page.PageName);
                parts.AddRange(page.TextContent);
                parts.AddRange(page.Tags.Values);
                parts.AddRange(page.PlayDataFields.Values);
                parts.Add(page.Notes);
                foreach (var shape in page.Shapes)
                {
                    parts.Add(shape.Name);
                    parts.Add(shape.Text);
                }
            }
            return string.Join("\n", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
        }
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

        /// <summary>
        /// The page's shapes with their layout, filled by the layout indexer; not saved with the
        /// index.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public List<ShapeInfo> Shapes { get; set; } = new List<ShapeInfo>();
    }
}
