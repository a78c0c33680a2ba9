using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Playbook.Core.Forms
{
    /// <summary>Settings and callbacks for the play match review.</summary>
    public sealed class PlayMatchReviewOptions
    {
        public string Title { get; set; }
        public string QueryCaption { get; set; }
        public string HeaderText { get; set; }
        /// <summary>
        /// The rows shown for review. ReparseWithColumn returns a replacement list when the name
        /// column changes.
        /// </summary>
        public IList<PlayMatchRow> Rows { get; set; }

        /// <summary>Paths already in the play list.</summary>
        public ISet<string> ExistingPaths { get; set; }
        public PlayMatchQueryOptions Query { get; set; }

        /// <summary>Browse and return a full path, or null. The caller owns the dialog.</summary>
        public Func<PlayMatchRow, string> Browse { get; set; }

        /// <summary>
        /// Which column of the input table holds the play name. Null means
        /// there is nothing to choose.
        /// </summary>
        public IList<KeyValuePair<int, string>> NameColumnChoices { get; set; }
        /// <summary>
        /// The name column the current Rows were read with. A new choice is passed to
        /// ReparseWithColumn.
        /// </summary>
        public int NameColumn { get; set; }

        /// <summary>Re-reads the data rows with a different name column.</summary>
        public Func<int, IList<PlayMatchRow>> ReparseWithColumn { get; set; }

        /// <summary>The columns offered as match terms.</summary>
        public IList<CheckChoice> FieldChoices { get; set; }

        /// <summary>The columns offered as library copy data.</summary>
        public IList<CheckChoice> LibraryChoices { get; set; }

        /// <summary>Persists the term and library choices between runs.</summary>
        public Action<IList<string>, IList<string>> SaveChoices { get; set; }

        /// <summary>Rebuilds a row's query string from the chosen terms.</summary>
        public Func<PlayMatchRow, IList<string>, string> RebuildQuery { get; set; }

        /// <summary>True when the caller can stage nothing.</summary>
        public bool AllowNoRows { get; set; }
        public Action Shown { get; set; }

        /// <summary>
        /// Expand locations matching several plays into one report row per play
        /// rather than several locations per row.
        /// </summary>
        public bool OneRowPerFile { get; set; } = true;
    }

    /// <summary>One checkbox choice.</summary>
    public sealed class CheckChoice
    {
        /// <summary>
        /// Name identifies the choice, and DisplayName is the text shown beside its checkbox.
        /// </summary>
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool Checked { get; set; }
    }
}
