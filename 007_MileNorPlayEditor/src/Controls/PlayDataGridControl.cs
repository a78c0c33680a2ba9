/*
 * Shows play rows in a DevExpress grid bound to a DataTable whose schema comes from the column set
 * picked in the combo box. Assigning ColumnSets fills the combo and selects the first set, and the
 * selection handler rebuilds the grid columns and their editors, then raises DataTableChanged.
 * Data comes in through the Json setter, the controller's file import, the row buttons or
 * clipboard paste, and goes out through Json, Table and the DataAs* properties. IsEditing controls
 * whether the grid can be edited, which buttons show and whether drag-drop is on. Switching from
 * editing back to viewing raises PlayDataChanged and DataTableChanged, so callers see each
 * finished edit.
 */
using DevExpress.Export;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.ViewInfo;
using MileNor.Core.Models.Settings;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Core;

namespace MileNor.PlayEditor.Controls
{
    public partial class PlayDataGridControl : XtraUserControl
    {

        /// <summary>
        /// Looked up from ServiceRegistry on first read, but only once the registry reports it is
        /// initialized; until then this returns null. After a successful lookup the instance is
        /// cached in __controller, so the lookup happens only once.
        /// </summary>
        private IPlayDataController _controller
        {
            get
            {
                if (__controller == null && ServiceRegistry.IsInitialized)
                {
                    __controller = ServiceRegistry.Get<IPlayDataController>();
                }
                return __controller;
            }
        }


        /// <summary>
        /// Drag-drop behavior captured in the constructor. UpdateUI switches its drop and preview
        /// on only in edit mode, and skips it while it is null.
        /// </summary>
        private DragDropBehavior _dragBehavior;
        /// <summary>
        /// Backing flag for IsEditing. It starts false, so the grid opens read-only with the row
        /// buttons hidden.
        /// </summary>
        private bool _isEditing = false;
        private IPlayDataController __controller = null;
        /// <summary>
        /// Maps each grid column's field name to a combo box editor filled with that column's
        /// option values. LoadGridViewColumns rebuilds it and the CustomRowCellEditForEditing
        /// handler reads it, so cells are displayed as wrapped memo text but edited with a
        /// drop-down.
        /// </summary>
        private readonly Dictionary<string, RepositoryItemComboBox> editMap = new Dictionary<string, RepositoryItemComboBox>();
        /// <summary>
        /// Written with the mouse position on each right-click, just before the clipboard popup
        /// opens.
        /// </summary>
        private Point? _lastGridHitTestPoint = null;
        /// <summary>
        /// Backing list for ColumnSets; the combo box items are copied from it in LoadColumnSets.
        /// </summary>
        private List<JALRITECColumnSet> _columnSets = new List<JALRITECColumnSet>();

        public PlayDataGridControl()
        {
            // Must run first, because behaviorManager and gridViewScriptPlays are created inside
            // it.
            InitializeComponent();

            // Attach passes the new behavior to the callback; keeping it in a local lets the field
            // be set after Attach returns. Drop starts disabled here, and UpdateUI turns it on
            // only while editing.
            DragDropBehavior tempBehavior = null;
            behaviorManager.Attach<DragDropBehavior>(gridViewScriptPlays, behavior =>
            {
                tempBehavior = behavior;
                tempBehavior.Properties.AllowDrop = false;
                tempBehavior.Properties.InsertIndicatorVisible = true;
                tempBehavior.Properties.PreviewVisible = false;
            });
            _dragBehavior = tempBehavior;

            gridViewScriptPlays.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            // _isEditing is still false at this point, so this applies the initial read-only grid,
            // the hidden row buttons and the enabled import and column set controls.
            UpdateUI();

            
        }

        /// <summary>
        /// Currently selected column set (user selection) - returns null when none.
        /// </summary>
        public JALRITECColumnSet SelectedColumnSet => cmbColumnSets.SelectedItem as JALRITECColumnSet;

        /// <summary>
        /// True when the view has at least one selected row.
        /// </summary>
        public bool HasSelectedRows => gridViewScriptPlays.SelectedRowsCount > 0;

        /// <summary>
        /// Counts the view's rows, so it is zero when no data source is bound.
        /// </summary>
        public bool HasRows => gridViewScriptPlays.RowCount > 0;

        /// <summary>
        /// List of all available column sets. Assign to load them into the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<JALRITECColumnSet> ColumnSets
        {
            get { return _columnSets; }
            set
            {
                // Replacing the list reloads the combo at once; when the selected index changes,
                // the combo's handler then rebuilds the grid columns for the first set.
                _columnSets = value;
                LoadColumnSets();
            }
        }

        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                // Assigning the current value returns here, so the UI is not refreshed and no
                // events are raised.
                if (_isEditing == value) return;
                _isEditing = value;
                UpdateUI();

