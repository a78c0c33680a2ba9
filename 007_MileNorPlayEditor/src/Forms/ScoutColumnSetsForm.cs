/*
 * Edits the scout column sets as a three-level master-detail view: column sets, the columns of the
 * focused set, and the options of the focused column. The constructor loads the list returned by
 * CloneScoutColumnSets into a BindingList. The set grid binds to that list, and the other two
 * grids bind straight to the nested Columns and Options lists of whichever rows are focused. A
 * focus change cascades: the set handler rebinds the column grid and then calls the column
 * handler, which rebinds the option grid. Only btnSave writes the list back to
 * ScoutSettings.ColumnSets and saves the settings.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core.Models.Settings;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{
    public partial class ScoutColumnSetsForm : XtraForm
    {
        /// <summary>
        /// Resolved from the service registry when the field initialises, which is before the
        /// constructor body runs.
        /// </summary>
        private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();
        /// <summary>
        /// A BindingList raises change notifications, so Add and Remove on it show up in the bound
        /// set grid at once.
        /// </summary>
        private BindingList<JALRITECColumnSet> jalritecColumnSets;

        /// <summary>
        /// Private, so the dialog can only be created through ShowScoutColumnSets.
        /// </summary>
        private ScoutColumnSetsForm()
        {
            InitializeComponent();

            // Ensures ScoutSettings exists before CloneScoutColumnSets is called on it below.
            if (_settings.ScoutSettings == null)
            {
                _settings.ScoutSettings = new ScoutSettings();
            }

            jalritecColumnSets = new BindingList<JALRITECColumnSet>(_settings.ScoutSettings.CloneScoutColumnSets());

            // Layout types are filled here, while the column-type choices are filled in OnLoad.
            repositoryItemComboBoxLayoutTypes.Items.AddRange(MileNor.Core.Structs.LayoutTypes.LayoutTypesList);
        }

        /// <summary>
        /// Shows the form modally and disposes it once the dialog closes. The result is OK only
        /// when btnSave completes, because btnCancel carries DialogResult.Cancel.
        /// </summary>
        public static DialogResult ShowScoutColumnSets()
        {
            using (var form = new ScoutColumnSetsForm())
            {
                return form.ShowDialog();
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            gridControlColumnSets.DataSource = jalritecColumnSets;

            // Enum.GetValues yields the enum values themselves, so the combo items are
            // JALRITECColumnTypes values rather than strings.
            repositoryItemComboBoxColumnTypes.Items.AddRange(Enum.GetValues(typeof(JALRITECColumnSet.JALRITECColumnTypes)));

            // Each of the three grids gets a drag-drop behavior that accepts drops and shows an
            // insert marker and a drag preview.
            behaviorManager.Attach<DevExpress.Utils.DragDrop.DragDropBehavior>(gridViewColumnSets, behavior =>
            {
                behavior.Properties.AllowDrop = true;
                behavior.Properties.InsertIndicatorVisible = true;
                behavior.Properties.PreviewVisible = true;
            });

            behaviorManager.Attach<DevExpress.Utils.DragDrop.DragDropBehavior>(gridViewColumns, behavior =>
            {
                behavior.Properties.AllowDrop = true;
                behavior.Properties.InsertIndicatorVisible = true;
                behavior.Properties.PreviewVisible = true;
            });

            behaviorManager.Attach<DevExpress.Utils.DragDrop.DragDropBehavior>(gridViewOptions, behavior =>
            {
                behavior.Properties.AllowDrop = true;
                behavior.Properties.InsertIndicatorVisible = true;
                behavior.Properties.PreviewVisible = true;
            });

            // The cell editor opens on mouse release rather than on press.
            gridViewColumnSets.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            gridViewColumns.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            gridViewOptions.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;

            // Fills the column and option grids for whichever set is focused after binding. With
            // no sets, the focused row is null, so both detail grids get a null data source.
            GridViewColumnSets_FocusedRowChanged(null, new FocusedRowChangedEventArgs(-1, gridViewColumnSets.FocusedRowHandle));
        }

        #region Grid Handlers

        /// <summary>
        /// Ignores sender and the event arguments and reads the focused row itself, which is why
        /// other methods can call it directly with placeholder arguments. A null row clears the
        /// column grid, and the chained call then clears the option grid.
        /// </summary>
        private void GridViewColumnSets_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var jalritecColumnSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
            gridControlColumns.DataSource = jalritecColumnSet?.Columns;

            GridViewColumns_FocusedRowChanged(null, new FocusedRowChangedEventArgs(-1, gridViewColumns.FocusedRowHandle));
        }

        /// <summary>
        /// Binds the option grid to the focused column's Options list; a null row leaves that grid
        /// empty.
        /// </summary>
        private void GridViewColumns_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var jalritecColumn = gridViewColumns.GetFocusedRow() as JALRITECColumnSet.JALRITECColumn;
            gridControlOptions.DataSource = jalritecColumn?.Options;
        }
        #endregion

        private void btnSave_Click(object sender, EventArgs e)
        {
            // An empty list is refused with a message, and the form stays open.
            if (jalritecColumnSets.Count > 0)
            {
                if (_settings.ScoutSettings == null)
                    _settings.ScoutSettings = new ScoutSettings();

                // ToList builds a new List that holds the same set objects currently in the
                // binding list.
                _settings.ScoutSettings.ColumnSets = jalritecColumnSets.ToList();
                _settings.Save();

                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                XtraMessageBox.Show("There must be at least one column set defined.", "Invalid Column Set");
            }
        }

        /// <summary>
        /// Matching is case-insensitive on trimmed names, and blank or null names are skipped. A
        /// numeric suffix is always added, even when the bare base name is free. For example, with
        /// existing names "New Column 1" and "new column 2", 1 and 2 are taken, so the result is
        /// "New Column 3". A null list gives "New Column 1".
        /// </summary>
        private string GetUniqueName(IEnumerable<string> existingNames, string baseName)
        {
            var existing = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (existingNames != null)
            {
                foreach (var n in existingNames)
                    if (!string.IsNullOrWhiteSpace(n)) existing.Add(n.Trim());
            }

            int i = 1;
            string candidate;
            do
            {
                candidate = $"{baseName} {i}";
                i++;
            } while (existing.Contains(candidate));

            return candidate;
        }

        #region ColumSetActionHandlers

        private void barButtonItemColumnSetNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The name is fixed, so repeated clicks produce sets with identical names.
            var jalritecColumnSet = new JALRITECColumnSet { Name = "New Column Set", Columns = new BindingList<JALRITECColumnSet.JALRITECColumn>() };
            jalritecColumnSets.Add(jalritecColumnSet);
            // Moving focus to the appended row raises FocusedRowChanged, which rebinds the column
            // and option grids to the new, empty set.
            gridViewColumnSets.FocusedRowHandle = gridViewColumnSets.RowCount - 1; //set the focused row to the new row
        }

        private void barButtonItemColumnSetCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumnSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
            if (jalritecColumnSet != null && jalritecColumnSet != null)
            {
                var jalritecColumnSetClone = jalritecColumnSet.Clone();
                // For example, "Defaults" becomes "Copy of Defaults", and copying that copy gives
                // "Copy of Copy of Defaults".
                jalritecColumnSetClone.Name = "Copy of " + jalritecColumnSetClone.Name;
                jalritecColumnSets.Add(jalritecColumnSetClone);
                gridViewColumnSets.FocusedRowHandle = gridViewColumnSets.RowCount - 1; //set the focused row to the new row
            }
        }

        private void barButtonItemColumnSetDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumnSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
            if (jalritecColumnSet != null && jalritecColumnSet != null)
            {
                int handle = gridViewColumnSets.FocusedRowHandle;
                jalritecColumnSets.Remove(jalritecColumnSet);

                //sometimes the handle is set to an index out of bounds so lets handle that
                int newHandle = handle;
                // For example, with three sets and the last one (handle 2) deleted, RowCount
                // becomes 2, so newHandle is 1. Deleting the only set leaves RowCount 0, so
                // newHandle is -1.
                if (newHandle >= gridViewColumnSets.RowCount) newHandle = gridViewColumnSets.RowCount - 1;
                if (newHandle < 0) newHandle = -1;
                // The handler reads the grid's own focused row, so this call refreshes the detail
                // grids for whichever set the grid focuses after the removal.
                GridViewColumnSets_FocusedRowChanged(null,
                    new FocusedRowChangedEventArgs(-1, newHandle));
            }
        }

        private void barButtonItemColumnSetImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The outer finally restores the cursor even when the dialog is cancelled or throws.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        // if the file name extension is .jalritec.cs then we are importing a JALRITEC column set file
                        // otherwise we are importing a generic columns file (Excel, CSV, Tab Delimited)
                        if (openFileDialog.FileName.EndsWith(".jalritec.cs"))
                        {
                            // EndsWith here is case-sensitive, so only the lower-case suffix
                            // selects ImportFromFile; every other file goes to
                            // GenerateColumnSetFromFile.
                            var importedColumnSet = JALRITECColumnSet.ImportFromFile(openFileDialog.FileName);
                            jalritecColumnSets.Add(importedColumnSet);
                        }
                        else
                        {
                            var generatedColumnSet = JALRITECColumnSet.GenerateColumnSetFromFile(openFileDialog.FileName);
                            jalritecColumnSets.Add(generatedColumnSet);
                        }

                        // If either import call throws, nothing is added, and the exception is
                        // passed to the message service.
                        gridViewColumnSets.FocusedRowHandle = gridViewColumnSets.RowCount - 1; //set the focused row to the new row
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("Failed to import column set.", ex);
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void barButtonItemColumnSetExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumnSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
            if (jalritecColumnSet != null && jalritecColumnSet != null)
            {
                // The suggested file name is the set's name, without an extension.
                saveFileDialog.FileName = jalritecColumnSet.Name;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The focused row is read again after the dialog closes, and the export only
                    // proceeds if it is still a column set.
                    var columSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
                    if (columSet != null)
                    {
                        try
                        {
                            // The save dialog has AddExtension off, so the extension is added here
                            // and kept to a single copy of "jalritec.cs".
                            var filename = Core.Helpers.FileHelper.EnsureSingleExtension(saveFileDialog.FileName, "jalritec.cs");

                            columSet.ExportToFile(filename);
                        }
                        catch (Exception ex)
                        {
                            // Write failures are reported with the set's string form in the
                            // message, and the form stays open.
                            ServiceRegistry.MessageService.HandleException($"Failed to export column set: {jalritecColumnSet}", ex);
                        }
                    }
                }
            }
        }


        #endregion

        #region ColumnActionHandlers

        private void barButtonItemColumnsAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumnSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
            if (jalritecColumnSet != null && jalritecColumnSet != null)
            {
                // The name is unique only within this set's columns. For example, if the set
                // already has "New Column 1", the new column is "New Column 2".
                var uniqueColumnName = GetUniqueName(jalritecColumnSet.Columns.Select(c => c.Name), "New Column");
                // A new column starts as Text with an empty Options list, so the option grid can
                // bind to it at once.
                jalritecColumnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = uniqueColumnName, ColumnType = JALRITECColumnSet.JALRITECColumnTypes.Text, Options = new BindingList<JALRITECColumnSet.JALRITECColumnOption>() });
                // The focus change raises FocusedRowChanged on the column view, which rebinds the
                // option grid to the new column's empty list.
                gridViewColumns.FocusedRowHandle = gridViewColumns.RowCount - 1; //set the focused row to the new row
            }
        }

        private void barButtonItemColumnsDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumnSet = gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet;
            if (jalritecColumnSet != null && jalritecColumnSet != null)
            {
                var jalritecColumn = gridViewColumns.GetFocusedRow() as JALRITECColumnSet.JALRITECColumn;
                if (jalritecColumn != null && jalritecColumn != null)
                {
                    int handle = gridViewColumns.FocusedRowHandle;
                    jalritecColumnSet.Columns.Remove(jalritecColumn);

                    //sometimes the handle is set to an index out of bounds so lets handle that
                    int newHandle = handle;
                    // Uses the same clamp as set deletion. For example, removing the only column
                    // gives RowCount 0, so newHandle is -1, and the option grid is cleared through
                    // the handler's null row.
                    if (newHandle >= gridViewColumns.RowCount) newHandle = gridViewColumns.RowCount - 1;
                    if (newHandle < 0) newHandle = -1;

                    GridViewColumns_FocusedRowChanged(null,
                        new FocusedRowChangedEventArgs(-1, newHandle));
                }
            }
        }

        #endregion

        #region OptionsActionHandlers

        private void barButtonItemOptionsAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumn = gridViewColumns.GetFocusedRow() as JALRITECColumnSet.JALRITECColumn;
            if (jalritecColumn != null && jalritecColumn != null)
            {
                // Values are made unique within this column only. For example, with "New Option 1"
                // present, the new value is "New Option 2".
                var uniqueOptionValue = GetUniqueName(jalritecColumn.Options.Select(o => o.Value), "New Option");
                jalritecColumn.Options.Add(new JALRITECColumnSet.JALRITECColumnOption { Value = uniqueOptionValue });
                gridViewOptions.FocusedRowHandle = gridViewOptions.RowCount - 1; //set the focused row to the new row
            }
        }

        private void barButtonItemOptionsDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            var jalritecColumn = gridViewColumns.GetFocusedRow() as JALRITECColumnSet.JALRITECColumn;
            if (jalritecColumn != null && jalritecColumn != null)
            {
                var jalritecOption = gridViewOptions.GetFocusedRow() as JALRITECColumnSet.JALRITECColumnOption;

                if (jalritecOption != null && jalritecOption != null)
                {
                    // Focus is not adjusted here; the option view keeps whatever focus it assigns
                    // after the removal.
                    jalritecColumn.Options.Remove(jalritecOption);
                }
            }
        }

        #endregion
    }
}
