using System.Collections.Generic;
using System.Linq;

namespace MileNor.Playbook.Core.Models
{
    /// <summary>
    /// Model for the Match workflow: one row of the match grid — a source / "query" name
    /// (typically from the SharePoint export, STEP2A…) and the Visio shape it was matched
    /// to (STEP4…) with a confidence score, for the operator to accept or re-point.
    ///
    /// The design metadata for each row comes from a single "combined" source file (the
    /// workbook from the older PlaybookMapper tool) that carries both sides on one row with
    /// a header of sectioned column names — e.g. "STEP2A - E_Notes", "STEP4 - Shape_Data_D_File_Name",
    /// "AVID_SITES_TABLE - AVID_Name" — plus flat columns like "STEP4_Shape" and "MATCHED_FILE".
    /// (A narrow workbook of just query + matched-file columns is also accepted.)
    /// </summary>
    public sealed class PlayMatchRow
    {
        /// <summary>Stable id (1-based) — used across Refresh to preserve the operator's
        /// selection / manual state when the workbook + Visio library are re-checked.</summary>
        public int Id { get; set; }

        /// <summary>The 1-based hint row in the combined workbook this row came from (0 if
        /// none). Used to preserve the design metadata + operator overrides when the
        /// workbook is reloaded on Refresh.</summary>
        public int SourceRow { get; set; }

        /// <summary>Primary query string (the STEP2A name — used for display + as the fallback
        /// text to match against the Visio shape's Description).</summary>
        public string QueryText { get; set; }

        /// <summary>All text fields captured from the workbook row, keyed by its column header
        /// (case-insensitive). Lets a Matching Rule reference any STEP2A / STEP4 / AVID_SITES_TABLE
        /// / linked-table / MATCHED_FILE column by name, e.g. <c>[STEP2A - E_Notes]</c>.</summary>
        public IDictionary<string, string> Fields { get; set; }

        /// <summary>The STEP2A variants — the name and, when non-empty, its "_<see cref="System.String"/>"
        /// SuffixName / FullName / ShortName aliases — in column order. When a rule is applied (match text =
        /// the longest variant), one review row is made per variant so each alias is decided independently,
        /// and they're then grouped back together by name.</summary>
        public IList<string> QueryVariants { get; set; }

        /// <summary>The query text to match against the Visio shape's Description — when a
        /// Matching Rule was applied, the rule's expanded output (which may only make sense
        /// as a whole); otherwise the same as <see cref="QueryText"/> (what the operator sees
        /// in the SharePoint Name column). Never displayed — <see cref="QueryText"/> is.</summary>
        public string MatchText { get; set; }

        /// <summary>The text actually used for matching — <see cref="MatchText"/>, falling
        /// back to <see cref="QueryText"/> when no rule was applied.</summary>
        public string TextToMatch => string.IsNullOrEmpty(MatchText) ? QueryText : MatchText;

        /// <summary>The variant name used to GROUP matching rows — the longest STEP2A alias (so the
        /// STEP2A Name and the clean STEP2A Short_or_Full_name aren't split into separate rows), else
        /// the SharePoint Name. Grouping, not matching: the match task still uses the rule/matcher text.</summary>
        public string GroupText
        {
            get
            {
                // Null variants are skipped. The strict > means that among equal-length variants
                // the first in column order wins.
                string g = null;
                foreach (string v in QueryVariants ?? new List<string>())
                    if (v != null && (g == null || v.Length > g.Length)) g = v;
                // With no non-null variants, or a null list, grouping falls back to QueryText,
                // which may itself be null.
                return g ?? QueryText;
            }
        }

        /// <summary>Path of the Visio file the query was matched to.</summary>
        public string ChosenPath { get; set; }
        /// <summary>0..1 — higher is a stronger match.</summary>
        public double Confidence { get; set; }
        /// <summary>Human label for the match method / threshold bucket, e.g. "Normalized name exact (1.00)".</summary>
        public string Decision { get; set; }
        /// <summary>What's "done" reviewing/fixing this query — operator-managed, persists
        /// across re-checks: "Matched" (done — right shape), "Not Matched" (done — no shape
        /// exists), or "" (needs work). Not tied to whether the match is "correct" — a
        /// legacy shape that does the right job is Matched; one no-one wants is "Not Matched".</summary>
        public string Status { get; set; }

