/*
 * Lets the user choose between exporting all slides or a typed range, and turns that choice into
 * an array of page numbers. The radio value "all" or "range" backs ExportAll. On load and on each
 * selection change, the text box is enabled only in range mode. TryGetRange parses the text
 * against a page count in range mode; otherwise it returns the helper's full range for that count
 * and succeeds.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MileNor.Core.Controls
{
    public class PageRangeControl : XtraUserControl
    {
        private DevExpress.XtraEditors.LabelControl lblRange;
        private DevExpress.XtraEditors.TextEdit txtRange;
        private DevExpress.XtraEditors.RadioGroup rgRange;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private System.ComponentModel.IContainer components = null;

        public PageRangeControl()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateUI();
        }

        /// <summary>
        /// Compares the radio value as a string, so any value other than "all" counts as range
        /// mode.
        /// </summary>
        bool ExportAll
        {
            set
            {
                rgRange.EditValue = value ? "all" : "range";
            }
            get
            {
                return rgRange.EditValue as string == "all";
            }
        }
        private void rgRange_Properties_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
        /// <summary>
        /// Attempts to get the integer range the user specified.
        /// </summary>
        public bool TryGetRange(int count, out int[] range)
        {
            if(!ExportAll)
            {
                // Parsing and validation are left to the helper, and its result is returned as is.
                return Helpers.ExportRange.TryGetPageRange(txtRange.Text, count, out range);
            }
            range = Helpers.ExportRange.GetRangeForCount(count);
            return true;
        }
        private void UpdateUI()
        {
            txtRange.Enabled = !ExportAll;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblRange = new DevExpress.XtraEditors.LabelControl();
            this.txtRange = new DevExpress.XtraEditors.TextEdit();
            this.rgRange = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRange
            // 
            this.lblRange.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRange.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblRange.Appearance.Options.UseFont = true;
            this.lblRange.Appearance.Options.UseForeColor = true;
            this.lblRange.Appearance.Options.UseTextOptions = true;
            this.lblRange.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblRange.Location = new System.Drawing.Point(311, 39);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(158, 33);
            this.lblRange.TabIndex = 30;
            this.lblRange.Text = "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-12";
            // 
            // txtRange
            // 
            this.txtRange.Location = new System.Drawing.Point(311, 6);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(158, 20);
            this.txtRange.TabIndex = 29;
            // 
            // rgRange
            // 
            this.rgRange.EditValue = "all";
            this.rgRange.Location = new System.Drawing.Point(83, 6);
            this.rgRange.Name = "rgRange";
            this.rgRange.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgRange.Properties.Appearance.Options.UseBackColor = true;
            this.rgRange.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgRange.Properties.Columns = 2;
            this.rgRange.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("all", "All"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("range", "Range")});
            this.rgRange.Properties.SelectedIndexChanged += new System.EventHandler(this.rgRange_Properties_SelectedIndexChanged);
            this.rgRange.Size = new System.Drawing.Size(241, 30);
            this.rgRange.TabIndex = 28;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(7, 14);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(70, 13);
            this.labelControl7.TabIndex = 27;
            this.labelControl7.Text = "Export Range:";
            // 
            // PageRangeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.rgRange);
            this.Controls.Add(this.labelControl7);
            this.Name = "PageRangeControl";
            this.Size = new System.Drawing.Size(476, 81);
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
