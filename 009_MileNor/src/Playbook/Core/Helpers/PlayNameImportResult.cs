using System.Collections.Generic;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Helpers
{
    /// <summary>
    /// The play names read from a spreadsheet or text list, one per row.
    /// </summary>
    public sealed class PlayNameImportResult
    {
        /// <summary>One play per row, left for the match review to search with.</summary>
        public List<PlayMatchRow> Rows { get; set; } = new List<PlayMatchRow>();

        /// <summary>What the file looked like, for the review window.</summary>
        public string DetectedLayout { get; set; } = string.Empty;

        /// <summary>True when the first row looked like headers and was not used.</summary>
        public bool HasHeader { get; set; }

        /// <summary>The column the names were taken from; -1 when none applied.</summary>
        public int NameColumn { get; set; } = -1;

        /// <summary>The columns this file can be matched from, each with its caption.</summary>
        public List<KeyValuePair<int, string>> ColumnChoices { get; set; } = new List<KeyValuePair<int, string>>();
    }
}