                // Raise data changed if leaving edit mode
                if (!_isEditing)
                {
                    try
                    {
                        // Only a change from editing to not editing gets here. Json is null when
                        // no DataTable is bound, and any exception from serializing or from an
                        // event handler is swallowed, so toggling the mode cannot throw.
                        var json = Json;
                        PlayDataChanged?.Invoke(this, new PlayDataChangedEventArgs(json));
                        DataTableChanged?.Invoke(this, new DataTableChangedEventArgs(Table, SelectedColumnSet));
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Raised with the table's JSON only when IsEditing changes from true to false.
        /// </summary>
        public event EventHandler<PlayDataChangedEventArgs> PlayDataChanged;
        /// <summary>
        /// Raised after LoadGridViewColumns, after the Json setter loads data, and when edit mode
        /// ends. It is not raised by the file import or by clipboard paste alone.
        /// </summary>
        public event EventHandler<DataTableChangedEventArgs> DataTableChanged;
        /// <summary>
        /// Raised for a double-click when a data row has focus; it carries that row's handle and
        /// DataRow.
        /// </summary>
        public event EventHandler<PlayDataDoubleClickedEventArgs> PlayDataDoubleClicked;

        private void LoadColumnSets()
        {
            // The combo's items are replaced with the current list and the first entry is
            // selected; an index change runs cmbColumnSets_SelectedIndexChanged.
            cmbColumnSets.Properties.Items.Clear();
            cmbColumnSets.Properties.Items.AddRange(ColumnSets);
            cmbColumnSets.SelectedIndex = 0;
        }

        /// <summary>
        /// Return the current grid data as a DataTable.
        /// </summary>
        public DataTable DataAsDataTable
        {
            get
            {
                // Null when nothing is bound or when the data source is not a DataTable.
                return gridControlScriptPlays.DataSource as DataTable;
            }
        }

        /// <summary>
        /// Return the current grid data as a new DataTable that is sorted by the Period columns of the
        /// current JALRITECColumnSet if present; otherwise the current table is returned.
        /// </summary>
        public DataTable DataAsDataTableSortedByPeriod
        {
            get
            {
                // The early returns give back the bound table itself, or null. A sorted result is
                // a new table, so the table bound to the grid keeps its row order.
                var table = Table;

                if (table == null || table.Rows.Count == 0) return table;
                if (SelectedColumnSet == null) return table;

                // Build list of candidate period columns from the JALRITECColumnSet metadata.
                var candidates = SelectedColumnSet?.PeriodColumns;
                if (candidates == null || candidates.Count == 0) return table;

                // Build an enumerable and apply ordering passes based on each PeriodColumn metadata
                // from first to last. Use JALRITECColumn.Options ordering (case-insensitive).
                IEnumerable<DataRow> seq = table.AsEnumerable();
                IOrderedEnumerable<DataRow> organized = null;

                // Each period column adds one sort level: the first starts the order with OrderBy
                // and later ones extend it with ThenBy, so earlier period columns take precedence.
                foreach (JALRITECColumnSet.JALRITECColumn pc in candidates)
                {
                    var name = pc?.Name;
                    // Period columns with no name or missing from the table are skipped, and the
                    // remaining ones still form the chain.
                    if (string.IsNullOrWhiteSpace(name) || !table.Columns.Contains(name)) continue;

                    // Determine ordering options for this column (if any).
                    var optsList = pc.Options ?? new BindingList<JALRITECColumnSet.JALRITECColumnOption>();
                    // An option's position in the list is its sort rank, matched
                    // case-insensitively. Options "Early", "Mid", "Late" give 0, 1, 2, so a cell
                    // "mid" sorts before "Late". A null option value is keyed as an empty string.
                    // Two options whose values differ only by case make ToDictionary throw out of
                    // this getter.
                    var map = optsList
                        .Select((o, i) => new { Value = o?.Value ?? string.Empty, Index = i })
                        .ToDictionary(x => x.Value, x => x.Index, StringComparer.OrdinalIgnoreCase);

                    // Key selector uses option index; unknown options go to the end.
                    Func<DataRow, int> numKeySel = row =>
                    {
                        // A value that is not among the options, or a cell that cannot be read,
                        // gets int.MaxValue and so sorts after every known option.
                        try
                        {
                            var s = row[name]?.ToString() ?? string.Empty;
                            return map.TryGetValue(s, out var idx) ? idx : int.MaxValue;
                        }
                        catch
                        {
                            return int.MaxValue;
                        }
                    };

                    // Secondary string key keeps stable ordering among unknown options.
                    Func<DataRow, string> strKeySel = row =>
                    {
                        // Breaks ties within a rank case-insensitively. Unknown values "b" and "A"
                        // both rank int.MaxValue, so "A" comes first.
                        try { return row[name]?.ToString() ?? string.Empty; } catch { return string.Empty; }
                    };

                    if (organized == null)
                    {
                        organized = seq.OrderBy(numKeySel).ThenBy(strKeySel, StringComparer.OrdinalIgnoreCase);
                    }
                    else
                    {
                        organized = organized.ThenBy(numKeySel).ThenBy(strKeySel, StringComparer.OrdinalIgnoreCase);
                    }
                }

                // Still null when none of the period columns exist in the table; the bound table
                // is then returned unsorted.
                if (organized == null) return table;

                // Materialize a new DataTable preserving schema and ordering.
                var newTable = table.Clone();
                foreach (var r in organized)
                {
                    newTable.ImportRow(r);
                }

                return newTable;
            }
        }

        /// <summary>
        /// Return the current grid data as a list of dictionaries. Each row is represented as a dictionary of columnName -> value.
        /// </summary>
        public List<Dictionary<string, object>> DataAsListDictionary
        {
            get
            {
                if (gridControlScriptPlays.DataSource is DataTable dt)
                {
                    // Converted with the ToDictionaryList extension; null when no DataTable is
                    // bound.
                    return dt.ToDictionaryList();
                }
                return null;
            }
        }

        /// <summary>
        /// Return the current grid data as a list of JSON strings. Each row is returned as a JSON object string.
        /// </summary>
        public List<string> DataAsListJson
        {
            get
            {
                if (gridControlScriptPlays.DataSource is DataTable dt)
                {
                    // Converted with the ToJsonList extension; null when no DataTable is bound.
                    return dt.ToJsonList();
                }
                return null;
            }
        }

        public string Json
        {
            get
            {
                if (gridControlScriptPlays.DataSource is DataTable dt)
                {
                    // Serialized with the ToJson extension; null when no DataTable is bound.
                    return dt.ToJson();
                }
                return null;
            }
            set
            {
                // A null or empty string unbinds the grid entirely and raises no DataTableChanged.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // Build the table from the active column set and fill it from the JSON.
                        var fromJson = JALRITECColumnSet.CreateEmptyDataTableFromColumnSet(SelectedColumnSet);
                        fromJson.FromJson(value);
                        // Replaces the bound table but does not rebuild the grid columns; those
                        // stay as the last LoadGridViewColumns created them.
                        gridControlScriptPlays.DataSource = fromJson;
                        gridControlScriptPlays.RefreshDataSource();

                        // Raise DataTableChanged with the populated table
                        DataTableChanged?.Invoke(this, new DataTableChangedEventArgs(fromJson, SelectedColumnSet));

                        // Auto-size columns after populating data
                        BestFitColumns();
                    }
                    catch (Exception ex)
                    {
                        // When building or filling the table fails, the previous data stays bound.
                        // An exception from a DataTableChanged handler also lands here, after the
                        // new table is already bound.
                        XtraMessageBox.Show("Failed to load script data: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    gridControlScriptPlays.DataSource = null;
                }
            }
        }

        /// <summary>
        /// Get the underlying GridView DataTable (may be null).
        /// </summary>
        public DataTable Table
        {
            get
            {
                return gridControlScriptPlays.DataSource as DataTable;
            }
        }

        // --- Data helpers ---

        private void LoadGridViewColumns()
        {
            // With no column set selected, the bound data, grid columns and editors are left
            // unchanged.
            if (SelectedColumnSet == null) return;

            // Ensure the bound DataTable has the required columns so the grid
            // can display all columns defined by the column set.
            var dt = gridControlScriptPlays.DataSource as DataTable;
            // With no table bound, an empty one is built from the set. Otherwise the existing rows
            // are kept, and only columns the set defines but the table lacks are added.
            if (dt == null)
            {
                dt = JALRITECColumnSet.CreateEmptyDataTableFromColumnSet(SelectedColumnSet);
                gridControlScriptPlays.DataSource = dt;
            }
            else
            {
                // If an existing DataTable is present but missing some columns, add them.
                foreach (var c in SelectedColumnSet.Columns)
                {
                    var name = c?.Name ?? string.Empty;
                    if (string.IsNullOrWhiteSpace(name)) continue;

                    if (!dt.Columns.Contains(name))
                    {
                        var type = c.GetSystemType();
                        // If adding with the set's type fails, the column is added as string. A
                        // suffix is appended only while the name already exists: "Play" becomes
                        // "Play_1", then "Play_2"; otherwise the same name is retried.
                        try
                        {
                            dt.Columns.Add(name, type);
                        }
                        catch
                        {
                            // If duplicate/invalid name exists despite Contains check, rename to unique
                            var baseName = name;
                            int i = 1;
                            while (dt.Columns.Contains(name))
                            {
                                name = baseName + "_" + (i++).ToString();
                            }
                            dt.Columns.Add(name, typeof(string));
                        }
                    }
                }
            }

            // clear existing columns and repository items
            gridViewScriptPlays.Columns.Clear();
            // Editors from the previous column set are removed, so they do not pile up when the
            // user switches sets.
            gridControlScriptPlays.RepositoryItems.Clear();
            editMap.Clear();

            foreach (JALRITECColumnSet.JALRITECColumn c in SelectedColumnSet.Columns)
            {


                // One grid column per column-set column, captioned with its name, with sorting and
                // filtering turned off.
                var column = new GridColumn
                {
                    FieldName = c.Name,
                    Caption = c.Name,
                    Visible = true,
                    OptionsColumn = { AllowSort = DevExpress.Utils.DefaultBoolean.False },
                    OptionsFilter = { AllowFilter = false }
                };

                // create ComboBox repository item and populate with option values
                var combo = new RepositoryItemComboBox();
                // Each column's Options must be non-null here, and the drop-down lists their
                // values in the set's order.
                combo.Items.AddRange(c.Options.Select(o => o.Value).ToArray());
                gridControlScriptPlays.RepositoryItems.Add(combo);

                // Enable word wrap for MemoEdit repository item used by this column
                var memoRepo = new RepositoryItemMemoEdit();
                memoRepo.Appearance.Options.UseTextOptions = true;
                memoRepo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                gridControlScriptPlays.RepositoryItems.Add(memoRepo);
                // The wrapping memo editor is used for display; the combo box in editMap replaces
                // it only when a cell starts editing.
                column.ColumnEdit = memoRepo;

                // Ensure the column appearance also uses wrapping for display
                column.AppearanceCell.Options.UseTextOptions = true;
                column.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;

                // map column fieldname to its combo repository so we can choose at edit time
                editMap[column.FieldName] = combo;

                gridViewScriptPlays.Columns.Add(column);
            }

            // Ensure we only subscribe once
            gridViewScriptPlays.CustomRowCellEditForEditing -= GridViewScriptPlays_CustomRowCellEditForEditing1;
            // Removing before adding keeps exactly one subscription however many times columns are
            // rebuilt; removing a handler that was never added does nothing.
            gridViewScriptPlays.CustomRowCellEditForEditing += GridViewScriptPlays_CustomRowCellEditForEditing1;

            // Raise DataTableChanged so the dockable Settings panel (and others) can populate
            // their search results with the newly loaded data table.
            DataTableChanged?.Invoke(this, new DataTableChangedEventArgs(dt, SelectedColumnSet));
        }

        private void GridViewScriptPlays_CustomRowCellEditForEditing1(object sender, CustomRowCellEditEventArgs e)
        {
            // Columns with no entry in editMap keep their memo editor for editing too.
            if (editMap != null && e.Column != null && editMap.TryGetValue(e.Column.FieldName, out var repo))
            {
                e.RepositoryItem = repo;
            }
        }

        /// <summary>
        /// Number maps to double, Date to DateTime, Boolean to bool, and Text or any other value to
        /// string. These are the types SetCellValue tries to parse.
        /// </summary>
        private static Type MapJALRITECColumnTypeToSystemType(JALRITECColumnSet.JALRITECColumnTypes columnType)
        {
            switch (columnType)
            {
                case JALRITECColumnSet.JALRITECColumnTypes.Number: return typeof(double);
                case JALRITECColumnSet.JALRITECColumnTypes.Date: return typeof(DateTime);
                case JALRITECColumnSet.JALRITECColumnTypes.Boolean: return typeof(bool);
                case JALRITECColumnSet.JALRITECColumnTypes.Text:
                default:
                    return typeof(string);
            }
        }
        
        private void btnImportScript_Click(object sender, EventArgs e)
        {

            // On success the loaded table replaces the data source; grid columns are not rebuilt
            // and no event is raised. On false the grid is left as it was.
            if(_controller.TryOpenPlayDataFile(SelectedColumnSet, out var dt))
            {
                gridControlScriptPlays.DataSource = dt;
                BestFitColumns();
            }

            

        }

        #region Comboxbox events

        private void cmbColumnSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The current table is kept and extended with the new set's columns, and column widths
            // are fitted afterwards.
            LoadGridViewColumns();
            BestFitColumns();
        }

        #endregion

        #region Edit mode

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // The IsEditing setter already refreshes the UI and, when editing ends, raises the
            // data events.
            IsEditing = !IsEditing;
            UpdateUI();
        }

