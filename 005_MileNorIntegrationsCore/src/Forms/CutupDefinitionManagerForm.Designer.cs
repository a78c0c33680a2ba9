namespace MileNor.Integrations.Core.Forms {
    partial class CutupDefinitionManagerForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CutupDefinitionManagerForm));
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControlDefinitions = new DevExpress.XtraEditors.PanelControl();
            this.gridControlDefinitions = new DevExpress.XtraGrid.GridControl();
            this.gridViewDefinitions = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColumnSet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSortPrefix = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDefinitionCRUD = new DevExpress.XtraBars.Bar();
            this.barStaticItemCutupDefinition = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemNew = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlDefinitions = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barFolders = new DevExpress.XtraBars.Bar();
            this.barStaticItemFolders = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditFolderRule = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCopyFolderRule = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRemove = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlFoldersHeader = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barImportExport = new DevExpress.XtraBars.Bar();
            this.barButtonItemImport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExport = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlDefinitionFooter = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelControlRulesArea = new DevExpress.XtraEditors.PanelControl();
            this.gridControlRules = new DevExpress.XtraGrid.GridControl();
            this.gridViewRules = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnOrder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRuleName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            this.btnColumnSets = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            this.behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).BeginInit();
            this.splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).BeginInit();
            this.splitContainerControl.Panel2.SuspendLayout();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlDefinitions)).BeginInit();
            this.panelControlDefinitions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDefinitions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDefinitions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRulesArea)).BeginInit();
            this.panelControlRulesArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
            this.panelControlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.Location = new System.Drawing.Point(10, 0);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.panelControlDefinitions);
            this.splitContainerControl.Panel1.Text = "Panel1";
            this.splitContainerControl.Panel2.Controls.Add(this.panelControlRulesArea);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.False;
            this.splitContainerControl.Size = new System.Drawing.Size(864, 473);
            this.splitContainerControl.SplitterPosition = 425;
            this.splitContainerControl.TabIndex = 0;
            // 
            // panelControlDefinitions
            // 
            this.panelControlDefinitions.Controls.Add(this.gridControlDefinitions);
            this.panelControlDefinitions.Controls.Add(this.standaloneBarDockControlDefinitionFooter);
            this.panelControlDefinitions.Controls.Add(this.standaloneBarDockControlDefinitions);
            this.panelControlDefinitions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlDefinitions.Location = new System.Drawing.Point(0, 0);
            this.panelControlDefinitions.Name = "panelControlDefinitions";
            this.panelControlDefinitions.Size = new System.Drawing.Size(425, 473);
            this.panelControlDefinitions.TabIndex = 0;
            // 
            // gridControlDefinitions
            // 
            this.gridControlDefinitions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlDefinitions.Location = new System.Drawing.Point(2, 35);
            this.gridControlDefinitions.MainView = this.gridViewDefinitions;
            this.gridControlDefinitions.MenuManager = this.barManager;
            this.gridControlDefinitions.Name = "gridControlDefinitions";
            this.gridControlDefinitions.Size = new System.Drawing.Size(421, 403);
            this.gridControlDefinitions.TabIndex = 0;
            this.gridControlDefinitions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDefinitions});
            // 
            // gridViewDefinitions
            // 
            this.gridViewDefinitions.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewDefinitions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName,
            this.gridColumnColumnSet,
            this.gridColumnSortPrefix});
            this.gridViewDefinitions.GridControl = this.gridControlDefinitions;
            this.gridViewDefinitions.Name = "gridViewDefinitions";
            this.gridViewDefinitions.OptionsBehavior.Editable = false;
            this.gridViewDefinitions.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewDefinitions.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewDefinitions.OptionsCustomization.AllowGroup = false;
            this.gridViewDefinitions.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewDefinitions.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDefinitions.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewDefinitions.OptionsView.ShowGroupPanel = false;
            this.gridViewDefinitions.OptionsView.ShowIndicator = false;
            this.gridViewDefinitions.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridViewDefinitions_FocusedRowChanged);
            this.gridViewDefinitions.DoubleClick += new System.EventHandler(this.GridViewDefinitions_DoubleClick);
            // 
            // gridColumnName
            // 
            this.gridColumnName.Caption = "Name";
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.Visible = true;
            this.gridColumnName.VisibleIndex = 0;
            // 
            // gridColumnColumnSet
            // 
            this.gridColumnColumnSet.Caption = "Column Set";
            this.gridColumnColumnSet.FieldName = "ColumnSetName";
            this.gridColumnColumnSet.Name = "gridColumnColumnSet";
            this.gridColumnColumnSet.Visible = true;
            this.gridColumnColumnSet.VisibleIndex = 1;
            // 
            // gridColumnSortPrefix
            // 
            this.gridColumnSortPrefix.Caption = "Sort Prefix";
            this.gridColumnSortPrefix.FieldName = "SortPrefix";
            this.gridColumnSortPrefix.Name = "gridColumnSortPrefix";
            this.gridColumnSortPrefix.Visible = true;
            this.gridColumnSortPrefix.VisibleIndex = 2;
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barDefinitionCRUD,
            this.barFolders,
            this.barImportExport});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControlDefinitions);
            this.barManager.DockControls.Add(this.standaloneBarDockControlFoldersHeader);
            this.barManager.DockControls.Add(this.standaloneBarDockControlDefinitionFooter);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemNew,
            this.barButtonItemCopy,
            this.barButtonItemDelete,
            this.barStaticItemCutupDefinition,
            this.barButtonItemAdd,
            this.barButtonItemEdit,
            this.barButtonItemRemove,
            this.barStaticItemFolders,
            this.barButtonItemEditFolderRule,
            this.barButtonItemImport,
            this.barButtonItemExport,
            this.barButtonItemCopyFolderRule});
            this.barManager.MaxItemId = 15;
            // 
            // barDefinitionCRUD
            // 
            this.barDefinitionCRUD.BarName = "Definitions";
            this.barDefinitionCRUD.DockCol = 0;
            this.barDefinitionCRUD.DockRow = 0;
            this.barDefinitionCRUD.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barDefinitionCRUD.FloatLocation = new System.Drawing.Point(917, 305);
            this.barDefinitionCRUD.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemCutupDefinition),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete)});
            this.barDefinitionCRUD.OptionsBar.AllowQuickCustomization = false;
            this.barDefinitionCRUD.OptionsBar.DisableCustomization = true;
            this.barDefinitionCRUD.OptionsBar.DrawBorder = false;
            this.barDefinitionCRUD.OptionsBar.UseWholeRow = true;
            this.barDefinitionCRUD.StandaloneBarDockControl = this.standaloneBarDockControlDefinitions;
            this.barDefinitionCRUD.Text = "Definition Management";
            // 
            // barStaticItemCutupDefinition
            // 
            this.barStaticItemCutupDefinition.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemCutupDefinition.Caption = "Cutup Definition";
            this.barStaticItemCutupDefinition.Id = 3;
            this.barStaticItemCutupDefinition.Name = "barStaticItemCutupDefinition";
            // 
            // barButtonItemNew
            // 
            this.barButtonItemNew.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemNew.Caption = "New";
            this.barButtonItemNew.Hint = "Add new cutup definition";
            this.barButtonItemNew.Id = 0;
            this.barButtonItemNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemNew.ImageOptions.SvgImage")));
            this.barButtonItemNew.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemNew.Name = "barButtonItemNew";
            this.barButtonItemNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemNew_ItemClick);
            // 
            // barButtonItemEdit
            // 
            this.barButtonItemEdit.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemEdit.Caption = "Edit";
            this.barButtonItemEdit.Hint = "Edit selected cutup definition";
            this.barButtonItemEdit.Id = 7;
            this.barButtonItemEdit.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemEdit.ImageOptions.SvgImage")));
            this.barButtonItemEdit.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemEdit.Name = "barButtonItemEdit";
            this.barButtonItemEdit.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEdit_ItemClick);
            // 
            // barButtonItemCopy
            // 
            this.barButtonItemCopy.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemCopy.Caption = "Copy";
            this.barButtonItemCopy.Hint = "Make copy of selected cutup definition";
            this.barButtonItemCopy.Id = 1;
            this.barButtonItemCopy.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemCopy.ImageOptions.SvgImage")));
            this.barButtonItemCopy.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemCopy.Name = "barButtonItemCopy";
            this.barButtonItemCopy.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemCopy_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemDelete.Caption = "Delete";
            this.barButtonItemDelete.Hint = "Remove selected cutup definition";
            this.barButtonItemDelete.Id = 2;
            this.barButtonItemDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDelete.ImageOptions.SvgImage")));
            this.barButtonItemDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            this.barButtonItemDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemDelete_ItemClick);
            // 
            // standaloneBarDockControlDefinitions
            // 
            this.standaloneBarDockControlDefinitions.AutoSize = true;
            this.standaloneBarDockControlDefinitions.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlDefinitions.CausesValidation = false;
            this.standaloneBarDockControlDefinitions.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlDefinitions.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlDefinitions.Manager = this.barManager;
            this.standaloneBarDockControlDefinitions.Name = "standaloneBarDockControlDefinitions";
            this.standaloneBarDockControlDefinitions.Size = new System.Drawing.Size(421, 33);
            this.standaloneBarDockControlDefinitions.Text = "standaloneBarDockControlDefinitions";
            // 
            // barFolders
            // 
            this.barFolders.BarName = "Folders";
            this.barFolders.DockCol = 0;
            this.barFolders.DockRow = 0;
            this.barFolders.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barFolders.FloatLocation = new System.Drawing.Point(768, 179);
            this.barFolders.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemFolders),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditFolderRule),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopyFolderRule),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRemove)});
            this.barFolders.OptionsBar.AllowQuickCustomization = false;
            this.barFolders.OptionsBar.DisableClose = true;
            this.barFolders.OptionsBar.DisableCustomization = true;
            this.barFolders.OptionsBar.DrawBorder = false;
            this.barFolders.OptionsBar.DrawDragBorder = false;
            this.barFolders.OptionsBar.UseWholeRow = true;
            this.barFolders.StandaloneBarDockControl = this.standaloneBarDockControlFoldersHeader;
            this.barFolders.Text = "Folders";
            // 
            // barStaticItemFolders
            // 
            this.barStaticItemFolders.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemFolders.Caption = "Folders";
            this.barStaticItemFolders.Id = 10;
            this.barStaticItemFolders.Name = "barStaticItemFolders";
            // 
            // barButtonItemAdd
            // 
            this.barButtonItemAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemAdd.Caption = "Add";
            this.barButtonItemAdd.Hint = "Add folders to selected cutup definition";
            this.barButtonItemAdd.Id = 9;
            this.barButtonItemAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemAdd.ImageOptions.SvgImage")));
            this.barButtonItemAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemAdd.Name = "barButtonItemAdd";
            this.barButtonItemAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAdd_ItemClick);
            // 
            // barButtonItemEditFolderRule
            // 
            this.barButtonItemEditFolderRule.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemEditFolderRule.Caption = "Edit";
            this.barButtonItemEditFolderRule.Hint = "Edit selected folder rule";
            this.barButtonItemEditFolderRule.Id = 11;
            this.barButtonItemEditFolderRule.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemEditFolderRule.ImageOptions.SvgImage")));
            this.barButtonItemEditFolderRule.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemEditFolderRule.Name = "barButtonItemEditFolderRule";
            this.barButtonItemEditFolderRule.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemEditFolderRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEditFolderRule_ItemClick);
            // 
            // barButtonItemCopyFolderRule
            // 
            this.barButtonItemCopyFolderRule.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemCopyFolderRule.Caption = "Copy";
            this.barButtonItemCopyFolderRule.Hint = "Make a copy of selected folder rule and open for edit";
            this.barButtonItemCopyFolderRule.Id = 14;
            this.barButtonItemCopyFolderRule.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemCopyFolderRule.ImageOptions.SvgImage")));
            this.barButtonItemCopyFolderRule.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemCopyFolderRule.Name = "barButtonItemCopyFolderRule";
            this.barButtonItemCopyFolderRule.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemCopyFolderRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopyFolderRule_ItemClick);
            // 
            // barButtonItemRemove
            // 
            this.barButtonItemRemove.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemRemove.Caption = "Remove";
            this.barButtonItemRemove.Hint = "Remove selected folder from cutup definition";
            this.barButtonItemRemove.Id = 8;
            this.barButtonItemRemove.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemRemove.ImageOptions.SvgImage")));
            this.barButtonItemRemove.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemRemove.Name = "barButtonItemRemove";
            this.barButtonItemRemove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRemove_ItemClick);
            // 
            // standaloneBarDockControlFoldersHeader
            // 
            this.standaloneBarDockControlFoldersHeader.AutoSize = true;
            this.standaloneBarDockControlFoldersHeader.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlFoldersHeader.CausesValidation = false;
            this.standaloneBarDockControlFoldersHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlFoldersHeader.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlFoldersHeader.Manager = this.barManager;
            this.standaloneBarDockControlFoldersHeader.Name = "standaloneBarDockControlFoldersHeader";
            this.standaloneBarDockControlFoldersHeader.Size = new System.Drawing.Size(425, 33);
            this.standaloneBarDockControlFoldersHeader.Text = "standaloneBarDockControl1";
            // 
            // barImportExport
            // 
            this.barImportExport.BarName = "ImportExport";
            this.barImportExport.DockCol = 0;
            this.barImportExport.DockRow = 0;
            this.barImportExport.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barImportExport.FloatLocation = new System.Drawing.Point(527, 519);
            this.barImportExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExport)});
            this.barImportExport.OptionsBar.AllowQuickCustomization = false;
            this.barImportExport.OptionsBar.DisableClose = true;
            this.barImportExport.OptionsBar.DisableCustomization = true;
            this.barImportExport.OptionsBar.DrawBorder = false;
            this.barImportExport.OptionsBar.DrawDragBorder = false;
            this.barImportExport.OptionsBar.UseWholeRow = true;
            this.barImportExport.StandaloneBarDockControl = this.standaloneBarDockControlDefinitionFooter;
            this.barImportExport.Text = "Import/Export";
            // 
            // barButtonItemImport
            // 
            this.barButtonItemImport.Caption = "Import";
            this.barButtonItemImport.Id = 12;
            this.barButtonItemImport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemImport.ImageOptions.SvgImage")));
            this.barButtonItemImport.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemImport.Name = "barButtonItemImport";
            this.barButtonItemImport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemImport_ItemClick);
            // 
            // barButtonItemExport
            // 
            this.barButtonItemExport.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.barButtonItemExport.Caption = "Export";
            this.barButtonItemExport.Id = 13;
            this.barButtonItemExport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemExport.ImageOptions.SvgImage")));
            this.barButtonItemExport.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemExport.Name = "barButtonItemExport";
            this.barButtonItemExport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExport_ItemClick);
            // 
            // standaloneBarDockControlDefinitionFooter
            // 
            this.standaloneBarDockControlDefinitionFooter.AutoSize = true;
            this.standaloneBarDockControlDefinitionFooter.Border = DevExpress.XtraBars.BarDockControlBorder.Top;
            this.standaloneBarDockControlDefinitionFooter.CausesValidation = false;
            this.standaloneBarDockControlDefinitionFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.standaloneBarDockControlDefinitionFooter.Location = new System.Drawing.Point(2, 439);
            this.standaloneBarDockControlDefinitionFooter.Manager = this.barManager;
            this.standaloneBarDockControlDefinitionFooter.Name = "standaloneBarDockControlDefinitionFooter";
            this.standaloneBarDockControlDefinitionFooter.Size = new System.Drawing.Size(421, 33);
            this.standaloneBarDockControlDefinitionFooter.Text = "standaloneBarDockControl2";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(884, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 511);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(884, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 511);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(884, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 511);
            // 
            // panelControlRulesArea
            // 
            this.panelControlRulesArea.Controls.Add(this.gridControlRules);
            this.panelControlRulesArea.Controls.Add(this.standaloneBarDockControlFoldersHeader);
            this.panelControlRulesArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlRulesArea.Location = new System.Drawing.Point(0, 0);
            this.panelControlRulesArea.Name = "panelControlRulesArea";
            this.panelControlRulesArea.Size = new System.Drawing.Size(429, 473);
            this.panelControlRulesArea.TabIndex = 0;
            // 
            // gridControlRules
            // 
            this.gridControlRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlRules.Location = new System.Drawing.Point(2, 35);
            this.gridControlRules.MainView = this.gridViewRules;
            this.gridControlRules.Name = "gridControlRules";
            this.gridControlRules.Size = new System.Drawing.Size(425, 436);
            this.gridControlRules.TabIndex = 0;
            this.gridControlRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRules});
            // 
            // gridViewRules
            // 
            this.gridViewRules.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewRules.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnOrder,
            this.gridColumnRuleName,
            this.gridColumnType,
            this.gridColumnDescription});
            this.gridViewRules.GridControl = this.gridControlRules;
            this.gridViewRules.Name = "gridViewRules";
            this.gridViewRules.OptionsBehavior.Editable = false;
            this.gridViewRules.OptionsCustomization.AllowGroup = false;
            this.gridViewRules.OptionsMenu.EnableColumnMenu = false;
            this.gridViewRules.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewRules.OptionsView.ShowGroupPanel = false;
            this.gridViewRules.OptionsView.ShowIndicator = false;
            this.gridViewRules.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridViewRules_FocusedRowChanged);
            this.gridViewRules.DoubleClick += new System.EventHandler(this.gridViewRules_DoubleClick);
            // 
            // gridColumnOrder
            // 
            this.gridColumnOrder.Caption = "#";
            this.gridColumnOrder.FieldName = "Order";
            this.gridColumnOrder.MaxWidth = 30;
            this.gridColumnOrder.MinWidth = 30;
            this.gridColumnOrder.Name = "gridColumnOrder";
            this.gridColumnOrder.OptionsColumn.AllowEdit = false;
            this.gridColumnOrder.Visible = true;
            this.gridColumnOrder.VisibleIndex = 0;
            this.gridColumnOrder.Width = 30;
            // 
            // gridColumnRuleName
            // 
            this.gridColumnRuleName.Caption = "Name";
            this.gridColumnRuleName.FieldName = "Name";
            this.gridColumnRuleName.Name = "gridColumnRuleName";
            this.gridColumnRuleName.OptionsColumn.AllowEdit = false;
            this.gridColumnRuleName.Visible = true;
            this.gridColumnRuleName.VisibleIndex = 1;
            this.gridColumnRuleName.Width = 120;
            // 
            // gridColumnType
            // 
            this.gridColumnType.Caption = "Type";
            this.gridColumnType.FieldName = "Type";
            this.gridColumnType.Name = "gridColumnType";
            this.gridColumnType.OptionsColumn.AllowEdit = false;
            this.gridColumnType.Visible = true;
            this.gridColumnType.VisibleIndex = 2;
            this.gridColumnType.Width = 90;
            // 
            // gridColumnDescription
            // 
            this.gridColumnDescription.Caption = "Description";
            this.gridColumnDescription.FieldName = "Description";
            this.gridColumnDescription.Name = "gridColumnDescription";
            this.gridColumnDescription.OptionsColumn.AllowEdit = false;
            this.gridColumnDescription.Visible = true;
            this.gridColumnDescription.VisibleIndex = 3;
            this.gridColumnDescription.Width = 200;
            // 
            // panelControlFooter
            // 
            this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFooter.Controls.Add(this.btnColumnSets);
            this.panelControlFooter.Controls.Add(this.btnCancel);
            this.panelControlFooter.Controls.Add(this.btnSave);
            this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlFooter.Location = new System.Drawing.Point(0, 473);
            this.panelControlFooter.Name = "panelControlFooter";
            this.panelControlFooter.Size = new System.Drawing.Size(884, 38);
            this.panelControlFooter.TabIndex = 2;
            // 
            // btnColumnSets
            // 
            this.btnColumnSets.Location = new System.Drawing.Point(12, 6);
            this.btnColumnSets.Name = "btnColumnSets";
            this.btnColumnSets.Size = new System.Drawing.Size(75, 23);
            this.btnColumnSets.TabIndex = 2;
            this.btnColumnSets.Text = "Column Sets";
            this.btnColumnSets.Click += new System.EventHandler(this.btnColumnSets_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(718, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(799, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // panelControlMain
            // 
            this.panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMain.Controls.Add(this.splitContainerControl);
            this.panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlMain.Location = new System.Drawing.Point(0, 0);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.panelControlMain.Size = new System.Drawing.Size(884, 473);
            this.panelControlMain.TabIndex = 5;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "jalritec.cd";
            this.openFileDialog.Filter = "All Files|*.*|JALRITEC Cutup Definition Files|*.jalritec.cd";
            this.openFileDialog.Title = "Import Cutup Definition";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.AddExtension = false;
            this.saveFileDialog.Filter = "All Files|*.*|JALRITEC Cutup Definition Files|*.jalritec.cd";
            this.saveFileDialog.Title = "Export Cutup Definition";
            // 
            // CutupDefinitionManagerForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(884, 511);
            this.Controls.Add(this.panelControlMain);
            this.Controls.Add(this.panelControlFooter);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("CutupDefinitionManagerForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "CutupDefinitionManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Cutup Definitions";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).EndInit();
            this.splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).EndInit();
            this.splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlDefinitions)).EndInit();
            this.panelControlDefinitions.ResumeLayout(false);
            this.panelControlDefinitions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDefinitions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDefinitions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRulesArea)).EndInit();
            this.panelControlRulesArea.ResumeLayout(false);
            this.panelControlRulesArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
            this.panelControlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraEditors.PanelControl panelControlDefinitions;
        private DevExpress.XtraGrid.GridControl gridControlDefinitions;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDefinitions;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColumnSet;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSortPrefix;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlDefinitions;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barDefinitionCRUD;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNew;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCopy;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.PanelControl panelControlRulesArea;
        private DevExpress.XtraEditors.PanelControl panelControlFooter;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraGrid.GridControl gridControlRules;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRules;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOrder;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRuleName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDescription;
        private DevExpress.XtraBars.BarStaticItem barStaticItemCutupDefinition;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlFoldersHeader;
        private DevExpress.XtraBars.Bar barFolders;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEdit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRemove;
        private DevExpress.XtraBars.BarStaticItem barStaticItemFolders;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraEditors.SimpleButton btnColumnSets;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEditFolderRule;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlDefinitionFooter;
        private DevExpress.XtraBars.Bar barImportExport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExport;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCopyFolderRule;
    }
}
