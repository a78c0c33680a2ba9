/*
 * Shows a read-only DevExpress grid whose columns can be sorted by value or by how often each
 * value occurs, counted within the groups formed by the columns sorted ahead of them.
 * ApplyColumnSet builds the columns, SetData binds a DataTable, and the column menu or a header
 * click records, per field name, whether a column is frequency-sorted. When a sort starts,
 * GridView_StartSorting builds cached count tables for those columns, and
 * GridView_CustomColumnSort compares row pairs by their counts. The flag and table dictionaries
 * are shared by all handlers and by GetState/SetState, which save and restore the filter and sort
 * levels. The remaining methods turn visible, selected or grouped rows back into DataRow arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;

namespace MileNor.Core.Controls
{
    /// <summary>
    /// Grid control that creates and owns its own GridView and adds frequency sorting to the normal
    /// value sorting.
    /// </summary>
    public class FrequencyGridControl : GridControl
    {
        /// <summary>
        /// The single view created in the constructor; every method and handler in this class works
        /// on it rather than on base.MainView.
        /// </summary>
        private GridView _gridView;

        /// <summary>
        /// Stands in for null and DBNull wherever a cell value becomes a dictionary key, because
        /// null cannot be a Dictionary key; the same substitution is made when counting and when
        /// comparing, so lookups match.
        /// </summary>
        private const string NULL_KEY = "__FREQ_NULL_!@#123abcXYZ$%";

        /// <summary>
        /// When true, a left click on a column header marks that column for frequency sorting (see
        /// GridView_MouseDown).
        /// </summary>
        public bool FreqSortOnColumnClick { get; set; } = false;

        public FrequencyGridControl() : base()
        {
            _gridView = new GridView(this);
            this.MainView = _gridView;

            // Editing is off, column moving and quick hiding are disabled, and multi-select is on,
            // so column order comes only from ApplyColumnSet.
            _gridView.OptionsView.ColumnAutoWidth = false;
            _gridView.OptionsView.RowAutoHeight = true;
            _gridView.OptionsView.ShowGroupPanel = false;
            _gridView.OptionsView.ShowGroupPanelColumnsAsSingleRow = true;
            _gridView.OptionsView.ShowIndicator = false;

            _gridView.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.Visual;
            _gridView.OptionsBehavior.Editable = false;
            _gridView.OptionsBehavior.ReadOnly = true;
            _gridView.OptionsSelection.MultiSelect = true;
            _gridView.OptionsCustomization.AllowColumnMoving = false;
            _gridView.OptionsCustomization.AllowQuickHideColumns = false;

            // These handlers share frequencySortFlags and columnFrequencyMaps: the menu and mouse
            // handlers set flags, StartSorting fills the count tables, CustomColumnSort reads
            // them.
            _gridView.StartSorting += GridView_StartSorting;
            _gridView.CustomColumnSort += GridView_CustomColumnSort;
            _gridView.PopupMenuShowing += GridView_PopupMenuShowing;
            _gridView.DataSourceChanged += GridView_DataSourceChanged;
            _gridView.MouseDown += GridView_MouseDown;
        }

        /// <summary>
        /// Hides the base property from the designer; the getter always returns the view built in
        /// the constructor, even after the setter has assigned a different view to the base
        /// control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new GridView MainView
        {
            get { return _gridView; }
            set { base.MainView = value; }
        }

        /// <summary>
        /// Rebuilds every column: the optional indicator columns first, then one column per entry
        /// of the column set, and finally sizes them to their content; a null column set leaves the
        /// existing columns unchanged.
        /// </summary>
        public void ApplyColumnSet(JALRITECColumnSet columnSet, List<GridIndicator> indicators = null)
        {
            // The early return below still reaches the finally block, so BeginUpdate and EndUpdate
            // stay paired.
            _gridView.BeginUpdate();
            try
            {
                if (columnSet == null)
                    return;

                _gridView.Columns.Clear();

                if (indicators != null)
                {
                    foreach (var indicator in indicators)
                    {
                        GridColumn col = new GridColumn
                        {
                            FieldName = indicator.ColumnName, 
                            Caption = indicator.Caption, 
                            Visible = true,
                            UnboundType = DevExpress.Data.UnboundColumnType.Object,
                            UnboundDataType = indicator.DataType,
                            Width = indicator.Width
                        };

                        // Boolean indicator columns get a check editor that shows null as
                        // unchecked; this editor is registered in RepositoryItems, while the check
                        // editors for column-set columns further down are only assigned to the
                        // column.
                        if (indicator.DataType == typeof(bool))
                        {
                            col.ColumnEdit = new RepositoryItemCheckEdit
                            {
                                ValueChecked = true,
                                ValueUnchecked = false,
                                NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked
                            };
                            this.RepositoryItems.Add(col.ColumnEdit);
                        }

                        // An SVG image takes priority over a raster image; only one of them is
                        // applied to the header.
                        if (indicator.SvgImage != null)
                        {
                            col.ImageOptions.SvgImage = indicator.SvgImage;
                            col.ImageOptions.SvgImageSize = indicator.SvgSize;
                            col.ImageOptions.Alignment = System.Drawing.StringAlignment.Center;
                        }
                        else if (indicator.Image != null)
                        {
                            col.ImageOptions.Image = indicator.Image;
                            col.ImageOptions.Alignment = System.Drawing.StringAlignment.Center;
                        }

                        // Indicator columns can be sorted, but not resized or filtered, and they
                        // keep the default sort mode, so value sorting is the only kind that goes
                        // through the grid's own comparison for them.
                        col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                        col.OptionsColumn.AllowSize = false;
                        col.OptionsFilter.AllowFilter = false;
                        
                        _gridView.Columns.Add(col);
                    }
                }

                foreach (var column in columnSet.Columns)
                {
                    // Column-set columns use ColumnSortMode.Custom, so the grid raises
                    // CustomColumnSort for them; that handler decides whether the frequency
                    // comparison applies.
                    GridColumn col = new GridColumn
                    {
                        FieldName = column.TemplateName,
                        Caption = column.Name,
                        Visible = true,
                        UnboundType = DevExpress.Data.UnboundColumnType.Object,
                        UnboundDataType = column.GetSystemType(),
                        SortMode = ColumnSortMode.Custom
                    };

                    if (col.UnboundDataType == typeof(bool))
                    {
                        var repositoryItemCheckEdit = new RepositoryItemCheckEdit
                        {
                            ValueChecked = true,
                            ValueUnchecked = false,
                            NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked
                        };
                        col.ColumnEdit = repositoryItemCheckEdit;
                    }

                    _gridView.Columns.Add(col);
                }

                _gridView.BestFitColumns();
            }
            finally
            {
                _gridView.EndUpdate();
            }
        }

        /// <summary>
        /// Captures the active filter and each sort level in order, tagging each one with its
        /// frequency flag so that SetState can restore the same kind of sort.
        /// </summary>
        public GridState GetState()
        {
            var state = new GridState
            {
                FilterString = _gridView.ActiveFilterString
            };

            foreach (GridColumnSortInfo sortInfo in _gridView.SortInfo)
            {
                var setting = new SortSetting
                {
                    FieldName = sortInfo.Column.FieldName,
                    SortOrder = sortInfo.SortOrder,
                    IsFrequency = frequencySortFlags.TryGetValue(sortInfo.Column.FieldName, out bool isFreq) && isFreq
                };
                state.SortSettings.Add(setting);
            }

            return state;
        }

        /// <summary>
        /// Restores a state from GetState: the filter first, then a fresh sort. Count tables are
        /// dropped and the hash is re-read so that the next sort rebuilds them against the current
        /// data.
        /// </summary>
        public void SetState(GridState state)
        {
            if (state == null)
                return;

            _gridView.ActiveFilterString = state.FilterString;
            _gridView.ClearSorting();

            columnFrequencyMaps.Clear();
            frequencySortFlags.Clear();
            lastDataSourceHash = GetDataSourceHash();

            var sortToApply = new List<GridColumnSortInfo>();

            // Settings whose field name matches no current column are skipped, and the remaining
            // levels keep their saved order.
            foreach (var setting in state.SortSettings)
            {
                var col = _gridView.Columns[setting.FieldName];
                if (col != null)
                {
                    frequencySortFlags[setting.FieldName] = setting.IsFrequency;
                    // Custom mode is needed so that CustomColumnSort is raised for restored
                    // frequency sorts.
                    col.SortMode = ColumnSortMode.Custom;
                    sortToApply.Add(new GridColumnSortInfo(col, setting.SortOrder));
                }
            }

            if (sortToApply.Count > 0)
            {
                // All levels are added in one call, in saved order; level position matters because
                // each frequency table is grouped by the columns at earlier levels.
                _gridView.SortInfo.AddRange(sortToApply.ToArray());
            }
        }

        /// <summary>
        /// Replaces the header menu's built-in ascending and descending items, found only by those
        /// exact captions, with two value sorts and two frequency sorts, and hooks the built-in
        /// clear items so they also reset this class's flags and tables.
        /// </summary>
        private void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
            {
                GridViewColumnMenu menu = e.Menu as GridViewColumnMenu;
                if (menu != null)
                {
                    GridColumn column = menu.Column;

                    var defaultSortItems = menu.Items.OfType<DevExpress.Utils.Menu.DXMenuItem>()
                                                     .Where(i => i.Caption == "Sort Ascending" || i.Caption == "Sort Descending")
                                                     .ToList();
                    foreach (var item in defaultSortItems)
                    {
                        menu.Items.Remove(item);
                    }

                    var valueSortAsc = new DevExpress.Utils.Menu.DXMenuItem("Sort Ascending (Value)", OnValueSortClick);
                    // Each item's Tag carries the clicked column and the target order, which the
                    // shared click handlers unpack.
                    valueSortAsc.Tag = new Tuple<GridColumn, ColumnSortOrder>(column, ColumnSortOrder.Ascending);
                    menu.Items.Add(valueSortAsc);

                    var valueSortDesc = new DevExpress.Utils.Menu.DXMenuItem("Sort Descending (Value)", OnValueSortClick);
                    valueSortDesc.Tag = new Tuple<GridColumn, ColumnSortOrder>(column, ColumnSortOrder.Descending);
                    menu.Items.Add(valueSortDesc);

                    var freqSortMost = new DevExpress.Utils.Menu.DXMenuItem("Sort Most Frequent First", OnFrequencySortClick);
                    // Most frequent first is a descending sort on the counts; least frequent first
                    // is an ascending one.
                    freqSortMost.Tag = new Tuple<GridColumn, ColumnSortOrder>(column, ColumnSortOrder.Descending);
                    menu.Items.Add(freqSortMost);

                    var freqSortLeast = new DevExpress.Utils.Menu.DXMenuItem("Sort Least Frequent First", OnFrequencySortClick);
                    freqSortLeast.Tag = new Tuple<GridColumn, ColumnSortOrder>(column, ColumnSortOrder.Ascending);
                    menu.Items.Add(freqSortLeast);

                    var clearSortItem = menu.Items.OfType<DevExpress.Utils.Menu.DXMenuItem>().FirstOrDefault(i => i.Caption == "Clear Sorting");
                    if (clearSortItem != null)
                    {
                        // The clear item is told which column it belongs to through its Tag, read
                        // back in OnClearColumnSortingClick.
                        clearSortItem.Tag = column;
                        clearSortItem.Click += OnClearColumnSortingClick;
                    }

                    var clearAllSortItem = menu.Items.OfType<DevExpress.Utils.Menu.DXMenuItem>().FirstOrDefault(i => i.Caption == "Clear All Sorting");
                    if (clearAllSortItem != null)
                    {
                        clearAllSortItem.Click += OnClearAllSortingClick;
                    }
                }
            }
        }

        /// <summary>
        /// The flag is updated before SortOrder changes, so any sort that the change starts already
        /// reads the new flag in StartSorting and CustomColumnSort.
        /// </summary>
        private void OnValueSortClick(object sender, EventArgs e)
        {
            var menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tuple = menuItem.Tag as Tuple<GridColumn, ColumnSortOrder>;
            var column = tuple.Item1;
            frequencySortFlags[column.FieldName] = false;
            column.SortOrder = tuple.Item2;
        }

        /// <summary>
        /// Same as OnValueSortClick, but it marks the column for frequency sorting before the sort
        /// order is set.
        /// </summary>
        private void OnFrequencySortClick(object sender, EventArgs e)
        {
            var menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tuple = menuItem.Tag as Tuple<GridColumn, ColumnSortOrder>;
            var column = tuple.Item1;
            frequencySortFlags[column.FieldName] = true;
            column.SortOrder = tuple.Item2;
        }

        /// <summary>
        /// Turns off frequency sorting for one column and drops its cached table so that a later
        /// frequency sort recounts it.
        /// </summary>
        private void OnClearColumnSortingClick(object sender, EventArgs e)
        {
            var menuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            GridColumn column = menuItem.Tag as GridColumn;
            if (column != null)
            {
                frequencySortFlags[column.FieldName] = false;
                if (columnFrequencyMaps.ContainsKey(column.FieldName))
                {
                    columnFrequencyMaps.Remove(column.FieldName);
                }
            }

            // Walks SortInfo backwards so that removing an entry does not shift the indexes still
            // to be visited.
            for (int i = _gridView.SortInfo.Count - 1; i >= 0; i--)
            {
                if (_gridView.SortInfo[i].Column == column)
                    _gridView.SortInfo.RemoveAt(i);
            }
        }

        /// <summary>
        /// Resets the frequency flag of every column and drops all tables; it does not touch
        /// SortInfo itself.
        /// </summary>
        private void OnClearAllSortingClick(object sender, EventArgs e)
        {
            foreach (GridColumn col in _gridView.Columns)
            {
                frequencySortFlags[col.FieldName] = false;
            }
            columnFrequencyMaps.Clear();
        }

        /// <summary>
        /// Field name, then group key (the values of the columns sorted at earlier levels), then
        /// cell value, then the number of rows with that value in that group.
        /// </summary>
        private readonly Dictionary<string, Dictionary<GroupKey, Dictionary<object, int>>> columnFrequencyMaps
            = new Dictionary<string, Dictionary<GroupKey, Dictionary<object, int>>>();
        /// <summary>
        /// Per field name: true means frequency sort. A missing entry counts as false.
        /// </summary>
        private readonly Dictionary<string, bool> frequencySortFlags = new Dictionary<string, bool>();
        /// <summary>
        /// Last value seen from GetDataSourceHash, used by StartSorting to detect that the bound
        /// data has changed size.
        /// </summary>
        private int lastDataSourceHash = 0;

        /// <summary>
        /// A new data source makes every count table stale, so all of them are dropped.
        /// </summary>
        private void GridView_DataSourceChanged(object sender, EventArgs e)
        {
            columnFrequencyMaps.Clear();
            lastDataSourceHash = GetDataSourceHash();
        }

        /// <summary>
        /// Combines only the row count and the column count; for example 10 rows and 5 columns give
        /// 10 * 397 = 3970, then 3970 ^ 5 = 3975. Any exception yields 0.
        /// </summary>
        private int GetDataSourceHash()
        {
            try
            {
                int rowCount = _gridView.DataRowCount;
                int columnCount = _gridView.Columns.Count;
                return rowCount * 397 ^ columnCount;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// With FreqSortOnColumnClick on, a left click on a header gives an unsorted column an
        /// ascending order and always marks the column for frequency sorting.
        /// </summary>
        private void GridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (FreqSortOnColumnClick)
            {
                GridView view = sender as GridView;
                GridHitInfo hit = view.CalcHitInfo(e.Location);
                if (hit.InColumn && hit.Column != null && e.Button == MouseButtons.Left)
                {
                    Debug.WriteLine($"Column Clicked 1 - {hit.Column.SortOrder}");
                    if (hit.Column.SortOrder == ColumnSortOrder.None) hit.Column.SortOrder = ColumnSortOrder.Ascending;
                    Debug.WriteLine($"Column Clicked 2 - {hit.Column.SortOrder}");
                    frequencySortFlags[hit.Column.FieldName] = true;
                }
            }
        }

        /// <summary>
        /// Runs before each sort and makes sure that every frequency-sorted column has a count
        /// table grouped by the columns sorted ahead of it.
        /// </summary>
        private void GridView_StartSorting(object sender, EventArgs e)
        {
            int currentHash = GetDataSourceHash();
            if (currentHash != lastDataSourceHash)
            {
                columnFrequencyMaps.Clear();
                lastDataSourceHash = currentHash;
            }

            var view = sender as GridView;
            // A missing list source counts as zero rows, which makes every table empty.
            int rowCount = view.DataController.ListSource?.Count ?? 0;

            var sortInfos = view.SortInfo.ToArray();

            // The level is the column's position in SortInfo. Level 0 has an empty group key, so
            // its counts cover the whole data; at level 1 each count covers only the rows that
            // share the level-0 value.
            for (int level = 0; level < sortInfos.Length; level++)
            {
                var sortInfo = sortInfos[level];
                var column = sortInfo.Column;
                bool isFrequencySort = frequencySortFlags.TryGetValue(column.FieldName, out bool b) && b;
                if (!isFrequencySort)
                    continue;

                // Tables are cached by field name. One is rebuilt after the hash check above,
                // SetState, DataSourceChanged or a clear handler has removed it, or when its
                // group key length no longer matches the column's sort level.
                if (!columnFrequencyMaps.TryGetValue(column.FieldName, out Dictionary<GroupKey, Dictionary<object, int>> cachedMap)
                    || cachedMap.Keys.Any(k => k.Keys.Length != level))
                {
                    // Reads the list-source values directly, so counts include every bound row
                    // regardless of the grid's current order. For example, with column A sorted at
                    // level 0 and B counted at level 1, rows (x,p), (x,p), (y,p) give {[x]: {p:
                    // 2}, [y]: {p: 1}}.
                    var groupedMap = new Dictionary<GroupKey, Dictionary<object, int>>();

                    for (int i = 0; i < rowCount; i++)
                    {
                        object[] keys = new object[level];
                        for (int j = 0; j < level; j++)
                        {
                            var groupCol = sortInfos[j].Column;
                            var raw = view.GetListSourceRowCellValue(i, groupCol);
                            if (raw == null || raw == DBNull.Value) raw = NULL_KEY;
                            keys[j] = raw;
                        }
                        GroupKey gKey = new GroupKey(keys);

                        object val = view.GetListSourceRowCellValue(i, column);
                        if (val == null || val == DBNull.Value) val = NULL_KEY;

                        if (!groupedMap.TryGetValue(gKey, out Dictionary<object, int> innerMap))
                        {
                            innerMap = new Dictionary<object, int>();
                            groupedMap[gKey] = innerMap;
                        }

                        // First sighting of a value stores 1, and each later one adds 1.
                        if (innerMap.TryGetValue(val, out int c)) innerMap[val] = c + 1;
                        else innerMap[val] = 1;
                    }

                    columnFrequencyMaps[column.FieldName] = groupedMap;
                }
            }
        }

        /// <summary>
        /// Compares two values for tie-breaking: null sorts before non-null, two values of the same
        /// IComparable type use CompareTo, and anything else is compared by the ordinal order of
        /// their ToString text; for example, the int 5 and the string "5" compare equal.
        /// </summary>
        private int SafeCompare(object x, object y)
        {
            if (x == null && y == null) return 0;
            else if (x == null) return -1;
            else if (y == null) return 1;
            else
            {
                if (x is IComparable comparable && y != null && x.GetType() == y.GetType())
                    return comparable.CompareTo(y);
                else
                    return string.Compare(x.ToString(), y.ToString(), StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// For frequency-flagged columns that have a table, compares two rows by the count of their
        /// own value within their own group; other columns are left to the grid's normal
        /// comparison.
        /// </summary>
        private void GridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            bool isFreqSortColumn = frequencySortFlags.TryGetValue(e.Column.FieldName, out bool b) && b;
            if (isFreqSortColumn)
            {
                if (columnFrequencyMaps.TryGetValue(e.Column.FieldName, out Dictionary<GroupKey, Dictionary<object, int>> groupedFreqMap))
                {
                    GridView view = sender as GridView;
                    var sortedColumns = view.SortInfo.ToArray();

                    // Finds the column's sort level the same way StartSorting numbered it; if the
                    // column is not in SortInfo, level 0 (no grouping) is used.
                    int level = -1;
                    for (int i = 0; i < sortedColumns.Length; i++)
                    {
                        if (sortedColumns[i].Column == e.Column)
                        {
                            level = i;
                            break;
                        }
                    }
                    if (level < 0) level = 0;

                    // Builds each row's group key from the earlier sort columns, with the same
                    // null substitution as StartSorting, so that the keys are equal to the ones
                    // stored in the table.
                    object[] keys1 = new object[level];
                    object[] keys2 = new object[level];
                    for (int i = 0; i < level; i++)
                    {
                        var groupCol = sortedColumns[i].Column;
                        object val1 = view.GetListSourceRowCellValue(e.ListSourceRowIndex1, groupCol);
                        object val2 = view.GetListSourceRowCellValue(e.ListSourceRowIndex2, groupCol);
                        if (val1 == null || val1 == DBNull.Value) val1 = NULL_KEY;
                        if (val2 == null || val2 == DBNull.Value) val2 = NULL_KEY;

                        keys1[i] = val1;
                        keys2[i] = val2;
                    }

                    GroupKey gKey1 = new GroupKey(keys1);
                    GroupKey gKey2 = new GroupKey(keys2);

                    object norm1 = e.Value1 == null || e.Value1 == DBNull.Value ? NULL_KEY : e.Value1;
                    object norm2 = e.Value2 == null || e.Value2 == DBNull.Value ? NULL_KEY : e.Value2;

                    // A group or value missing from the table counts as 0 occurrences, so such
                    // rows sort as the least frequent.
                    int freq1 = 0, freq2 = 0;

                    if (groupedFreqMap.TryGetValue(gKey1, out Dictionary<object, int> innerMap1))
                    {
                        innerMap1.TryGetValue(norm1, out freq1);
                    }

                    if (groupedFreqMap.TryGetValue(gKey2, out Dictionary<object, int> innerMap2))
                    {
                        innerMap2.TryGetValue(norm2, out freq2);
                    }

                    int direction = (e.Column.SortOrder == ColumnSortOrder.Descending) ? -1 : 1;
                    int result = freq1.CompareTo(freq2);

                    // Equal counts are broken by comparing the values themselves, scaled by the
                    // direction derived from the column's sort order, so that rows with the same
                    // value stay next to each other.
                    if (result == 0)
                    {
                        result = SafeCompare(norm1, norm2) * direction;
                    }

                    e.Result = result;
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Rebinds the grid to the given table inside one update block and refits the column
        /// widths; the rebinding raises DataSourceChanged, which clears the count tables.
        /// </summary>
        public void SetData(DataTable playDataTable)
        {
            try
            {
                _gridView.BeginUpdate();
                this.DataSource = null;
                this.DataSource = playDataTable;
                _gridView.BestFitColumns();
            }
            finally
            {
                _gridView.EndUpdate();
            }
        }

        /// <summary>
        /// Turns the selected row handles into DataRows. Negative handles (group rows) are skipped,
        /// each handle tries GetDataRow first and then the row object as a DataRowView or a
        /// DataRow, and any failure returns what was collected so far.
        /// </summary>
        public DataRow[] GetSelectedRows()
        {
            var selectedRows = new List<DataRow>();

            try
            {
                int[] selectedRowHandles = _gridView.GetSelectedRows();
                if (selectedRowHandles != null && selectedRowHandles.Length > 0)
                {
                    foreach (int handle in selectedRowHandles)
                    {
                        if (handle < 0)
                        {
                            continue;
                        }

                        try
                        {
                            DataRow dr = _gridView.GetDataRow(handle);
                            if (dr != null)
                            {
                                selectedRows.Add(dr);
                                continue;
                            }
                        }
                        catch
                        {
                        }

                        object rowObj = _gridView.GetRow(handle);
                        if (rowObj is DataRowView drv)
                        {
                            if (drv.Row != null) selectedRows.Add(drv.Row);
                            continue;
                        }

                        if (rowObj is DataRow direct)
                        {
                            selectedRows.Add(direct);
                        }
                    }
                }
            }
            catch
            {
            }

            return selectedRows.ToArray();
        }

        /// <summary>
        /// Buckets the rows by the values of the grouped columns, using a readable key; for
        /// example, columns grouped by captions Genre and Year give keys such as "Genre: Rock -
        /// Year: 1999".
        /// </summary>
        public Dictionary<string, DataRow[]> GetGroupedRows()
        {
            var groupedRows = new Dictionary<string, List<DataRow>>();

            try
            {
                if (_gridView == null)
                    return groupedRows.ToDictionary(k => k.Key, v => v.Value.ToArray());

                var groupedCols = _gridView.GroupedColumns?.ToArray() ?? new GridColumn[0];
                // Without grouped columns, every row goes into a single "All Rows" entry taken
                // from GetAllRows.
                if (groupedCols.Length == 0)
                {
                    var all = new Dictionary<string, DataRow[]>()
                    {
                        ["All Rows"] = GetAllRows()
                    };
                    return all;
                }

                for (int i = 0; i < _gridView.DataRowCount; i++)
                {
                    try
                    {
                        DataRow row = _gridView.GetDataRow(i);

                        // Null or DBNull group values become empty text. A caption repeated across
                        // grouped columns makes Add throw, and the catch below then skips that
                        // row.
                        Dictionary<string, string> capValMap = new Dictionary<string, string>(groupedCols.Length);
                        foreach (var gc in groupedCols)
                        {
                            object val = null;
                            try
                            {
                                val = row[gc.AbsoluteIndex];
                            }
                            catch
                            {
                                val = null;
                            }

                            if (val == null || val == DBNull.Value)
                                capValMap.Add(gc.Caption, string.Empty);
                            else
                                capValMap.Add(gc.Caption, val.ToString());
                        }

                        string rowKey = string.Join(" - ", capValMap.Select(x => x.Key + ": " + x.Value));

                        if (!groupedRows.TryGetValue(rowKey, out List<DataRow> rows))
                        {
                            rows = new List<DataRow>();
                            groupedRows[rowKey] = rows;
                        }

                        rows.Add(row);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return groupedRows.ToDictionary(k => k.Key, v => v.Value.ToArray());
        }

        /// <summary>
        /// Returns null when the source is anything other than a DataTable, such as a DataView or a
        /// BindingSource.
        /// </summary>
        public DataTable GetDataTable()
        {
            return DataSource as DataTable;
        }

        /// <summary>
        /// Returns the DataRows behind the view's data rows. It first checks whether the source
        /// resolves to a DataTable, directly or through a DataView or a BindingSource, and uses
        /// that only to choose between the two loops below. A null source or any exception yields
        /// an empty array.
        /// </summary>
        public DataRow[] GetAllRows()
        {
            try
            {
                var src = DataSource;
                if (src == null)
                    return new DataRow[0];

                DataTable dt = null;
                if (src is DataTable t)
                    dt = t;
                else if (src is DataView dv)
                    dt = dv.Table;
                else if (src is BindingSource bs)
                {
                    if (bs.DataSource is DataTable t2)
                        dt = t2;
                    else if (bs.DataSource is DataView dv2)
                        dt = dv2.Table;
                    else if (bs.List is DataView dv3)
                        dt = dv3.Table;
                }

                if (dt != null)
                {
                    var rows = new List<DataRow>();
                    // Table-backed sources pass the loop index straight to GetDataRow and silently
                    // skip rows that fail or return null.
                    for (int i = 0; i < _gridView.DataRowCount; i++)
                    {
                        try
                        {
                            var dr = _gridView.GetDataRow(i);
                            if (dr != null)
                                rows.Add(dr);
                        }
                        catch
                        {
                        }
                    }
                    return rows.ToArray();
                }

                // For other sources, each index is first converted to a row handle, and the row
                // object is accepted as a DataRowView or as a DataRow.
                var fallback = new List<DataRow>();
                for (int i = 0; i < _gridView.DataRowCount; i++)
                {
                    int handle = _gridView.GetRowHandle(i);
                    if (handle < 0)
                        continue;

                    try
                    {
                        var dr = _gridView.GetDataRow(handle);
                        if (dr != null)
                        {
                            fallback.Add(dr);
                            continue;
                        }
                    }
                    catch
                    {
                    }

                    var row = _gridView.GetRow(handle);
                    if (row is DataRowView drv2 && drv2.Row != null)
                        fallback.Add(drv2.Row);
                    else if (row is DataRow direct)
                        fallback.Add(direct);
                }

                return fallback.ToArray();
            }
            catch
            {
                return new DataRow[0];
            }
        }

        /// <summary>
        /// Dictionary key made of the values of the earlier sort columns; two keys are equal when
        /// they have the same length and are equal element by element.
        /// </summary>
        private class GroupKey : IEquatable<GroupKey>
        {
            public readonly object[] Keys;

            public GroupKey(object[] keys)
            {
                // A null array becomes an empty one, which is the key used at sort level 0.
                Keys = keys ?? new object[0];
            }

            public bool Equals(GroupKey other)
            {
                if (ReferenceEquals(this, other)) return true;
                if (other == null) return false;
                if (Keys.Length != other.Keys.Length) return false;

                for (int i = 0; i < Keys.Length; i++)
                {
                    object a = Keys[i];
                    object b = other.Keys[i];

                    if (a == null && b == null)
                        continue;
                    if (a == null || b == null)
                        return false;
                    // Uses the values' own Equals, so, for example, an int 1 and a long 1 count as
                    // different groups.
                    if (!a.Equals(b))
                        return false;
                }
                return true;
            }

            public override bool Equals(object obj) => Equals(obj as GroupKey);

            /// <summary>
            /// Folds the element hashes with 17 and 31 in unchecked arithmetic, so overflow wraps
            /// instead of throwing; for example, the single key 3 hashes to 17 * 31 + 3 = 530.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    int hash = 17;
                    foreach (object key in Keys)
                    {
                        hash = hash * 31 + (key != null ? key.GetHashCode() : 0);
                    }
                    return hash;
                }
            }
        }
    }
}
