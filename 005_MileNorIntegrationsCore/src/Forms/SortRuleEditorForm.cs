/*
 * Runs a modal editor for one sort rule. Edit gathers the columns that can be offered and opens
 * the form on a copy of the rule's columns. Add, Remove, Up and Down change that copy, and each
 * change rebuilds the list box through RefreshColumns, so row i always matches _columns[i]. OK
 * closes the dialog only once a name and at least one column are set, and Edit then wraps the copy
 * in a new SortRule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Models.Settings;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Edits one sort rule of a column set: its name and the columns the plays are ordered by, in
    /// turn, each with its sort order.
    /// </summary>
    internal class SortRuleEditorForm : XtraForm
    {
        /// <summary>
        /// A column a rule can sort by: the key stored in the rule and the name shown for it.
        /// </summary>
        public class ColumnChoice
        {
            /// <summary>
            /// The key stored in SortRuleColumn.ColumnName; this form matches it ignoring case
            /// everywhere.
            /// </summary>
            public string ColumnName { get; set; }
            public string DisplayName { get; set; }
            /// <summary>
            /// Falls back to the key when a column has no display name, so a list showing the
            /// object always has text.
            /// </summary>
            public override string ToString() => DisplayName ?? ColumnName;
        }

        /// <summary>
        /// The columns Add can offer; Describe also reads the shown names from here.
        /// </summary>
        private readonly List<ColumnChoice> _choices;
        /// <summary>
        /// Working copy of the rule's columns in sort order; Edit returns this very list as the new
        /// rule's columns.
        /// </summary>
        private readonly List<SortRuleColumn> _columns;

        private LabelControl lblName;
        private TextEdit txtName;
        private ListBoxControl lstColumns;
        private SimpleButton btnAdd;
        private SimpleButton btnRemove;
        private SimpleButton btnUp;
        private SimpleButton btnDown;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private IContainer components = null;

        private SortRuleEditorForm(List<ColumnChoice> choices, SortRule rule)
        {
            _choices = choices;
            // The rule's columns are copied, so a cancelled edit leaves the rule as it was.
            _columns = (rule?.Columns ?? new List<SortRuleColumn>())
                .Select(c => new SortRuleColumn { ColumnName = c.ColumnName, SortOrder = c.SortOrder, Count = c.Count, Percentage = c.Percentage })
                .ToList();
            InitializeComponent();
            txtName.Text = rule?.Name ?? string.Empty;
            // Selects the first row when there is one, and turns Remove, Up and Down off for a
            // rule with no columns.
            RefreshColumns(0);
        }

        /// <summary>
        /// Returns the edited rule, or null when cancelled. The columns offered are the partner's
        /// columns (by field key), then the column set's columns (by template name) not already
        /// among them. A new rule gets a new Id; an edited one keeps the caller's.
        /// </summary>
        public static SortRule Edit(JALRITECColumnSet columnSet, IEnumerable<DataColumn> availableColumns, SortRule rule)
        {
            var choices = new List<ColumnChoice>();
            foreach (var c in availableColumns ?? Enumerable.Empty<DataColumn>())
            {
                // The first entry for a key wins, so a partner column keeps its display name over
                // a column set column with the same key, for example FieldKey "Down" against
                // TemplateName "DOWN".
                if (!string.IsNullOrEmpty(c.FieldKey) && !choices.Any(x => x.ColumnName.Equals(c.FieldKey, StringComparison.OrdinalIgnoreCase)))
                    choices.Add(new ColumnChoice { ColumnName = c.FieldKey, DisplayName = c.Name });
            }
            foreach (var c in columnSet?.Columns ?? Enumerable.Empty<JALRITECColumnSet.JALRITECColumn>())
            {
                if (!string.IsNullOrEmpty(c.TemplateName) && !choices.Any(x => x.ColumnName.Equals(c.TemplateName, StringComparison.OrdinalIgnoreCase)))
                    choices.Add(new ColumnChoice { ColumnName = c.TemplateName, DisplayName = c.Name });
            }

            using (var form = new SortRuleEditorForm(choices, rule))
            {
                // Only BtnOK_Click sets OK, after its checks; Cancel, Esc or closing the window
                // all give null.
                if (form.ShowDialog() != DialogResult.OK)
                    return null;

                return new SortRule
                {
                    Id = rule?.Id ?? Guid.NewGuid().ToString(),
                    Name = form.txtName.Text.Trim(),
                    Columns = form._columns
                };
            }
        }

        /// <summary>
        /// Builds the row text from the choice's display name, or the raw key when no choice
        /// matches, then the order, as in "Yard Line (Descending)".
        /// </summary>
        private string Describe(SortRuleColumn column)
        {
            var name = _choices.FirstOrDefault(c => c.ColumnName.Equals(column.ColumnName, StringComparison.OrdinalIgnoreCase))?.DisplayName ?? column.ColumnName;
            return $"{name} ({column.SortOrder})";
        }

        /// <summary>
        /// Rebuilds the rows and selects the nearest valid row: with three columns, selected 5
        /// becomes 2 and -1 becomes 0.
        /// </summary>
        private void RefreshColumns(int selected)
        {
            lstColumns.Items.Clear();
            foreach (var c in _columns)
                lstColumns.Items.Add(Describe(c));
            if (_columns.Count > 0)
                lstColumns.SelectedIndex = Math.Max(0, Math.Min(selected, _columns.Count - 1));
            // Add stays on even when there are no columns.
            btnRemove.Enabled = btnUp.Enabled = btnDown.Enabled = _columns.Count > 0;
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // A column is offered once; those already in the rule are left out.
            var available = _choices.Where(c => !_columns.Any(x => x.ColumnName.Equals(c.ColumnName, StringComparison.OrdinalIgnoreCase))).ToList();
            using (var picker = new SortColumnPickerForm(available))
            {
                // Nothing is added unless the picker returns OK with a column.
                if (picker.ShowDialog(this) == DialogResult.OK && picker.SelectedColumn != null)
                {
                    // With no order picked, the column sorts Ascending; it goes last and is
                    // selected.
                    _columns.Add(new SortRuleColumn { ColumnName = picker.SelectedColumn.ColumnName, SortOrder = picker.SelectedSortOrder ?? ColumnRuleSortOrder.Ascending });
                    RefreshColumns(_columns.Count - 1);
                }
            }
        }

        private void BtnRemove_Click(object sender, EventArgs e)
        {
            int i = lstColumns.SelectedIndex;
            if (i < 0) return;
            _columns.RemoveAt(i);
            // Keeps the same index selected, so removing the last of three rows, at index 2,
            // selects the new last row at index 1.
            RefreshColumns(i);
        }

        /// <summary>
        /// Swaps the selected column with the neighbour step rows away: Up passes -1 and Down
        /// passes 1. At the first or last row the swap would leave the list, so nothing happens.
        /// </summary>
        private void Move(int step)
        {
            int i = lstColumns.SelectedIndex;
            int j = i + step;
            if (i < 0 || j < 0 || j >= _columns.Count) return;
            var column = _columns[i];
            _columns[i] = _columns[j];
            _columns[j] = column;
            // The selection follows the moved column.
            RefreshColumns(j);
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The OK button has no DialogResult of its own, so returning here keeps the dialog
            // open for correction.
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                XtraMessageBox.Show("Please enter a name for the sort rule.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (_columns.Count == 0)
            {
                XtraMessageBox.Show("Please add at least one column to sort by.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblName = new LabelControl();
            txtName = new TextEdit();
            lstColumns = new ListBoxControl();
            btnAdd = new SimpleButton();
            btnRemove = new SimpleButton();
            btnUp = new SimpleButton();
            btnDown = new SimpleButton();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            lblName.Location = new Point(15, 18);
            lblName.Text = "Name:";
            txtName.Location = new Point(100, 15);
            txtName.Size = new Size(230, 20);
            txtName.TabIndex = 0;
            lstColumns.Location = new Point(15, 45);
            lstColumns.Size = new Size(230, 160);
            lstColumns.TabIndex = 1;
            btnAdd.Location = new Point(255, 45);
            btnAdd.Size = new Size(75, 23);
            btnAdd.Text = "Add...";
            btnAdd.Click += BtnAdd_Click;
            btnRemove.Location = new Point(255, 74);
            btnRemove.Size = new Size(75, 23);
            btnRemove.Text = "Remove";
            btnRemove.Click += BtnRemove_Click;
            btnUp.Location = new Point(255, 113);
            btnUp.Size = new Size(75, 23);
            btnUp.Text = "Up";
            btnUp.Click += (s, e) => Move(-1);
            btnDown.Location = new Point(255, 142);
            btnDown.Size = new Size(75, 23);
            btnDown.Text = "Down";
            btnDown.Click += (s, e) => Move(1);
            btnOK.Location = new Point(174, 220);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += BtnOK_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(255, 220);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(345, 255);
            Controls.AddRange(new Control[] { lblName, txtName, lstColumns, btnAdd, btnRemove, btnUp, btnDown, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SortRuleEditorForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Sort Rule";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