        /// <summary>Status before the most recent bulk use (select-all / level-fix) — the Match
        /// window's "undo changes only" restores this so it doesn't wipe out user-made settings.</summary>
        public string PreviousStatus { get; set; }

        /// <summary>Checked for the bulk actions on the Match Viewer.</summary>
        public bool Selected { get; set; }

        /// <summary>True once the operator has explicitly set a Visio file for this row
        /// (kept across a Visio-library refresh).</summary>
        public bool IsManual { get; set; }

        /// <summary>All the Visio files whose Description scored a match for this row, best
        /// first (the top one is the chosen/matched shape). Empty if none scored.</summary>
        public IList<PlayMatchCandidate> Candidates { get; set; } = new List<PlayMatchCandidate>();

        /// <summary>Every Visio shape in the library open for this row (what "Pick a different shape…"
        /// shows) — the auto match first, then all the rest — so the right shape is always selectable,
        /// even if its Description didn't score.</summary>
        public IList<PlayMatchCandidate> Alternatives { get; set; } = new List<PlayMatchCandidate>();

        /// <summary>
        /// An untyped slot for attaching arbitrary data to the row.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>The name of the matched Visio file — the base master name (its file name
        /// without extension), e.g. "UL1 Poller", for the Match Viewer's "Matched Visio file"
        /// column. Uses the matched candidate's name (which dedups like "AMP Demo (PDS-B)"),
        /// else a sensible derivation from the stored path.</summary>
        public string MatchedDisplay
        {
            get
            {
                // Without a chosen path, an empty string is returned, never null, so the grid
                // column shows blank.
                if (string.IsNullOrEmpty(ChosenPath)) return string.Empty;
                // Alternatives is searched before Candidates, so when both lists hold the same
                // path, the Alternatives entry's Name and Folder are shown. The path comparison
                // ignores case.
                PlayMatchCandidate m = (Alternatives ?? Enumerable.Empty<PlayMatchCandidate>())
                    .Concat(Candidates ?? Enumerable.Empty<PlayMatchCandidate>())
                    .FirstOrDefault(c => c != null && string.Equals(c.FilePath, ChosenPath, System.StringComparison.OrdinalIgnoreCase));
                // A candidate with no Folder shows just its Name; otherwise the Folder follows in
                // brackets after two spaces.
                if (m != null) return string.IsNullOrEmpty(m.Folder) ? m.Name : m.Name + "  (" + m.Folder + ")";
                // Fall back: just the file name without extension; if a parent folder can be
                // gleaned from the path, show it in brackets.
                string p = ChosenPath.TrimEnd('\\', '/');
                int i = p.LastIndexOfAny(new[] { '\\', '/' });
                string file = i >= 0 ? p.Substring(i + 1) : p;
                int dot = file.LastIndexOf('.');
                // dot > 0 rather than >= 0 keeps a leading-dot name whole: ".vss" stays ".vss"
                // instead of becoming empty. "C:\Lib\UL1 Poller.vssx" gives raw "UL1 Poller".
                string raw = dot > 0 ? file.Substring(0, dot) : file;

                // i > 0 excludes a separator at index 0, so "\a.vss" has no parent. "C:\Lib\UL1
                // Poller.vssx" gives parent "C:\Lib" and source "Lib", so the display is "UL1
                // Poller  (Lib)".
                string parent = i > 0 ? p.Substring(0, i) : string.Empty;
                int j = parent.LastIndexOfAny(new[] { '\\', '/' });
                // With no separator in the parent, the whole parent is used. For "C:\a.vss" the
                // parent is "C:", so the display is "a  (C:)".
                string source = j >= 0 ? parent.Substring(j + 1) : parent;

                // Two spaces separate the name from the bracketed folder, matching the candidate
                // branch above.
                return source.Length == 0 ? raw : raw + "  (" + source + ")";
            }
            // The setter discards any value, so binding or serialization can assign this property
            // without error while the text is always recomputed from ChosenPath and the candidate
            // lists.
            set { }
        }
    }
}
