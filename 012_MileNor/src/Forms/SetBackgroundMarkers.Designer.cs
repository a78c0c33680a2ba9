namespace MileNor.Forms
{
    partial class SetBackgroundMarkers
    {
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panelValues;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBoxBackground10Yds;
        private System.Windows.Forms.CheckBox cb10Yds;
        private System.Windows.Forms.NumericUpDown numericUpDown10Yds;
        private System.Windows.Forms.GroupBox groupBoxBackgroundLOS;
        private System.Windows.Forms.CheckBox cbLOS;
        private System.Windows.Forms.NumericUpDown numericUpDownLOS;
        private System.Windows.Forms.GroupBox groupBoxBackgroundRight;
        private System.Windows.Forms.CheckBox cbRightOutside;
        private System.Windows.Forms.NumericUpDown numericUpDownRightOutside;
        private System.Windows.Forms.CheckBox cbRightInside;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.CheckBox cbRightHash;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown numericUpDownRightHash;
        private System.Windows.Forms.NumericUpDown numericUpDownRightInside;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.GroupBox groupBoxBackgroundLeft;
        private System.Windows.Forms.CheckBox cbLeftHash;
        private System.Windows.Forms.CheckBox cbLeftInside;
        private System.Windows.Forms.CheckBox cbLeftOutside;
        private System.Windows.Forms.NumericUpDown numericUpDownLeftHash;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown numericUpDownLeftOutside;
        private System.Windows.Forms.NumericUpDown numericUpDownLeftInside;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.PictureBox pbBackground;
        private System.Windows.Forms.Label labelMousePosition;

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetBackgroundMarkers));
            panelValues = new System.Windows.Forms.Panel();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            groupBoxBackground10Yds = new System.Windows.Forms.GroupBox();
            cb10Yds = new System.Windows.Forms.CheckBox();
            numericUpDown10Yds = new System.Windows.Forms.NumericUpDown();
            groupBoxBackgroundLOS = new System.Windows.Forms.GroupBox();
            cbLOS = new System.Windows.Forms.CheckBox();
            numericUpDownLOS = new System.Windows.Forms.NumericUpDown();
            groupBoxBackgroundRight = new System.Windows.Forms.GroupBox();
            cbRightOutside = new System.Windows.Forms.CheckBox();
            numericUpDownRightOutside = new System.Windows.Forms.NumericUpDown();
            cbRightInside = new System.Windows.Forms.CheckBox();
            label23 = new System.Windows.Forms.Label();
            cbRightHash = new System.Windows.Forms.CheckBox();
            label24 = new System.Windows.Forms.Label();
            numericUpDownRightHash = new System.Windows.Forms.NumericUpDown();
            numericUpDownRightInside = new System.Windows.Forms.NumericUpDown();
            label26 = new System.Windows.Forms.Label();
            groupBoxBackgroundLeft = new System.Windows.Forms.GroupBox();
            cbLeftHash = new System.Windows.Forms.CheckBox();
            cbLeftInside = new System.Windows.Forms.CheckBox();
            cbLeftOutside = new System.Windows.Forms.CheckBox();
            numericUpDownLeftHash = new System.Windows.Forms.NumericUpDown();
            label25 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            numericUpDownLeftOutside = new System.Windows.Forms.NumericUpDown();
            numericUpDownLeftInside = new System.Windows.Forms.NumericUpDown();
            label22 = new System.Windows.Forms.Label();
            pbBackground = new System.Windows.Forms.PictureBox();
            labelMousePosition = new System.Windows.Forms.Label();
            panelValues.SuspendLayout();
            groupBoxBackground10Yds.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDown10Yds).BeginInit();
            groupBoxBackgroundLOS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLOS).BeginInit();
            groupBoxBackgroundRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRightOutside).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRightHash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRightInside).BeginInit();
            groupBoxBackgroundLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLeftHash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLeftOutside).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLeftInside).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbBackground).BeginInit();
            this.SuspendLayout();
            // 
            // panelValues
            // 
            panelValues.Controls.Add(labelMousePosition);
            panelValues.Controls.Add(btnCancel);
            panelValues.Controls.Add(btnOK);
            panelValues.Controls.Add(groupBoxBackground10Yds);
            panelValues.Controls.Add(groupBoxBackgroundLOS);
            panelValues.Controls.Add(groupBoxBackgroundRight);
            panelValues.Controls.Add(groupBoxBackgroundLeft);
            panelValues.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelValues.Location = new System.Drawing.Point(0, 439);
            panelValues.Name = "panelValues";
            panelValues.Size = new System.Drawing.Size(784, 152);
            panelValues.TabIndex = 0;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(610, 117);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 40;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(691, 117);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 39;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // groupBoxBackground10Yds
            // 
            groupBoxBackground10Yds.Controls.Add(cb10Yds);
            groupBoxBackground10Yds.Controls.Add(numericUpDown10Yds);
            groupBoxBackground10Yds.Location = new System.Drawing.Point(169, 64);
            groupBoxBackground10Yds.Name = "groupBoxBackground10Yds";
            groupBoxBackground10Yds.Size = new System.Drawing.Size(130, 46);
            groupBoxBackground10Yds.TabIndex = 38;
            groupBoxBackground10Yds.TabStop = false;
            groupBoxBackground10Yds.Text = "10 Yards";
            // 
            // cb10Yds
            // 
            cb10Yds.Appearance = System.Windows.Forms.Appearance.Button;
            cb10Yds.AutoSize = true;
            cb10Yds.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cb10Yds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cb10Yds.Location = new System.Drawing.Point(82, 17);
            cb10Yds.Name = "cb10Yds";
            cb10Yds.Size = new System.Drawing.Size(24, 23);
            cb10Yds.TabIndex = 34;
            cb10Yds.Text = "+";
            cb10Yds.UseVisualStyleBackColor = true;
            cb10Yds.CheckedChanged += cb_CheckedChanged;
            // 
            // numericUpDown10Yds
            // 
            numericUpDown10Yds.Location = new System.Drawing.Point(27, 19);
            numericUpDown10Yds.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDown10Yds.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDown10Yds.Name = "numericUpDown10Yds";
            numericUpDown10Yds.Size = new System.Drawing.Size(49, 20);
            numericUpDown10Yds.TabIndex = 23;
            numericUpDown10Yds.Tag = "Y";
            numericUpDown10Yds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDown10Yds.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // groupBoxBackgroundLOS
            // 
            groupBoxBackgroundLOS.Controls.Add(cbLOS);
            groupBoxBackgroundLOS.Controls.Add(numericUpDownLOS);
            groupBoxBackgroundLOS.Location = new System.Drawing.Point(169, 15);
            groupBoxBackgroundLOS.Name = "groupBoxBackgroundLOS";
            groupBoxBackgroundLOS.Size = new System.Drawing.Size(130, 46);
            groupBoxBackgroundLOS.TabIndex = 37;
            groupBoxBackgroundLOS.TabStop = false;
            groupBoxBackgroundLOS.Text = "Line of Scrimmage";
            // 
            // cbLOS
            // 
            cbLOS.Appearance = System.Windows.Forms.Appearance.Button;
            cbLOS.AutoSize = true;
            cbLOS.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbLOS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbLOS.Location = new System.Drawing.Point(82, 18);
            cbLOS.Name = "cbLOS";
            cbLOS.Size = new System.Drawing.Size(24, 23);
            cbLOS.TabIndex = 33;
            cbLOS.Text = "+";
            cbLOS.UseVisualStyleBackColor = true;
            cbLOS.CheckedChanged += cb_CheckedChanged;
            // 
            // numericUpDownLOS
            // 
            numericUpDownLOS.Location = new System.Drawing.Point(27, 19);
            numericUpDownLOS.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownLOS.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownLOS.Name = "numericUpDownLOS";
            numericUpDownLOS.Size = new System.Drawing.Size(49, 20);
            numericUpDownLOS.TabIndex = 23;
            numericUpDownLOS.Tag = "Y";
            numericUpDownLOS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownLOS.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // groupBoxBackgroundRight
            // 
            groupBoxBackgroundRight.Controls.Add(cbRightOutside);
            groupBoxBackgroundRight.Controls.Add(numericUpDownRightOutside);
            groupBoxBackgroundRight.Controls.Add(cbRightInside);
            groupBoxBackgroundRight.Controls.Add(label23);
            groupBoxBackgroundRight.Controls.Add(cbRightHash);
            groupBoxBackgroundRight.Controls.Add(label24);
            groupBoxBackgroundRight.Controls.Add(numericUpDownRightHash);
            groupBoxBackgroundRight.Controls.Add(numericUpDownRightInside);
            groupBoxBackgroundRight.Controls.Add(label26);
            groupBoxBackgroundRight.Location = new System.Drawing.Point(305, 15);
            groupBoxBackgroundRight.Name = "groupBoxBackgroundRight";
            groupBoxBackgroundRight.Size = new System.Drawing.Size(151, 95);
            groupBoxBackgroundRight.TabIndex = 36;
            groupBoxBackgroundRight.TabStop = false;
            groupBoxBackgroundRight.Text = "Right";
            // 
            // cbRightOutside
            // 
            cbRightOutside.Appearance = System.Windows.Forms.Appearance.Button;
            cbRightOutside.AutoSize = true;
            cbRightOutside.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbRightOutside.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbRightOutside.Location = new System.Drawing.Point(120, 63);
            cbRightOutside.Name = "cbRightOutside";
            cbRightOutside.Size = new System.Drawing.Size(24, 23);
            cbRightOutside.TabIndex = 35;
            cbRightOutside.Text = "+";
            cbRightOutside.UseVisualStyleBackColor = true;
            cbRightOutside.CheckedChanged += cb_CheckedChanged;
            // 
            // numericUpDownRightOutside
            // 
            numericUpDownRightOutside.Location = new System.Drawing.Point(65, 66);
            numericUpDownRightOutside.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownRightOutside.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownRightOutside.Name = "numericUpDownRightOutside";
            numericUpDownRightOutside.Size = new System.Drawing.Size(49, 20);
            numericUpDownRightOutside.TabIndex = 29;
            numericUpDownRightOutside.Tag = "X";
            numericUpDownRightOutside.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownRightOutside.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // cbRightInside
            // 
            cbRightInside.Appearance = System.Windows.Forms.Appearance.Button;
            cbRightInside.AutoSize = true;
            cbRightInside.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbRightInside.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbRightInside.Location = new System.Drawing.Point(120, 37);
            cbRightInside.Name = "cbRightInside";
            cbRightInside.Size = new System.Drawing.Size(24, 23);
            cbRightInside.TabIndex = 34;
            cbRightInside.Text = "+";
            cbRightInside.UseVisualStyleBackColor = true;
            cbRightInside.CheckedChanged += cb_CheckedChanged;
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(6, 16);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(32, 13);
            label23.TabIndex = 28;
            label23.Text = "Hash";
            // 
            // cbRightHash
            // 
            cbRightHash.Appearance = System.Windows.Forms.Appearance.Button;
            cbRightHash.AutoSize = true;
            cbRightHash.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbRightHash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbRightHash.Location = new System.Drawing.Point(120, 11);
            cbRightHash.Name = "cbRightHash";
            cbRightHash.Size = new System.Drawing.Size(24, 23);
            cbRightHash.TabIndex = 33;
            cbRightHash.Text = "+";
            cbRightHash.UseVisualStyleBackColor = true;
            cbRightHash.CheckedChanged += cb_CheckedChanged;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(6, 68);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(53, 13);
            label24.TabIndex = 24;
            label24.Text = "Outside #";
            // 
            // numericUpDownRightHash
            // 
            numericUpDownRightHash.Location = new System.Drawing.Point(65, 14);
            numericUpDownRightHash.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownRightHash.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownRightHash.Name = "numericUpDownRightHash";
            numericUpDownRightHash.Size = new System.Drawing.Size(49, 20);
            numericUpDownRightHash.TabIndex = 25;
            numericUpDownRightHash.Tag = "X";
            numericUpDownRightHash.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownRightHash.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // numericUpDownRightInside
            // 
            numericUpDownRightInside.Location = new System.Drawing.Point(65, 40);
            numericUpDownRightInside.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownRightInside.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownRightInside.Name = "numericUpDownRightInside";
            numericUpDownRightInside.Size = new System.Drawing.Size(49, 20);
            numericUpDownRightInside.TabIndex = 27;
            numericUpDownRightInside.Tag = "X";
            numericUpDownRightInside.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownRightInside.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(6, 42);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(45, 13);
            label26.TabIndex = 26;
            label26.Text = "Inside #";
            // 
            // groupBoxBackgroundLeft
            // 
            groupBoxBackgroundLeft.Controls.Add(cbLeftHash);
            groupBoxBackgroundLeft.Controls.Add(cbLeftInside);
            groupBoxBackgroundLeft.Controls.Add(cbLeftOutside);
            groupBoxBackgroundLeft.Controls.Add(numericUpDownLeftHash);
            groupBoxBackgroundLeft.Controls.Add(label25);
            groupBoxBackgroundLeft.Controls.Add(label16);
            groupBoxBackgroundLeft.Controls.Add(numericUpDownLeftOutside);
            groupBoxBackgroundLeft.Controls.Add(numericUpDownLeftInside);
            groupBoxBackgroundLeft.Controls.Add(label22);
            groupBoxBackgroundLeft.Location = new System.Drawing.Point(12, 15);
            groupBoxBackgroundLeft.Name = "groupBoxBackgroundLeft";
            groupBoxBackgroundLeft.Size = new System.Drawing.Size(151, 95);
            groupBoxBackgroundLeft.TabIndex = 33;
            groupBoxBackgroundLeft.TabStop = false;
            groupBoxBackgroundLeft.Text = "Left";
            // 
            // cbLeftHash
            // 
            cbLeftHash.Appearance = System.Windows.Forms.Appearance.Button;
            cbLeftHash.AutoSize = true;
            cbLeftHash.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbLeftHash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbLeftHash.Location = new System.Drawing.Point(120, 64);
            cbLeftHash.Name = "cbLeftHash";
            cbLeftHash.Size = new System.Drawing.Size(24, 23);
            cbLeftHash.TabIndex = 32;
            cbLeftHash.Text = "+";
            cbLeftHash.UseVisualStyleBackColor = true;
            cbLeftHash.CheckedChanged += cb_CheckedChanged;
            // 
            // cbLeftInside
            // 
            cbLeftInside.Appearance = System.Windows.Forms.Appearance.Button;
            cbLeftInside.AutoSize = true;
            cbLeftInside.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbLeftInside.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbLeftInside.Location = new System.Drawing.Point(120, 38);
            cbLeftInside.Name = "cbLeftInside";
            cbLeftInside.Size = new System.Drawing.Size(24, 23);
            cbLeftInside.TabIndex = 31;
            cbLeftInside.Text = "+";
            cbLeftInside.UseVisualStyleBackColor = true;
            cbLeftInside.CheckedChanged += cb_CheckedChanged;
            // 
            // cbLeftOutside
            // 
            cbLeftOutside.Appearance = System.Windows.Forms.Appearance.Button;
            cbLeftOutside.AutoSize = true;
            cbLeftOutside.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            cbLeftOutside.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cbLeftOutside.Location = new System.Drawing.Point(120, 12);
            cbLeftOutside.Name = "cbLeftOutside";
            cbLeftOutside.Size = new System.Drawing.Size(24, 23);
            cbLeftOutside.TabIndex = 30;
            cbLeftOutside.Text = "+";
            cbLeftOutside.UseVisualStyleBackColor = true;
            cbLeftOutside.CheckedChanged += cb_CheckedChanged;
            // 
            // numericUpDownLeftHash
            // 
            numericUpDownLeftHash.Location = new System.Drawing.Point(65, 66);
            numericUpDownLeftHash.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownLeftHash.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownLeftHash.Name = "numericUpDownLeftHash";
            numericUpDownLeftHash.Size = new System.Drawing.Size(49, 20);
            numericUpDownLeftHash.TabIndex = 29;
            numericUpDownLeftHash.Tag = "X";
            numericUpDownLeftHash.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownLeftHash.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(6, 68);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(32, 13);
            label25.TabIndex = 28;
            label25.Text = "Hash";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(6, 16);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(53, 13);
            label16.TabIndex = 24;
            label16.Text = "Outside #";
            // 
            // numericUpDownLeftOutside
            // 
            numericUpDownLeftOutside.Location = new System.Drawing.Point(65, 14);
            numericUpDownLeftOutside.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownLeftOutside.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownLeftOutside.Name = "numericUpDownLeftOutside";
            numericUpDownLeftOutside.Size = new System.Drawing.Size(49, 20);
            numericUpDownLeftOutside.TabIndex = 25;
            numericUpDownLeftOutside.Tag = "X";
            numericUpDownLeftOutside.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownLeftOutside.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // numericUpDownLeftInside
            // 
            numericUpDownLeftInside.Location = new System.Drawing.Point(65, 40);
            numericUpDownLeftInside.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDownLeftInside.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownLeftInside.Name = "numericUpDownLeftInside";
            numericUpDownLeftInside.Size = new System.Drawing.Size(49, 20);
            numericUpDownLeftInside.TabIndex = 27;
            numericUpDownLeftInside.Tag = "X";
            numericUpDownLeftInside.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numericUpDownLeftInside.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(6, 42);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(45, 13);
            label22.TabIndex = 26;
            label22.Text = "Inside #";
            // 
            // pbBackground
            // 
            pbBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pbBackground.Cursor = System.Windows.Forms.Cursors.Cross;
            pbBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            pbBackground.Image = (System.Drawing.Image)resources.GetObject("pbBackground.Image");
            pbBackground.Location = new System.Drawing.Point(0, 0);
            pbBackground.Name = "pbBackground";
            pbBackground.Size = new System.Drawing.Size(784, 439);
            pbBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbBackground.TabIndex = 1;
            pbBackground.TabStop = false;
            pbBackground.Click += pbBackground_Click;
            pbBackground.MouseLeave += pbBackground_MouseLeave;
            pbBackground.MouseMove += pbBackground_MouseMove;
            // 
            // labelMousePosition
            // 
            labelMousePosition.Location = new System.Drawing.Point(6, 128);
            labelMousePosition.Name = "labelMousePosition";
            labelMousePosition.Size = new System.Drawing.Size(282, 18);
            labelMousePosition.TabIndex = 41;
            // 
            // SetBackgroundMarkers
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(784, 591);
            Controls.Add(pbBackground);
            Controls.Add(panelValues);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(490, 500);
            Name = "SetBackgroundMarkers";
            Text = "Set Field Background Markers";
            panelValues.ResumeLayout(false);
            groupBoxBackground10Yds.ResumeLayout(false);
            groupBoxBackground10Yds.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDown10Yds).EndInit();
            groupBoxBackgroundLOS.ResumeLayout(false);
            groupBoxBackgroundLOS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLOS).EndInit();
            groupBoxBackgroundRight.ResumeLayout(false);
            groupBoxBackgroundRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRightOutside).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRightHash).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRightInside).EndInit();
            groupBoxBackgroundLeft.ResumeLayout(false);
            groupBoxBackgroundLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLeftHash).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLeftOutside).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownLeftInside).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbBackground).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
