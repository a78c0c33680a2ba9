namespace MileNor.Forms
{
    partial class GAEDrillSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GAEDrillSettings));
            this.cbxShowPlayInfo = new System.Windows.Forms.CheckBox();
            this.cbxTapToContinueDrillCards = new System.Windows.Forms.CheckBox();
            this.numPreplayDrillCardTime = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numPostplayDrillCardTime = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numTimeBeforePlaybackStarts = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numTimeAfterPlaybackEnds = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numTimePerDrillArtifact = new System.Windows.Forms.NumericUpDown();
            this.cbxAutoplay = new System.Windows.Forms.CheckBox();
            this.cbxShow3DRoutes = new System.Windows.Forms.CheckBox();
            this.cbxPausePlayAtEnd = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numPreplayDrillCardTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPostplayDrillCardTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeBeforePlaybackStarts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeAfterPlaybackEnds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimePerDrillArtifact)).BeginInit();
            this.SuspendLayout();
            // 
            // cbxShowPlayInfo
            // 
            this.cbxShowPlayInfo.AutoSize = true;
            this.cbxShowPlayInfo.Location = new System.Drawing.Point(12, 12);
            this.cbxShowPlayInfo.Name = "cbxShowPlayInfo";
            this.cbxShowPlayInfo.Size = new System.Drawing.Size(97, 17);
            this.cbxShowPlayInfo.TabIndex = 0;
            this.cbxShowPlayInfo.Text = "Show Play Info";
            this.cbxShowPlayInfo.UseVisualStyleBackColor = true;
            // 
            // cbxTapToContinueDrillCards
            // 
            this.cbxTapToContinueDrillCards.AutoSize = true;
            this.cbxTapToContinueDrillCards.Location = new System.Drawing.Point(12, 35);
            this.cbxTapToContinueDrillCards.Name = "cbxTapToContinueDrillCards";
            this.cbxTapToContinueDrillCards.Size = new System.Drawing.Size(156, 17);
            this.cbxTapToContinueDrillCards.TabIndex = 1;
            this.cbxTapToContinueDrillCards.Text = "Tap To Continue Drill Cards";
            this.cbxTapToContinueDrillCards.UseVisualStyleBackColor = true;
            // 
            // numPreplayDrillCardTime
            // 
            this.numPreplayDrillCardTime.DecimalPlaces = 1;
            this.numPreplayDrillCardTime.Location = new System.Drawing.Point(156, 61);
            this.numPreplayDrillCardTime.Name = "numPreplayDrillCardTime";
            this.numPreplayDrillCardTime.Size = new System.Drawing.Size(56, 20);
            this.numPreplayDrillCardTime.TabIndex = 2;
            this.numPreplayDrillCardTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Preplay Drill Card Time";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 87);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Postplay Drill Card Time";
            // 
            // numPostplayDrillCardTime
            // 
            this.numPostplayDrillCardTime.DecimalPlaces = 1;
            this.numPostplayDrillCardTime.Location = new System.Drawing.Point(156, 85);
            this.numPostplayDrillCardTime.Name = "numPostplayDrillCardTime";
            this.numPostplayDrillCardTime.Size = new System.Drawing.Size(56, 20);
            this.numPostplayDrillCardTime.TabIndex = 4;
            this.numPostplayDrillCardTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 113);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(141, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Time Before Playback Starts";
            // 
            // numTimeBeforePlaybackStarts
            // 
            this.numTimeBeforePlaybackStarts.DecimalPlaces = 1;
            this.numTimeBeforePlaybackStarts.Location = new System.Drawing.Point(156, 111);
            this.numTimeBeforePlaybackStarts.Name = "numTimeBeforePlaybackStarts";
            this.numTimeBeforePlaybackStarts.Size = new System.Drawing.Size(56, 20);
            this.numTimeBeforePlaybackStarts.TabIndex = 6;
            this.numTimeBeforePlaybackStarts.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 139);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(129, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Time After Playback Ends";
            // 
            // numTimeAfterPlaybackEnds
            // 
            this.numTimeAfterPlaybackEnds.DecimalPlaces = 1;
            this.numTimeAfterPlaybackEnds.Location = new System.Drawing.Point(156, 137);
            this.numTimeAfterPlaybackEnds.Name = "numTimeAfterPlaybackEnds";
            this.numTimeAfterPlaybackEnds.Size = new System.Drawing.Size(56, 20);
            this.numTimeAfterPlaybackEnds.TabIndex = 8;
            this.numTimeAfterPlaybackEnds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 165);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(105, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Time Per Drill Artifact";
            // 
            // numTimePerDrillArtifact
            // 
            this.numTimePerDrillArtifact.DecimalPlaces = 1;
            this.numTimePerDrillArtifact.Location = new System.Drawing.Point(156, 163);
            this.numTimePerDrillArtifact.Name = "numTimePerDrillArtifact";
            this.numTimePerDrillArtifact.Size = new System.Drawing.Size(56, 20);
            this.numTimePerDrillArtifact.TabIndex = 10;
            this.numTimePerDrillArtifact.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbxAutoplay
            // 
            this.cbxAutoplay.AutoSize = true;
            this.cbxAutoplay.Location = new System.Drawing.Point(12, 189);
            this.cbxAutoplay.Name = "cbxAutoplay";
            this.cbxAutoplay.Size = new System.Drawing.Size(67, 17);
            this.cbxAutoplay.TabIndex = 12;
            this.cbxAutoplay.Text = "Autoplay";
            this.cbxAutoplay.UseVisualStyleBackColor = true;
            // 
            // cbxShow3DRoutes
            // 
            this.cbxShow3DRoutes.AutoSize = true;
            this.cbxShow3DRoutes.Location = new System.Drawing.Point(12, 212);
            this.cbxShow3DRoutes.Name = "cbxShow3DRoutes";
            this.cbxShow3DRoutes.Size = new System.Drawing.Size(107, 17);
            this.cbxShow3DRoutes.TabIndex = 13;
            this.cbxShow3DRoutes.Text = "Show 3D Routes";
            this.cbxShow3DRoutes.UseVisualStyleBackColor = true;
            // 
            // cbxPausePlayAtEnd
            // 
            this.cbxPausePlayAtEnd.AutoSize = true;
            this.cbxPausePlayAtEnd.Location = new System.Drawing.Point(12, 235);
            this.cbxPausePlayAtEnd.Name = "cbxPausePlayAtEnd";
            this.cbxPausePlayAtEnd.Size = new System.Drawing.Size(114, 17);
            this.cbxPausePlayAtEnd.TabIndex = 14;
            this.cbxPausePlayAtEnd.Text = "Pause Play At End";
            this.cbxPausePlayAtEnd.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(56, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(137, 258);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 16;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // GAEDrillSettings
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(232, 289);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbxPausePlayAtEnd);
            this.Controls.Add(this.cbxShow3DRoutes);
            this.Controls.Add(this.cbxAutoplay);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numTimePerDrillArtifact);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numTimeAfterPlaybackEnds);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numTimeBeforePlaybackStarts);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numPostplayDrillCardTime);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numPreplayDrillCardTime);
            this.Controls.Add(this.cbxTapToContinueDrillCards);
            this.Controls.Add(this.cbxShowPlayInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GAEDrillSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Go Army Edge Drill Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numPreplayDrillCardTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPostplayDrillCardTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeBeforePlaybackStarts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeAfterPlaybackEnds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimePerDrillArtifact)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbxShowPlayInfo;
        private System.Windows.Forms.CheckBox cbxTapToContinueDrillCards;
        private System.Windows.Forms.NumericUpDown numPreplayDrillCardTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numPostplayDrillCardTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numTimeBeforePlaybackStarts;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numTimeAfterPlaybackEnds;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numTimePerDrillArtifact;
        private System.Windows.Forms.CheckBox cbxAutoplay;
        private System.Windows.Forms.CheckBox cbxShow3DRoutes;
        private System.Windows.Forms.CheckBox cbxPausePlayAtEnd;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
    }
}