        /// <summary>
        /// Applies _isEditing to every dependent part: grid editability, drag-drop, the Edit
        /// button, and the row and import controls.
        /// </summary>
        private void UpdateUI()
        {
            // Set editable state
            gridViewScriptPlays.OptionsBehavior.Editable = _isEditing;
            gridViewScriptPlays.OptionsBehavior.ReadOnly = !_isEditing;

            // Toggle drag/drop only when the behavior has been attached
            if (_dragBehavior != null)
            {
                _dragBehavior.Properties.AllowDrop = _isEditing;
                _dragBehavior.Properties.PreviewVisible = _isEditing;
            }

            // Toggle Edit button appearance
            btnEdit.Text = _isEditing ? "Save Data" : "Edit Data";
            // Index 2 is "done" and index 3 is "edit", following the order in which
            // svgImageCollection is filled.
            btnEdit.ImageOptions.ImageIndex = _isEditing ? 2 : 3;

            // Enable/disable Add/Insert/Clear based on edit mode
            btnAdd.Enabled = btnInsert.Enabled = btnDelete.Enabled = btnClearAll.Enabled = _isEditing;
            btnAdd.Visible = btnInsert.Visible = btnDelete.Visible = btnClearAll.Visible = _isEditing;

            // Import and column set selection only when not editing
            btnImportScript.Enabled = cmbColumnSets.Enabled = !_isEditing;

        }

