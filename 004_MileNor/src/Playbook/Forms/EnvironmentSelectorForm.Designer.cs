namespace MileNor.Playbook.Forms
{
    partial class EnvironmentSelectorForm
    {
        private System.Windows.Forms.TableLayoutPanel tlpHosts;
        private System.Windows.Forms.FlowLayoutPanel pnlButtons;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentSelectorForm));
            tlpHosts = new System.Windows.Forms.TableLayoutPanel();
            pnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // tlpHosts
            // 
            tlpHosts.ColumnCount = 2;
            tlpHosts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            tlpHosts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpHosts.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpHosts.Location = new System.Drawing.Point(0, 0);
            tlpHosts.Name = "tlpHosts";
            tlpHosts.Padding = new System.Windows.Forms.Padding(12, 12, 12, 6);
            tlpHosts.RowCount = 1;
            tlpHosts.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpHosts.Size = new System.Drawing.Size(301, 380);
            tlpHosts.TabIndex = 0;
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOk);
            pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            pnlButtons.Location = new System.Drawing.Point(0, 380);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Padding = new System.Windows.Forms.Padding(12);
            pnlButtons.Size = new System.Drawing.Size(301, 48);
            pnlButtons.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(199, 15);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(118, 15);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.Click += OnOkClicked;
            // 
            // EnvironmentSelectorForm
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(301, 428);
            Controls.Add(tlpHosts);
            Controls.Add(pnlButtons);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("EnvironmentSelectorForm.IconOptions.Image")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EnvironmentSelectorForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "API Environments (Beta)";
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
