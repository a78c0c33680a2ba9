/*
 * Assigns review statuses and checkbox states to the rows of a play-name match review, and picks
 * out the rows to add. While a search runs, MarkMatching saves each automatic row's status in
 * PreviousStatus and shows Matching. Apply then recomputes every status in row order, comparing
 * against that saved status so that a row whose status comes back unchanged keeps the user's
 * checkbox. EndRun clears the saved status afterwards. With one row per file, a later row
 * repeating an earlier name is marked Duplicate in file, and Confirmed keeps only the first
 * checked row for each path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Indexing;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Helpers
{
    /// <summary>
    /// Import Play Names review statuses: what the user sees, what gets checked, and when.
    /// </summary>
    public static class PlayMatchStatus
    {
        /// <summary>
        /// These display texts are also the status values: Apply, IsCheckable and the import
        /// summary compare rows against these exact strings.
        /// </summary>
        public const string Matching = "Matching…";
        public const string Matched = "Matched";
        public const string Review = "Review";
        public const string NoMatch = "No match";
        public const string DuplicateInFile = "Duplicate in file";
        public const string AlreadyInList = "Already in list";
        public const string Picked = "Picked";

        /// <summary>
        /// The thresholds apply only when a row has no Decision: 0.80 or more is Matched, 0.50 up
        /// to below 0.80 is Review, and below 0.50 is No match. For example, 0.65 passes IsNoMatch
        /// and fails IsAuto, so it lands in Review.
        /// </summary>
        public const double LocalMatchedThreshold = 0.80;
        public const double LocalReviewThreshold = 0.50;

        /// <summary>Puts the rows into the <see cref="Matching"/> state while a search runs,
        /// remembering their current state.</summary>
        public static void MarkMatching(IEnumerable<PlayMatchRow> rows)
        {
            foreach (PlayMatchRow row in rows)
            {
                // Manual rows are left as they are, so they never show Matching and get no saved
                // status here.
                if (row == null || row.IsManual) { continue; }
                // Only the first call of a run saves the status, so marking the same rows twice
                // still restores what they showed before the run. A null status is stored as empty
                // so that the row still counts as saved.
                if (row.PreviousStatus == null) { row.PreviousStatus = row.Status ?? string.Empty; }
                row.Status = Matching;
            }
        }

        /// <summary>Forgets the remembered state once a search has finished.</summary>
        public static void EndRun(IEnumerable<PlayMatchRow> rows)
        {
            foreach (PlayMatchRow row in rows)
            {
                if (row != null) { row.PreviousStatus = null; }
            }
        }

        /// <summary>
        /// Sets each row's status and checkbox from its match, its duplicates, and what is already in the list.
        /// </summary>
        public static void Apply(IList<PlayMatchRow> rows, ISet<string> existingPaths)
        {
            Apply(rows, existingPaths, true);
        }

        /// <summary>As <see cref="Apply(System.Collections.Generic.IList{PlayMatchRow},System.Collections.Generic.ISet{string})"/>;
        /// when <paramref name="oneRowPerFile"/> is false a file may take more than one row.</summary>
        public static void Apply(IList<PlayMatchRow> rows, ISet<string> existingPaths, bool oneRowPerFile)
        {
            if (rows == null) { return; }

            // Paths already in the list compare case-insensitively, and a null set is treated as
            // empty.
            HashSet<string> alreadyInList = new HashSet<string>((IEnumerable<string>)existingPaths ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            HashSet<string> namesSeen = new HashSet<string>(StringComparer.Ordinal);
            // Holds the chosen paths of rows checked so far, filled in row order; only manual rows
            // consult it.
            HashSet<string> picked = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (PlayMatchRow row in rows)
            {
                if (row == null) { continue; }

                // During a run this is the status from before Matching, so the checkbox step below
                // sees whether the status really changed.
                string previous = row.PreviousStatus ?? row.Status;
                string key = PlayTokenizer.NormalizeName(row.GroupText);

                // A manual pick is judged only on its path and skips the No match and
                // duplicate-name checks. It is Already in list when the list holds the path, or,
                // with one row per file, when an earlier checked row chose the same path;
                // otherwise it is Picked.
                if (row.IsManual && !string.IsNullOrEmpty(row.ChosenPath))
                {
                    row.Status = alreadyInList.Contains(row.ChosenPath) || (oneRowPerFile && picked.Contains(row.ChosenPath))
                        ? AlreadyInList
                        : Picked;
                }
                else if (IsNoMatch(row))
                {
                    row.Status = NoMatch;
                }
                else if (oneRowPerFile && key.Length > 0 && namesSeen.Contains(key))
                {
                    // The first row with a given key is judged normally. Every row with a
                    // non-empty key, whatever its status, adds that key below, so even an earlier
                    // No match makes a later same-name row a duplicate.
                    row.Status = DuplicateInFile;
                }
                else if (alreadyInList.Contains(row.ChosenPath))
                {
                    // ChosenPath is not empty here, because IsNoMatch returns true for an empty
                    // path.
                    row.Status = AlreadyInList;
                }
                else if (IsAuto(row))
                {
                    row.Status = Matched;
                }
                else
                {
                    row.Status = Review;
                }

                if (key.Length > 0)
                {
                    namesSeen.Add(key);
                }

                // No match is always unchecked, even if the user had checked it.
                if (row.Status == NoMatch)
                {
                    row.Selected = false;
                }
                else if (row.Status != previous)
                {
                    // The checkbox is reset only when the status changed: checked for Matched or
                    // Picked, unchecked for Review, Duplicate in file and Already in list. An
                    // unchanged status keeps the user's choice.
                    row.Selected = row.Status == Matched || row.Status == Picked;
                }

                // Only checked rows reserve their path, so an unchecked earlier row does not turn
                // a later manual pick of the same file into Already in list.
                if (row.Selected && !string.IsNullOrEmpty(row.ChosenPath))
                {
                    picked.Add(row.ChosenPath);
                }
            }
        }

        /// <summary>The rows that will be added when the review is confirmed, each file once.</summary>
        public static List<PlayMatchRow> Confirmed(IEnumerable<PlayMatchRow> rows)
        {
            return Confirmed(rows, true);
        }

        /// <summary>As <see cref="Confirmed(System.Collections.Generic.IEnumerable{PlayMatchRow})"/>;
        /// when <paramref name="oneRowPerFile"/> is false every checked row is added.</summary>
        public static List<PlayMatchRow> Confirmed(IEnumerable<PlayMatchRow> rows, bool oneRowPerFile)
        {
            HashSet<string> paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The set fills while ToList enumerates once, so with one row per file only the first
            // checked row per path (case-insensitive) is kept, in input order.
            return (rows ?? Enumerable.Empty<PlayMatchRow>())
                .Where(r => r != null && r.Selected && !string.IsNullOrEmpty(r.ChosenPath)
                            && (!oneRowPerFile || paths.Add(r.ChosenPath)))
                .ToList();
        }

        public static bool IsCheckable(PlayMatchRow row)
        {
            return row != null && row.Status != NoMatch && row.Status != Matching && !string.IsNullOrEmpty(row.ChosenPath);
        }

        /// <summary>A row with nothing chosen is always No match.</summary>
        private static bool IsNoMatch(PlayMatchRow row)
        {
            if (string.IsNullOrEmpty(row.ChosenPath))
            {
                return true;
            }

            // Without a Decision the confidence decides; with one, only "none" means No match,
            // whatever the confidence.
            if (string.IsNullOrEmpty(row.Decision))
            {
                return row.Confidence < LocalReviewThreshold;
            }

            return string.Equals(row.Decision, "none", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsAuto(PlayMatchRow row)
        {
            // Likewise, only "auto" marks an automatic match when a Decision is present, so any
            // other Decision value falls through to Review.
            if (string.IsNullOrEmpty(row.Decision))
            {
                return row.Confidence >= LocalMatchedThreshold;
            }

            return string.Equals(row.Decision, "auto", StringComparison.OrdinalIgnoreCase);
        }
    }
}
