namespace MileNor.Integrations.Core.Forms
{
    partial class CutupDefinitionEditorForm
    {
        private System.ComponentModel.IContainer components = null;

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
            lblName = new DevExpress.XtraEditors.LabelControl();
            txtName = new DevExpress.XtraEditors.TextEdit();
            lblColumnSet = new DevExpress.XtraEditors.LabelControl();
            cmbColumnSet = new DevExpress.XtraEditors.ComboBoxEdit();
            chkSortPrefix = new DevExpress.XtraEditors.CheckEdit();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbColumnSet.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkSortPrefix.Properties).BeginInit();
            SuspendLayout();
            // 
            // lblName
            // 
            lblName.Location = new System.Drawing.Point(15, 20);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(27, 13);
            lblName.TabIndex = 0;
            lblName.Text = "Name:";
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(120, 17);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(250, 20);
            txtName.TabIndex = 1;
            // 
            // lblColumnSet
            // 
            lblColumnSet.Location = new System.Drawing.Point(15, 55);
            lblColumnSet.Name = "lblColumnSet";
            lblColumnSet.Size = new System.Drawing.Size(58, 13);
            lblColumnSet.TabIndex = 2;
            lblColumnSet.Text = "Column Set:";
            // 
            // cmbColumnSet
            // 
            cmbColumnSet.Location = new System.Drawing.Point(120, 52);
            cmbColumnSet.Name = "cmbColumnSet";
            cmbColumnSet.Properties.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
            cmbColumnSet.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbColumnSet.Size = new System.Drawing.Size(250, 20);
            cmbColumnSet.TabIndex = 3;
            // 
            // chkSortPrefix
            // 
            chkSortPrefix.Location = new System.Drawing.Point(120, 87);
            chkSortPrefix.Name = "chkSortPrefix";
            chkSortPrefix.Properties.Caption = "Sort Prefix";
            chkSortPrefix.Size = new System.Drawing.Size(250, 20);
            chkSortPrefix.TabIndex = 4;
            // 
            // btnOk
            // 
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(200, 125);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(80, 23);
            btnOk.TabIndex = 5;
            btnOk.Text = "OK";
            btnOk.Click += BtnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(290, 125);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(80, 23);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            // 
            // CutupDefinitionEditorForm
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(384, 161);
            Controls.Add(lblName);
            Controls.Add(txtName);
            Controls.Add(lblColumnSet);
            Controls.Add(cmbColumnSet);
            Controls.Add(chkSortPrefix);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CutupDefinitionEditorForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Cutup Definition";
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbColumnSet.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkSortPrefix.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl lblName;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.LabelControl lblColumnSet;
        private DevExpress.XtraEditors.ComboBoxEdit cmbColumnSet;
        private DevExpress.XtraEditors.CheckEdit chkSortPrefix;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
