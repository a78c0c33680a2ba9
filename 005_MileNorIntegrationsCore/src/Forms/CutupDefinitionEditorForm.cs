/*
 * Lets a user create or edit a cutup definition's name, column set and sort-prefix flag in a modal
 * dialog. The private constructor fills the column-set dropdown with set names; CreateNew and Edit
 * build the form, set its title (Edit also preloads current values), show it, and on OK copy the
 * control values back. The OK click handler keeps the dialog open until a name and a column set
 * are given.
 */
using DevExpress.XtraEditors;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.CutupGenerator;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Forms
{
    internal partial class CutupDefinitionEditorForm : XtraForm
    {
        private readonly List<JALRITECColumnSet> _columnSets;

        private CutupDefinitionEditorForm(List<JALRITECColumnSet> columnSets)
        {
            InitializeComponent();

            // A null list becomes an empty one, so the dropdown then has no items and the
            // column-set check blocks OK.
            _columnSets = columnSets ?? new List<JALRITECColumnSet>();

            // Only names are listed, so the chosen value read back later is a set name, not the
            // set object.
            foreach (var set in _columnSets)
                cmbColumnSet.Properties.Items.Add(set.Name);
        }

        /// <summary>
        /// Shows the dialog in Create mode. Returns the new definition, or null if cancelled.
        /// </summary>
        public static CutupDefinition CreateNew(List<JALRITECColumnSet> columnSets)
        {
            using (var form = new CutupDefinitionEditorForm(columnSets))
            {
                form.Text = "New Cutup Definition";

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The validation in BtnOk_Click ensures the trimmed name is non-empty and a
                    // column set is chosen.
                    return new CutupDefinition
                    {
                        Name = form.txtName.Text.Trim(),
                        ColumnSetName = form.cmbColumnSet.EditValue?.ToString(),
                        SortPrefix = form.chkSortPrefix.Checked
                    };
                }

                return null;
            }
        }

        /// <summary>
        /// Shows the dialog in Edit mode. Modifies the passed definition in place. Returns true if confirmed.
        /// </summary>
        public static bool Edit(CutupDefinition definition, List<JALRITECColumnSet> columnSets)
        {
            using (var form = new CutupDefinitionEditorForm(columnSets))
            {
                form.Text = "Edit Cutup Definition";
                form.txtName.Text = definition.Name;

                // An empty stored name leaves the dropdown without a value, so the user must pick
                // one before OK succeeds.
                if (!string.IsNullOrEmpty(definition.ColumnSetName))
                {
                    form.cmbColumnSet.EditValue = definition.ColumnSetName;
                }

                form.chkSortPrefix.Checked = definition.SortPrefix;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    definition.Name = form.txtName.Text.Trim();
                    // The caller's object changes only on OK; on cancel it is left as it was.
                    definition.ColumnSetName = form.cmbColumnSet.EditValue?.ToString();
                    definition.SortPrefix = form.chkSortPrefix.Checked;
                    return true;
                }

                return false;
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                XtraMessageBox.Show("Please enter a definition name.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Resetting the result the OK button assigned stops the dialog from closing, so
                // the user can correct the input.
                DialogResult = DialogResult.None;
            }
            else if (cmbColumnSet.EditValue == null || string.IsNullOrWhiteSpace(cmbColumnSet.EditValue.ToString()))
            {
                XtraMessageBox.Show("Please select a column set.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
            }
        }
    }
}
