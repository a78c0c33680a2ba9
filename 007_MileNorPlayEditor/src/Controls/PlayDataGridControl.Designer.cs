namespace MileNor.PlayEditor.Controls
{
    partial class PlayDataGridControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayDataGridControl));
            this.flowLayoutPanelHeader = new System.Windows.Forms.FlowLayoutPanel();
            this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
            this.svgImageCollection = new DevExpress.Utils.SvgImageCollection(this.components);
            this.btnClearAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnInsert = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlScriptPlays = new DevExpress.XtraGrid.GridControl();
            this.gridViewScriptPlays = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnImportScript = new DevExpress.XtraEditors.SimpleButton();
            this.cmbColumnSets = new DevExpress.XtraEditors.ComboBoxEdit();
            this.behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItemCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPaste = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPasteAtColumn = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuClipboard = new DevExpress.XtraBars.PopupMenu(this.components);
            this.flowLayoutPanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlScriptPlays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewScriptPlays)).BeginInit();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbColumnSets.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuClipboard)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanelHeader
            // 
            this.flowLayoutPanelHeader.AutoSize = true;
            this.flowLayoutPanelHeader.Controls.Add(this.btnEdit);
            this.flowLayoutPanelHeader.Controls.Add(this.btnClearAll);
            this.flowLayoutPanelHeader.Controls.Add(this.btnDelete);
            this.flowLayoutPanelHeader.Controls.Add(this.btnInsert);
            this.flowLayoutPanelHeader.Controls.Add(this.btnAdd);
            this.flowLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelHeader.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelHeader.Location = new System.Drawing.Point(325, 0);
            this.flowLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanelHeader.Name = "flowLayoutPanelHeader";
            this.flowLayoutPanelHeader.Size = new System.Drawing.Size(500, 42);
            this.flowLayoutPanelHeader.TabIndex = 0;
            // 
            // btnEdit
            // 
            this.btnEdit.ImageOptions.ImageIndex = 3;
            this.btnEdit.ImageOptions.ImageList = this.svgImageCollection;
            this.btnEdit.Location = new System.Drawing.Point(373, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(124, 36);
            this.btnEdit.TabIndex = 4;
            this.btnEdit.Text = "Edit Play Data";
            this.btnEdit.ToolTip = "Toggle editing play data";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // svgImageCollection
            // 
            this.svgImageCollection.ImageSize = new System.Drawing.Size(24, 24);
            this.svgImageCollection.Add("add", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.add"))));
            this.svgImageCollection.Add("delete-view", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.delete-view"))));
            this.svgImageCollection.Add("done", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.done"))));
            this.svgImageCollection.Add("edit", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.edit"))));
            this.svgImageCollection.Add("table", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.table"))));
            this.svgImageCollection.Add("insert", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.insert"))));
            this.svgImageCollection.Add("remove", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.remove"))));
            this.svgImageCollection.Add("microsoft-excel", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.microsoft-excel"))));
            this.svgImageCollection.Add("edit-copy", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.edit-copy"))));
            this.svgImageCollection.Add("edit-paste", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.edit-paste"))));
            this.svgImageCollection.Add("edit-select-all", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.edit-select-all"))));
            this.svgImageCollection.Add("edit-paste-col", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.edit-paste-col"))));
            // 
            // btnClearAll
            // 
            this.btnClearAll.ImageOptions.ImageIndex = 1;
            this.btnClearAll.ImageOptions.ImageList = this.svgImageCollection;
            this.btnClearAll.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnClearAll.Location = new System.Drawing.Point(331, 3);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(36, 36);
            this.btnClearAll.TabIndex = 5;
            this.btnClearAll.Text = "Clear";
            this.btnClearAll.ToolTip = "Clear all rows";
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.ImageOptions.ImageIndex = 6;
            this.btnDelete.ImageOptions.ImageList = this.svgImageCollection;
            this.btnDelete.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnDelete.Location = new System.Drawing.Point(289, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(36, 36);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.ToolTip = "Delete selected rows";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.ImageOptions.ImageIndex = 5;
            this.btnInsert.ImageOptions.ImageList = this.svgImageCollection;
            this.btnInsert.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnInsert.Location = new System.Drawing.Point(247, 3);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(36, 36);
            this.btnInsert.TabIndex = 2;
            this.btnInsert.Text = "Insert";
            this.btnInsert.ToolTip = "Insert row";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.ImageOptions.ImageIndex = 0;
            this.btnAdd.ImageOptions.ImageList = this.svgImageCollection;
            this.btnAdd.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnAdd.Location = new System.Drawing.Point(205, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(36, 36);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.ToolTip = "Add row";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // gridControlScriptPlays
            // 
            this.gridControlScriptPlays.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlScriptPlays.Location = new System.Drawing.Point(0, 42);
            this.gridControlScriptPlays.MainView = this.gridViewScriptPlays;
            this.gridControlScriptPlays.Name = "gridControlScriptPlays";
            this.gridControlScriptPlays.Size = new System.Drawing.Size(825, 222);
            this.gridControlScriptPlays.TabIndex = 11;
            this.gridControlScriptPlays.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewScriptPlays});
            this.gridControlScriptPlays.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gridControlScriptPlays_ProcessGridKey);
            // 
            // gridViewScriptPlays
            // 
            this.gridViewScriptPlays.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewScriptPlays.Appearance.Row.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.gridViewScriptPlays.GridControl = this.gridControlScriptPlays;
            this.gridViewScriptPlays.Name = "gridViewScriptPlays";
            this.gridViewScriptPlays.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewScriptPlays.OptionsClipboard.AllowCsvFormat = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewScriptPlays.OptionsClipboard.AllowExcelFormat = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewScriptPlays.OptionsClipboard.AllowHtmlFormat = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewScriptPlays.OptionsClipboard.AllowRtfFormat = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewScriptPlays.OptionsClipboard.AllowTxtFormat = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewScriptPlays.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Append;
            this.gridViewScriptPlays.OptionsCustomization.AllowFilter = false;
            this.gridViewScriptPlays.OptionsCustomization.AllowGroup = false;
            this.gridViewScriptPlays.OptionsCustomization.AllowSort = false;
            this.gridViewScriptPlays.OptionsMenu.EnableColumnMenu = false;
            this.gridViewScriptPlays.OptionsMenu.EnableFooterMenu = false;
            this.gridViewScriptPlays.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewScriptPlays.OptionsSelection.MultiSelect = true;
            this.gridViewScriptPlays.OptionsView.ColumnAutoWidth = false;
            this.gridViewScriptPlays.OptionsView.RowAutoHeight = true;
            this.gridViewScriptPlays.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewScriptPlays.OptionsView.ShowGroupPanel = false;
            this.gridViewScriptPlays.OptionsView.ShowIndicator = false;
            this.gridViewScriptPlays.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewScriptPlays_MouseUp);
            this.gridViewScriptPlays.DoubleClick += new System.EventHandler(this.gridViewScriptPlays_DoubleClick);
            // 
            // tableLayoutPanelHeader
            // 
            this.tableLayoutPanelHeader.AutoSize = true;
            this.tableLayoutPanelHeader.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanelHeader.ColumnCount = 2;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 325F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Controls.Add(this.flowLayoutPanelHeader, 1, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(825, 42);
            this.tableLayoutPanelHeader.TabIndex = 12;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.btnImportScript);
            this.flowLayoutPanel1.Controls.Add(this.cmbColumnSets);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(325, 42);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // btnImportScript
            // 
            this.btnImportScript.ImageOptions.ImageKey = "microsoft-excel";
            this.btnImportScript.ImageOptions.ImageList = this.svgImageCollection;
            this.btnImportScript.Location = new System.Drawing.Point(3, 3);
            this.btnImportScript.Name = "btnImportScript";
            this.btnImportScript.Size = new System.Drawing.Size(103, 36);
            this.btnImportScript.TabIndex = 1;
            this.btnImportScript.Text = "Import Data";
            this.btnImportScript.ToolTip = "Import practice script play data from Excel, CSV, or Tab delimited file";
            this.btnImportScript.Click += new System.EventHandler(this.btnImportScript_Click);
            // 
            // cmbColumnSets
            // 
            this.cmbColumnSets.Location = new System.Drawing.Point(112, 3);
            this.cmbColumnSets.Name = "cmbColumnSets";
            this.cmbColumnSets.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbColumnSets.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbColumnSets.Size = new System.Drawing.Size(210, 20);
            this.cmbColumnSets.TabIndex = 4;
            this.cmbColumnSets.ToolTip = "Select Column Set";
            this.cmbColumnSets.SelectedIndexChanged += new System.EventHandler(this.cmbColumnSets_SelectedIndexChanged);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Images = this.svgImageCollection;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemCopy,
            this.barButtonItemPaste,
            this.barButtonItemSelectAll,
            this.barButtonItemPasteAtColumn});
            this.barManager.MaxItemId = 4;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(825, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 264);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(825, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 264);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(825, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 264);
            // 
            // barButtonItemCopy
            // 
            this.barButtonItemCopy.Caption = "Copy";
            this.barButtonItemCopy.Id = 0;
            this.barButtonItemCopy.ImageOptions.ImageIndex = 8;
            this.barButtonItemCopy.Name = "barButtonItemCopy";
            this.barButtonItemCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopy_ItemClick);
            // 
            // barButtonItemPaste
            // 
            this.barButtonItemPaste.Caption = "Paste";
            this.barButtonItemPaste.Id = 1;
            this.barButtonItemPaste.ImageOptions.ImageIndex = 9;
            this.barButtonItemPaste.Name = "barButtonItemPaste";
            this.barButtonItemPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPaste_ItemClick);
            // 
            // barButtonItemSelectAll
            // 
            this.barButtonItemSelectAll.Caption = "Select All";
            this.barButtonItemSelectAll.Id = 2;
            this.barButtonItemSelectAll.ImageOptions.ImageIndex = 10;
            this.barButtonItemSelectAll.Name = "barButtonItemSelectAll";
            this.barButtonItemSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSelectAll_ItemClick);
            // 
            // barButtonItemPasteAtColumn
            // 
            this.barButtonItemPasteAtColumn.Caption = "Paste at Column";
            this.barButtonItemPasteAtColumn.Id = 3;
            this.barButtonItemPasteAtColumn.ImageOptions.ImageIndex = 11;
            this.barButtonItemPasteAtColumn.Name = "barButtonItemPasteAtColumn";
            this.barButtonItemPasteAtColumn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPasteAtColumn_ItemClick);
            // 
            // popupMenuClipboard
            // 
            this.popupMenuClipboard.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPasteAtColumn),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSelectAll)});
            this.popupMenuClipboard.Manager = this.barManager;
            this.popupMenuClipboard.Name = "popupMenuClipboard";
            // 
            // PlayDataGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlScriptPlays);
            this.Controls.Add(this.tableLayoutPanelHeader);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PlayDataGridControl";
            this.Size = new System.Drawing.Size(825, 264);
            this.flowLayoutPanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlScriptPlays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewScriptPlays)).EndInit();
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbColumnSets.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuClipboard)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelHeader;
        private DevExpress.XtraGrid.GridControl gridControlScriptPlays;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewScriptPlays;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnInsert;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
        private DevExpress.XtraEditors.SimpleButton btnImportScript;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbColumnSets;
        private DevExpress.XtraEditors.SimpleButton btnEdit;
        private DevExpress.XtraEditors.SimpleButton btnClearAll;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCopy;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPaste;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSelectAll;
        private DevExpress.XtraBars.PopupMenu popupMenuClipboard;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPasteAtColumn;
    }
}
