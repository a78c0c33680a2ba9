namespace MileNor.PlayEditor.Forms
{
    partial class ScoutColumnSetsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScoutColumnSetsForm));
            DevExpress.Utils.SuperToolTip superToolTipOptionsAdd = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItemOptionsAdd = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTipOptionsDelete = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItemOptionsDelete = new DevExpress.Utils.ToolTipItem();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControlColumnSetPadding = new DevExpress.XtraEditors.PanelControl();
            this.panelControlColumnSets = new DevExpress.XtraEditors.PanelControl();
            this.gridControlColumnSets = new DevExpress.XtraGrid.GridControl();
            this.gridViewColumnSets = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnColumnSetName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.standaloneBarDockControlColumnSetFooter = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barColumnSets = new DevExpress.XtraBars.Bar();
            this.barStaticItemColumnSets = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemColumnSetNew = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColumnSetCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColumnSetDelete = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlColumnSetHeader = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.ColumnSetImportExport = new DevExpress.XtraBars.Bar();
            this.barButtonItemColumnSetImport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColumnSetExport = new DevExpress.XtraBars.BarButtonItem();
            this.barColumns = new DevExpress.XtraBars.Bar();
            this.barStaticItemColumns = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemColumnsAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColumnsDelete = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlColumnsHeader = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barOptions = new DevExpress.XtraBars.Bar();
            this.barStaticItemOptions = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemOptionsAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOptionsDelete = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlOptions = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.gridControlColumns = new DevExpress.XtraGrid.GridControl();
            this.gridViewColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnTemplateName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColumnType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxColumnTypes = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnLayoutType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxLayoutTypes = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.panelControlOptionsPadding = new DevExpress.XtraEditors.PanelControl();
            this.panelControlOptions = new DevExpress.XtraEditors.PanelControl();
            this.gridControlOptions = new DevExpress.XtraGrid.GridControl();
            this.gridViewOptions = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnOptions = new DevExpress.XtraGrid.Columns.GridColumn();
            this.behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
            this.panelControlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).BeginInit();
            this.splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).BeginInit();
            this.splitContainerControl1.Panel2.SuspendLayout();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlColumnSetPadding)).BeginInit();
            this.panelControlColumnSetPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlColumnSets)).BeginInit();
            this.panelControlColumnSets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColumnSets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColumnSets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel1)).BeginInit();
            this.splitContainerControl2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel2)).BeginInit();
            this.splitContainerControl2.Panel2.SuspendLayout();
            this.splitContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxColumnTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxLayoutTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOptionsPadding)).BeginInit();
            this.panelControlOptionsPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOptions)).BeginInit();
            this.panelControlOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(813, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(732, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // panelControlFooter
            // 
            this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFooter.Controls.Add(this.btnCancel);
            this.panelControlFooter.Controls.Add(this.btnSave);
            this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlFooter.Location = new System.Drawing.Point(0, 328);
            this.panelControlFooter.Name = "panelControlFooter";
            this.panelControlFooter.Size = new System.Drawing.Size(898, 40);
            this.panelControlFooter.TabIndex = 2;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.panelControlColumnSetPadding);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.splitContainerControl2);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            this.splitContainerControl1.Size = new System.Drawing.Size(898, 328);
            this.splitContainerControl1.SplitterPosition = 322;
            this.splitContainerControl1.TabIndex = 3;
            // 
            // panelControlColumnSetPadding
            // 
            this.panelControlColumnSetPadding.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlColumnSetPadding.Controls.Add(this.panelControlColumnSets);
            this.panelControlColumnSetPadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlColumnSetPadding.Location = new System.Drawing.Point(0, 0);
            this.panelControlColumnSetPadding.Name = "panelControlColumnSetPadding";
            this.panelControlColumnSetPadding.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.panelControlColumnSetPadding.Size = new System.Drawing.Size(322, 328);
            this.panelControlColumnSetPadding.TabIndex = 3;
            // 
            // panelControlColumnSets
            // 
            this.panelControlColumnSets.Controls.Add(this.gridControlColumnSets);
            this.panelControlColumnSets.Controls.Add(this.standaloneBarDockControlColumnSetFooter);
            this.panelControlColumnSets.Controls.Add(this.standaloneBarDockControlColumnSetHeader);
            this.panelControlColumnSets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlColumnSets.Location = new System.Drawing.Point(10, 0);
            this.panelControlColumnSets.Name = "panelControlColumnSets";
            this.panelControlColumnSets.Size = new System.Drawing.Size(312, 328);
            this.panelControlColumnSets.TabIndex = 0;
            // 
            // gridControlColumnSets
            // 
            this.gridControlColumnSets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlColumnSets.Location = new System.Drawing.Point(2, 35);
            this.gridControlColumnSets.MainView = this.gridViewColumnSets;
            this.gridControlColumnSets.Name = "gridControlColumnSets";
            this.gridControlColumnSets.Size = new System.Drawing.Size(308, 255);
            this.gridControlColumnSets.TabIndex = 2;
            this.gridControlColumnSets.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColumnSets});
            // 
            // gridViewColumnSets
            // 
            this.gridViewColumnSets.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewColumnSets.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnColumnSetName});
            this.gridViewColumnSets.GridControl = this.gridControlColumnSets;
            this.gridViewColumnSets.Name = "gridViewColumnSets";
            this.gridViewColumnSets.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewColumnSets.OptionsView.ShowColumnHeaders = false;
            this.gridViewColumnSets.OptionsView.ShowGroupPanel = false;
            this.gridViewColumnSets.OptionsView.ShowIndicator = false;
            this.gridViewColumnSets.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridViewColumnSets_FocusedRowChanged);
            // 
            // gridColumnColumnSetName
            // 
            this.gridColumnColumnSetName.Caption = "gridColumn1";
            this.gridColumnColumnSetName.FieldName = "Name";
            this.gridColumnColumnSetName.Name = "gridColumnColumnSetName";
            this.gridColumnColumnSetName.Visible = true;
            this.gridColumnColumnSetName.VisibleIndex = 0;
            // 
            // standaloneBarDockControlColumnSetFooter
            // 
            this.standaloneBarDockControlColumnSetFooter.Border = DevExpress.XtraBars.BarDockControlBorder.Top;
            this.standaloneBarDockControlColumnSetFooter.CausesValidation = false;
            this.standaloneBarDockControlColumnSetFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.standaloneBarDockControlColumnSetFooter.Location = new System.Drawing.Point(2, 290);
            this.standaloneBarDockControlColumnSetFooter.Manager = this.barManager;
            this.standaloneBarDockControlColumnSetFooter.Name = "standaloneBarDockControlColumnSetFooter";
            this.standaloneBarDockControlColumnSetFooter.Size = new System.Drawing.Size(308, 36);
            this.standaloneBarDockControlColumnSetFooter.Text = "standaloneBarDockControl1";
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barColumnSets,
            this.ColumnSetImportExport,
            this.barColumns,
            this.barOptions});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControlColumnSetHeader);
            this.barManager.DockControls.Add(this.standaloneBarDockControlColumnSetFooter);
            this.barManager.DockControls.Add(this.standaloneBarDockControlColumnsHeader);
            this.barManager.DockControls.Add(this.standaloneBarDockControlOptions);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemColumnSetNew,
            this.barButtonItemColumnSetCopy,
            this.barButtonItemColumnSetDelete,
            this.barStaticItemColumnSets,
            this.barButtonItemColumnSetImport,
            this.barButtonItemColumnSetExport,
            this.barButtonItemColumnsAdd,
            this.barButtonItemColumnsDelete,
            this.barStaticItemColumns,
            this.barButtonItemOptionsAdd,
            this.barButtonItemOptionsDelete,
            this.barStaticItemOptions});
            this.barManager.MaxItemId = 12;
            // 
            // barColumnSets
            // 
            this.barColumnSets.BarName = "Column Sets";
            this.barColumnSets.DockCol = 0;
            this.barColumnSets.DockRow = 0;
            this.barColumnSets.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barColumnSets.FloatLocation = new System.Drawing.Point(433, 192);
            this.barColumnSets.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemColumnSets),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnSetNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnSetCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnSetDelete)});
            this.barColumnSets.OptionsBar.AllowQuickCustomization = false;
            this.barColumnSets.OptionsBar.DisableClose = true;
            this.barColumnSets.OptionsBar.DisableCustomization = true;
            this.barColumnSets.OptionsBar.DrawBorder = false;
            this.barColumnSets.OptionsBar.UseWholeRow = true;
            this.barColumnSets.StandaloneBarDockControl = this.standaloneBarDockControlColumnSetHeader;
            this.barColumnSets.Text = "Column Sets";
            // 
            // barStaticItemColumnSets
            // 
            this.barStaticItemColumnSets.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemColumnSets.Caption = "Column Sets";
            this.barStaticItemColumnSets.Id = 3;
            this.barStaticItemColumnSets.Name = "barStaticItemColumnSets";
            // 
            // barButtonItemColumnSetNew
            // 
            this.barButtonItemColumnSetNew.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemColumnSetNew.Caption = "New";
            this.barButtonItemColumnSetNew.Id = 0;
            this.barButtonItemColumnSetNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnSetNew.ImageOptions.SvgImage")));
            this.barButtonItemColumnSetNew.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnSetNew.Name = "barButtonItemColumnSetNew";
            this.barButtonItemColumnSetNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnSetNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnSetNew_ItemClick);
            // 
            // barButtonItemColumnSetCopy
            // 
            this.barButtonItemColumnSetCopy.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemColumnSetCopy.Caption = "Copy";
            this.barButtonItemColumnSetCopy.Id = 1;
            this.barButtonItemColumnSetCopy.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnSetCopy.ImageOptions.SvgImage")));
            this.barButtonItemColumnSetCopy.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnSetCopy.Name = "barButtonItemColumnSetCopy";
            this.barButtonItemColumnSetCopy.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnSetCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnSetCopy_ItemClick);
            // 
            // barButtonItemColumnSetDelete
            // 
            this.barButtonItemColumnSetDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemColumnSetDelete.Caption = "Delete";
            this.barButtonItemColumnSetDelete.Id = 2;
            this.barButtonItemColumnSetDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnSetDelete.ImageOptions.SvgImage")));
            this.barButtonItemColumnSetDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnSetDelete.Name = "barButtonItemColumnSetDelete";
            this.barButtonItemColumnSetDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnSetDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnSetDelete_ItemClick);
            // 
            // standaloneBarDockControlColumnSetHeader
            // 
            this.standaloneBarDockControlColumnSetHeader.AutoSize = true;
            this.standaloneBarDockControlColumnSetHeader.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlColumnSetHeader.CausesValidation = false;
            this.standaloneBarDockControlColumnSetHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlColumnSetHeader.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlColumnSetHeader.Manager = this.barManager;
            this.standaloneBarDockControlColumnSetHeader.Name = "standaloneBarDockControlColumnSetHeader";
            this.standaloneBarDockControlColumnSetHeader.Size = new System.Drawing.Size(308, 33);
            this.standaloneBarDockControlColumnSetHeader.Text = "standaloneBarDockControl1";
            // 
            // ColumnSetImportExport
            // 
            this.ColumnSetImportExport.BarName = "Import Export";
            this.ColumnSetImportExport.DockCol = 0;
            this.ColumnSetImportExport.DockRow = 0;
            this.ColumnSetImportExport.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.ColumnSetImportExport.FloatLocation = new System.Drawing.Point(476, 267);
            this.ColumnSetImportExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnSetImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnSetExport)});
            this.ColumnSetImportExport.OptionsBar.AllowQuickCustomization = false;
            this.ColumnSetImportExport.OptionsBar.DisableClose = true;
            this.ColumnSetImportExport.OptionsBar.DisableCustomization = true;
            this.ColumnSetImportExport.OptionsBar.DrawDragBorder = false;
            this.ColumnSetImportExport.OptionsBar.UseWholeRow = true;
            this.ColumnSetImportExport.StandaloneBarDockControl = this.standaloneBarDockControlColumnSetFooter;
            this.ColumnSetImportExport.Text = "Import Export";
            // 
            // barButtonItemColumnSetImport
            // 
            this.barButtonItemColumnSetImport.Caption = "Import";
            this.barButtonItemColumnSetImport.Id = 4;
            this.barButtonItemColumnSetImport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnSetImport.ImageOptions.SvgImage")));
            this.barButtonItemColumnSetImport.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnSetImport.Name = "barButtonItemColumnSetImport";
            this.barButtonItemColumnSetImport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnSetImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnSetImport_ItemClick);
            // 
            // barButtonItemColumnSetExport
            // 
            this.barButtonItemColumnSetExport.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemColumnSetExport.Caption = "Export";
            this.barButtonItemColumnSetExport.Id = 5;
            this.barButtonItemColumnSetExport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnSetExport.ImageOptions.SvgImage")));
            this.barButtonItemColumnSetExport.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnSetExport.ImageToTextAlignment = DevExpress.XtraBars.BarItemImageToTextAlignment.BeforeText;
            this.barButtonItemColumnSetExport.Name = "barButtonItemColumnSetExport";
            this.barButtonItemColumnSetExport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnSetExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnSetExport_ItemClick);
            // 
            // barColumns
            // 
            this.barColumns.BarName = "Columns";
            this.barColumns.DockCol = 0;
            this.barColumns.DockRow = 0;
            this.barColumns.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barColumns.FloatLocation = new System.Drawing.Point(781, 189);
            this.barColumns.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemColumns),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnsAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColumnsDelete)});
            this.barColumns.OptionsBar.AllowQuickCustomization = false;
            this.barColumns.OptionsBar.DisableClose = true;
            this.barColumns.OptionsBar.DisableCustomization = true;
            this.barColumns.OptionsBar.DrawBorder = false;
            this.barColumns.OptionsBar.UseWholeRow = true;
            this.barColumns.StandaloneBarDockControl = this.standaloneBarDockControlColumnsHeader;
            this.barColumns.Text = "Columns";
            // 
            // barStaticItemColumns
            // 
            this.barStaticItemColumns.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemColumns.Caption = "Columns";
            this.barStaticItemColumns.Id = 8;
            this.barStaticItemColumns.Name = "barStaticItemColumns";
            // 
            // barButtonItemColumnsAdd
            // 
            this.barButtonItemColumnsAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemColumnsAdd.Caption = "Add";
            this.barButtonItemColumnsAdd.Id = 6;
            this.barButtonItemColumnsAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnsAdd.ImageOptions.SvgImage")));
            this.barButtonItemColumnsAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnsAdd.Name = "barButtonItemColumnsAdd";
            this.barButtonItemColumnsAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnsAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnsAdd_ItemClick);
            // 
            // barButtonItemColumnsDelete
            // 
            this.barButtonItemColumnsDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemColumnsDelete.Caption = "Delete";
            this.barButtonItemColumnsDelete.Id = 7;
            this.barButtonItemColumnsDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemColumnsDelete.ImageOptions.SvgImage")));
            this.barButtonItemColumnsDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemColumnsDelete.Name = "barButtonItemColumnsDelete";
            this.barButtonItemColumnsDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemColumnsDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumnsDelete_ItemClick);
            // 
            // standaloneBarDockControlColumnsHeader
            // 
            this.standaloneBarDockControlColumnsHeader.AutoSize = true;
            this.standaloneBarDockControlColumnsHeader.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlColumnsHeader.CausesValidation = false;
            this.standaloneBarDockControlColumnsHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlColumnsHeader.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlColumnsHeader.Manager = this.barManager;
            this.standaloneBarDockControlColumnsHeader.Name = "standaloneBarDockControlColumnsHeader";
            this.standaloneBarDockControlColumnsHeader.Size = new System.Drawing.Size(368, 33);
            this.standaloneBarDockControlColumnsHeader.Text = "standaloneBarDockControl1";
            // 
            // barOptions
            // 
            this.barOptions.BarName = "Options";
            this.barOptions.DockCol = 0;
            this.barOptions.DockRow = 0;
            this.barOptions.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barOptions.FloatLocation = new System.Drawing.Point(1080, 230);
            this.barOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemOptions),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOptionsAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOptionsDelete)});
            this.barOptions.OptionsBar.AllowQuickCustomization = false;
            this.barOptions.OptionsBar.DisableClose = true;
            this.barOptions.OptionsBar.DisableCustomization = true;
            this.barOptions.OptionsBar.DrawBorder = false;
            this.barOptions.OptionsBar.UseWholeRow = true;
            this.barOptions.StandaloneBarDockControl = this.standaloneBarDockControlOptions;
            this.barOptions.Text = "Options";
            // 
            // barStaticItemOptions
            // 
            this.barStaticItemOptions.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemOptions.Caption = "Options";
            this.barStaticItemOptions.Id = 11;
            this.barStaticItemOptions.Name = "barStaticItemOptions";
            // 
            // barButtonItemOptionsAdd
            // 
            this.barButtonItemOptionsAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemOptionsAdd.Caption = "Add";
            this.barButtonItemOptionsAdd.Id = 9;
            this.barButtonItemOptionsAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemOptionsAdd.ImageOptions.SvgImage")));
            this.barButtonItemOptionsAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemOptionsAdd.Name = "barButtonItemOptionsAdd";
            toolTipItemOptionsAdd.Text = "Add new column option";
            superToolTipOptionsAdd.Items.Add(toolTipItemOptionsAdd);
            this.barButtonItemOptionsAdd.SuperTip = superToolTipOptionsAdd;
            this.barButtonItemOptionsAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOptionsAdd_ItemClick);
            // 
            // barButtonItemOptionsDelete
            // 
            this.barButtonItemOptionsDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemOptionsDelete.Caption = "Delete";
            this.barButtonItemOptionsDelete.Id = 10;
            this.barButtonItemOptionsDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemOptionsDelete.ImageOptions.SvgImage")));
            this.barButtonItemOptionsDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemOptionsDelete.Name = "barButtonItemOptionsDelete";
            toolTipItemOptionsDelete.Text = "Remove selected column option";
            superToolTipOptionsDelete.Items.Add(toolTipItemOptionsDelete);
            this.barButtonItemOptionsDelete.SuperTip = superToolTipOptionsDelete;
            this.barButtonItemOptionsDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOptionsDelete_ItemClick);
            // 
            // standaloneBarDockControlOptions
            // 
            this.standaloneBarDockControlOptions.AutoSize = true;
            this.standaloneBarDockControlOptions.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlOptions.CausesValidation = false;
            this.standaloneBarDockControlOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlOptions.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlOptions.Manager = this.barManager;
            this.standaloneBarDockControlOptions.Name = "standaloneBarDockControlOptions";
            this.standaloneBarDockControlOptions.Size = new System.Drawing.Size(170, 33);
            this.standaloneBarDockControlOptions.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(898, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 368);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(898, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 368);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(898, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 368);
            // 
            // splitContainerControl2
            // 
            this.splitContainerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl2.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl2.Name = "splitContainerControl2";
            // 
            // splitContainerControl2.Panel1
            // 
            this.splitContainerControl2.Panel1.Controls.Add(this.panelControl1);
            this.splitContainerControl2.Panel1.Text = "Panel1";
            // 
            // splitContainerControl2.Panel2
            // 
            this.splitContainerControl2.Panel2.Controls.Add(this.panelControlOptionsPadding);
            this.splitContainerControl2.Panel2.Text = "Panel2";
            this.splitContainerControl2.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            this.splitContainerControl2.Size = new System.Drawing.Size(566, 328);
            this.splitContainerControl2.SplitterPosition = 184;
            this.splitContainerControl2.TabIndex = 0;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.gridControlColumns);
            this.panelControl1.Controls.Add(this.standaloneBarDockControlColumnsHeader);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(372, 328);
            this.panelControl1.TabIndex = 4;
            // 
            // gridControlColumns
            // 
            this.gridControlColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlColumns.Location = new System.Drawing.Point(2, 35);
            this.gridControlColumns.MainView = this.gridViewColumns;
            this.gridControlColumns.Name = "gridControlColumns";
            this.gridControlColumns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBoxColumnTypes,
            this.repositoryItemComboBoxLayoutTypes});
            this.gridControlColumns.Size = new System.Drawing.Size(368, 291);
            this.gridControlColumns.TabIndex = 3;
            this.gridControlColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColumns});
            // 
            // gridViewColumns
            // 
            this.gridViewColumns.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName,
            this.gridColumnTemplateName,
            this.gridColumnColumnType,
            this.gridColumnLayoutType});
            this.gridViewColumns.GridControl = this.gridControlColumns;
            this.gridViewColumns.Name = "gridViewColumns";
            this.gridViewColumns.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewColumns.OptionsView.ShowGroupPanel = false;
            this.gridViewColumns.OptionsView.ShowIndicator = false;
            this.gridViewColumns.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridViewColumns_FocusedRowChanged);
            // 
            // gridColumnName
            // 
            this.gridColumnName.Caption = "Name";
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.Visible = true;
            this.gridColumnName.VisibleIndex = 0;
            // 
            // gridColumnTemplateName
            // 
            this.gridColumnTemplateName.Caption = "Template Field Name";
            this.gridColumnTemplateName.FieldName = "TemplateName";
            this.gridColumnTemplateName.Name = "gridColumnTemplateName";
            this.gridColumnTemplateName.Visible = true;
            this.gridColumnTemplateName.VisibleIndex = 1;
            // 
            // gridColumnColumnType
            // 
            this.gridColumnColumnType.Caption = "Type";
            this.gridColumnColumnType.ColumnEdit = this.repositoryItemComboBoxColumnTypes;
            this.gridColumnColumnType.FieldName = "ColumnType";
            this.gridColumnColumnType.Name = "gridColumnColumnType";
            this.gridColumnColumnType.Visible = true;
            this.gridColumnColumnType.VisibleIndex = 2;
            // 
            // repositoryItemComboBoxColumnTypes
            // 
            this.repositoryItemComboBoxColumnTypes.AutoHeight = false;
            this.repositoryItemComboBoxColumnTypes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxColumnTypes.Name = "repositoryItemComboBoxColumnTypes";
            // 
            // gridColumnLayoutType
            // 
            this.gridColumnLayoutType.Caption = "Layout Type";
            this.gridColumnLayoutType.ColumnEdit = this.repositoryItemComboBoxLayoutTypes;
            this.gridColumnLayoutType.FieldName = "LayoutType";
            this.gridColumnLayoutType.Name = "gridColumnLayoutType";
            this.gridColumnLayoutType.Visible = true;
            this.gridColumnLayoutType.VisibleIndex = 3;
            // 
            // repositoryItemComboBoxLayoutTypes
            // 
            this.repositoryItemComboBoxLayoutTypes.AutoHeight = false;
            this.repositoryItemComboBoxLayoutTypes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxLayoutTypes.Name = "repositoryItemComboBoxLayoutTypes";
            // 
            // panelControlOptionsPadding
            // 
            this.panelControlOptionsPadding.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlOptionsPadding.Controls.Add(this.panelControlOptions);
            this.panelControlOptionsPadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlOptionsPadding.Location = new System.Drawing.Point(0, 0);
            this.panelControlOptionsPadding.Name = "panelControlOptionsPadding";
            this.panelControlOptionsPadding.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.panelControlOptionsPadding.Size = new System.Drawing.Size(184, 328);
            this.panelControlOptionsPadding.TabIndex = 4;
            // 
            // panelControlOptions
            // 
            this.panelControlOptions.Controls.Add(this.gridControlOptions);
            this.panelControlOptions.Controls.Add(this.standaloneBarDockControlOptions);
            this.panelControlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlOptions.Location = new System.Drawing.Point(0, 0);
            this.panelControlOptions.Name = "panelControlOptions";
            this.panelControlOptions.Size = new System.Drawing.Size(174, 328);
            this.panelControlOptions.TabIndex = 0;
            // 
            // gridControlOptions
            // 
            this.gridControlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlOptions.Location = new System.Drawing.Point(2, 35);
            this.gridControlOptions.MainView = this.gridViewOptions;
            this.gridControlOptions.Name = "gridControlOptions";
            this.gridControlOptions.Size = new System.Drawing.Size(170, 291);
            this.gridControlOptions.TabIndex = 3;
            this.gridControlOptions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOptions});
            // 
            // gridViewOptions
            // 
            this.gridViewOptions.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewOptions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnOptions});
            this.gridViewOptions.GridControl = this.gridControlOptions;
            this.gridViewOptions.Name = "gridViewOptions";
            this.gridViewOptions.OptionsView.ShowGroupPanel = false;
            this.gridViewOptions.OptionsView.ShowIndicator = false;
            // 
            // gridColumnOptions
            // 
            this.gridColumnOptions.Caption = "Value";
            this.gridColumnOptions.FieldName = "Value";
            this.gridColumnOptions.Name = "gridColumnOptions";
            this.gridColumnOptions.Visible = true;
            this.gridColumnOptions.VisibleIndex = 0;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "xlsx";
            this.openFileDialog.Filter = "All Files|*.xlsx;*.jalritec.cs;*.csv;*.txt;*.tab|Excel Files|*.xlsx|JALRITEC Settings Files|*.jalritec.cs|CSV Files|*.csv|Tab Delimited Files|*.txt;*.tab";
            this.openFileDialog.Title = "Import Column Set from File";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.AddExtension = false;
            this.saveFileDialog.Filter = "All Files|*.*|JALRITEC Column Set Files|*.jalritec.cs";
            this.saveFileDialog.Title = "Export Accel Column Set to a file";
            // 
            // ScoutColumnSetsForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(898, 368);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.panelControlFooter);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ScoutColumnSetsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 400);
            this.Name = "ScoutColumnSetsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Accel Column Sets";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
            this.panelControlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).EndInit();
            this.splitContainerControl1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).EndInit();
            this.splitContainerControl1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlColumnSetPadding)).EndInit();
            this.panelControlColumnSetPadding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlColumnSets)).EndInit();
            this.panelControlColumnSets.ResumeLayout(false);
            this.panelControlColumnSets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColumnSets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColumnSets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel1)).EndInit();
            this.splitContainerControl2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel2)).EndInit();
            this.splitContainerControl2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxColumnTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxLayoutTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOptionsPadding)).EndInit();
            this.panelControlOptionsPadding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOptions)).EndInit();
            this.panelControlOptions.ResumeLayout(false);
            this.panelControlOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.PanelControl panelControlFooter;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraGrid.GridControl gridControlColumnSets;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColumnSets;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColumnSetName;
        private DevExpress.XtraGrid.GridControl gridControlColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColumns;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColumnType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxColumnTypes;
        private DevExpress.XtraGrid.GridControl gridControlOptions;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewOptions;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOptions;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnTemplateName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLayoutType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxLayoutTypes;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private DevExpress.XtraEditors.PanelControl panelControlColumnSetPadding;
        private DevExpress.XtraEditors.PanelControl panelControlColumnSets;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlColumnSetHeader;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barColumnSets;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnSetNew;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnSetCopy;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnSetDelete;
        private DevExpress.XtraBars.BarStaticItem barStaticItemColumnSets;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlColumnSetFooter;
        private DevExpress.XtraBars.Bar ColumnSetImportExport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnSetImport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnSetExport;
        private DevExpress.XtraBars.Bar barColumns;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlColumnsHeader;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraBars.BarStaticItem barStaticItemColumns;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnsAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnsDelete;
        private DevExpress.XtraEditors.PanelControl panelControlOptionsPadding;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlOptions;
        private DevExpress.XtraEditors.PanelControl panelControlOptions;
        private DevExpress.XtraBars.Bar barOptions;
        private DevExpress.XtraBars.BarStaticItem barStaticItemOptions;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOptionsAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOptionsDelete;
    }
}