        /// <summary>
        /// With no table bound, one is built from the selected set, which must have at least one
        /// column; otherwise the user is told and nothing is added.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!(gridControlScriptPlays.DataSource is DataTable dt))
            {
                if (SelectedColumnSet == null || SelectedColumnSet.Columns == null || SelectedColumnSet.Columns.Count == 0)
                {
                    XtraMessageBox.Show("No data loaded and no valid column set selected to create a table.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                dt = JALRITECColumnSet.CreateEmptyDataTableFromColumnSet(SelectedColumnSet);
                gridControlScriptPlays.DataSource = dt;
                LoadGridViewColumns();
            }

            // The row is appended, and its table index is converted to a view row handle so the
            // view can focus the row and open its editor. A negative handle skips the focus.
            var newRow = dt.NewRow();
            dt.Rows.Add(newRow);
            gridControlScriptPlays.RefreshDataSource();
            int dsIndex = dt.Rows.IndexOf(newRow);
            int rowHandle = gridViewScriptPlays.GetRowHandle(dsIndex);
            if (rowHandle >= 0)
            {
                gridViewScriptPlays.FocusedRowHandle = rowHandle;
                gridViewScriptPlays.ShowEditor();
            }
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (!(gridControlScriptPlays.DataSource is DataTable dt))
            {
                if (SelectedColumnSet == null || SelectedColumnSet.Columns == null || SelectedColumnSet.Columns.Count == 0)
                {
                    XtraMessageBox.Show("No data loaded and no valid column set selected to create a table.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                dt = JALRITECColumnSet.CreateEmptyDataTableFromColumnSet(SelectedColumnSet);
                gridControlScriptPlays.DataSource = dt;
                LoadGridViewColumns();
            }

            // The new row goes above the focused row: if the focused row is at index 3, the new
            // row takes 3 and the old one moves to 4. With no focused row, or one not found in the
            // table, the row is inserted at the top.
            int dsIndex = 0;
            if (gridViewScriptPlays.FocusedRowHandle >= 0)
            {
                var focused = gridViewScriptPlays.GetDataRow(gridViewScriptPlays.FocusedRowHandle);
                if (focused != null)
                {
                    dsIndex = dt.Rows.IndexOf(focused);
                    if (dsIndex < 0) dsIndex = 0;
                }
            }

            var newRow = dt.NewRow();
            dt.Rows.InsertAt(newRow, dsIndex);
            gridControlScriptPlays.RefreshDataSource();
            int rowHandle = gridViewScriptPlays.GetRowHandle(dsIndex);
            if (rowHandle >= 0)
            {
                gridViewScriptPlays.FocusedRowHandle = rowHandle;
                gridViewScriptPlays.ShowEditor();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!(gridControlScriptPlays.DataSource is DataTable dt))
            {
                XtraMessageBox.Show("No data loaded.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Get a copy of selected row handles so indices don't shift while deleting
            int[] selectedHandles = gridViewScriptPlays.GetSelectedRows();
            if (selectedHandles == null || selectedHandles.Length == 0)
            {
                XtraMessageBox.Show("No row selected.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var count = selectedHandles.Length;
            var confirm = XtraMessageBox.Show($"Are you sure you want to delete the selected {count} row(s)?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirm != DialogResult.Yes) return;

            // Resolve data rows for each selected handle
            var rowsToRemove = new List<DataRow>();
            foreach (int handle in selectedHandles)
            {
                // Negative handles are group or special rows with no DataRow behind them.
                if (handle < 0) continue; // group rows and non-data handles
                DataRow drView = gridViewScriptPlays.GetDataRow(handle);
                if (drView != null) rowsToRemove.Add(drView);
            }

            if (rowsToRemove.Count == 0) return;

            // Determine a sensible index to focus after deletion (the first selected row's index)
            int firstIndex = dt.Rows.IndexOf(rowsToRemove.First());

            // Remove each target row from the DataTable (no confirmations for multi-delete)
            foreach (var dr in rowsToRemove)
            {
                try
                {
                    // A failure on one row is ignored, so the rest are still removed.
                    dt.Rows.Remove(dr);
                }
                catch { }
            }

            gridControlScriptPlays.RefreshDataSource();

            // Focus a reasonable neighbor if rows exist
            if (dt.Rows.Count > 0)
            {
                // Keeps the focus in range: with 10 rows, if the first selected row was index 8
                // and rows 8 and 9 are removed, Min(8, 7) focuses the new last row.
                int newFocusedIndex = Math.Min(firstIndex, dt.Rows.Count - 1);
                int newHandle = gridViewScriptPlays.GetRowHandle(newFocusedIndex);
                gridViewScriptPlays.FocusedRowHandle = newHandle;
            }
            else
            {
                gridViewScriptPlays.FocusedRowHandle = GridControl.InvalidRowHandle;
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            if (!(gridControlScriptPlays.DataSource is DataTable dt))
            {
                XtraMessageBox.Show("No data loaded.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var confirm = XtraMessageBox.Show($"Are you sure you want to clear all of the row(s)?", "Confirm Clear All", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirm != DialogResult.Yes) return;

            // Removes every row but keeps the columns, so the same table stays bound with its
            // schema.
            dt.Clear();
            gridControlScriptPlays.RefreshDataSource();
        }

        internal void SetSelectedIndex(int idx)
        {
            // deselect all rows / clear current view selection
            gridViewScriptPlays.ClearSelection();

            // idx is used both as a row handle for SelectRow and as a table index for
            // GetRowHandle. A negative or out-of-range idx leaves the selection cleared.
            if (idx >= 0 && gridControlScriptPlays.DataSource is DataTable dt && idx < dt.Rows.Count)
            {
                gridViewScriptPlays.SelectRow(idx);
                var rowHandle = gridViewScriptPlays.GetRowHandle(idx);
                if (rowHandle >= 0)
                {
                    gridViewScriptPlays.FocusedRowHandle = rowHandle;
                    gridViewScriptPlays.MakeRowVisible(rowHandle);
                }
            }
            
        }

        private void gridViewScriptPlays_DoubleClick(object sender, EventArgs e)
        {

            var rowHandle = gridViewScriptPlays.FocusedRowHandle;
            // Uses the focused row, not the click point; a negative handle means no data row is
            // focused, so nothing is raised.
            if (rowHandle < 0) return;

            // Invoke PlayDataDoubleClicked event
            var args = new PlayDataDoubleClickedEventArgs(rowHandle, gridViewScriptPlays.GetFocusedDataRow());
            PlayDataDoubleClicked?.Invoke(this, args);
        }

        /// <summary>
        /// BeginInvoke queues the fit on the message loop, so it runs after pending binding and
        /// layout and the widths reflect the content. BeginInvoke throws before the control's
        /// handle exists, and the outer catch then skips the fit.
        /// </summary>
        private void BestFitColumns()
        {
            // Apply auto-width after the grid has a chance to render data so widths reflect content.
            try
            {
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        gridViewScriptPlays.BestFitColumns();

                        // Constrain very wide columns so the grid remains usable
                        foreach (GridColumn col in gridViewScriptPlays.Columns)
                        {
                            // Caps each fitted column at 800 pixels, so one long text cell cannot
                            // make the grid too wide to use.
                            if (col.Width > 800) col.Width = 800;
                        }
                    }
                    catch { }
                }));
            }
            catch { }
        }


        #endregion

        #region Clipboard handling

        // Event handler: attach to gridViewScriptPlays.KeyDown in designer or constructor
        private void gridViewScriptPlays_KeyDown(object sender, KeyEventArgs e)
        {
            // Handle Ctrl+V (paste) and Ctrl+C (copy)
            if (e.Control && e.KeyCode == Keys.V)
            {
                switch (e.KeyCode)
                {
                    case Keys.V:
                        // A paste failure is reported through the message service, and a failure
                        // while reporting is swallowed.
                        try { PasteFromClipboard(); }
                        catch (Exception ex) { try { ServiceRegistry.MessageService.HandleException("Failed to paste clipboard data.", ex); } catch { } }
                        e.Handled = true;
                        break;
                    case Keys.C:
                        try { gridViewScriptPlays.CopyToClipboard(); }
                        catch (Exception ex) { try { ServiceRegistry.MessageService.HandleException("Failed to copy clipboard data.", ex); } catch { } }
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
                
            }


        }

        /// <summary>
        /// Paste clipboard content. If `column` is provided, paste begins at that column
        /// and continues across its adjacent columns (to the right). If `mode` is
        /// `Append` then new rows are added for each pasted line. If `mode` is
        /// `Update` then rows starting at the focused row are replaced; when there
        /// are not enough rows, new rows are added for the remainder.
        /// </summary>
        /// <param name="column">Starting GridColumn (or null to use the first column)</param>
        /// <param name="mode">Paste mode (Append or Update)</param>
        private void PasteFromClipboard(DevExpress.XtraGrid.Columns.GridColumn column = null, PasteMode mode = PasteMode.Append)
        {
            // With no table bound, one is built from the selected set and columns are loaded; with
            // no set selected, pasting does nothing.
            if (!(gridControlScriptPlays.DataSource is DataTable dt))
            {
                if (SelectedColumnSet == null) return;
                dt = JALRITECColumnSet.CreateEmptyDataTableFromColumnSet(SelectedColumnSet);
                gridControlScriptPlays.DataSource = dt;
                LoadGridViewColumns();
            }

            // If clipboard text is available, handle it directly
            PasteFromClipboardText(dt, column, mode);
        }

        private void PasteFromClipboardText(DataTable dt, DevExpress.XtraGrid.Columns.GridColumn startColumn, PasteMode mode)
        {
            string clipboardText = null;
            try
            {
                // Only text on the clipboard is used, and any clipboard access error ends the
                // paste silently.
                if (!Clipboard.ContainsText()) return;
                clipboardText = Clipboard.GetText();
            }
            catch
            {
                // Clipboard may not be accessible; bail out
                return;
            }
            if (string.IsNullOrEmpty(clipboardText)) return;

            // Splits on all three line endings, with "\r\n" first so it counts as one break. Empty
            // lines, such as the one after a final newline, are skipped below.
            var lines = clipboardText.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            // compute starting column index in view
            int startCol = 0;
            if (startColumn != null)
            {
                // The paste starts at the given column's position among the view columns; with no
                // column, or one not in the view, it starts at the first column.
                startCol = gridViewScriptPlays.Columns.IndexOf(startColumn);
                if (startCol < 0) startCol = 0;
            }

            // Edit mode is forced on for the paste and restored in finally. If the control was not
            // editing, restoring it raises PlayDataChanged and DataTableChanged with the pasted
            // data.
            bool wasEditing = IsEditing;
            if (!wasEditing) IsEditing = true;

            try
            {
                // determine anchor row (focused row) in data source terms
                int focusedHandle = gridViewScriptPlays.FocusedRowHandle;
                // Anchor for Update mode: the focused row's index in the table, or Rows.Count when
                // nothing is focused, which makes every line append.
                int anchorDsIndex = focusedHandle >= 0 ? gridViewScriptPlays.GetDataSourceRowIndex(focusedHandle) : dt.Rows.Count;

                foreach (var line in lines)
                {
                    // Each line is split on tabs, and cell c goes to view column startCol + c.
                    // With startCol 2, four columns and "A\tB\tC", A goes to column 2, B to column
                    // 3, and C is dropped.
                    if (string.IsNullOrEmpty(line)) continue;
                    // Do not skip trailing/leading whitespace for other columns in the line
                    var cells = line.Split(new[] { '\t' });

                    // Append mode adds each line as a new row at the end, whatever row has focus.
                    if (mode == PasteMode.Append)
                    {
                        var newRow = dt.NewRow();
                        for (int c = 0; c < cells.Length; c++)
                        {
                            int colViewIndex = startCol + c;
                            if (colViewIndex >= gridViewScriptPlays.Columns.Count) break;
                            string fieldName = gridViewScriptPlays.Columns[colViewIndex].FieldName;
                            if (!dt.Columns.Contains(fieldName)) continue;
                            SetCellValue(newRow, fieldName, cells[c], dt.Columns[fieldName].DataType);
                        }
                        dt.Rows.Add(newRow);
                    }
                    else if (mode == PasteMode.Update)
                    {
                        // Update mode overwrites rows from the anchor down, and columns beyond a
                        // line's cells keep their values. With 6 rows, the focus on index 5 and
                        // three lines, row 5 is overwritten and two rows are appended.
                        if (anchorDsIndex >= 0 && anchorDsIndex < dt.Rows.Count)
                        {
                            var targetRow = dt.Rows[anchorDsIndex];
                            for (int c = 0; c < cells.Length; c++)
                            {
                                int colViewIndex = startCol + c;
                                if (colViewIndex >= gridViewScriptPlays.Columns.Count) break;
                                string fieldName = gridViewScriptPlays.Columns[colViewIndex].FieldName;
                                if (!dt.Columns.Contains(fieldName)) continue;
                                SetCellValue(targetRow, fieldName, cells[c], dt.Columns[fieldName].DataType);
                            }
                        }
                        else
                        {
                            // No rows to replace; append new row
                            var newRow = dt.NewRow();
                            for (int c = 0; c < cells.Length; c++)
                            {
                                int colViewIndex = startCol + c;
                                if (colViewIndex >= gridViewScriptPlays.Columns.Count) break;
                                string fieldName = gridViewScriptPlays.Columns[colViewIndex].FieldName;
                                if (!dt.Columns.Contains(fieldName)) continue;
                                SetCellValue(newRow, fieldName, cells[c], dt.Columns[fieldName].DataType);
                            }
                            dt.Rows.Add(newRow);
                        }

                        // Move the anchor down for the next line so subsequent lines
                        // replace the following rows when multiple lines are pasted.
                        anchorDsIndex++;
                    }
                }

                // The grid is refreshed and widths fitted once, after all lines are applied.
                gridControlScriptPlays.RefreshDataSource();
                BestFitColumns();
            }
            catch (Exception ex)
            {
                // An exception partway leaves the lines already applied in the table.
                try { ServiceRegistry.MessageService.HandleException("Failed to paste clipboard data.", ex); } catch { }
            }
            finally
            {
                IsEditing = wasEditing;
            }
        }

        // attach to gridControl.ProcessGridKey in designer or constructor
        private void gridControlScriptPlays_ProcessGridKey(object sender, KeyEventArgs e)
        {
            // handle Ctrl+V and Ctrl+C at grid control level as a fallback
            if (e.Control)
            {
                // Ctrl+V appends clipboard lines as rows; Ctrl+C copies the selection as text, the
                // only clipboard format the view allows. Setting Handled stops the grid from
                // handling the key itself.
                switch (e.KeyCode)
                {
                    case Keys.V:
                        try { PasteFromClipboard(); }
                        catch (Exception ex) { try { ServiceRegistry.MessageService.HandleException("Failed to paste clipboard data.", ex); } catch { } }
                        e.Handled = true;
                        break;
                    case Keys.C:
                        try { gridViewScriptPlays.CopyToClipboard(); }
                        catch (Exception ex) { try { ServiceRegistry.MessageService.HandleException("Failed to copy clipboard data.", ex); } catch { } }
                        e.Handled = true;
                        break;
                }
            }
        }

        // grid right-click handling
        private void gridViewScriptPlays_MouseUp(object sender, MouseEventArgs e)
        {
            // show popup on right-click and remember the hit point
            if (e.Button == MouseButtons.Right)
            {
                // The view reports the point relative to the grid control, so it is converted to
                // screen coordinates for the popup.
                _lastGridHitTestPoint = e.Location;
                popupMenuClipboard.ShowPopup(barManager, gridControlScriptPlays.PointToScreen(e.Location));
            }
        }

        private void barButtonItemCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                gridViewScriptPlays.CopyToClipboard();
            }
            catch (Exception ex)
            {
                try { ServiceRegistry.MessageService.HandleException("Failed to copy clipboard data.", ex); } catch { }
            }

        }

        private void barButtonItemPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                PasteFromClipboard();
            }
            catch (Exception ex)
            {
                try { ServiceRegistry.MessageService.HandleException("Failed to paste clipboard data.", ex); } catch { }
            }

        }

        private void barButtonItemSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Selects every row, since the view allows multi-select.
                gridViewScriptPlays.SelectAll();
            }
            catch (Exception ex)
            {
                try { ServiceRegistry.MessageService.HandleException("Failed to select all rows.", ex); } catch { }
            }
        }

        private void barButtonItemPasteAtColumn_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Paste at Column starts at the focused column, not at the point that was
                // right-clicked.
                var hitColumn = gridViewScriptPlays.FocusedColumn;
                PasteFromClipboard(hitColumn);
            }
            catch (Exception ex)
            {
                try { ServiceRegistry.MessageService.HandleException("Failed to paste clipboard data at column.", ex); } catch { }
            }
        }

