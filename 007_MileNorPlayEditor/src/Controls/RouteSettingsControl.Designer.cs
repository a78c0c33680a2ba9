namespace MileNor.PlayEditor.Controls
{
    partial class RouteSettingsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.rgStart = new DevExpress.XtraEditors.RadioGroup();
            this.rgDirection = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.rgStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgDirection.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(22, 18);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(28, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Start:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(4, 64);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(46, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "Direction:";
            // 
            // rgStart
            // 
            this.rgStart.Location = new System.Drawing.Point(56, 5);
            this.rgStart.Name = "rgStart";
            this.rgStart.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgStart.Properties.Appearance.Options.UseBackColor = true;
            this.rgStart.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgStart.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Center"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Top"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Bottom")});
            this.rgStart.Size = new System.Drawing.Size(300, 40);
            this.rgStart.TabIndex = 2;
            // 
            // rgDirection
            // 
            this.rgDirection.Location = new System.Drawing.Point(56, 51);
            this.rgDirection.Name = "rgDirection";
            this.rgDirection.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgDirection.Properties.Appearance.Options.UseBackColor = true;
            this.rgDirection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgDirection.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Up"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Down")});
            this.rgDirection.Size = new System.Drawing.Size(205, 40);
            this.rgDirection.TabIndex = 3;
            // 
            // RouteSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rgDirection);
            this.Controls.Add(this.rgStart);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Name = "RouteSettingsControl";
            this.Size = new System.Drawing.Size(334, 101);
            ((System.ComponentModel.ISupportInitialize)(this.rgStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgDirection.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.RadioGroup rgStart;
        private DevExpress.XtraEditors.RadioGroup rgDirection;
    }
}
