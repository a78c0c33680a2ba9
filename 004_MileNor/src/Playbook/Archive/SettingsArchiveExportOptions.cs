/*
 * Holds the caller's choices for writing a backup. It turns the extra folder list into
 * content-root candidates, which the deep-backup collector receives along with the selected
 * groups.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Archive
{
    public class SettingsArchiveExportOptions
    {
        public string ArchiveFilePath { get; set; }

        public ISet<string> SelectedGroupIds { get; set; }

        public bool IncludeOtherHost { get; set; }

        /// <summary>When true, collects and archives the content roots of the selected groups.</summary>
        public bool DeepArchive { get; set; }

        /// <summary>Extra folders archived as "PlaybookFolders" content roots when <see cref="DeepArchive"/> is set.</summary>
        public IList<string> PlaybookFolders { get; set; }

        /// <summary>
        /// Yields nothing unless DeepArchive is set and the list exists, and it drops blank
        /// entries. Trailing separators are trimmed first so the display name is the last folder:
        /// "C:\Plays\Week1\" gives "Week1" instead of an empty string.
        /// </summary>
        internal IEnumerable<ContentRootCandidate> PlaybookFolderCandidates =>
            DeepArchive && PlaybookFolders != null
                ? PlaybookFolders
                    .Where(f => !string.IsNullOrWhiteSpace(f))
                    .Select(f => new ContentRootCandidate
                    {
                        Path = f,
                        DisplayName = Path.GetFileName(f.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)),
                        GroupId = "PlaybookFolders",
                        Category = "PlaybookFolders",
                        IsPlaybookFolder = true
                    })
                : System.Linq.Enumerable.Empty<ContentRootCandidate>();
    }
}
