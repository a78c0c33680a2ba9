/*
 * Modal dialog that lets the user pick one column from a caller-supplied list, plus a sort order.
 * The constructor builds the controls and then fills the column box, selecting the first entry if
 * there is one. On OK, the chosen column and the sort-order index (cast to ColumnRuleSortOrder) go
 * into the public properties, and the dialog closes with DialogResult.OK. Cancel closes through
 * CancelButton without setting them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Forms
{
    internal class SortColumnPickerForm : XtraForm
    {
        private List<SortRuleEditorForm.ColumnChoice> _available;
        public SortRuleEditorForm.ColumnChoice SelectedColumn { get; private set; }
        public ColumnRuleSortOrder? SelectedSortOrder { get; private set; }

        private LabelControl lblColumn;
        private ComboBoxEdit cmbColumn;
        private LabelControl lblSortOrder;
        private ComboBoxEdit cmbSortOrder;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        private IContainer components = null;

        public SortColumnPickerForm(List<SortRuleEditorForm.ColumnChoice> available)
        {
            _available = available;
            // InitializeComponent must run first, because LoadData fills cmbColumn, which it
            // creates.
            InitializeComponent();
            LoadData();
        }

        private void LoadData()
        {
            foreach (var c in _available)
                cmbColumn.Properties.Items.Add(c);

            // With an empty list nothing is selected, so OK shows the warning and the dialog stays
            // open.
            if (_available.Count > 0)
                cmbColumn.SelectedIndex = 0;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            SelectedColumn = cmbColumn.SelectedItem as SortRuleEditorForm.ColumnChoice;
            // The cast relies on the four item strings matching the enum's order. cmbSortOrder
            // starts with no selection, so an index of -1 falls back to 0, the first item.
            SelectedSortOrder = (ColumnRuleSortOrder)(cmbSortOrder.SelectedIndex >= 0 ? cmbSortOrder.SelectedIndex : 0);

            // SelectedSortOrder is already set when this check fails, and returning keeps the form
            // open.
            if (SelectedColumn == null)
            {
                XtraMessageBox.Show("Please select a column.", "Validation",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SortColumnPickerForm));
            lblColumn = new LabelControl();
            cmbColumn = new ComboBoxEdit();
            lblSortOrder = new LabelControl();
            cmbSortOrder = new ComboBoxEdit();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            ((ISupportInitialize)cmbColumn.Properties).BeginInit();
            ((ISupportInitialize)cmbSortOrder.Properties).BeginInit();
            SuspendLayout();
            //
            // lblColumn
            //
            lblColumn.Location = new Point(15, 18);
            lblColumn.Name = "lblColumn";
            lblColumn.Size = new Size(39, 13);
            lblColumn.TabIndex = 0;
            lblColumn.Text = "Column:";
            //
            // cmbColumn
            //
            cmbColumn.Location = new Point(100, 15);
            cmbColumn.Name = "cmbColumn";
            cmbColumn.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbColumn.Size = new Size(230, 20);
            cmbColumn.TabIndex = 1;
            //
            // lblSortOrder
            //
            lblSortOrder.Location = new Point(15, 53);
            lblSortOrder.Name = "lblSortOrder";
            lblSortOrder.Size = new Size(55, 13);
            lblSortOrder.TabIndex = 2;
            lblSortOrder.Text = "Sort Order:";
            //
            // cmbSortOrder
            //
            cmbSortOrder.Location = new Point(100, 50);
            cmbSortOrder.Name = "cmbSortOrder";
            cmbSortOrder.Properties.Items.AddRange(new object[] { "Ascending", "Descending", "Most Frequent", "Least Frequent" });
            cmbSortOrder.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbSortOrder.Size = new Size(230, 20);
            cmbSortOrder.TabIndex = 3;
            //
            // btnOK
            //
            btnOK.Location = new Point(255, 90);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 28);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(BtnOK_Click);
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(174, 90);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 28);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            //
            // SortColumnPickerForm
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(350, 130);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(cmbSortOrder);
            Controls.Add(lblSortOrder);
            Controls.Add(cmbColumn);
            Controls.Add(lblColumn);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            IconOptions.Image = (Image)resources.GetObject("SortColumnPickerForm.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SortColumnPickerForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add Sort Column";
            ((ISupportInitialize)cmbColumn.Properties).EndInit();
            ((ISupportInitialize)cmbSortOrder.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
