namespace MileNor.TaskPanels
{
  partial class HudlPanel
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HudlPanel));
      this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.dataSet = new System.Data.DataSet();
      this.playData = new System.Data.DataTable();
      this.toolStripPlaySettings = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonSettings = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonMediaToAdd = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabelSelectedMedia = new System.Windows.Forms.ToolStripLabel();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripClearSortAndFilter = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonUpload = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2MW = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButton2MWFeedback = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton2MWSettings = new System.Windows.Forms.ToolStripButton();
      this.toolStripComboBox2MWSelectedSetting = new System.Windows.Forms.ToolStripComboBox();
      this.toolStripButton2MWCreateJob = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton2MW = new System.Windows.Forms.ToolStripButton();
      this.panel2 = new System.Windows.Forms.Panel();
      this.dataGridViewPlays = new Zuby.ADGV.AdvancedDataGridView();
      this.toolStripPlay = new System.Windows.Forms.ToolStrip();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonAddAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonAddSelected = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonUpdate = new System.Windows.Forms.ToolStripButton();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.panelFolders = new System.Windows.Forms.Panel();
      this.tvFolders = new System.Windows.Forms.TreeView();
      this.panel3 = new System.Windows.Forms.Panel();
      this.cbSchools = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.playData)).BeginInit();
      this.toolStripPlaySettings.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlays)).BeginInit();
      this.toolStripPlay.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.panelFolders.SuspendLayout();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // bindingSource
      // 
      this.bindingSource.DataSource = this.dataSet;
      this.bindingSource.Position = 0;
      // 
      // dataSet
      // 
      this.dataSet.DataSetName = "NewDataSet";
      this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.playData});
      // 
      // playData
      // 
      this.playData.TableName = "PlayData";
      // 
      // toolStripPlaySettings
      // 
      this.toolStripPlaySettings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripPlaySettings.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStripPlaySettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSettings,
            this.toolStripButtonMediaToAdd,
            this.toolStripSeparator1,
            this.toolStripLabelSelectedMedia,
            this.toolStripSeparator2,
            this.toolStripClearSortAndFilter,
            this.toolStripSeparator5,
            this.toolStripButtonExport,
            this.toolStripButtonUpload,
            this.toolStripSeparator2MW,
            this.toolStripButton2MWFeedback,
            this.toolStripButton2MWSettings,
            this.toolStripComboBox2MWSelectedSetting,
            this.toolStripButton2MWCreateJob,
            this.toolStripButton2MW});
      this.toolStripPlaySettings.Location = new System.Drawing.Point(0, 0);
      this.toolStripPlaySettings.Name = "toolStripPlaySettings";
      this.toolStripPlaySettings.Size = new System.Drawing.Size(546, 39);
      this.toolStripPlaySettings.TabIndex = 0;
      this.toolStripPlaySettings.Text = "Play Settings";
      // 
      // toolStripButtonSettings
      // 
      this.toolStripButtonSettings.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSettings.Image")));
      this.toolStripButtonSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonSettings.Name = "toolStripButtonSettings";
      this.toolStripButtonSettings.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonSettings.Text = "Settings";
      this.toolStripButtonSettings.Click += new System.EventHandler(this.toolStripButtonSettings_Click);
      // 
      // toolStripButtonMediaToAdd
      // 
      this.toolStripButtonMediaToAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonMediaToAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMediaToAdd.Image")));
      this.toolStripButtonMediaToAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonMediaToAdd.Name = "toolStripButtonMediaToAdd";
      this.toolStripButtonMediaToAdd.Size = new System.Drawing.Size(85, 36);
      this.toolStripButtonMediaToAdd.Text = "Media To Add";
      this.toolStripButtonMediaToAdd.Click += new System.EventHandler(this.toolStripButtonMediaToAdd_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
      // 
      // toolStripLabelSelectedMedia
      // 
      this.toolStripLabelSelectedMedia.Name = "toolStripLabelSelectedMedia";
      this.toolStripLabelSelectedMedia.Size = new System.Drawing.Size(0, 36);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
      // 
      // toolStripClearSortAndFilter
      // 
      this.toolStripClearSortAndFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripClearSortAndFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripClearSortAndFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripClearSortAndFilter.Image")));
      this.toolStripClearSortAndFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripClearSortAndFilter.Name = "toolStripClearSortAndFilter";
      this.toolStripClearSortAndFilter.Size = new System.Drawing.Size(36, 36);
      this.toolStripClearSortAndFilter.Text = "Clear Sort And Filter";
      this.toolStripClearSortAndFilter.ToolTipText = "Clear All Sorting And Filters";
      this.toolStripClearSortAndFilter.Click += new System.EventHandler(this.toolStripClearSortAndFilter_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(6, 39);
      // 
      // toolStripButtonExport
      // 
      this.toolStripButtonExport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExport.Image")));
      this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonExport.Name = "toolStripButtonExport";
      this.toolStripButtonExport.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonExport.Text = "Export Plays to Excel";
      this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
      // 
      // toolStripButtonUpload
      // 
      this.toolStripButtonUpload.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonUpload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonUpload.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonUpload.Image")));
      this.toolStripButtonUpload.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonUpload.Name = "toolStripButtonUpload";
      this.toolStripButtonUpload.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonUpload.Text = "Upload Plays to Hudl as New Playlist";
      this.toolStripButtonUpload.Click += new System.EventHandler(this.toolStripButtonUpload_Click);
      // 
      // toolStripSeparator2MW
      // 
      this.toolStripSeparator2MW.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripSeparator2MW.Name = "toolStripSeparator2MW";
      this.toolStripSeparator2MW.Size = new System.Drawing.Size(6, 39);
      // 
      // toolStripButton2MWFeedback
      // 
      this.toolStripButton2MWFeedback.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButton2MWFeedback.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton2MWFeedback.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2MWFeedback.Image")));
      this.toolStripButton2MWFeedback.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton2MWFeedback.Name = "toolStripButton2MWFeedback";
      this.toolStripButton2MWFeedback.Size = new System.Drawing.Size(36, 36);
      this.toolStripButton2MWFeedback.Text = "Send Feedback to 2MW for selected play";
      this.toolStripButton2MWFeedback.Click += new System.EventHandler(this.toolStripButton2MWFeedback_Click);
      // 
      // toolStripButton2MWSettings
      // 
      this.toolStripButton2MWSettings.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButton2MWSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton2MWSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2MWSettings.Image")));
      this.toolStripButton2MWSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton2MWSettings.Name = "toolStripButton2MWSettings";
      this.toolStripButton2MWSettings.Size = new System.Drawing.Size(36, 36);
      this.toolStripButton2MWSettings.Text = "2MW Play Diagram Import Settings";
      this.toolStripButton2MWSettings.Click += new System.EventHandler(this.toolStripButton2MWSettings_Click);
      // 
      // toolStripComboBox2MWSelectedSetting
      // 
      this.toolStripComboBox2MWSelectedSetting.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripComboBox2MWSelectedSetting.Name = "toolStripComboBox2MWSelectedSetting";
      this.toolStripComboBox2MWSelectedSetting.Size = new System.Drawing.Size(121, 39);
      this.toolStripComboBox2MWSelectedSetting.ToolTipText = "Select 2MW Play Diagram Import Settings to use";
      this.toolStripComboBox2MWSelectedSetting.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox2MWSelectedSetting_SelectedIndexChanged);
      // 
      // toolStripButton2MWCreateJob
      // 
      this.toolStripButton2MWCreateJob.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButton2MWCreateJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton2MWCreateJob.Enabled = false;
      this.toolStripButton2MWCreateJob.Image = global::MileNor.Properties.Resources.Add;
      this.toolStripButton2MWCreateJob.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton2MWCreateJob.Name = "toolStripButton2MWCreateJob";
      this.toolStripButton2MWCreateJob.Size = new System.Drawing.Size(36, 36);
      this.toolStripButton2MWCreateJob.Text = "Start 2 Minute Warning Play Diagram Job";
      this.toolStripButton2MWCreateJob.Click += new System.EventHandler(this.toolStripButton2MWCreateJob_Click);
      // 
      // toolStripButton2MW
      // 
      this.toolStripButton2MW.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButton2MW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton2MW.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2MW.Image")));
      this.toolStripButton2MW.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton2MW.Name = "toolStripButton2MW";
      this.toolStripButton2MW.Size = new System.Drawing.Size(36, 36);
      this.toolStripButton2MW.Text = "2MW";
      this.toolStripButton2MW.ToolTipText = "Manage Two Minute Warning Jobs";
      this.toolStripButton2MW.Click += new System.EventHandler(this.toolStripButton2MW_Click);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.dataGridViewPlays);
      this.panel2.Controls.Add(this.toolStripPlay);
      this.panel2.Controls.Add(this.toolStripPlaySettings);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(546, 200);
      this.panel2.TabIndex = 1;
      // 
      // dataGridViewPlays
      // 
      this.dataGridViewPlays.AllowUserToAddRows = false;
      this.dataGridViewPlays.AllowUserToDeleteRows = false;
      this.dataGridViewPlays.AllowUserToResizeRows = false;
      this.dataGridViewPlays.AutoGenerateColumns = false;
      this.dataGridViewPlays.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dataGridViewPlays.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dataGridViewPlays.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewPlays.DataMember = "PlayData";
      this.dataGridViewPlays.DataSource = this.bindingSource;
      this.dataGridViewPlays.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dataGridViewPlays.FilterAndSortEnabled = true;
      this.dataGridViewPlays.Location = new System.Drawing.Point(0, 39);
      this.dataGridViewPlays.Name = "dataGridViewPlays";
      this.dataGridViewPlays.ReadOnly = true;
      this.dataGridViewPlays.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.dataGridViewPlays.RowHeadersVisible = false;
      this.dataGridViewPlays.RowTemplate.Height = 15;
      this.dataGridViewPlays.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridViewPlays.ShowEditingIcon = false;
      this.dataGridViewPlays.Size = new System.Drawing.Size(509, 161);
      this.dataGridViewPlays.TabIndex = 2;
      this.dataGridViewPlays.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewPlays_CellMouseDoubleClick);
      // 
      // toolStripPlay
      // 
      this.toolStripPlay.Dock = System.Windows.Forms.DockStyle.Right;
      this.toolStripPlay.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripPlay.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStripPlay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.toolStripButtonAddAll,
            this.toolStripButtonAddSelected,
            this.toolStripSeparator4,
            this.toolStripButtonUpdate});
      this.toolStripPlay.Location = new System.Drawing.Point(509, 39);
      this.toolStripPlay.Name = "toolStripPlay";
      this.toolStripPlay.Size = new System.Drawing.Size(37, 161);
      this.toolStripPlay.TabIndex = 3;
      this.toolStripPlay.Text = "Plays";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(34, 6);
      // 
      // toolStripButtonAddAll
      // 
      this.toolStripButtonAddAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonAddAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAddAll.Image = global::MileNor.Properties.Resources.plus_all;
      this.toolStripButtonAddAll.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAddAll.Name = "toolStripButtonAddAll";
      this.toolStripButtonAddAll.Size = new System.Drawing.Size(34, 36);
      this.toolStripButtonAddAll.Text = "Add All";
      this.toolStripButtonAddAll.Click += new System.EventHandler(this.toolStripButtonAddAll_Click);
      // 
      // toolStripButtonAddSelected
      // 
      this.toolStripButtonAddSelected.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonAddSelected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAddSelected.Image = global::MileNor.Properties.Resources.icons8_plus_math_52;
      this.toolStripButtonAddSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAddSelected.Name = "toolStripButtonAddSelected";
      this.toolStripButtonAddSelected.Size = new System.Drawing.Size(34, 36);
      this.toolStripButtonAddSelected.Text = "Add Selected";
      this.toolStripButtonAddSelected.Click += new System.EventHandler(this.toolStripButtonAddSelected_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(34, 6);
      // 
      // toolStripButtonUpdate
      // 
      this.toolStripButtonUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripButtonUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonUpdate.Image = global::MileNor.Properties.Resources.icons8_replace_filled_50;
      this.toolStripButtonUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonUpdate.Name = "toolStripButtonUpdate";
      this.toolStripButtonUpdate.Size = new System.Drawing.Size(34, 36);
      this.toolStripButtonUpdate.Text = "Update";
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.panelFolders);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.panel2);
      this.splitContainer1.Size = new System.Drawing.Size(753, 200);
      this.splitContainer1.SplitterDistance = 203;
      this.splitContainer1.TabIndex = 36;
      // 
      // panelFolders
      // 
      this.panelFolders.Controls.Add(this.tvFolders);
      this.panelFolders.Controls.Add(this.panel3);
      this.panelFolders.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelFolders.Location = new System.Drawing.Point(0, 0);
      this.panelFolders.Name = "panelFolders";
      this.panelFolders.Size = new System.Drawing.Size(203, 200);
      this.panelFolders.TabIndex = 31;
      // 
      // tvFolders
      // 
      this.tvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvFolders.Location = new System.Drawing.Point(0, 67);
      this.tvFolders.Name = "tvFolders";
      this.tvFolders.Size = new System.Drawing.Size(203, 133);
      this.tvFolders.TabIndex = 31;
      this.tvFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFolders_BeforeExpand);
      this.tvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterSelect);
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.cbSchools);
      this.panel3.Controls.Add(this.label1);
      this.panel3.Controls.Add(this.pictureBox1);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel3.Location = new System.Drawing.Point(0, 0);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(203, 67);
      this.panel3.TabIndex = 32;
      // 
      // cbSchools
      // 
      this.cbSchools.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cbSchools.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbSchools.FormattingEnabled = true;
      this.cbSchools.Location = new System.Drawing.Point(49, 42);
      this.cbSchools.Name = "cbSchools";
      this.cbSchools.Size = new System.Drawing.Size(151, 21);
      this.cbSchools.TabIndex = 1;
      this.cbSchools.SelectionChangeCommitted += new System.EventHandler(this.cbSchools_SelectionChangeCommitted);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 45);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(40, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "School";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
      this.pictureBox1.Image = global::MileNor.Properties.Resources.JALRITEC_HUDL_Logo;
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(203, 39);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pictureBox1.TabIndex = 34;
      this.pictureBox1.TabStop = false;
      // 
      // HudlPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.ClientSize = new System.Drawing.Size(753, 200);
      this.ControlBox = false;
      this.Controls.Add(this.splitContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Location = new System.Drawing.Point(0, 0);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(303, 200);
      this.Name = "HudlPanel";
      this.ShowIcon = false;
      this.Text = "MileNor 4 - Hudl";
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.playData)).EndInit();
      this.toolStripPlaySettings.ResumeLayout(false);
      this.toolStripPlaySettings.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlays)).EndInit();
      this.toolStripPlay.ResumeLayout(false);
      this.toolStripPlay.PerformLayout();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.panelFolders.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ToolStripButton toolStripButtonSettings;
    private Zuby.ADGV.AdvancedDataGridView dataGridViewPlays;
    private System.Windows.Forms.ToolStrip toolStripPlaySettings;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Panel panelFolders;
    private System.Windows.Forms.TreeView tvFolders;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.ToolStripButton toolStripButtonMediaToAdd;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripLabel toolStripLabelSelectedMedia;
    private System.Data.DataSet dataSet;
    private System.Windows.Forms.BindingSource bindingSource;
    private System.Data.DataTable playData;
    private System.Windows.Forms.ToolStripButton toolStripClearSortAndFilter;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.ComboBox cbSchools;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolStrip toolStripPlay;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton toolStripButtonAddAll;
    private System.Windows.Forms.ToolStripButton toolStripButtonAddSelected;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton toolStripButtonUpdate;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripButton toolStripButton2MW;
    private System.Windows.Forms.ToolStripButton toolStripButtonExport;
    private System.Windows.Forms.ToolStripButton toolStripButton2MWSettings;
    private System.Windows.Forms.ToolStripComboBox toolStripComboBox2MWSelectedSetting;
    private System.Windows.Forms.ToolStripButton toolStripButton2MWCreateJob;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2MW;
    private System.Windows.Forms.ToolStripButton toolStripButton2MWFeedback;
    private System.Windows.Forms.ToolStripButton toolStripButtonUpload;
  }
}
