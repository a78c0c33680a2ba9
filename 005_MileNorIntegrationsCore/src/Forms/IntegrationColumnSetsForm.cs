using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Manages a partner's column sets (IIntegrationDataSettings.ColumnSets): new sets built from the
    /// partner's columns, copy, delete, import and export, and the columns of each set.
    /// </summary>
    public class IntegrationColumnSetsForm : XtraForm
    {
        private readonly IIntegrationController _controller;
        private readonly IIntegrationDataSettings _settings;
        private readonly bool _allowEmpty;
        // The grids edit this copy; the settings change only when Save is pressed.
        private readonly BindingList<JALRITECColumnSet> _columnSets;

        private IntegrationColumnSetsForm(IIntegrationController controller, JALRITECColumnSet selectedColumnSet, IIntegrationDataSettings settings, bool allowEmpty)
        {
            InitializeComponent();
            _controller = controller;
            _settings = settings;
            _allowEmpty = allowEmpty;
            _columnSets = new BindingList<JALRITECColumnSet>((settings.ColumnSets ?? new List<JALRITECColumnSet>()).Select(c => c.Clone()).ToList());
            Text = $"{controller.PartnerName} Column Sets";
            gridControlColumnSets.DataSource = _columnSets;
            gridViewColumnSets.FocusedRowChanged += (s, e) => gridControlColumns.DataSource = (gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet)?.Columns;
            // The set open on the caller's page is focused, matched by name since the grid holds clones.
            int index = selectedColumnSet == null ? -1 : _columnSets.ToList().FindIndex(c => c.Name == selectedColumnSet.Name);
            gridViewColumnSets.FocusedRowHandle = Math.Max(0, index);
            gridControlColumns.DataSource = (gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet)?.Columns;
        }

        /// <summary>
        /// Returns true when the column sets were saved. allowEmpty lets the last set be deleted
        /// (the cutup definition manager); the partner pages need at least one set.
        /// </summary>
        public static bool ManageColumnSets(IIntegrationController controller, JALRITECColumnSet selectedColumnSet, IIntegrationDataSettings settings, bool allowEmpty = false)
        {
            if (controller == null || settings == null)
                return false;
            using (var form = new IntegrationColumnSetsForm(controller, selectedColumnSet, settings, allowEmpty))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        private void FocusLast()
        {
            gridViewColumnSets.FocusedRowHandle = gridViewColumnSets.RowCount - 1;
            gridControlColumns.DataSource = (gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet)?.Columns;
        }

        private string GetUniqueName(string baseName)
        {
            var existing = new HashSet<string>(_columnSets.Select(c => c.Name?.Trim()).Where(n => !string.IsNullOrEmpty(n)), StringComparer.OrdinalIgnoreCase);
            if (!existing.Contains(baseName))
                return baseName;
            int i = 2;
            while (existing.Contains($"{baseName} {i}")) i++;
            return $"{baseName} {i}";
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // A new set holds every column the partner offers, each keyed by its field key.
            var columnSet = new JALRITECColumnSet { Name = GetUniqueName($"{_controller.PartnerName} Columns") };
            foreach (var column in _controller.Columns ?? Enumerable.Empty<MileNor.Core.Models.PlayVideoData.DataColumn>())
                columnSet.Columns.Add(column.ToJALRITECColumn());
            _columnSets.Add(columnSet);
            FocusLast();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (gridViewColumnSets.GetFocusedRow() is JALRITECColumnSet columnSet)
            {
                var clone = columnSet.Clone();
                clone.Name = GetUniqueName("Copy of " + columnSet.Name);
                _columnSets.Add(clone);
                FocusLast();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (gridViewColumnSets.GetFocusedRow() is JALRITECColumnSet columnSet)
            {
                _columnSets.Remove(columnSet);
                gridControlColumns.DataSource = (gridViewColumnSets.GetFocusedRow() as JALRITECColumnSet)?.Columns;
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Column Set (*.jalritec.cs)|*.jalritec.cs|Excel, CSV or Tab Delimited (*.xlsx;*.csv;*.txt)|*.xlsx;*.csv;*.txt" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                try
                {
                    // A column set file is read back as saved; any other file gives a set built from its headers.
                    var columnSet = dialog.FileName.EndsWith(".jalritec.cs")
                        ? JALRITECColumnSet.ImportFromFile(dialog.FileName)
                        : JALRITECColumnSet.GenerateColumnSetFromFile(dialog.FileName);
                    columnSet.Name = GetUniqueName(columnSet.Name);
                    _columnSets.Add(columnSet);
                    FocusLast();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show($"Failed to import column set: {ex.Message}", "Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!(gridViewColumnSets.GetFocusedRow() is JALRITECColumnSet columnSet))
                return;
            using (var dialog = new SaveFileDialog { FileName = columnSet.Name, AddExtension = false, Filter = "Column Set (*.jalritec.cs)|*.jalritec.cs" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    columnSet.ExportToFile(MileNor.Core.Helpers.FileHelper.EnsureSingleExtension(dialog.FileName, "jalritec.cs"));
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (_columnSets.Count == 0 && !_allowEmpty)
            {
                XtraMessageBox.Show("There must be at least one column set defined.", "Invalid Column Set");
                DialogResult = DialogResult.None;
                return;
            }
            _settings.ColumnSets = _columnSets.ToList();
            _settings.Save();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            gridControlColumnSets = new DevExpress.XtraGrid.GridControl { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(260, 360) };
            gridViewColumnSets = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridControlColumnSets.MainView = gridViewColumnSets;
            gridControlColumns = new DevExpress.XtraGrid.GridControl { Location = new System.Drawing.Point(284, 12), Size = new System.Drawing.Size(420, 360) };
            gridViewColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridControlColumns.MainView = gridViewColumns;
            var buttons = new[] { ("New", (EventHandler)btnNew_Click), ("Copy", btnCopy_Click), ("Delete", btnDelete_Click), ("Import...", btnImport_Click), ("Export...", btnExport_Click) };
            for (int i = 0; i < buttons.Length; i++)
            {
                var button = new SimpleButton { Text = buttons[i].Item1, Location = new System.Drawing.Point(12 + i * 86, 384), Size = new System.Drawing.Size(80, 23) };
                button.Click += buttons[i].Item2;
                Controls.Add(button);
            }
            btnSave = new SimpleButton { Text = "Save", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(538, 384), Size = new System.Drawing.Size(80, 23) };
            btnSave.Click += btnSave_Click;
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(624, 384), Size = new System.Drawing.Size(80, 23) };
            Controls.AddRange(new Control[] { gridControlColumnSets, gridControlColumns, btnSave, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(716, 419);
            StartPosition = FormStartPosition.CenterParent;
        }

        private DevExpress.XtraGrid.GridControl gridControlColumnSets;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColumnSets;
        private DevExpress.XtraGrid.GridControl gridControlColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColumns;
        private SimpleButton btnSave;
        private SimpleButton btnCancel;
    }
}
