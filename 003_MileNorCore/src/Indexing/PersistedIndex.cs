/*
 * Hold the JSON index: Save stamps both versions and BuiltUtc, and Load returns null unless both
 * versions match its constants.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Core.Indexing
{
    public sealed class PersistedIndex
    {
        public int FormatVersion { get; set; }

        public int ReaderVersion { get; set; }

        public DateTime BuiltUtc { get; set; }

        public List<string> Roots { get; set; } = new List<string>();

        public List<PersistedIndexEntry> Entries { get; set; } = new List<PersistedIndexEntry>();
    }

    public sealed class PersistedIndexEntry
    {
        /// <summary>
        /// An entry is current only if this is within two seconds of the file's time and Length
        /// matches exactly.
        /// </summary>
        public DateTime LastWriteTimeUtc { get; set; }

        public long Length { get; set; }

        public PlayFileIndex File { get; set; }
    }
}
