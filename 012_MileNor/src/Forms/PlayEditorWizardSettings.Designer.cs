namespace MileNor.Forms
{
  partial class PlayEditorWizardSettings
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayEditorWizardSettings));
      this.lvSettings = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btnExport = new System.Windows.Forms.Button();
      this.btnImport = new System.Windows.Forms.Button();
      this.buttonBottomConfig = new System.Windows.Forms.Button();
      this.buttonDownConfig = new System.Windows.Forms.Button();
      this.btnAdd = new System.Windows.Forms.Button();
      this.buttonTopConfig = new System.Windows.Forms.Button();
      this.buttonUpConfig = new System.Windows.Forms.Button();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnCopy = new System.Windows.Forms.Button();
      this.lvSelected = new System.Windows.Forms.ListView();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.cmbDefault = new System.Windows.Forms.ComboBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.btnClearDefaltShape = new System.Windows.Forms.Button();
      this.buttonBottomDrawing = new System.Windows.Forms.Button();
      this.buttonDownDrawing = new System.Windows.Forms.Button();
      this.buttonTopDrawing = new System.Windows.Forms.Button();
      this.buttonUpDrawing = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.btnRemoveSelected = new System.Windows.Forms.Button();
      this.lvAvailable = new System.Windows.Forms.ListView();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.btnAddAll = new System.Windows.Forms.Button();
      this.btnAddSelected = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.cmbOrder = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.SuspendLayout();
      // 
      // lvSettings
      // 
      this.lvSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
      this.lvSettings.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lvSettings.HideSelection = false;
      this.lvSettings.LabelEdit = true;
      this.lvSettings.Location = new System.Drawing.Point(6, 48);
      this.lvSettings.MultiSelect = false;
      this.lvSettings.Name = "lvSettings";
      this.lvSettings.Size = new System.Drawing.Size(183, 208);
      this.lvSettings.TabIndex = 0;
      this.lvSettings.UseCompatibleStateImageBehavior = false;
      this.lvSettings.View = System.Windows.Forms.View.Details;
      this.lvSettings.SelectedIndexChanged += new System.EventHandler(this.lvSettings_SelectedIndexChanged);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Width = 179;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.btnExport);
      this.groupBox1.Controls.Add(this.btnImport);
      this.groupBox1.Controls.Add(this.buttonBottomConfig);
      this.groupBox1.Controls.Add(this.buttonDownConfig);
      this.groupBox1.Controls.Add(this.btnAdd);
      this.groupBox1.Controls.Add(this.buttonTopConfig);
      this.groupBox1.Controls.Add(this.lvSettings);
      this.groupBox1.Controls.Add(this.buttonUpConfig);
      this.groupBox1.Controls.Add(this.btnDelete);
      this.groupBox1.Controls.Add(this.btnCopy);
      this.groupBox1.Location = new System.Drawing.Point(12, 12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(226, 295);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Configurations";
      // 
      // btnExport
      // 
      this.btnExport.Enabled = false;
      this.btnExport.Location = new System.Drawing.Point(100, 262);
      this.btnExport.Name = "btnExport";
      this.btnExport.Size = new System.Drawing.Size(89, 23);
      this.btnExport.TabIndex = 87;
      this.btnExport.Text = "Export...";
      this.btnExport.UseVisualStyleBackColor = true;
      this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
      // 
      // btnImport
      // 
      this.btnImport.Location = new System.Drawing.Point(6, 262);
      this.btnImport.Name = "btnImport";
      this.btnImport.Size = new System.Drawing.Size(89, 23);
      this.btnImport.TabIndex = 86;
      this.btnImport.Text = "Import...";
      this.btnImport.UseVisualStyleBackColor = true;
      this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
      // 
      // buttonBottomConfig
      // 
      this.buttonBottomConfig.BackgroundImage = global::MileNor.Properties.Resources.Bottom;
      this.buttonBottomConfig.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonBottomConfig.Location = new System.Drawing.Point(195, 135);
      this.buttonBottomConfig.Name = "buttonBottomConfig";
      this.buttonBottomConfig.Size = new System.Drawing.Size(21, 23);
      this.buttonBottomConfig.TabIndex = 34;
      this.buttonBottomConfig.UseVisualStyleBackColor = true;
      this.buttonBottomConfig.Click += new System.EventHandler(this.buttonBottomConfig_Click);
      // 
      // buttonDownConfig
      // 
      this.buttonDownConfig.BackgroundImage = global::MileNor.Properties.Resources.Down;
      this.buttonDownConfig.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonDownConfig.Location = new System.Drawing.Point(195, 106);
      this.buttonDownConfig.Name = "buttonDownConfig";
      this.buttonDownConfig.Size = new System.Drawing.Size(21, 23);
      this.buttonDownConfig.TabIndex = 33;
      this.buttonDownConfig.UseVisualStyleBackColor = true;
      this.buttonDownConfig.Click += new System.EventHandler(this.buttonDownConfig_Click);
      // 
      // btnAdd
      // 
      this.btnAdd.Location = new System.Drawing.Point(6, 19);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(57, 23);
      this.btnAdd.TabIndex = 83;
      this.btnAdd.Text = "Add";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // buttonTopConfig
      // 
      this.buttonTopConfig.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTopConfig.BackgroundImage")));
      this.buttonTopConfig.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonTopConfig.Location = new System.Drawing.Point(195, 48);
      this.buttonTopConfig.Name = "buttonTopConfig";
      this.buttonTopConfig.Size = new System.Drawing.Size(21, 23);
      this.buttonTopConfig.TabIndex = 31;
      this.buttonTopConfig.UseVisualStyleBackColor = true;
      this.buttonTopConfig.Click += new System.EventHandler(this.buttonTopConfig_Click);
      // 
      // buttonUpConfig
      // 
      this.buttonUpConfig.BackgroundImage = global::MileNor.Properties.Resources.Up;
      this.buttonUpConfig.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonUpConfig.Location = new System.Drawing.Point(195, 77);
      this.buttonUpConfig.Name = "buttonUpConfig";
      this.buttonUpConfig.Size = new System.Drawing.Size(21, 23);
      this.buttonUpConfig.TabIndex = 32;
      this.buttonUpConfig.UseVisualStyleBackColor = true;
      this.buttonUpConfig.Click += new System.EventHandler(this.buttonUpConfig_Click);
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(132, 19);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(57, 23);
      this.btnDelete.TabIndex = 85;
      this.btnDelete.Text = "Delete";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnCopy
      // 
      this.btnCopy.Location = new System.Drawing.Point(69, 19);
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.Size = new System.Drawing.Size(57, 23);
      this.btnCopy.TabIndex = 84;
      this.btnCopy.Text = "Copy";
      this.btnCopy.UseVisualStyleBackColor = true;
      this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
      // 
      // lvSelected
      // 
      this.lvSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
      this.lvSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lvSelected.HideSelection = false;
      this.lvSelected.Location = new System.Drawing.Point(6, 48);
      this.lvSelected.Name = "lvSelected";
      this.lvSelected.Size = new System.Drawing.Size(214, 153);
      this.lvSelected.TabIndex = 2;
      this.lvSelected.UseCompatibleStateImageBehavior = false;
      this.lvSelected.View = System.Windows.Forms.View.Details;
      this.lvSelected.SelectedIndexChanged += new System.EventHandler(this.lvSelected_SelectedIndexChanged);
      this.lvSelected.DoubleClick += new System.EventHandler(this.lvSelected_DoubleClick);
      // 
      // columnHeader2
      // 
      this.columnHeader2.Width = 210;
      // 
      // cmbDefault
      // 
      this.cmbDefault.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDefault.FormattingEnabled = true;
      this.cmbDefault.Location = new System.Drawing.Point(6, 222);
      this.cmbDefault.Name = "cmbDefault";
      this.cmbDefault.Size = new System.Drawing.Size(214, 21);
      this.cmbDefault.TabIndex = 3;
      this.cmbDefault.SelectedIndexChanged += new System.EventHandler(this.cmbDefault_SelectedIndexChanged);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.label2);
      this.groupBox2.Controls.Add(this.cmbOrder);
      this.groupBox2.Controls.Add(this.btnClearDefaltShape);
      this.groupBox2.Controls.Add(this.buttonBottomDrawing);
      this.groupBox2.Controls.Add(this.buttonDownDrawing);
      this.groupBox2.Controls.Add(this.buttonTopDrawing);
      this.groupBox2.Controls.Add(this.buttonUpDrawing);
      this.groupBox2.Controls.Add(this.label1);
      this.groupBox2.Controls.Add(this.btnRemoveSelected);
      this.groupBox2.Controls.Add(this.lvSelected);
      this.groupBox2.Controls.Add(this.cmbDefault);
      this.groupBox2.Location = new System.Drawing.Point(244, 12);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(253, 296);
      this.groupBox2.TabIndex = 4;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Selected Drawing Libraries";
      // 
      // btnClearDefaltShape
      // 
      this.btnClearDefaltShape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClearDefaltShape.BackgroundImage")));
      this.btnClearDefaltShape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.btnClearDefaltShape.Location = new System.Drawing.Point(226, 222);
      this.btnClearDefaltShape.Name = "btnClearDefaltShape";
      this.btnClearDefaltShape.Size = new System.Drawing.Size(21, 21);
      this.btnClearDefaltShape.TabIndex = 30;
      this.btnClearDefaltShape.UseVisualStyleBackColor = true;
      this.btnClearDefaltShape.Click += new System.EventHandler(this.btnClearDefaltShape_Click);
      // 
      // buttonBottomDrawing
      // 
      this.buttonBottomDrawing.BackgroundImage = global::MileNor.Properties.Resources.Bottom;
      this.buttonBottomDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonBottomDrawing.Location = new System.Drawing.Point(226, 135);
      this.buttonBottomDrawing.Name = "buttonBottomDrawing";
      this.buttonBottomDrawing.Size = new System.Drawing.Size(21, 23);
      this.buttonBottomDrawing.TabIndex = 29;
      this.buttonBottomDrawing.UseVisualStyleBackColor = true;
      this.buttonBottomDrawing.Click += new System.EventHandler(this.buttonBottomDrawing_Click);
      // 
      // buttonDownDrawing
      // 
      this.buttonDownDrawing.BackgroundImage = global::MileNor.Properties.Resources.Down;
      this.buttonDownDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonDownDrawing.Location = new System.Drawing.Point(226, 106);
      this.buttonDownDrawing.Name = "buttonDownDrawing";
      this.buttonDownDrawing.Size = new System.Drawing.Size(21, 23);
      this.buttonDownDrawing.TabIndex = 28;
      this.buttonDownDrawing.UseVisualStyleBackColor = true;
      this.buttonDownDrawing.Click += new System.EventHandler(this.buttonDownDrawing_Click);
      // 
      // buttonTopDrawing
      // 
      this.buttonTopDrawing.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTopDrawing.BackgroundImage")));
      this.buttonTopDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonTopDrawing.Location = new System.Drawing.Point(226, 48);
      this.buttonTopDrawing.Name = "buttonTopDrawing";
      this.buttonTopDrawing.Size = new System.Drawing.Size(21, 23);
      this.buttonTopDrawing.TabIndex = 26;
      this.buttonTopDrawing.UseVisualStyleBackColor = true;
      this.buttonTopDrawing.Click += new System.EventHandler(this.buttonTopDrawing_Click);
      // 
      // buttonUpDrawing
      // 
      this.buttonUpDrawing.BackgroundImage = global::MileNor.Properties.Resources.Up;
      this.buttonUpDrawing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.buttonUpDrawing.Location = new System.Drawing.Point(226, 77);
      this.buttonUpDrawing.Name = "buttonUpDrawing";
      this.buttonUpDrawing.Size = new System.Drawing.Size(21, 23);
      this.buttonUpDrawing.TabIndex = 27;
      this.buttonUpDrawing.UseVisualStyleBackColor = true;
      this.buttonUpDrawing.Click += new System.EventHandler(this.buttonUpDrawing_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(6, 205);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(109, 13);
      this.label1.TabIndex = 22;
      this.label1.Text = "Default Shape Library";
      // 
      // btnRemoveSelected
      // 
      this.btnRemoveSelected.Location = new System.Drawing.Point(6, 19);
      this.btnRemoveSelected.Name = "btnRemoveSelected";
      this.btnRemoveSelected.Size = new System.Drawing.Size(104, 23);
      this.btnRemoveSelected.TabIndex = 25;
      this.btnRemoveSelected.Text = "Remove Selected";
      this.btnRemoveSelected.UseVisualStyleBackColor = true;
      this.btnRemoveSelected.Click += new System.EventHandler(this.btnRemoveSelected_Click);
      // 
      // lvAvailable
      // 
      this.lvAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
      this.lvAvailable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lvAvailable.HideSelection = false;
      this.lvAvailable.Location = new System.Drawing.Point(6, 48);
      this.lvAvailable.Name = "lvAvailable";
      this.lvAvailable.Size = new System.Drawing.Size(214, 237);
      this.lvAvailable.TabIndex = 23;
      this.lvAvailable.UseCompatibleStateImageBehavior = false;
      this.lvAvailable.View = System.Windows.Forms.View.Details;
      this.lvAvailable.SelectedIndexChanged += new System.EventHandler(this.lvAvailable_SelectedIndexChanged);
      this.lvAvailable.DoubleClick += new System.EventHandler(this.lvAvailable_DoubleClick);
      // 
      // columnHeader3
      // 
      this.columnHeader3.Width = 210;
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.btnAddAll);
      this.groupBox3.Controls.Add(this.lvAvailable);
      this.groupBox3.Controls.Add(this.btnAddSelected);
      this.groupBox3.Location = new System.Drawing.Point(503, 12);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(227, 295);
      this.groupBox3.TabIndex = 24;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Available Drawing Libraries";
      // 
      // btnAddAll
      // 
      this.btnAddAll.Location = new System.Drawing.Point(116, 19);
      this.btnAddAll.Name = "btnAddAll";
      this.btnAddAll.Size = new System.Drawing.Size(104, 23);
      this.btnAddAll.TabIndex = 28;
      this.btnAddAll.Text = "Add All";
      this.btnAddAll.UseVisualStyleBackColor = true;
      this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
      // 
      // btnAddSelected
      // 
      this.btnAddSelected.Location = new System.Drawing.Point(6, 19);
      this.btnAddSelected.Name = "btnAddSelected";
      this.btnAddSelected.Size = new System.Drawing.Size(104, 23);
      this.btnAddSelected.TabIndex = 27;
      this.btnAddSelected.Text = "Add Selected";
      this.btnAddSelected.UseVisualStyleBackColor = true;
      this.btnAddSelected.Click += new System.EventHandler(this.btnAddSelected_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(574, 313);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 26;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(655, 313);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 25;
      this.btnOk.Text = "OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // cmbOrder
      // 
      this.cmbOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbOrder.FormattingEnabled = true;
      this.cmbOrder.Location = new System.Drawing.Point(6, 264);
      this.cmbOrder.Name = "cmbOrder";
      this.cmbOrder.Size = new System.Drawing.Size(214, 21);
      this.cmbOrder.TabIndex = 31;
      this.cmbOrder.SelectedIndexChanged += new System.EventHandler(this.cmbOrder_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(6, 246);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(87, 13);
      this.label2.TabIndex = 32;
      this.label2.Text = "Navigation Order";
      // 
      // PlayEditorWizardSettings
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(745, 348);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PlayEditorWizardSettings";
      this.Text = "Play Editor Wizard Configurations";
      this.groupBox1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private System.Windows.Forms.ListView lvSettings;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Button btnCopy;
    private System.Windows.Forms.ListView lvSelected;
    private System.Windows.Forms.ComboBox cmbDefault;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ListView lvAvailable;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Button btnRemoveSelected;
    private System.Windows.Forms.Button btnAddAll;
    private System.Windows.Forms.Button btnAddSelected;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button buttonBottomDrawing;
    private System.Windows.Forms.Button buttonDownDrawing;
    private System.Windows.Forms.Button buttonTopDrawing;
    private System.Windows.Forms.Button buttonUpDrawing;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.Button btnClearDefaltShape;
    private System.Windows.Forms.Button buttonBottomConfig;
    private System.Windows.Forms.Button buttonDownConfig;
    private System.Windows.Forms.Button buttonTopConfig;
    private System.Windows.Forms.Button buttonUpConfig;
    private System.Windows.Forms.Button btnExport;
    private System.Windows.Forms.Button btnImport;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox cmbOrder;
  }
}
