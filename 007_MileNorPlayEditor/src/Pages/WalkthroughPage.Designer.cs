namespace MileNor.PlayEditor.Pages
{
    partial class WalkthroughPage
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WalkthroughPage));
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
            this.barButtonItemReloadLibrary = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditLibrary = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSettingsDrawing = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSettingsItem = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemLayout = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemSmallIcons = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMediumIcons = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLargeIcons = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockNormal = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockFlipH = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockFlipV = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAddLockFlipBoth = new DevExpress.XtraBars.BarButtonItem();
            this.panelControlBottom = new DevExpress.XtraEditors.PanelControl();
            this.panelControlGridItems = new DevExpress.XtraEditors.PanelControl();
            this.gridControlItems = new DevExpress.XtraGrid.GridControl();
            this.winExplorerViewItems = new DevExpress.XtraGrid.Views.WinExplorer.WinExplorerView();
            this.gridColumnItemName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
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
            ((System.ComponentModel.ISupportInitialize)(this.panelControlBottom)).BeginInit();
            this.panelControlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlGridItems)).BeginInit();
            this.panelControlGridItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerViewItems)).BeginInit();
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
            this.cmbLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            // 
            // splitContainerControl.Panel1
            // 
            this.splitContainerControl.Panel1.Controls.Add(this.panelControlTop);
            this.splitContainerControl.Panel1.Text = "Panel1";
            // 
            // splitContainerControl.Panel2
            // 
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
            this.barButtonItemReloadLibrary,
            this.barButtonItemEditLibrary,
            this.barButtonItemSettingsDrawing,
            this.barButtonItemEditItem,
            this.barButtonItemSettingsItem,
            this.barSubItemLayout,
            this.barButtonItemSmallIcons,
            this.barButtonItemMediumIcons,
            this.barButtonItemLargeIcons,
            this.barButtonItemAddLockNormal,
            this.barButtonItemAddLockFlipH,
            this.barButtonItemAddLockFlipV,
            this.barButtonItemAddLockFlipBoth});
            this.barManager.MaxItemId = 80;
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
            // panelControlBottom
            // 
            this.panelControlBottom.Controls.Add(this.panelControlGridItems);
            this.panelControlBottom.Controls.Add(this.standaloneBarDockControlAddItemActions);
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
            this.panelControlGridItems.Location = new System.Drawing.Point(2, 2);
            this.panelControlGridItems.Margin = new System.Windows.Forms.Padding(20);
            this.panelControlGridItems.Name = "panelControlGridItems";
            this.panelControlGridItems.Padding = new System.Windows.Forms.Padding(5);
            this.panelControlGridItems.Size = new System.Drawing.Size(388, 254);
            this.panelControlGridItems.TabIndex = 9;
            // 
            // gridControlItems
            // 
            this.gridControlItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlItems.Location = new System.Drawing.Point(5, 5);
            this.gridControlItems.MainView = this.winExplorerViewItems;
            this.gridControlItems.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.gridControlItems.Name = "gridControlItems";
            this.gridControlItems.Size = new System.Drawing.Size(378, 244);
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettingsDrawing)});
            this.popupMenuLibrary.Manager = this.barManager;
            this.popupMenuLibrary.Name = "popupMenuLibrary";
            // 
            // popupMenuItem
            // 
            this.popupMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSettingsItem),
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
            // WalkthroughPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "WalkthroughPage";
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
            ((System.ComponentModel.ISupportInitialize)(this.panelControlBottom)).EndInit();
            this.panelControlBottom.ResumeLayout(false);
            this.panelControlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlGridItems)).EndInit();
            this.panelControlGridItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winExplorerViewItems)).EndInit();
            this.flowLayoutPanelAddActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAddLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuLibrary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLibraries;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraGrid.GridControl gridControlItems;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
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
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraEditors.DropDownButton ddbtnSettings;
        private DevExpress.XtraEditors.PanelControl panelControlTop;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlAddItemActions;
        private DevExpress.XtraEditors.PanelControl panelControlBottom;
        private DevExpress.XtraEditors.SimpleButton btnAddFlipB;
        private DevExpress.XtraEditors.SimpleButton btnAddFlipV;
        private DevExpress.XtraEditors.SimpleButton btnAddFlipH;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAddActions;
        private DevExpress.XtraEditors.PanelControl panelControlGridItems;
        private DevExpress.XtraEditors.PanelControl panelControlLibraries;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockNormal;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockFlipH;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockFlipV;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddLockFlipBoth;
        private DevExpress.XtraBars.PopupMenu popupMenuAddLock;
        private DevExpress.XtraEditors.DropDownButton ddnbtnAdd;
    }
}
