/*
 * Shows a modal dialog for choosing how play titles are derived and saves the choice to the
 * current play library settings. ManageLibrarySettings reads the settings from the registered
 * IPlaybookSettings and maps its flags onto one radio-group value plus a checkbox. It then shows
 * the form and, on OK, maps the radio value back into the flags and saves them. The checkbox is
 * visible only with the LANTATRA import extension and is enabled only while the file-name option
 * is selected.
 */
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Core.Models;
using System;
using System.Windows.Forms;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Core.Enums;

namespace MileNor.Playbook.Forms
{
    public class LibrarySettingsForm : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.CheckEdit chkExcludeLANTATRAPlayId;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.RadioGroup rgTitle;

        /// <summary>
        /// Read once when the form is built; it controls both whether the checkbox is visible and
        /// whether it can be checked.
        /// </summary>
        private readonly bool _hasLantatra = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.LANTATRAImport);

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Private, so the form is only created through ManageLibrarySettings.
        /// </summary>
        private LibrarySettingsForm()
        {
            InitializeComponent();
            switch (AddInSettings.OfficeType)
            {
                case "ppt":
                    // Items[1] is the second item, whose value is 3 (the notes option), not the
                    // item whose value is 1.
                    rgTitle.Properties.Items[1].Description = "Slide Notes";
                    break;
                default:
                    rgTitle.Properties.Items[1].Description = "Page Name";
                    break;
            }
        }

        private bool UseFileNameForTitle
        {
            get => (int)rgTitle.EditValue == 0;
            // Setting false selects value 1, the drawing-title item, which has no property of its
            // own; that item reads back with all three title flags false.
            set => rgTitle.EditValue = value ? 0 : 1;
        }

        private bool ExcludeLANTATRAPlayIdFromTitle
        {
            get => chkExcludeLANTATRAPlayId.Checked;
            set => chkExcludeLANTATRAPlayId.Checked = value && _hasLantatra;
        }

        private bool UseNotesForTitle
        {
            get => (int)rgTitle.EditValue == 3;
            set => rgTitle.EditValue = value ? 3 : 0;
        }

        private bool UsePlayTitleStyle
        {
            get => (int)rgTitle.EditValue == 2;
            set => rgTitle.EditValue = value ? 2 : 0;
        }

        public static bool ManageLibrarySettings()
        {

            using (var frm = new LibrarySettingsForm())
            {
                var playSettings = ServiceRegistry.Get<IPlaybookSettings>();

                var set = playSettings.GetCurrentPlayLibrarySettings();
                frm.ExcludeLANTATRAPlayIdFromTitle = set.ExcludeFileNamePlayIdFromTitle;
                // Style takes precedence over notes, and notes over file name; each setter raises
                // EditValueChanged, which updates whether the checkbox is enabled.
                if (set.UsePlayTitleStyle)
                    frm.UsePlayTitleStyle = true;
                else if (set.UseNotesForTitle)
                    frm.UseNotesForTitle = true;
                else
                    frm.UseFileNameForTitle = set.UseFileNameForTitle;

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // At most one of the three title flags comes back true; value 1 yields all
                    // false.
                    set.UseFileNameForTitle = frm.UseFileNameForTitle;
                    set.ExcludeFileNamePlayIdFromTitle = frm.ExcludeLANTATRAPlayIdFromTitle;
                    set.UseNotesForTitle = frm.UseNotesForTitle;
                    set.UsePlayTitleStyle = frm.UsePlayTitleStyle;
                    playSettings.SetCurrentPlayLibrarySettings(set);
                    // Returns true only on OK; Cancel or closing the form leaves the settings
                    // unsaved and returns false.
                    return true;
                }
            }

            return false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            chkExcludeLANTATRAPlayId.Visible = _hasLantatra;
        }

        private void rgTitle_Properties_EditValueChanged(object sender, EventArgs e)
        {
            chkExcludeLANTATRAPlayId.Enabled = UseFileNameForTitle;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Radio values differ from display order (0, 3, 1, 2), and the title properties compare
        /// values, not positions.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySettingsForm));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.chkExcludeLANTATRAPlayId = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.rgTitle = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeLANTATRAPlayId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTitle.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(180, 157);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(99, 157);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // chkExcludeLANTATRAPlayId
            // 
            this.chkExcludeLANTATRAPlayId.Location = new System.Drawing.Point(132, 20);
            this.chkExcludeLANTATRAPlayId.Name = "chkExcludeLANTATRAPlayId";
            this.chkExcludeLANTATRAPlayId.Properties.Caption = "Exclude LANTATRA Play Id";
            this.chkExcludeLANTATRAPlayId.Size = new System.Drawing.Size(123, 20);
            this.chkExcludeLANTATRAPlayId.TabIndex = 30;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(9, 24);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(24, 13);
            this.labelControl2.TabIndex = 29;
            this.labelControl2.Text = "Title:";
            // 
            // rgTitle
            // 
            this.rgTitle.Location = new System.Drawing.Point(45, 12);
            this.rgTitle.Name = "rgTitle";
            this.rgTitle.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgTitle.Properties.Appearance.Options.UseBackColor = true;
            this.rgTitle.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgTitle.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Filename"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(3, "Slide Notes"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Drawing Title"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Drawing Title Style")});
            this.rgTitle.Properties.EditValueChanged += new System.EventHandler(this.rgTitle_Properties_EditValueChanged);
            this.rgTitle.Size = new System.Drawing.Size(155, 139);
            this.rgTitle.TabIndex = 28;
            // 
            // LibrarySettingsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(270, 195);
            this.Controls.Add(this.chkExcludeLANTATRAPlayId);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.rgTitle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("LibrarySettingsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibrarySettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Play Library Settings";
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeLANTATRAPlayId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTitle.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
