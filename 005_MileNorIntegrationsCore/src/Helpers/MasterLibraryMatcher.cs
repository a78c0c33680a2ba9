/*
 * Turns the Play source rows a user selected into a map from each Play to a library item, so those
 * plays can be added to the current diagram. TryResolve keeps only the rows that convert to a
 * Play. With no match index registered, it opens the single-row picker for each row. Otherwise it
 * builds one match row per play, with its field values and query text, and opens the review form.
 * Field and library choices are seeded from settings and written back through the SaveChoices
 * callback. BuildQuery is reused as the form's RebuildQuery callback, and AddItem turns each
 * chosen file path into an item, logging any failure.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Forms;
using MileNor.Playbook.Core;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Forms;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;

namespace MileNor.Integrations.Core.Helpers
{
    /// <summary>
    /// Matches library selected from the shared Play source before adding to the current diagram.
    /// </summary>
    public static class MasterLibraryMatcher
    {
        private const string Title = "Play Library: Match Plays";
        /// <summary>
        /// Case-insensitive set that FieldKey checks, so a column name is replaced only when the
        /// normalizer returns one of the canonical names.
        /// </summary>
        private static readonly HashSet<string> CanonicalNames =
            new HashSet<string>(PlayDataFieldNormalizer.CanonicalNames, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Resolves master library matches for selected Play source rows.
        /// </summary>
        public static bool TryResolve(
            IWin32Window owner,
            DataRow[]? rows,
            IIntegrationDataSettings? settings,
            string source,
            out Dictionary<Play, ILibraryItem> itemsByPlay)
        {
            // The out map is assigned before any early return. A true result with an empty map
            // means there was nothing to match, which differs from a false result meaning the user
            // cancelled.
            itemsByPlay = new Dictionary<Play, ILibraryItem>();
            if (rows == null || rows.Length == 0 || settings == null)
                return true;

            // Rows that do not convert to a Play are dropped, and the remaining rows keep their
            // selection order.
            List<DataRow> playRows = rows.Where(r => Play.ToPlay(r) != null).ToList();
            if (playRows.Count == 0)
                return true;

            // With no match index registered, each row is resolved through its own picker dialog
            // and no review form is shown.
            if (PlayMatchServices.FromRegistry().Index == null)
            {
                foreach (DataRow playRow in playRows)
                {
                    if (FindSelectPlayForm.TryGetLibraryItem(playRow, settings, out ILibraryItem found))
                        AddItem(itemsByPlay, Play.ToPlay(playRow), found.FilePath);
                }
                return true;
            }

            // Field columns come from the first row's table, so every selected row is expected to
            // share that table layout.
            List<DataColumn> columns = FieldColumns(playRows[0].Table);
            // A null saved list counts as no fields chosen, so BuildQuery falls back to the play's
            // name.
            List<string> savedFields = settings.SelectedFilterFields ?? new List<string>();
            List<PlayMatchRow> matchRows = new List<PlayMatchRow>();
            for (int i = 0; i < playRows.Count; i++)
            {
                DataRow row = playRows[i];
                // Id is zero-based and SourceRow one-based: the third play gets Id 2 and SourceRow
                // 3. Tag holds the DataRow so that the callbacks can cast back to it.
                matchRows.Add(new PlayMatchRow
                {
                    Id = i,
                    Tag = row,
                    SourceRow = i + 1,
                    Fields = RowFields(row, columns),
                    QueryText = BuildQuery(row, savedFields)
                });
            }

            List<JALRITECLibrary> libraries = ConfiguredLibraries();
            // Null here means no usable saved subset, so every library choice is checked and no
            // root-path list is passed.
            List<string>? savedLibraries = SavedLibraryNames(settings, libraries);
            PlayMatchReviewOptions options = new PlayMatchReviewOptions
            {
                Title = Title,
                QueryCaption = "Play data",
                HeaderText = matchRows.Count == 1
                    ? $"1 play from {source}"
                    : $"{matchRows.Count} plays from {source}",
                Rows = matchRows,
                ExistingPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase),
                Query = new PlayMatchQueryOptions
                {
                    LibraryRootPaths = LibraryRoots(libraries, savedLibraries),
                    Source = source
                },
                Browse = row =>
                {
                    // Browse reuses the single-row picker and returns null when nothing is picked.
                    return FindSelectPlayForm.TryGetLibraryItem((DataRow)row.Tag, settings, out ILibraryItem matched)
                        ? matched.FilePath
                        : null;
                },
                FieldChoices = columns.Select(c => new CheckChoice
                {
                    Name = c.ColumnName,
                    DisplayName = FieldDisplayName(c, columns),
                    Checked = savedFields.Contains(c.ColumnName)
                }).ToList(),
                LibraryChoices = libraries.Select(l => new CheckChoice
                {
                    Name = l.Name,
                    Checked = savedLibraries == null || savedLibraries.Contains(l.Name)
                }).ToList(),
                SaveChoices = (fields, libs) =>
                {
                    // Saved names that are not columns of this table are kept, and this table's
                    // names are replaced by the new choice. For example, saved ["Tag","Area"] with
                    // columns Area and Name and the choice ["Name"] gives ["Tag","Name"].
                    settings.SelectedFilterFields = (settings.SelectedFilterFields ?? new List<string>())
                        .Where(n => !columns.Any(c => c.ColumnName == n))
                        .Concat(fields)
                        .Distinct()
                        .ToList();
                    // When every configured library is checked, an empty list is stored, which
                    // SavedLibraryNames reads back as null, meaning all libraries. This also
                    // happens when no libraries are configured.
                    settings.SelectedFilterLibraries = libraries.All(l => libs.Contains(l.Name))
                        ? new List<string>()
                        : libs.ToList();
                    settings.Save();
                },
                RebuildQuery = (row, fields) => BuildQuery((DataRow)row.Tag, fields),
                OneRowPerFile = false, AllowNoRows = true
            };

            List<PlayMatchRow>? resolved = null;
            // A false result means the review was cancelled, and nothing is added.
            if (!PlayMatchReviewForm.TryGetRows(owner, options, ref resolved))
                return false;

            // Rows left without a ChosenPath are skipped inside AddItem.
            foreach (PlayMatchRow row in resolved)
                AddItem(itemsByPlay, Play.ToPlay((DataRow)row.Tag), row.ChosenPath);

            return true;
        }

        /// <summary>
        /// Builds a quick-match query from selected source columns in the same order as the grid.
        /// </summary>
        public static string BuildQuery(DataRow row, IList<string>? columnNames)
        {
            if (row == null) return string.Empty;

            List<string> tokens = new List<string>();
            if (columnNames != null && columnNames.Count > 0)
            {
                // Tokens follow the table's column order, not the order of columnNames. Only
                // string field columns that are named in the list count.
                foreach (DataColumn column in row.Table.Columns)
                {
                    if (!columnNames.Contains(column.ColumnName) || !IsFieldColumn(column))
                        continue;
                    object? value = row[column];
                    if (value == null || value == DBNull.Value)
                        continue;
                    // Values are trimmed, and blank ones are dropped. For example, Area "  North "
                    // and Name "" give the query "North".
                    string text = value.ToString()!.Trim();
                    if (text.Length > 0)
                        tokens.Add(text);
                }
            }

            string query = string.Join(" ", tokens);
            // When no token remains, the query falls back to the play's name, or to an empty
            // string if the row has no Play.
            return string.IsNullOrWhiteSpace(query)
                ? Play.ToPlay(row)?.Name ?? string.Empty
                : query;
        }

        private static List<DataColumn> FieldColumns(DataTable table)
        {
            return table.Columns.Cast<DataColumn>().Where(IsFieldColumn).ToList();
        }

        private static bool IsFieldColumn(DataColumn column)
        {
            // Only string columns count as fields, and the column whose name or caption is
            // "jalritec.play" is excluded.
            return column.DataType == typeof(string)
                && column.ColumnName != "jalritec.play"
                && column.Caption != "jalritec.play";
        }

        private static string FieldDisplayName(DataColumn column, IList<DataColumn> columns)
        {
            string caption = Caption(column);
            // Captions shared by more than one column, compared case-insensitively, get the column
            // name appended. For example, two columns captioned "Name" show as "Name (Name1)" and
            // "Name (Name2)".
            return columns.Count(c => string.Equals(Caption(c), caption, StringComparison.OrdinalIgnoreCase)) > 1
                ? caption + " (" + column.ColumnName + ")"
                : caption;
        }

        private static string Caption(DataColumn column)
        {
            return string.IsNullOrEmpty(column.Caption) ? column.ColumnName : column.Caption;
        }

        private static IDictionary<string, string?> RowFields(DataRow row, IList<DataColumn> columns)
        {
            Dictionary<string, string?> fields = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn column in columns)
            {
                object value = row[column];
                if (value == null || value == DBNull.Value)
                    continue;
                string key = FieldKey(column.ColumnName);
                // When two columns map to the same key, the first non-null value in column order
                // is kept.
                if (!fields.ContainsKey(key))
                    fields[key] = value.ToString();
            }

            return fields;
        }

        /// <summary>
        /// Normalizes source column names to canonical Playbook field keys when possible.
        /// </summary>
        public static string FieldKey(string columnName)
        {
            string? canonical = PlayDataFieldNormalizer.GetDisplayName(columnName);
            // The source column name is returned unchanged unless its normalized display name is
            // canonical.
            return canonical != null && CanonicalNames.Contains(canonical) ? canonical : columnName;
        }

        private static List<JALRITECLibrary> ConfiguredLibraries()
        {
            // With no settings service or no default settings, the list is empty, so no library
            // choices are shown.
            if (!ServiceRegistry.TryGet<ISettingsService>(out ISettingsService settings)
                || settings.Default == null)
                return new List<JALRITECLibrary>();
            return settings.Default.Libraries["Library"]
                .Where(l => l != null && !string.IsNullOrEmpty(l.Name))
                .ToList();
        }

        private static List<string>? SavedLibraryNames(IIntegrationDataSettings settings, IList<JALRITECLibrary> libraries)
        {
            List<string>? saved = settings.SelectedFilterLibraries;
            if (saved == null || saved.Count == 0)
                return null;
            // Saved names that no longer match a configured library are dropped. If none match,
            // null is returned and all libraries count as chosen.
            List<string> names = libraries.Select(l => l.Name).Where(saved.Contains).ToList();
            return names.Count == 0 ? null : names;
        }

        private static IReadOnlyCollection<string>? LibraryRoots(IList<JALRITECLibrary> libraries, IList<string>? names)
        {
            if (names == null) return null;
            // Libraries without a Path are left out of the root list.
            return libraries.Where(l => names.Contains(l.Name) && !string.IsNullOrEmpty(l.Path))
                .Select(l => l.Path!).ToList();
        }

        private static void AddItem(Dictionary<Play, ILibraryItem> itemsByPlay, Play? play, string? path)
        {
            if (play == null || string.IsNullOrEmpty(path)) return;
            try
            {
                ILibraryItem? item = LibraryFactory.CreateItem(path, play.PlayFieldValues);
                // A later row for the same Play replaces the earlier item.
                if (item != null) itemsByPlay[play] = item;
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so one bad path does not stop the rest.
                // With no logging service, the failure is silently skipped.
                if (ServiceRegistry.TryGet<IAddInLoggingService>(out IAddInLoggingService logging))
                    logging.AddError("Could not add the library play " + path + " for " + play.Name, ex, null);
            }
        }
    }
}
