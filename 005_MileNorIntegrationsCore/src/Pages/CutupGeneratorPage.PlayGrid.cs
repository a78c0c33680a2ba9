using DevExpress.Docs;
using DevExpress.Utils;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Models;
using MileNor.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        private bool IsInsideAdHocFolder(TreeListNode node)
        {
            // The search starts at the parent, so an ad-hoc folder is not counted as inside
            // itself.
            for (var p = node?.ParentNode; p != null; p = p.ParentNode)
                if (p.Tag is GeneratedFolder g && g.IsAdHoc) return true;
            return false;
        }

        private string BuildNodePath(TreeListNode node)
        {
            var parts = new System.Collections.Generic.List<string>();
            // Only nodes tagged as GeneratedFolder add a name. Nodes of other kinds are left out
            // of the path, so two nodes can end up with the same path.
            for (var n = node; n != null; n = n.ParentNode)
                if (n.Tag is MileNor.Integrations.Core.Models.CutupGenerator.GeneratedFolder f)
                    parts.Add(f.Name);
            parts.Reverse();
            return string.Join(" > ", parts);
        }

        private string GetSelectedNodePath()
        {
            var n = treeListHierarchy.FocusedNode;
            return n != null ? BuildNodePath(n) : null;
        }

        private void RestoreSelectedNode(string path)
        {
            // A null or empty path, such as one from no focused node, leaves the focus unchanged.
            if (string.IsNullOrEmpty(path)) return;
            var node = FindNodeByPath(treeListHierarchy.Nodes, path);
            if (node != null) treeListHierarchy.FocusedNode = node;
        }

        private TreeListNode FindNodeByPath(TreeListNodes nodes, string targetPath)
        {
            if (nodes == null) return null;
            foreach (TreeListNode node in nodes)
            {
                // The first node in depth-first order whose path matches is returned. The full
                // path is rebuilt for every node visited, so the search takes time proportional to
                // nodes × depth.
                if (BuildNodePath(node) == targetPath) return node;
                var match = FindNodeByPath(node.Nodes, targetPath);
                if (match != null) return match;
            }
            return null;
        }

        private void LoadPlayData(List<Play> plays, string sortRuleId = null)
        {
            // Nothing loads until a column set is chosen, because both table builders rely on it.
            if (_selectedColumnSet == null) return;

            try
            {
                Cursor = Cursors.WaitCursor;

                // Branch: mixed playlist — render media items and ad-hoc plays using a dynamic DataTable
                if (_focusedPlaylist != null
                    && _focusedPlaylist.PlaylistEntries != null
                    && _focusedPlaylist.HasMediaItems)
                {
                    // Mixed playlists return early and skip ApplySortRule, so sort rules and
                    // grouping are never applied to them.
                    DataTable dt = BuildMixedDataTable(_focusedPlaylist);
                    freqGridControl.SetData(dt);

                    // Configure the primary "Media File" column
                    var gv = freqGridControl.MainView;
                    // The column is added if SetData did not create one, so the caption and index
                    // settings always have a target.
                    GridColumn mediaCol = gv.Columns[MediaDisplayColumnName]
                        ?? gv.Columns.AddVisible(MediaDisplayColumnName);
                    mediaCol.Caption = "Media File";
                    mediaCol.VisibleIndex = 0;
                    mediaCol.Visible = true;
                    // Sorting and filtering are turned off for this column, because play rows hold
                    // DBNull in it.
                    mediaCol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                    mediaCol.OptionsFilter.AllowFilter = false;

                    // Hide non-visual sentinel columns
                    var playColHide = gv.Columns["jalritec.play"];
                    if (playColHide != null) playColHide.Visible = false;
                    var mediaItemColHide = gv.Columns[MediaItemColumnName];
                    if (mediaItemColHide != null) mediaItemColHide.Visible = false;

                    gv.BestFitColumns();
                    return;
                }

                // Standard play-only playlist: pass null GridIndicators (NULL-safe in ToDataTable)
                DataTable plainDt = Play.ToDataTable(plays, _selectedColumnSet, null);
                freqGridControl.SetData(plainDt);

                // Ensure media display column is hidden for play-only playlists
                var gv2 = freqGridControl.MainView;
                // A Media File column left over from an earlier mixed playlist is hidden here.
                GridColumn mediaColToHide = gv2.Columns[MediaDisplayColumnName];
                if (mediaColToHide != null) mediaColToHide.Visible = false;

                // Apply the currently selected Sort Rule
                ApplySortRule(sortRuleId);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Play Data", ex);
            }
            finally
            {
                // The cursor is reset in finally, so it is reset for the early return and after
                // exceptions as well.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds a dynamic DataTable for a mixed playlist (media items + ad-hoc plays).
        /// Columns are the union of all Play template columns (with proper CLR types)
        /// plus two sentinel columns: "jalritec.play" (Play object) and <see cref="MediaItemColumnName"/>
        /// (MediaItem object). Media item rows have DBNull for all template columns.
        /// </summary>
        private DataTable BuildMixedDataTable(GeneratedFolder playlist)
        {
            var dt = new DataTable();

            // Display column — always first, shows the human-readable filename/description
            var displayCol = dt.Columns.Add(MediaDisplayColumnName, typeof(string));
            displayCol.Caption = "Media File";

            // Add template-mapped play columns with proper CLR types from IndicatorTemplate
            var templateCols = new List<(string TemplateName, Type ClrType)>();
            foreach (var col in _selectedColumnSet.Columns)
            {
                // A template name that repeats is added only once; the first column set entry wins
                // its type and caption.
                if (dt.Columns.Contains(col.TemplateName))
                    continue;

                Type clrType = col.GetSystemType();
                var dtCol = dt.Columns.Add(col.TemplateName, clrType);
                dtCol.Caption = col.Name;
                templateCols.Add((col.TemplateName, clrType));
            }

            // Sentinel columns — hidden from the grid
            dt.Columns.Add(new DataColumn("jalritec.play", typeof(object)));
            dt.Columns.Add(new DataColumn(MediaItemColumnName, typeof(object)));

            // Build a lookup of plays by ID for quick row construction
            var playsById = new Dictionary<string, Play>(StringComparer.OrdinalIgnoreCase);
            // The lookup ignores case and skips plays with no Id. When Ids repeat, the last play
            // wins.
            if (playlist.Plays != null)
            {
                foreach (var p in playlist.Plays)
                {
                    if (!string.IsNullOrEmpty(p.Id))
                        playsById[p.Id] = p;
                }
            }

            // Iterate PlaylistEntries in order to build rows
            foreach (var entryId in playlist.PlaylistEntries)
            {
                // Entries are checked against media ids first, so an id that matches both kinds
                // becomes a media row.
                if (MediaItem.IsMediaId(entryId))
                {
                    // Media item row
                    playlist.MediaItems.TryGetValue(entryId, out var mediaItem);
                    // The array fills the display column and the template columns. The two
                    // sentinel columns come after, so they are set after Rows.Add.
                    var values = new object[1 + templateCols.Count];

                    // Display value = filename/description without extension
                    if (mediaItem != null)
                    {
                        var ext = System.IO.Path.GetExtension(mediaItem.SourceFilePath);
                        var displayValue = mediaItem.DisplayName;
                        if (!string.IsNullOrEmpty(ext))
                        {
                            // The first case-insensitive match of the source file's extension is
                            // removed, which may be in the middle of the name and not only at the
                            // end. Example: "Drill.mp4" with ".mp4" gives "Drill".
                            int extIdx = displayValue.IndexOf(ext, StringComparison.OrdinalIgnoreCase);
                            if (extIdx >= 0)
                                displayValue = displayValue.Remove(extIdx, ext.Length);
                        }
                        values[0] = displayValue;
                    }
                    else
                    {
                        values[0] = DBNull.Value;
                    }

                    // All template columns are DBNull for media rows
                    for (int i = 0; i < templateCols.Count; i++)
                        values[1 + i] = DBNull.Value;

                    DataRow mediaRow = dt.Rows.Add(values);
                    mediaRow["jalritec.play"] = DBNull.Value;
                    mediaRow[MediaItemColumnName] = (object)mediaItem ?? DBNull.Value;
                }
                else if (playsById.TryGetValue(entryId, out var playRecord))
                {
                    // Play row
                    var values = new object[1 + templateCols.Count];
                    values[0] = DBNull.Value; // display column always DBNull for play rows

                    for (int i = 0; i < templateCols.Count; i++)
                    {
                        var (templateName, clrType) = templateCols[i];

                        string rawValue = null;
                        if (playRecord.PlayFieldValues != null)
                            playRecord.PlayFieldValues.TryGetValue(templateName, out rawValue);

                        // A missing or empty value becomes DBNull, so a blank never has to parse
                        // as a number, bool or date.
                        if (string.IsNullOrEmpty(rawValue))
                        {
                            values[1 + i] = DBNull.Value;
                            continue;
                        }

                        // Coerce to matching CLR type
                        try
                        {
                            if (clrType == typeof(int))
                                values[1 + i] = int.Parse(rawValue, CultureInfo.InvariantCulture);
                            else if (clrType == typeof(double))
                                values[1 + i] = double.Parse(rawValue, CultureInfo.InvariantCulture);
                            else if (clrType == typeof(bool))
                                values[1 + i] = bool.Parse(rawValue);
                            else if (clrType == typeof(DateTime))
                                values[1 + i] = DateTime.Parse(rawValue, CultureInfo.InvariantCulture);
                            else
                                values[1 + i] = rawValue;
                        }
                        catch
                        {
                            values[1 + i] = DBNull.Value;
                        }
                    }

                    DataRow playRow = dt.Rows.Add(values);
                    playRow["jalritec.play"] = playRecord;
                    playRow[MediaItemColumnName] = DBNull.Value;
                }
                // Unknown IDs (deleted media, orphaned plays) are silently skipped
            }

            return dt;
        }

        private void ApplySortRule(string sortRuleId)
        {
            // Preserve the user's current group-panel visibility so toggling Frequency
            // (which calls ApplySortRule indirectly) does not hide a visible panel.
            bool panelWasVisible = freqGridControl.MainView.OptionsView.ShowGroupPanel;

            // ClearGrouping wipes GroupSummary and sets ShowGroupPanel = false.
            freqGridControl.MainView.ClearGrouping();

            // No rule, or no sort rules, resets the grid to the default state and detaches the
            // handlers, so stale _groupColumnFlags are never read.
            if (string.IsNullOrEmpty(sortRuleId) || _selectedColumnSet?.SortRules == null)
            {
                // Reset to default sort
                freqGridControl.SetState(new GridState());

                // Clear any group-summary rows left from a previous group-by configuration
                freqGridControl.MainView.GroupSummary.Clear();

                // Hide the group panel when no rule is active
                freqGridControl.MainView.OptionsView.ShowGroupPanel = false;

                // Detach per-column group/display handlers
                freqGridControl.MainView.CustomColumnDisplayText -= FreqGridView_CustomColumnDisplayText;
                freqGridControl.MainView.CustomColumnGroup -= FreqGridView_CustomColumnGroup;
            }
            else
            {
                // Find the selected SortRule
                var rule = _selectedColumnSet.SortRules.FirstOrDefault(s => s.Id == sortRuleId);
                // A rule id that is not found, or a rule with no columns, is handled the same as
                // no rule.
                if (rule == null || rule.Columns == null || rule.Columns.Count == 0)
                {
                    // Reset to default sort
                    freqGridControl.SetState(new GridState());

                    // Clear any group-summary rows left from a previous group-by configuration
                    freqGridControl.MainView.GroupSummary.Clear();

                    // Hide the group panel when no rule is active
                    freqGridControl.MainView.OptionsView.ShowGroupPanel = false;

                    // Detach per-column group/display handlers
                    freqGridControl.MainView.CustomColumnDisplayText -= FreqGridView_CustomColumnDisplayText;
                    freqGridControl.MainView.CustomColumnGroup -= FreqGridView_CustomColumnGroup;
                }
                else
                {
                    // Build GridState from SortRule
                    var gridState = new GridState();

                    foreach (var ruleCol in rule.Columns)
                    {
                        var setting = new SortSetting { FieldName = ruleCol.ColumnName };

                        switch (ruleCol.SortOrder)
                        {
                            case ColumnRuleSortOrder.Ascending:
                                setting.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                                setting.IsFrequency = false;
                                break;
                            case ColumnRuleSortOrder.Descending:
                                setting.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                                setting.IsFrequency = false;
                                break;
                            case ColumnRuleSortOrder.MostFrequent:
                                // MostFrequent maps to a Descending grid order and LeastFrequent to
                                // Ascending; the grid state is only a carrier here, because the
                                // group order comes from FreqGridView_CustomColumnGroup, which
                                // treats MostFrequent as descending by count.
                                setting.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                                setting.IsFrequency = true;
                                break;
                            case ColumnRuleSortOrder.LeastFrequent:
                                setting.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                                setting.IsFrequency = true;
                                break;
                        }

                        gridState.SortSettings.Add(setting);
                    }

                    freqGridControl.SetState(gridState);

                    // If the selected rule has group columns, apply Native GroupBy
                    // Clear group summary first so no duplicate overlay rows persist
                    var view = freqGridControl.MainView;
                    view.GroupSummary.Clear();

                    // Always remove handlers first, then conditionally re-add only when
                    // group columns are present. This prevents the handler from firing for
                    // a non-grouped rule and accessing stale _groupColumnFlags.
                    view.CustomColumnDisplayText -= FreqGridView_CustomColumnDisplayText;
                    view.CustomColumnGroup -= FreqGridView_CustomColumnGroup;

                    // Build flat group flags list AND store the resolved sort order per column
                    _groupColumnFlags = new List<(string FieldName, bool ShowCount, bool ShowPct, ColumnRuleSortOrder SortOrder)>();
                    // The maps and the primary field are reset on every rule change, so the next
                    // comparison rebuilds the counts for the new column set.
                    _groupFrequencyMaps = null;
                    _primaryGroupFieldName = null;  // reset cached primary field name on every rule change
                    // Only columns that have Count or Percentage set take part in grouping and in
                    // the custom sort. The rest of the rule affects the grid SortSettings only.
                    foreach (var ruleCol in rule.Columns)
                        if (ruleCol.Count || ruleCol.Percentage)
                            _groupColumnFlags.Add((ruleCol.ColumnName, ruleCol.Count, ruleCol.Percentage, ruleCol.SortOrder));

                    if (_groupColumnFlags.Count > 0)
                    {
                        // Cache the primary field name now (before any handle exists).
                        _primaryGroupFieldName = _groupColumnFlags[0].FieldName;

                        var col1 = view.Columns[_primaryGroupFieldName];

                        // Wire up handlers before setting GroupIndex so the group-row pass
                        // that fires when GroupIndex is first assigned already has the
                        // sorter attached and gets correct frequency-sorted order.
                        view.CustomColumnGroup += FreqGridView_CustomColumnGroup;
                        // Groups open at once, so the data rows stay visible when grouping starts.
                        view.OptionsBehavior.AutoExpandAllGroups = true;
                        view.CustomColumnDisplayText += FreqGridView_CustomColumnDisplayText;

                        // Now assign GroupIndex to the PRIMARY field only.
                        // Nested grouping is disabled: assigning GroupIndex to many columns at once
                        // causes DevExpress to enumerate all data values for each column simultaneously
                        // on the UI thread, which blocks for several seconds on large tables.
                        if (col1 != null)
                            col1.GroupIndex = 0;

                        // Restore the group panel if it was visible before (e.g. user toggled Frequency).
                        view.OptionsView.ShowGroupPanel = panelWasVisible;
                    }
                }
            }
        }

        /// <summary>
        /// Ensures <see cref="_groupFrequencyMaps"/> is populated for the current grid frame.
        /// Each map holds key → frequency count (number of rows with that key value at that level).
        /// Built once per data refresh and reused across all comparisons.
        /// </summary>
        private void EnsureGroupFrequencyMaps(GridView view)
        {
            if (_groupColumnFlags == null || _groupColumnFlags.Count == 0) return;
            // The cache is dropped only when ApplySortRule sets _groupFrequencyMaps to null. After
            // that, a data change with the same rule keeps the old counts.
            if (_groupFrequencyMaps != null) return; // already built for this frame

            // Counts run over list-source rows, which are the unfiltered rows, not only the rows
            // shown in the view.
            int rowCount = view.DataController.ListSource?.Count ?? 0;
            var maps = new List<Dictionary<string, int>>(_groupColumnFlags.Count);
            for (int i = 0; i < _groupColumnFlags.Count; i++)
                maps.Add(new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase));

            for (int row = 0; row < rowCount; row++)
            {
                var sb = new StringBuilder();
                for (int level = 0; level < _groupColumnFlags.Count; level++)
                {
                    // The keys join the values of levels 0..level with the unit separator, so
                    // "A"+"BC" and "AB"+"C" stay distinct. Example with two levels: row values
                    // Desert and Normal give "DESERT" at level 0 and "DESERT\x1FNORMAL" at level
                    // 1.
                    if (level > 0) sb.Append('\x1F');
                    var val = view.GetListSourceRowCellValue(row, _groupColumnFlags[level].FieldName);
                    // Values are upper-cased so the counts agree with the OrdinalIgnoreCase
                    // comparisons used when sorting and displaying. A null cell counts as an empty
                    // string, so null and "" fall into the same bucket.
                    sb.Append(val?.ToString()?.ToUpperInvariant() ?? string.Empty);
                    var key = sb.ToString();
                    if (maps[level].TryGetValue(key, out int cnt)) maps[level][key] = cnt + 1;
                    else maps[level][key] = 1;
                }
            }

            _groupFrequencyMaps = maps;
        }

        private string BuildGroupFreqKey(GridView view, int listSourceRowIndex, int upToLevel)
        {
            var sb = new StringBuilder();
            for (int level = 0; level <= upToLevel; level++)
            {
                // This must build exactly the key format EnsureGroupFrequencyMaps uses, separator
                // and upper-casing included. If the two differ, every lookup misses and every
                // frequency reads as 0.
                if (level > 0) sb.Append('\x1F');
                var val = view.GetListSourceRowCellValue(listSourceRowIndex, _groupColumnFlags[level].FieldName);
                sb.Append(val?.ToString()?.ToUpperInvariant() ?? string.Empty);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Orders rows of the primary grouping column level by level: frequency-sorted
        /// levels compare by how many rows share the same keys up to that level,
        /// other levels compare the cell text. The first non-zero level decides.
        /// </summary>
        private void FreqGridView_CustomColumnGroup(object sender, CustomColumnSortEventArgs e)
        {
            // Without rows flagged for Count or Percentage, the grid's own grouping order applies.
            if (_groupColumnFlags == null || _groupColumnFlags.Count == 0) return;
            if (_primaryGroupFieldName == null) return;
            // Only act on the primary grouping column. Nested groups are disabled so this
            // check simply guards against stale events from a previously-grouped column.
            if (!string.Equals(e.Column.FieldName, _primaryGroupFieldName, StringComparison.OrdinalIgnoreCase))
                return;

            var view = sender as GridView;
            if (view == null) return;
            EnsureGroupFrequencyMaps(view);

            int result = 0;
            for (int level = 0; level < _groupColumnFlags.Count; level++)
            {
                var flag = _groupColumnFlags[level];

                // Restore the per-column direction stored at apply-time.
                bool isFreqCol = flag.SortOrder == ColumnRuleSortOrder.MostFrequent
                              || flag.SortOrder == ColumnRuleSortOrder.LeastFrequent;
                // MostFrequent is deliberately grouped with Descending, so it puts the most
                // frequent keys first; keep this in step with the SortSetting mapping in
                // ApplySortRule.
                bool isDesc = flag.SortOrder == ColumnRuleSortOrder.Descending
                           || flag.SortOrder == ColumnRuleSortOrder.MostFrequent;

                if (isFreqCol && _groupFrequencyMaps != null && level < _groupFrequencyMaps.Count)
                {
                    // Frequency sort: rank by how many rows share the same column-value
                    // keys at levels 0..level.
                    var freqMap = _groupFrequencyMaps[level];
                    string freqKey = BuildGroupFreqKey(view, e.ListSourceRowIndex1, level);
                    string cmpKeyForFreq = BuildGroupFreqKey(view, e.ListSourceRowIndex2, level);
                    // A key missing from the map counts as 0, so such rows sort as least frequent
                    // instead of throwing.
                    int freq1 = freqMap.TryGetValue(freqKey, out int f1) ? f1 : 0;
                    int freq2 = freqMap.TryGetValue(cmpKeyForFreq, out int f2) ? f2 : 0;

                    result = freq1.CompareTo(freq2);
                    if (isDesc) result = -result;
                    // When counts tie, rows are ordered by case-insensitive text ascending, and
                    // this holds even when isDesc is set.
                    if (result == 0)
                    {
                        // Tiebreak alphabetically
                        string aV = view.GetListSourceRowCellValue(e.ListSourceRowIndex1, flag.FieldName)?.ToString() ?? string.Empty;
                        string bV = view.GetListSourceRowCellValue(e.ListSourceRowIndex2, flag.FieldName)?.ToString() ?? string.Empty;
                        result = string.Compare(aV, bV, StringComparison.OrdinalIgnoreCase);
                    }
                }
                else
                {
                    var av = view.GetListSourceRowCellValue(e.ListSourceRowIndex1, flag.FieldName);
                    var bv = view.GetListSourceRowCellValue(e.ListSourceRowIndex2, flag.FieldName);
                    string aStr = av?.ToString() ?? string.Empty;
                    string bStr = bv?.ToString() ?? string.Empty;
                    result = string.Compare(aStr, bStr, StringComparison.OrdinalIgnoreCase);
                    if (isDesc) result = -result;
                }

                // The first level that returns a non-zero result decides the order. Deeper levels
                // only break ties, so the primary group is ordered by the whole chain of flagged
                // columns.
                if (result != 0) break;
            }

            e.Result = result;
            // Setting Handled is required, or the grid ignores Result and uses its default
            // comparison.
            e.Handled = true;
        }

        /// <summary>
        /// Replaces group-row display text with per-level stats.
        /// Each level shows its OWN match count against its parent's count.
        ///   Level 0  (TERRAIN)    : X/TotalRows          (parent = total rows)
        ///   Level 1  (TREE TYPE)  : Y/X                  (parent = terrain group count)
        ///   Level 2  (CANOPY)     : Z/Y                  (parent = tree-type group count)
        /// Example for Desert/Normal/Clearing: Desert 100/3937 · Normal 95/100 · Clearing 24/95
        /// </summary>
        private void FreqGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (!e.IsForGroupRow) return;
            if (!(sender is GridView view)) return;
            if (_groupColumnFlags == null || _groupColumnFlags.Count == 0) return;
            if (e.Column.FieldName != _primaryGroupFieldName) return;   // only render for primary group column

            // Resolve the group value for THIS row's primary column
            int dataRow = view.GetDataRowHandleByGroupRowHandle(e.GroupRowHandle);
            // A negative handle means there is no data row to read the group values from, so the
            // default text is kept.
            if (dataRow < 0) return;
            int rootCount = view.DataRowCount;

            // Build per-level value and cumulative-count arrays
            var levels = new List<(string Field, string Caption, object Value, bool Count, bool Pct)>();
            foreach (var (fieldName, showCount, showPct, _) in _groupColumnFlags)
            {
                var col = view.Columns[fieldName];
                // A flagged field with no grid column is skipped, so the positions in levels can
                // differ from the positions in _groupColumnFlags.
                if (col == null) continue;
                var val = view.GetRowCellValue(dataRow, col);
                levels.Add((fieldName, col.Caption, val, showCount, showPct));
            }

            // Cumulative counts by walking the sorted data once
            var cumCounts = new int[levels.Count];
            // This walks every visible data row and stops a row's run at the first level that
            // differs, so cumCounts[i] counts rows matching all of levels 0..i. It costs rows ×
            // levels for each group row drawn.
            for (int r = 0; r < rootCount; r++)
            {
                for (int i = 0; i < levels.Count; i++)
                {
                    var col = view.Columns[levels[i].Field];
                    var cellVal = view.GetRowCellValue(r, col);
                    // OrdinalIgnoreCase: consistent with the case-insensitive sorting logic.
                    if (!string.Equals(cellVal?.ToString(), levels[i].Value?.ToString(), StringComparison.OrdinalIgnoreCase))
                        break; // diverged at this level — stop (higher levels also diverged)
                    cumCounts[i]++;
                }
            }

            var parts = new List<string>();
            for (int i = 0; i < levels.Count; i++)
            {
                string valStr = levels[i].Value?.ToString() ?? "(Empty)";
                int matchCount  = cumCounts[i];
                // Each level is measured against its parent level's count. Example: 24 matches out
                // of a parent of 95 gives "24/95 - 25.3%".
                int parentCount = (i == 0) ? rootCount : cumCounts[i - 1];

                string stat = FormatGroupStats(matchCount, parentCount, levels[i].Count, levels[i].Pct);
                if (i == 0)
                    parts.Add(stat.Length > 0 ? $"{valStr} {stat}" : valStr);
                else
                    parts.Add(stat.Length > 0 ? $"{levels[i].Caption}: {valStr} {stat}" : $"{levels[i].Caption}: {valStr}");
            }
            e.DisplayText = string.Join("  |  ", parts);
        }

        private static string FormatGroupStats(int matchCount, int parentCount, bool showCount, bool showPct)
        {
            // An empty string tells the caller to show the bare value with no parentheses.
            if (!showCount && !showPct) return string.Empty;
            var segments = new List<string>();
            if (showCount) segments.Add($"{matchCount}/{parentCount}");
            // A parent count of 0 leaves out the percentage instead of dividing by zero; the count
            // part still shows.
            if (showPct && parentCount > 0)
            {
                double pct = (double)matchCount / parentCount * 100.0;
                segments.Add($"{pct:F1}%");
            }
            return "(" + string.Join(" - ", segments) + ")";
        }

        private void ClearHierarchy()
        {
            treeListHierarchy.ClearNodes();
            freqGridControl.DataSource = null;
            freqGridControl.AdHocRoots = null;
            freqGridControl.PlayLinks = null;
            _currentHierarchy = null;
            barStaticItemPlayList.Caption = "No Play List Selected";
        }

        private void TryLoadSavedHierarchy()
        {
            try
            {
                // The tree is cleared first, so a failed or empty load leaves an empty tree
                // instead of the old one.
                ClearHierarchy();
                if (_controller == null) return;
                var hierarchy = _controller.LoadSavedHierarchy();
                if (hierarchy != null)
                {
                    // The hierarchy is rehydrated before it is stored and shown, so the tree and
                    // the grid lists read a prepared hierarchy.
                    _controller.RehydrateHierarchy(hierarchy);
                    _currentHierarchy = hierarchy;
                    PopulateTree(hierarchy);
                    UpdateAdHocRoots();
                    UpdatePlayLinks();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Saved Hierarchy", ex);
            }
        }

        /// <summary>
        /// Refreshes the grid's <see cref="CutupFrequencyGridControl.AdHocRoots"/> list from the
        /// currently loaded hierarchy. Call whenever the ad-hoc folder set changes.
        /// </summary>
        private void UpdateAdHocRoots()
        {
            // Only top-level children are checked. With no hierarchy, the result is null instead
            // of an empty list.
            freqGridControl.AdHocRoots = _currentHierarchy?.Children
                ?.Where(c => c.IsAdHoc)
                .ToList();
        }

        private void BarButtonItemClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The X (close) button is the user's way of backgrounding the modal;
            // route it through Hide() so the Browser Page button can resurface it.
            if (ServiceRegistry.TryGet<ICutupGeneratorUIController>(out var uiController))
            {
                uiController.Hide();
            }
        }

        private void treeListHierarchy_BeforeCollapse(object sender, DevExpress.XtraTreeList.BeforeCollapseEventArgs e)
        {
            // Root node (Letter Cut) always shows the simple collapsed icon
            if (e.Node != null && e.Node.ParentNode == null)
            {
                e.Node.StateImageIndex = 0;
                return;
            }
            var folder = e.Node?.Tag as GeneratedFolder;
            // Playlist nodes keep their image. Folders use 1 and 2 for closed and open, and ad-hoc
            // folders use 26 and 27.
            if (folder != null && !folder.IsPlaylist)
                e.Node.StateImageIndex = folder.IsAdHoc ? 26 : 1; // adhoc closed vs. closed
        }

        private void treeListHierarchy_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            // Root node (Letter Cut) always shows the simple expanded icon
            if (e.Node != null && e.Node.ParentNode == null)
            {
                e.Node.StateImageIndex = 0;
                return;
            }
            var folder = e.Node?.Tag as GeneratedFolder;
            if (folder != null && !folder.IsPlaylist)
                e.Node.StateImageIndex = folder.IsAdHoc ? 27 : 2; // adhoc open vs. open
        }

        private void GridBehavior_DragEnter(object sender, DragEnterEventArgs e)
        {
            // Allow drops from the Play List ImageListBoxControl or the Browser Page PlayList
            if (e.Source is ImageListBoxControl)
                e.AllowDrop = true;
        }
    }
}
