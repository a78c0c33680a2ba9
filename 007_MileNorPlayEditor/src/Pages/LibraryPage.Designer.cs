namespace MileNor.PlayEditor.Pages
{
    partial class LibraryPage
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibraryPage));
            DevExpress.Utils.ContextButton contextButton1 = new DevExpress.Utils.ContextButton();
            DevExpress.Utils.ContextButton contextButton2 = new DevExpress.Utils.ContextButton();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.ddbtnSettings = new DevExpress.XtraEditors.DropDownButton();
            this.cmbLibraries = new DevExpress.XtraEditors.ComboBoxEdit();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControlTop = new DevExpress.XtraEditors.PanelControl();
            this.panelControlLibraries = new DevExpress.XtraEditors.PanelControl();
            this.gridControlLibraries = new DevExpress.XtraGrid.GridControl();
            this.winExplorerViewLibraries = new DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.standaloneBarDockControlAddItemActions = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barSubItemColor = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemColorDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColorMatch = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColorCustom = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemThickness = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemThicknessDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemThicknessCustom = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemDashType = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemDashTypeDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDashTypeSolid = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDashTypeSquareDot = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDashTypeRoundDot = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDashTypeDash = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemEnd = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemEndDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndNone = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndArrow = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndOpenArrow = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndStealthArrow = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndOval = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndDiamond = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemEndSize = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemEndSizeDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndSize1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndSize2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndSize3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndSize4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndSize5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEndSize6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSendLineToBack = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLineGroup = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemReloadLibrary = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditLibrary = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSettingsDrawing = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSettingsItem = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemLayout = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemSmallIcons = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMediumIcons = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLargeIcons = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddFlipH = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddFlipV = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddFlipB = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLines = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuLines = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItemDrawings = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuDrawings = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItemShapeGroup = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFlipHCheck = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFlipVCheck = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItemHorz = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemVert = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItemSetAsDefaultShape = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockNormal = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockFlipH = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockFlipV = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockFlipBoth = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddToWalkthrough = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemNewWalkthrough = new DevExpress.XtraBars.BarButtonItem();
            this.panelControlBottom = new DevExpress.XtraEditors.PanelControl();
            this.panelControlGridItems = new DevExpress.XtraEditors.PanelControl();
            this.gridControlItems = new DevExpress.XtraGrid.GridControl();
            this.winExplorerViewItems = new DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView();
            this.gridColumnItemName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.flowLayoutPanelDropDownButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.ddbtnLines = new DevExpress.XtraEditors.DropDownButton();
            this.ddbtnDrawings = new DevExpress.XtraEditors.DropDownButton();
            this.ddbtnHandDraw = new DevExpress.XtraEditors.DropDownButton();
            this.flowLayoutPanelSearch = new System.Windows.Forms.FlowLayoutPanel();
            this.txtSearch = new DevExpress.XtraEditors.ButtonEdit();
            this.chkAllItems = new DevExpress.XtraEditors.CheckEdit();
            this.flowLayoutPanelAddActions = new System.Windows.Forms.FlowLayoutPanel();
            this.ddnbtnAdd = new DevExpress.XtraEditors.DropDownButton();
            this.popupMenuAddLock = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnAddFlipH = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddFlipV = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddFlipB = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.popupMenuLibrary = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuItem = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLibraries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).BeginInit();
            this.splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).BeginInit();
            this.splitContainerControl.Panel2.SuspendLayout();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).BeginInit();
            this.panelControlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLibraries)).BeginInit();
            this.panelControlLibraries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLibraries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerViewLibraries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDrawings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlBottom)).BeginInit();
            this.panelControlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlGridItems)).BeginInit();
            this.panelControlGridItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerViewItems)).BeginInit();
            this.flowLayoutPanelDropDownButtons.SuspendLayout();
            this.flowLayoutPanelSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllItems.Properties)).BeginInit();
            this.flowLayoutPanelAddActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAddLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuLibrary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuItem)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl.Controls.Add(this.ddbtnSettings);
            this.panelControl.Controls.Add(this.cmbLibraries);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl.Location = new System.Drawing.Point(2, 2);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(388, 44);
            this.panelControl.TabIndex = 0;
            // 
            // ddbtnSettings
            // 
            this.ddbtnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ddbtnSettings.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.ddbtnSettings.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.ddbtnSettings.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ddbtnSettings.ImageOptions.SvgImage")));
            this.ddbtnSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.ddbtnSettings.Location = new System.Drawing.Point(348, 6);
            this.ddbtnSettings.Name = "ddbtnSettings";
            this.ddbtnSettings.Size = new System.Drawing.Size(35, 30);
            this.ddbtnSettings.TabIndex = 4;
            this.ddbtnSettings.ToolTip = "Manage library folder settings";
            this.ddbtnSettings.Click += new System.EventHandler(this.ddbtnSettings_Click);
            // 
            // cmbLibraries
            // 
            this.cmbLibraries.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLibraries.Location = new System.Drawing.Point(5, 7);
            this.cmbLibraries.Name = "cmbLibraries";
            this.cmbLibraries.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.False;
            this.cmbLibraries.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbLibraries.Properties.Appearance.Options.UseFont = true;
            this.cmbLibraries.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbLibraries.Properties.AppearanceDropDown.Options.UseFont = true;
            this.cmbLibraries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbLibraries.Size = new System.Drawing.Size(337, 20);
            this.cmbLibraries.TabIndex = 0;
            this.cmbLibraries.SelectedIndexChanged += new System.EventHandler(this.cmbLibraries_SelectedIndexChanged);
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.panelControlTop);
            this.splitContainerControl.Panel1.Text = "Panel1";
            this.splitContainerControl.Panel2.Controls.Add(this.panelControlBottom);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            this.splitContainerControl.Size = new System.Drawing.Size(392, 552);
            this.splitContainerControl.SplitterPosition = 248;
            this.splitContainerControl.TabIndex = 1;
            // 
            // panelControlTop
            // 
            this.panelControlTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.panelControlTop.Controls.Add(this.panelControlLibraries);
            this.panelControlTop.Controls.Add(this.panelControl);
            this.panelControlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlTop.Location = new System.Drawing.Point(0, 0);
            this.panelControlTop.Name = "panelControlTop";
            this.panelControlTop.Size = new System.Drawing.Size(392, 248);
            this.panelControlTop.TabIndex = 1;
            // 
            // panelControlLibraries
            // 
            this.panelControlLibraries.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlLibraries.Controls.Add(this.gridControlLibraries);
            this.panelControlLibraries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlLibraries.Location = new System.Drawing.Point(2, 46);
            this.panelControlLibraries.Name = "panelControlLibraries";
            this.panelControlLibraries.Padding = new System.Windows.Forms.Padding(5);
            this.panelControlLibraries.Size = new System.Drawing.Size(388, 200);
            this.panelControlLibraries.TabIndex = 1;
            // 
            // gridControlLibraries
            // 
            this.gridControlLibraries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlLibraries.Location = new System.Drawing.Point(5, 5);
            this.gridControlLibraries.MainView = this.winExplorerViewLibraries;
            this.gridControlLibraries.MenuManager = this.barManager;
            this.gridControlLibraries.Name = "gridControlLibraries";
            this.gridControlLibraries.Size = new System.Drawing.Size(378, 190);
            this.gridControlLibraries.TabIndex = 0;
            this.gridControlLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.winExplorerViewLibraries});
            // 
            // winExplorerViewLibraries
            // 
            this.winExplorerViewLibraries.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.winExplorerViewLibraries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName});
            this.winExplorerViewLibraries.ColumnSet.TextColumn = this.gridColumnName;
            contextButton1.Id = new System.Guid("0c43df32-d09c-48b9-a129-b225ab09d915");
            contextButton1.ImageOptionsCollection.ItemNormal.UseDefaultImage = true;
            contextButton1.Name = "contextButton1";
            contextButton2.Id = new System.Guid("3a7da8a1-3690-4c15-97f0-302107e3cad1");
            contextButton2.ImageOptionsCollection.ItemNormal.UseDefaultImage = true;
            contextButton2.Name = "contextButton2";
            this.winExplorerViewLibraries.ContextButtons.Add(contextButton1);
            this.winExplorerViewLibraries.ContextButtons.Add(contextButton2);
            this.winExplorerViewLibraries.GridControl = this.gridControlLibraries;
            this.winExplorerViewLibraries.Name = "winExplorerViewLibraries";
            this.winExplorerViewLibraries.OptionsBehavior.Editable = false;
            this.winExplorerViewLibraries.OptionsImageLoad.AsyncLoad = true;
            this.winExplorerViewLibraries.OptionsView.Style = DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewStyle.Small;
            this.winExplorerViewLibraries.OptionsViewStyles.Content.ItemWidth = 333;
            this.winExplorerViewLibraries.OptionsViewStyles.Small.ContextButtonsUseFullItemArea = true;
            this.winExplorerViewLibraries.OptionsViewStyles.Small.ImageMargins = new System.Windows.Forms.Padding(-1, -1, 5, -1);
            this.winExplorerViewLibraries.GetThumbnailImage += new DevExpress.Utils.ThumbnailImageEventHandler(this.winExplorerViewLibraries_GetThumbnailImage);
            this.winExplorerViewLibraries.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.winExplorerViewLibraries_FocusedRowChanged);
            this.winExplorerViewLibraries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.winExplorerViewLibraries_KeyDown);
            this.winExplorerViewLibraries.MouseUp += new System.Windows.Forms.MouseEventHandler(this.winExplorerViewLibraries_MouseUp);
            // 
            // gridColumnName
            // 
            this.gridColumnName.Caption = "gridColumn1";
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.OptionsColumn.ReadOnly = true;
            this.gridColumnName.Visible = true;
            this.gridColumnName.VisibleIndex = 0;
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControlAddItemActions);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItemColor,
            this.barSubItemThickness,
            this.barSubItemDashType,
            this.barSubItemEnd,
            this.barSubItemEndSize,
            this.barButtonItemSendLineToBack,
            this.barButtonItemLineGroup,
            this.barButtonItemReloadLibrary,
            this.barButtonItemEditLibrary,
            this.barButtonItemSettingsDrawing,
            this.barButtonItemEditItem,
            this.barButtonItemSettingsItem,
            this.barSubItemLayout,
            this.barButtonItemSmallIcons,
            this.barButtonItemMediumIcons,
            this.barButtonItemLargeIcons,
            this.barButtonItemAdd,
            this.barButtonItemAddFlipH,
            this.barButtonItemAddFlipV,
            this.barButtonItemAddFlipB,
            this.barButtonItemLines,
            this.barButtonItemDrawings,
            this.barButtonItemFlipHCheck,
            this.barButtonItemFlipVCheck,
            this.barCheckItemHorz,
            this.barCheckItemVert,
            this.barButtonItemShapeGroup,
            this.barButtonItemColorDefault,
            this.barButtonItemColorMatch,
            this.barButtonItemThicknessDefault,
            this.barButtonItemDashTypeDefault,
            this.barButtonItemDashTypeSolid,
            this.barButtonItemDashTypeSquareDot,
            this.barButtonItemDashTypeRoundDot,
            this.barButtonItemDashTypeDash,
            this.barButtonItemEndDefault,
            this.barButtonItemEndNone,
            this.barButtonItemEndArrow,
            this.barButtonItemEndStealthArrow,
            this.barButtonItemEndOpenArrow,
            this.barButtonItemEndOval,
            this.barButtonItemEndDiamond,
            this.barButtonItemEndSizeDefault,
            this.barButtonItemEndSize1,
            this.barButtonItemEndSize2,
            this.barButtonItemEndSize3,
            this.barButtonItemEndSize4,
            this.barButtonItemEndSize5,
            this.barButtonItemEndSize6,
            this.barButtonItemSetAsDefaultShape,
            this.barButtonItemColorCustom,
            this.barButtonItemThicknessCustom,
            this.barButtonItemAddLockNormal,
            this.barButtonItemAddLockFlipH,
            this.barButtonItemAddLockFlipV,
            this.barButtonItemAddLockFlipBoth,
            this.barButtonItemAddToWalkthrough,
            this.barButtonItemNewWalkthrough});
            this.barManager.MaxItemId = 83;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(392, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 552);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(392, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 552);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(392, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 552);
            // 
            // standaloneBarDockControlAddItemActions
            // 
            this.standaloneBarDockControlAddItemActions.AutoSize = true;
            this.standaloneBarDockControlAddItemActions.CausesValidation = false;
            this.standaloneBarDockControlAddItemActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.standaloneBarDockControlAddItemActions.Location = new System.Drawing.Point(2, 256);
            this.standaloneBarDockControlAddItemActions.Manager = this.barManager;
            this.standaloneBarDockControlAddItemActions.Name = "standaloneBarDockControlAddItemActions";
            this.standaloneBarDockControlAddItemActions.Size = new System.Drawing.Size(388, 0);
            this.standaloneBarDockControlAddItemActions.Text = "standaloneBarDockControl1";
            // 
            // barSubItemColor
            // 
            this.barSubItemColor.Caption = "Color";
            this.barSubItemColor.Id = 0;
            this.barSubItemColor.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColorDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColorMatch),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemColorCustom)});
            this.barSubItemColor.Name = "barSubItemColor";
            // 
            // barButtonItemColorDefault
            // 
            this.barButtonItemColorDefault.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemColorDefault.Caption = "Default";
            this.barButtonItemColorDefault.Id = 44;
            this.barButtonItemColorDefault.Name = "barButtonItemColorDefault";
            this.barButtonItemColorDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColorDefault_ItemClick);
            // 
            // barButtonItemColorMatch
            // 
            this.barButtonItemColorMatch.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemColorMatch.Caption = "Match";
            this.barButtonItemColorMatch.Id = 45;
            this.barButtonItemColorMatch.Name = "barButtonItemColorMatch";
            this.barButtonItemColorMatch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColorMatch_ItemClick);
            // 
            // barButtonItemColorCustom
            // 
            this.barButtonItemColorCustom.Caption = "Custom";
            this.barButtonItemColorCustom.Id = 74;
            this.barButtonItemColorCustom.Name = "barButtonItemColorCustom";
            this.barButtonItemColorCustom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColorCustom_ItemClick);
            // 
            // barSubItemThickness
            // 
            this.barSubItemThickness.Caption = "Thickness";
            this.barSubItemThickness.Id = 4;
            this.barSubItemThickness.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemThicknessDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemThicknessCustom)});
            this.barSubItemThickness.Name = "barSubItemThickness";
            // 
            // barButtonItemThicknessDefault
            // 
            this.barButtonItemThicknessDefault.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemThicknessDefault.Caption = "Default";
            this.barButtonItemThicknessDefault.Id = 49;
            this.barButtonItemThicknessDefault.Name = "barButtonItemThicknessDefault";
            this.barButtonItemThicknessDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemThicknessDefault_ItemClick);
            // 
            // barButtonItemThicknessCustom
            // 
            this.barButtonItemThicknessCustom.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemThicknessCustom.Caption = "Custom";
            this.barButtonItemThicknessCustom.Id = 75;
            this.barButtonItemThicknessCustom.Name = "barButtonItemThicknessCustom";
            this.barButtonItemThicknessCustom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemThicknessCustom_ItemClick);
            // 
            // barSubItemDashType
            // 
            this.barSubItemDashType.Caption = "Dash Type";
            this.barSubItemDashType.Id = 5;
            this.barSubItemDashType.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDashTypeDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDashTypeSolid),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDashTypeSquareDot),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDashTypeRoundDot),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDashTypeDash)});
            this.barSubItemDashType.Name = "barSubItemDashType";
            // 
            // barButtonItemDashTypeDefault
            // 
            this.barButtonItemDashTypeDefault.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemDashTypeDefault.Caption = "Default";
            this.barButtonItemDashTypeDefault.Id = 51;
            this.barButtonItemDashTypeDefault.Name = "barButtonItemDashTypeDefault";
            this.barButtonItemDashTypeDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDashTypeDefault_ItemClick);
            // 
            // barButtonItemDashTypeSolid
            // 
            this.barButtonItemDashTypeSolid.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemDashTypeSolid.Caption = "Solid";
            this.barButtonItemDashTypeSolid.Id = 52;
            this.barButtonItemDashTypeSolid.Name = "barButtonItemDashTypeSolid";
            this.barButtonItemDashTypeSolid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDashTypeSolid_ItemClick);
            // 
            // barButtonItemDashTypeSquareDot
            // 
            this.barButtonItemDashTypeSquareDot.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemDashTypeSquareDot.Caption = "Square Dot";
            this.barButtonItemDashTypeSquareDot.Id = 53;
            this.barButtonItemDashTypeSquareDot.Name = "barButtonItemDashTypeSquareDot";
            this.barButtonItemDashTypeSquareDot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDashTypeSquareDot_ItemClick);
            // 
            // barButtonItemDashTypeRoundDot
            // 
            this.barButtonItemDashTypeRoundDot.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemDashTypeRoundDot.Caption = "Round Dot";
            this.barButtonItemDashTypeRoundDot.Id = 54;
            this.barButtonItemDashTypeRoundDot.Name = "barButtonItemDashTypeRoundDot";
            this.barButtonItemDashTypeRoundDot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDashTypeRoundDot_ItemClick);
            // 
            // barButtonItemDashTypeDash
            // 
            this.barButtonItemDashTypeDash.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemDashTypeDash.Caption = "Dash";
            this.barButtonItemDashTypeDash.Id = 55;
            this.barButtonItemDashTypeDash.Name = "barButtonItemDashTypeDash";
            this.barButtonItemDashTypeDash.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDashTypeDash_ItemClick);
            // 
            // barSubItemEnd
            // 
            this.barSubItemEnd.Caption = "End";
            this.barSubItemEnd.Id = 6;
            this.barSubItemEnd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndNone),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndArrow),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndOpenArrow),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndStealthArrow),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndOval),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndDiamond)});
            this.barSubItemEnd.Name = "barSubItemEnd";
            // 
            // barButtonItemEndDefault
            // 
            this.barButtonItemEndDefault.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndDefault.Caption = "Default";
            this.barButtonItemEndDefault.Id = 56;
            this.barButtonItemEndDefault.Name = "barButtonItemEndDefault";
            this.barButtonItemEndDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndDefault_ItemClick);
            // 
            // barButtonItemEndNone
            // 
            this.barButtonItemEndNone.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndNone.Caption = "None";
            this.barButtonItemEndNone.Id = 57;
            this.barButtonItemEndNone.Name = "barButtonItemEndNone";
            this.barButtonItemEndNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndNone_ItemClick);
            // 
            // barButtonItemEndArrow
            // 
            this.barButtonItemEndArrow.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndArrow.Caption = "Arrow";
            this.barButtonItemEndArrow.Id = 58;
            this.barButtonItemEndArrow.Name = "barButtonItemEndArrow";
            this.barButtonItemEndArrow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndArrow_ItemClick);
            // 
            // barButtonItemEndOpenArrow
            // 
            this.barButtonItemEndOpenArrow.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndOpenArrow.Caption = "OpenArrow";
            this.barButtonItemEndOpenArrow.Id = 60;
            this.barButtonItemEndOpenArrow.Name = "barButtonItemEndOpenArrow";
            this.barButtonItemEndOpenArrow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndOpenArrow_ItemClick);
            // 
            // barButtonItemEndStealthArrow
            // 
            this.barButtonItemEndStealthArrow.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndStealthArrow.Caption = "Stealth Arrow";
            this.barButtonItemEndStealthArrow.Id = 59;
            this.barButtonItemEndStealthArrow.Name = "barButtonItemEndStealthArrow";
            this.barButtonItemEndStealthArrow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndStealthArrow_ItemClick);
            // 
            // barButtonItemEndOval
            // 
            this.barButtonItemEndOval.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndOval.Caption = "Oval";
            this.barButtonItemEndOval.Id = 61;
            this.barButtonItemEndOval.Name = "barButtonItemEndOval";
            this.barButtonItemEndOval.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndOval_ItemClick);
            // 
            // barButtonItemEndDiamond
            // 
            this.barButtonItemEndDiamond.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndDiamond.Caption = "Diamond";
            this.barButtonItemEndDiamond.Id = 62;
            this.barButtonItemEndDiamond.Name = "barButtonItemEndDiamond";
            this.barButtonItemEndDiamond.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndDiamond_ItemClick);
            // 
            // barSubItemEndSize
            // 
            this.barSubItemEndSize.Caption = "End Size";
            this.barSubItemEndSize.Id = 7;
            this.barSubItemEndSize.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSizeDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSize1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSize2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSize3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSize4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSize5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEndSize6)});
            this.barSubItemEndSize.Name = "barSubItemEndSize";
            // 
            // barButtonItemEndSizeDefault
            // 
            this.barButtonItemEndSizeDefault.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSizeDefault.Caption = "Default";
            this.barButtonItemEndSizeDefault.Id = 63;
            this.barButtonItemEndSizeDefault.Name = "barButtonItemEndSizeDefault";
            this.barButtonItemEndSizeDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSizeDefault_ItemClick);
            // 
            // barButtonItemEndSize1
            // 
            this.barButtonItemEndSize1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSize1.Caption = "1";
            this.barButtonItemEndSize1.Id = 64;
            this.barButtonItemEndSize1.Name = "barButtonItemEndSize1";
            this.barButtonItemEndSize1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSize1_ItemClick);
            // 
            // barButtonItemEndSize2
            // 
            this.barButtonItemEndSize2.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSize2.Caption = "2";
            this.barButtonItemEndSize2.Id = 65;
            this.barButtonItemEndSize2.Name = "barButtonItemEndSize2";
            this.barButtonItemEndSize2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSize2_ItemClick);
            // 
            // barButtonItemEndSize3
            // 
            this.barButtonItemEndSize3.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSize3.Caption = "3";
            this.barButtonItemEndSize3.Id = 66;
            this.barButtonItemEndSize3.Name = "barButtonItemEndSize3";
            this.barButtonItemEndSize3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSize3_ItemClick);
            // 
            // barButtonItemEndSize4
            // 
            this.barButtonItemEndSize4.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSize4.Caption = "4";
            this.barButtonItemEndSize4.Id = 67;
            this.barButtonItemEndSize4.Name = "barButtonItemEndSize4";
            this.barButtonItemEndSize4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSize4_ItemClick);
            // 
            // barButtonItemEndSize5
            // 
            this.barButtonItemEndSize5.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSize5.Caption = "5";
            this.barButtonItemEndSize5.Id = 68;
            this.barButtonItemEndSize5.Name = "barButtonItemEndSize5";
            this.barButtonItemEndSize5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSize5_ItemClick);
            // 
            // barButtonItemEndSize6
            // 
            this.barButtonItemEndSize6.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemEndSize6.Caption = "6";
            this.barButtonItemEndSize6.Id = 69;
            this.barButtonItemEndSize6.Name = "barButtonItemEndSize6";
            this.barButtonItemEndSize6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEndSize6_ItemClick);
            // 
            // barButtonItemSendLineToBack
            // 
            this.barButtonItemSendLineToBack.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemSendLineToBack.Caption = "Send Line to Back";
            this.barButtonItemSendLineToBack.Id = 18;
            this.barButtonItemSendLineToBack.Name = "barButtonItemSendLineToBack";
            this.barButtonItemSendLineToBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSendLineToBack_ItemClick);
            // 
            // barButtonItemLineGroup
            // 
            this.barButtonItemLineGroup.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemLineGroup.Caption = "Group with Selected Shape";
            this.barButtonItemLineGroup.Id = 19;
            this.barButtonItemLineGroup.Name = "barButtonItemLineGroup";
            this.barButtonItemLineGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLineGroup_ItemClick);
            // 
            // barButtonItemReloadLibrary
            // 
            this.barButtonItemReloadLibrary.Caption = "Reload Library";
            this.barButtonItemReloadLibrary.Id = 20;
            this.barButtonItemReloadLibrary.Name = "barButtonItemReloadLibrary";
            this.barButtonItemReloadLibrary.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemReloadLibrary_ItemClick);
            // 
            // barButtonItemEditLibrary
            // 
            this.barButtonItemEditLibrary.Caption = "Edit Library...";
            this.barButtonItemEditLibrary.Id = 21;
            this.barButtonItemEditLibrary.Name = "barButtonItemEditLibrary";
            this.barButtonItemEditLibrary.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEditLibrary_ItemClick);
            // 
            // barButtonItemSettingsDrawing
            // 
            this.barButtonItemSettingsDrawing.Caption = "Settings...";
            this.barButtonItemSettingsDrawing.Id = 22;
            this.barButtonItemSettingsDrawing.Name = "barButtonItemSettingsDrawing";
            this.barButtonItemSettingsDrawing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSettingsDrawing_ItemClick);
            // 
            // barButtonItemEditItem
            // 
            this.barButtonItemEditItem.Caption = "Edit...";
            this.barButtonItemEditItem.Id = 23;
            this.barButtonItemEditItem.Name = "barButtonItemEditItem";
            this.barButtonItemEditItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEditItem_ItemClick);
            // 
            // barButtonItemSettingsItem
            // 
            this.barButtonItemSettingsItem.Caption = "Settings...";
            this.barButtonItemSettingsItem.Id = 24;
            this.barButtonItemSettingsItem.Name = "barButtonItemSettingsItem";
            this.barButtonItemSettingsItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSettingsItem_ItemClick);
            // 
            // barSubItemLayout
            // 
            this.barSubItemLayout.Caption = "Layout";
            this.barSubItemLayout.Id = 25;
            this.barSubItemLayout.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSmallIcons),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemMediumIcons),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLargeIcons)});
            this.barSubItemLayout.Name = "barSubItemLayout";
            // 
            // barButtonItemSmallIcons
            // 
            this.barButtonItemSmallIcons.Caption = "Small Icons";
            this.barButtonItemSmallIcons.Id = 26;
            this.barButtonItemSmallIcons.Name = "barButtonItemSmallIcons";
            this.barButtonItemSmallIcons.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemIcons_ItemClick);
            // 
            // barButtonItemMediumIcons
            // 
            this.barButtonItemMediumIcons.Caption = "Medium Icons";
            this.barButtonItemMediumIcons.Id = 27;
            this.barButtonItemMediumIcons.Name = "barButtonItemMediumIcons";
            this.barButtonItemMediumIcons.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemIcons_ItemClick);
            // 
            // barButtonItemLargeIcons
            // 
            this.barButtonItemLargeIcons.Caption = "Large Icons";
            this.barButtonItemLargeIcons.Id = 28;
            this.barButtonItemLargeIcons.Name = "barButtonItemLargeIcons";
            this.barButtonItemLargeIcons.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemIcons_ItemClick);
            // 
            // barButtonItemAdd
            // 
            this.barButtonItemAdd.Caption = "Add";
            this.barButtonItemAdd.Id = 29;
            this.barButtonItemAdd.ItemAppearance.Normal.BackColor = System.Drawing.Color.White;
            this.barButtonItemAdd.ItemAppearance.Normal.Options.UseBackColor = true;
            this.barButtonItemAdd.Name = "barButtonItemAdd";
            this.barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAdd_ItemClick);
            // 
            // barButtonItemAddFlipH
            // 
            this.barButtonItemAddFlipH.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemAddFlipH.Caption = "Flip Horizontal";
            this.barButtonItemAddFlipH.Id = 30;
            this.barButtonItemAddFlipH.ItemAppearance.Normal.BackColor = System.Drawing.Color.White;
            this.barButtonItemAddFlipH.ItemAppearance.Normal.Options.UseBackColor = true;
            this.barButtonItemAddFlipH.Name = "barButtonItemAddFlipH";
            this.barButtonItemAddFlipH.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItemAddFlipH.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddFlipH_ItemClick);
            // 
            // barButtonItemAddFlipV
            // 
            this.barButtonItemAddFlipV.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemAddFlipV.Caption = "Flip Vertical";
            this.barButtonItemAddFlipV.Id = 31;
            this.barButtonItemAddFlipV.ItemAppearance.Normal.BackColor = System.Drawing.Color.White;
            this.barButtonItemAddFlipV.ItemAppearance.Normal.Options.UseBackColor = true;
            this.barButtonItemAddFlipV.Name = "barButtonItemAddFlipV";
            this.barButtonItemAddFlipV.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItemAddFlipV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddFlipV_ItemClick);
            // 
            // barButtonItemAddFlipB
            // 
            this.barButtonItemAddFlipB.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemAddFlipB.Caption = "Flip Both";
            this.barButtonItemAddFlipB.Id = 32;
            this.barButtonItemAddFlipB.ItemAppearance.Normal.BackColor = System.Drawing.Color.White;
            this.barButtonItemAddFlipB.ItemAppearance.Normal.Options.UseBackColor = true;
            this.barButtonItemAddFlipB.Name = "barButtonItemAddFlipB";
            this.barButtonItemAddFlipB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddFlipB_ItemClick);
            // 
            // barButtonItemLines
            // 
            this.barButtonItemLines.ActAsDropDown = true;
            this.barButtonItemLines.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItemLines.Caption = "Lines";
            this.barButtonItemLines.DropDownControl = this.popupMenuLines;
            this.barButtonItemLines.Id = 33;
            this.barButtonItemLines.Name = "barButtonItemLines";
            // 
            // popupMenuLines
            // 
            this.popupMenuLines.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemColor),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemThickness),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemDashType),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemEnd, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemEndSize),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSendLineToBack, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLineGroup)});
            this.popupMenuLines.Manager = this.barManager;
            this.popupMenuLines.MultiColumn = DevExpress.Utils.DefaultBoolean.False;
            this.popupMenuLines.Name = "popupMenuLines";
            this.popupMenuLines.OptionsMultiColumn.ColumnCount = 1;
            // 
            // barButtonItemDrawings
            // 
            this.barButtonItemDrawings.ActAsDropDown = true;
            this.barButtonItemDrawings.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItemDrawings.Caption = "Drawings";
            this.barButtonItemDrawings.DropDownControl = this.popupMenuDrawings;
            this.barButtonItemDrawings.Id = 34;
            this.barButtonItemDrawings.Name = "barButtonItemDrawings";
            // 
            // popupMenuDrawings
            // 
            this.popupMenuDrawings.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemShapeGroup)});
            this.popupMenuDrawings.Manager = this.barManager;
            this.popupMenuDrawings.Name = "popupMenuDrawings";
            // 
            // barButtonItemShapeGroup
            // 
            this.barButtonItemShapeGroup.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemShapeGroup.Caption = "Group with Selected Shape";
            this.barButtonItemShapeGroup.Id = 43;
            this.barButtonItemShapeGroup.Name = "barButtonItemShapeGroup";
            this.barButtonItemShapeGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemShapeGroup_ItemClick);
            // 
            // barButtonItemFlipHCheck
            // 
            this.barButtonItemFlipHCheck.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemFlipHCheck.Caption = "Flip H Check";
            this.barButtonItemFlipHCheck.Id = 35;
            this.barButtonItemFlipHCheck.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemFlipHCheck.ImageOptions.Image")));
            this.barButtonItemFlipHCheck.Name = "barButtonItemFlipHCheck";
            // 
            // barButtonItemFlipVCheck
            // 
            this.barButtonItemFlipVCheck.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemFlipVCheck.Caption = "Flip V Check";
            this.barButtonItemFlipVCheck.Id = 36;
            this.barButtonItemFlipVCheck.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemFlipVCheck.ImageOptions.Image")));
            this.barButtonItemFlipVCheck.Name = "barButtonItemFlipVCheck";
            // 
            // barCheckItemHorz
            // 
            this.barCheckItemHorz.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barCheckItemHorz.Caption = "Flip Horizontal";
            this.barCheckItemHorz.Id = 41;
            this.barCheckItemHorz.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barCheckItemHorz.ImageOptions.Image")));
            this.barCheckItemHorz.Name = "barCheckItemHorz";
            this.barCheckItemHorz.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barCheckItemVert
            // 
            this.barCheckItemVert.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barCheckItemVert.Caption = "Flip Vertical";
            this.barCheckItemVert.Id = 42;
            this.barCheckItemVert.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barCheckItemVert.ImageOptions.Image")));
            this.barCheckItemVert.Name = "barCheckItemVert";
            this.barCheckItemVert.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItemSetAsDefaultShape
            // 
            this.barButtonItemSetAsDefaultShape.Caption = "Set as Default Shape";
            this.barButtonItemSetAsDefaultShape.Id = 70;
            this.barButtonItemSetAsDefaultShape.Name = "barButtonItemSetAsDefaultShape";
            this.barButtonItemSetAsDefaultShape.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSetAsDefaultShape_ItemClick);
            // 
            // barButtonItemAddLockNormal
            // 
            this.barButtonItemAddLockNormal.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemAddLockNormal.Caption = "Normal";
            this.barButtonItemAddLockNormal.Down = true;
            this.barButtonItemAddLockNormal.Id = 76;
            this.barButtonItemAddLockNormal.Name = "barButtonItemAddLockNormal";
            this.barButtonItemAddLockNormal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddLock_ItemClick);
            // 
            // barButtonItemAddLockFlipH
            // 
            this.barButtonItemAddLockFlipH.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemAddLockFlipH.Caption = "Flip Horizonal";
            this.barButtonItemAddLockFlipH.Id = 77;
            this.barButtonItemAddLockFlipH.Name = "barButtonItemAddLockFlipH";
            this.barButtonItemAddLockFlipH.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddLock_ItemClick);
            // 
            // barButtonItemAddLockFlipV
            // 
            this.barButtonItemAddLockFlipV.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemAddLockFlipV.Caption = "Flip Vertical";
            this.barButtonItemAddLockFlipV.Id = 78;
            this.barButtonItemAddLockFlipV.Name = "barButtonItemAddLockFlipV";
            this.barButtonItemAddLockFlipV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddLock_ItemClick);
            // 
            // barButtonItemAddLockFlipBoth
            // 
            this.barButtonItemAddLockFlipBoth.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemAddLockFlipBoth.Caption = "Flip Both";
            this.barButtonItemAddLockFlipBoth.Id = 79;
            this.barButtonItemAddLockFlipBoth.Name = "barButtonItemAddLockFlipBoth";
            this.barButtonItemAddLockFlipBoth.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddLock_ItemClick);
            // 
            // barButtonItemAddToWalkthrough
            // 
            this.barButtonItemAddToWalkthrough.Caption = "Add to Walkthrough";
            this.barButtonItemAddToWalkthrough.Id = 80;
            this.barButtonItemAddToWalkthrough.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNewWalkthrough)});
            this.barButtonItemAddToWalkthrough.Name = "barButtonItemAddToWalkthrough";
            // 
            // barButtonItemNewWalkthrough
            // 
            this.barButtonItemNewWalkthrough.Caption = "New Walkthrough";
            this.barButtonItemNewWalkthrough.Id = 81;
            this.barButtonItemNewWalkthrough.Name = "barButtonItemNewWalkthrough";
            this.barButtonItemNewWalkthrough.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNewWalkthrough_ItemClick);
            // 
            // panelControlBottom
            // 
            this.panelControlBottom.Controls.Add(this.panelControlGridItems);
            this.panelControlBottom.Controls.Add(this.flowLayoutPanelDropDownButtons);
            this.panelControlBottom.Controls.Add(this.standaloneBarDockControlAddItemActions);
            this.panelControlBottom.Controls.Add(this.flowLayoutPanelSearch);
            this.panelControlBottom.Controls.Add(this.flowLayoutPanelAddActions);
            this.panelControlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlBottom.Location = new System.Drawing.Point(0, 0);
            this.panelControlBottom.Name = "panelControlBottom";
            this.panelControlBottom.Size = new System.Drawing.Size(392, 294);
            this.panelControlBottom.TabIndex = 3;
            // 
            // panelControlGridItems
            // 
            this.panelControlGridItems.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlGridItems.Controls.Add(this.gridControlItems);
            this.panelControlGridItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlGridItems.Location = new System.Drawing.Point(2, 71);
            this.panelControlGridItems.Margin = new System.Windows.Forms.Padding(20);
            this.panelControlGridItems.Name = "panelControlGridItems";
            this.panelControlGridItems.Padding = new System.Windows.Forms.Padding(5);
            this.panelControlGridItems.Size = new System.Drawing.Size(388, 185);
            this.panelControlGridItems.TabIndex = 9;
            // 
            // gridControlItems
            // 
            this.gridControlItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlItems.Location = new System.Drawing.Point(5, 5);
            this.gridControlItems.MainView = this.winExplorerViewItems;
            this.gridControlItems.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.gridControlItems.Name = "gridControlItems";
            this.gridControlItems.Size = new System.Drawing.Size(378, 175);
            this.gridControlItems.TabIndex = 2;
            this.gridControlItems.ToolTipController = this.toolTipController;
            this.gridControlItems.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.winExplorerViewItems});
            // 
            // winExplorerViewItems
            // 
            this.winExplorerViewItems.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.winExplorerViewItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnItemName});
            this.winExplorerViewItems.ColumnSet.TextColumn = this.gridColumnItemName;
            this.winExplorerViewItems.GridControl = this.gridControlItems;
            this.winExplorerViewItems.Name = "winExplorerViewItems";
            this.winExplorerViewItems.OptionsBehavior.Editable = false;
            this.winExplorerViewItems.OptionsImageLoad.AsyncLoad = true;
            this.winExplorerViewItems.OptionsView.Style = DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewStyle.Medium;
            this.winExplorerViewItems.OptionsViewStyles.Small.ImageMargins = new System.Windows.Forms.Padding(-1, -1, 10, -1);
            this.winExplorerViewItems.ItemDoubleClick += new DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewItemDoubleClickEventHandler(this.winExplorerViewItems_ItemDoubleClick);
            this.winExplorerViewItems.GetThumbnailImage += new DevExpress.Utils.ThumbnailImageEventHandler(this.winExplorerViewItems_GetThumbnailImage);
            this.winExplorerViewItems.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.winExplorerViewItems_FocusedRowChanged);
            this.winExplorerViewItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.winExplorerViewItems_KeyDown);
            this.winExplorerViewItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.winExplorerViewItems_MouseUp);
            // 
            // gridColumnItemName
            // 
            this.gridColumnItemName.Caption = "gridColumn1";
            this.gridColumnItemName.FieldName = "Name";
            this.gridColumnItemName.Name = "gridColumnItemName";
            this.gridColumnItemName.OptionsColumn.ReadOnly = true;
            this.gridColumnItemName.Visible = true;
            this.gridColumnItemName.VisibleIndex = 0;
            // 
            // flowLayoutPanelDropDownButtons
            // 
            this.flowLayoutPanelDropDownButtons.Controls.Add(this.ddbtnLines);
            this.flowLayoutPanelDropDownButtons.Controls.Add(this.ddbtnDrawings);
            this.flowLayoutPanelDropDownButtons.Controls.Add(this.ddbtnHandDraw);
            this.flowLayoutPanelDropDownButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelDropDownButtons.Location = new System.Drawing.Point(2, 35);
            this.flowLayoutPanelDropDownButtons.Name = "flowLayoutPanelDropDownButtons";
            this.flowLayoutPanelDropDownButtons.Size = new System.Drawing.Size(388, 36);
            this.flowLayoutPanelDropDownButtons.TabIndex = 7;
            // 
            // ddbtnLines
            // 
            this.ddbtnLines.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.ddbtnLines.DropDownControl = this.popupMenuLines;
            this.ddbtnLines.Location = new System.Drawing.Point(3, 3);
            this.ddbtnLines.MenuManager = this.barManager;
            this.ddbtnLines.Name = "ddbtnLines";
            this.ddbtnLines.Size = new System.Drawing.Size(63, 30);
            this.ddbtnLines.TabIndex = 0;
            this.ddbtnLines.Text = "Lines";
            // 
            // ddbtnDrawings
            // 
            this.ddbtnDrawings.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.ddbtnDrawings.DropDownControl = this.popupMenuDrawings;
            this.ddbtnDrawings.Location = new System.Drawing.Point(72, 3);
            this.ddbtnDrawings.MenuManager = this.barManager;
            this.ddbtnDrawings.Name = "ddbtnDrawings";
            this.ddbtnDrawings.Size = new System.Drawing.Size(63, 30);
            this.ddbtnDrawings.TabIndex = 6;
            this.ddbtnDrawings.Text = "Drawings";
            // 
            // ddbtnHandDraw
            // 
            this.ddbtnHandDraw.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.ddbtnHandDraw.Location = new System.Drawing.Point(141, 3);
            this.ddbtnHandDraw.MenuManager = this.barManager;
            this.ddbtnHandDraw.Name = "ddbtnHandDraw";
            this.ddbtnHandDraw.Size = new System.Drawing.Size(85, 30);
            this.ddbtnHandDraw.TabIndex = 7;
            this.ddbtnHandDraw.Text = "Hand Draw";
            this.ddbtnHandDraw.ToolTip = "Auto generate Scout Cards for selected Drawing and Play Data";
            this.ddbtnHandDraw.Click += new System.EventHandler(this.ddbtnHandDraw_Click);
            // 
            // flowLayoutPanelSearch
            // 
            this.flowLayoutPanelSearch.AutoSize = true;
            this.flowLayoutPanelSearch.Controls.Add(this.txtSearch);
            this.flowLayoutPanelSearch.Controls.Add(this.chkAllItems);
            this.flowLayoutPanelSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelSearch.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelSearch.Location = new System.Drawing.Point(2, 2);
            this.flowLayoutPanelSearch.MinimumSize = new System.Drawing.Size(0, 33);
            this.flowLayoutPanelSearch.Name = "flowLayoutPanelSearch";
            this.flowLayoutPanelSearch.Size = new System.Drawing.Size(388, 33);
            this.flowLayoutPanelSearch.TabIndex = 8;
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(189, 3);
            this.txtSearch.MenuManager = this.barManager;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.txtSearch.Properties.ContextImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("txtSearch.Properties.ContextImageOptions.Image")));
            this.txtSearch.Properties.EditValueChangedDelay = 500;
            this.txtSearch.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtSearch.Properties.EditValueChanged += new System.EventHandler(this.txtSearch_Properties_EditValueChanged);
            this.txtSearch.Size = new System.Drawing.Size(196, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtSearch_ButtonClick);
            // 
            // chkAllItems
            // 
            this.chkAllItems.Location = new System.Drawing.Point(53, 3);
            this.chkAllItems.MenuManager = this.barManager;
            this.chkAllItems.Name = "chkAllItems";
            this.chkAllItems.Properties.Caption = "Search All Libraries";
            this.chkAllItems.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAllItems.Size = new System.Drawing.Size(130, 20);
            this.chkAllItems.TabIndex = 0;
            this.chkAllItems.CheckedChanged += new System.EventHandler(this.chkAllItems_CheckedChanged);
            // 
            // flowLayoutPanelAddActions
            // 
            this.flowLayoutPanelAddActions.AutoSize = true;
            this.flowLayoutPanelAddActions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelAddActions.Controls.Add(this.ddnbtnAdd);
            this.flowLayoutPanelAddActions.Controls.Add(this.btnAddFlipH);
            this.flowLayoutPanelAddActions.Controls.Add(this.btnAddFlipV);
            this.flowLayoutPanelAddActions.Controls.Add(this.btnAddFlipB);
            this.flowLayoutPanelAddActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanelAddActions.Location = new System.Drawing.Point(2, 256);
            this.flowLayoutPanelAddActions.Name = "flowLayoutPanelAddActions";
            this.flowLayoutPanelAddActions.Size = new System.Drawing.Size(388, 36);
            this.flowLayoutPanelAddActions.TabIndex = 4;
            // 
            // ddnbtnAdd
            // 
            this.ddnbtnAdd.DropDownControl = this.popupMenuAddLock;
            this.ddnbtnAdd.Location = new System.Drawing.Point(3, 3);
            this.ddnbtnAdd.MenuManager = this.barManager;
            this.ddnbtnAdd.Name = "ddnbtnAdd";
            this.ddnbtnAdd.Size = new System.Drawing.Size(71, 30);
            this.ddnbtnAdd.TabIndex = 4;
            this.ddnbtnAdd.Text = "Add";
            this.ddnbtnAdd.Click += new System.EventHandler(this.ddnbtnAdd_Click);
            // 
            // popupMenuAddLock
            // 
            this.popupMenuAddLock.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAddLockNormal),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAddLockFlipH),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAddLockFlipV),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAddLockFlipBoth)});
            this.popupMenuAddLock.Manager = this.barManager;
            this.popupMenuAddLock.Name = "popupMenuAddLock";
            // 
            // btnAddFlipH
            // 
            this.btnAddFlipH.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFlipH.Location = new System.Drawing.Point(80, 3);
            this.btnAddFlipH.Name = "btnAddFlipH";
            this.btnAddFlipH.Size = new System.Drawing.Size(84, 30);
            this.btnAddFlipH.TabIndex = 1;
            this.btnAddFlipH.Text = "Flip Horizontal";
            this.btnAddFlipH.Click += new System.EventHandler(this.btnAddFlipH_Click);
            // 
            // btnAddFlipV
            // 
            this.btnAddFlipV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFlipV.Location = new System.Drawing.Point(170, 3);
            this.btnAddFlipV.Name = "btnAddFlipV";
            this.btnAddFlipV.Size = new System.Drawing.Size(71, 30);
            this.btnAddFlipV.TabIndex = 2;
            this.btnAddFlipV.Text = "Flip Vertical";
            this.btnAddFlipV.Click += new System.EventHandler(this.btnAddFlipV_Click);
            // 
            // btnAddFlipB
            // 
            this.btnAddFlipB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFlipB.Location = new System.Drawing.Point(247, 3);
            this.btnAddFlipB.Name = "btnAddFlipB";
            this.btnAddFlipB.Size = new System.Drawing.Size(58, 30);
            this.btnAddFlipB.TabIndex = 3;
            this.btnAddFlipB.Text = "Flip Both";
            this.btnAddFlipB.Click += new System.EventHandler(this.btnAddFlipB_Click);
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            this.imageCollection.InsertImage(global::MileNor.PlayEditor.Properties.Resources.line_32x32, "ShapeLibrary", typeof(global::MileNor.PlayEditor.Properties.Resources), 0, "line_32x32");
            this.imageCollection.Images.SetKeyName(0, "ShapeLibrary");
            this.imageCollection.InsertImage(global::MileNor.PlayEditor.Properties.Resources.content_32x321, "DrawingLibrary", typeof(global::MileNor.PlayEditor.Properties.Resources), 1, "content_32x321");
            this.imageCollection.Images.SetKeyName(1, "DrawingLibrary");
            this.imageCollection.Images.SetKeyName(2, "flip-H-30.png");
            this.imageCollection.Images.SetKeyName(3, "flip-V-30.png");
            // 
            // popupMenuLibrary
            // 
            this.popupMenuLibrary.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemReloadLibrary),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditLibrary),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettingsDrawing),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAddToWalkthrough, true)});
            this.popupMenuLibrary.Manager = this.barManager;
            this.popupMenuLibrary.Name = "popupMenuLibrary";
            this.popupMenuLibrary.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuLibrary_BeforePopup);
            // 
            // popupMenuItem
            // 
            this.popupMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettingsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSetAsDefaultShape),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemLayout)});
            this.popupMenuItem.Manager = this.barManager;
            this.popupMenuItem.Name = "popupMenuItem";
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 2";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.Text = "Custom 2";
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 4";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.Text = "Custom 4";
            // 
            // LibraryPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "LibraryPage";
            this.Size = new System.Drawing.Size(392, 552);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbLibraries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).EndInit();
            this.splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).EndInit();
            this.splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).EndInit();
            this.panelControlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLibraries)).EndInit();
            this.panelControlLibraries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLibraries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerViewLibraries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDrawings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlBottom)).EndInit();
            this.panelControlBottom.ResumeLayout(false);
            this.panelControlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlGridItems)).EndInit();
            this.panelControlGridItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerViewItems)).EndInit();
            this.flowLayoutPanelDropDownButtons.ResumeLayout(false);
            this.flowLayoutPanelSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllItems.Properties)).EndInit();
            this.flowLayoutPanelAddActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAddLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuLibrary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLibraries;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraGrid.GridControl gridControlItems;
        private DevExpress.XtraBars.PopupMenu popupMenuLines;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenuDrawings;
        private DevExpress.XtraBars.BarSubItem barSubItemColor;
        private DevExpress.XtraBars.BarSubItem barSubItemThickness;
        private DevExpress.XtraBars.BarSubItem barSubItemDashType;
        private DevExpress.XtraBars.BarSubItem barSubItemEnd;
        private DevExpress.XtraBars.BarSubItem barSubItemEndSize;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSendLineToBack;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLineGroup;
        private DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView winExplorerViewItems;
        private DevExpress.XtraGrid.GridControl gridControlLibraries;
        private DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView winExplorerViewLibraries;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnItemName;
        private DevExpress.XtraBars.BarButtonItem barButtonItemReloadLibrary;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEditLibrary;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSettingsDrawing;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEditItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSettingsItem;
        private DevExpress.XtraBars.BarSubItem barSubItemLayout;
        private DevExpress.XtraBars.PopupMenu popupMenuLibrary;
        private DevExpress.XtraBars.PopupMenu popupMenuItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSmallIcons;
        private DevExpress.XtraBars.BarButtonItem barButtonItemMediumIcons;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLargeIcons;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFlipH;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFlipV;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFlipB;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLines;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDrawings;
        private DevExpress.XtraBars.BarButtonItem barButtonItemFlipHCheck;
        private DevExpress.XtraBars.BarButtonItem barButtonItemFlipVCheck;
        private DevExpress.XtraBars.BarCheckItem barCheckItemHorz;
        private DevExpress.XtraBars.BarCheckItem barCheckItemVert;
        private DevExpress.XtraBars.BarButtonItem barButtonItemShapeGroup;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColorDefault;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColorMatch;
        private DevExpress.XtraBars.BarButtonItem barButtonItemThicknessDefault;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDashTypeDefault;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDashTypeSolid;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDashTypeSquareDot;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDashTypeRoundDot;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDashTypeDash;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndDefault;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndNone;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndArrow;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndOpenArrow;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndStealthArrow;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndOval;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndDiamond;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSizeDefault;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSize1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSize2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSize3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSize4;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSize5;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEndSize6;
        private DevExpress.XtraEditors.DropDownButton ddbtnSettings;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSetAsDefaultShape;
        private DevExpress.XtraEditors.PanelControl panelControlTop;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlAddItemActions;
        private DevExpress.XtraEditors.PanelControl panelControlBottom;
        private DevExpress.XtraEditors.SimpleButton btnAddFlipB;
        private DevExpress.XtraEditors.SimpleButton btnAddFlipV;
        private DevExpress.XtraEditors.SimpleButton btnAddFlipH;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAddActions;
        private DevExpress.XtraEditors.DropDownButton ddbtnDrawings;
        private DevExpress.XtraEditors.DropDownButton ddbtnLines;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelDropDownButtons;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSearch;
        private DevExpress.XtraEditors.CheckEdit chkAllItems;
        private DevExpress.XtraEditors.ButtonEdit txtSearch;
        private DevExpress.XtraEditors.PanelControl panelControlGridItems;
        private DevExpress.XtraEditors.PanelControl panelControlLibraries;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraEditors.DropDownButton ddbtnHandDraw;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColorCustom;
        private DevExpress.XtraBars.BarButtonItem barButtonItemThicknessCustom;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockNormal;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockFlipH;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockFlipV;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockFlipBoth;
        private DevExpress.XtraBars.PopupMenu popupMenuAddLock;
        private DevExpress.XtraEditors.DropDownButton ddnbtnAdd;
        private DevExpress.XtraBars.BarSubItem barButtonItemAddToWalkthrough;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNewWalkthrough;
    }
}