        /// <summary>
        /// Empty text stores DBNull. double and DateTime parse with the current culture, and bool
        /// accepts only "true" or "false" in any case. When parsing fails the raw text is stored,
        /// which a typed column rejects; the string fallback then fails too and is swallowed, so
        /// the cell keeps its previous value.
        /// </summary>
        private static void SetCellValue(DataRow row, string fieldName, string cellText, Type targetType)
        {
            try
            {
                if (string.IsNullOrEmpty(cellText))
                {
                    row[fieldName] = DBNull.Value;
                    return;
                }

                if (targetType == typeof(double))
                {
                    if (double.TryParse(cellText, out var d)) row[fieldName] = d; else row[fieldName] = cellText;
                }
                else if (targetType == typeof(DateTime))
                {
                    if (DateTime.TryParse(cellText, out var dt)) row[fieldName] = dt; else row[fieldName] = cellText;
                }
                else if (targetType == typeof(bool))
                {
                    if (bool.TryParse(cellText, out var b)) row[fieldName] = b; else row[fieldName] = cellText;
                }
                else
                {
                    row[fieldName] = cellText;
                }
            }
            catch
            {
                // assign as string fallback
                try { row[fieldName] = cellText; } catch { }
            }
        }

        #endregion

        public class PlayDataChangedEventArgs : EventArgs
        {
            /// <summary>
            /// JSON of the table at the moment edit mode ended; null if no DataTable was bound.
            /// </summary>
            public string Json { get; }
            public PlayDataChangedEventArgs(string json)
            {
                Json = json;
            }
        }
        // Event args to carry the full column set along with the table
        public class DataTableChangedEventArgs : EventArgs
        {
            public DataTable Table { get; }
            /// <summary>
            /// The column set selected when the event was raised; null if none was selected.
            /// </summary>
            public JALRITECColumnSet ColumnSet { get; }
            public DataTableChangedEventArgs(DataTable table, JALRITECColumnSet columnSet)
            {
                Table = table;
                ColumnSet = columnSet;
            }
        }

        public class PlayDataDoubleClickedEventArgs : EventArgs
        {
            public int RowHandle { get; }                // view row handle (what you clicked)
            public DataRow Row { get; }                  // DataRow to edit (safe with sort/filter)

            /// <summary>
            /// rowHandle is the focused handle at the double-click and is never negative, because
            /// the handler returns early for negative handles.
            /// </summary>
            public PlayDataDoubleClickedEventArgs(int rowHandle, DataRow row)
            {
                RowHandle = rowHandle;
                Row = row;
            }
        }
    }
}
