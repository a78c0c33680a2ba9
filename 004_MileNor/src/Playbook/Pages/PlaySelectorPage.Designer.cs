namespace MileNor.Playbook.Pages
{
    partial class PlaySelectorPage
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaySelectorPage));
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            pageHeader = new MileNor.Core.Controls.PageHeader();
            panelControlMain = new DevExpress.XtraEditors.PanelControl();
            splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            panelControlFolderSelector = new DevExpress.XtraEditors.PanelControl();
            panelControlFolders = new DevExpress.XtraEditors.PanelControl();
            tlFolders = new DevExpress.XtraTreeList.TreeList();
            coltreeListColumnFileName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            svgImageCollectionState = new DevExpress.Utils.SvgImageCollection(components);
            cmbLibraries = new DevExpress.XtraEditors.ComboBoxEdit();
            toolTipController = new DevExpress.Utils.ToolTipController(components);
            ddbtnAdvanced = new DevExpress.XtraEditors.DropDownButton();
            barManager = new DevExpress.XtraBars.BarManager(components);
            barFileActions = new DevExpress.XtraBars.Bar();
            bbtnAdd = new DevExpress.XtraBars.BarButtonItem();
            popupMenuAdd = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemAddAll = new DevExpress.XtraBars.BarButtonItem();
            bbtnUpdate = new DevExpress.XtraBars.BarButtonItem();
            bbtnInsert = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemClear = new DevExpress.XtraBars.BarButtonItem();
            popupMenuClearSlideItems = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemSlideUpBook = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemSlideUpPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemEditPlay = new DevExpress.XtraBars.BarButtonItem();
            popupMenuEditAndAdd = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemEditAndAdd = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemSaveAs = new DevExpress.XtraBars.BarButtonItem();
            popupMenuCopyAndAdd = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemCopyAndAdd = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemClipboard = new DevExpress.XtraBars.BarButtonItem();
            popupMenuClipboard = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemClipboardUpdate = new DevExpress.XtraBars.BarButtonItem();
            standaloneBarDockControlFileAction = new DevExpress.XtraBars.StandaloneBarDockControl();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            imageList = new System.Windows.Forms.ImageList(components);
            bbtnBlank = new DevExpress.XtraBars.BarButtonItem();
            barEditItemDeleteType = new DevExpress.XtraBars.BarEditItem();
            repositoryItemComboBoxDeleteType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItemLeave = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemManagePlayLibraries = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemManageTemplateLibraries = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemInstallPackages = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemSubmitTicket = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemHelpCenter = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemDeactivate = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemViewInFolder = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRename = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemOpenFolder = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemMakeLibrary = new DevExpress.XtraBars.BarButtonItem();
            barListItemSortBy = new DevExpress.XtraBars.BarListItem();
            barButtonItemIntegrationHudl = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationCatapult = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationQwikCut = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationHudlIq = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationLearnToWin = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationLANTATRA = new DevExpress.XtraBars.BarButtonItem();
            popupMenuLANTATRA = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemLANTATRAImport = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLANTATRADataFileSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationGoArmyEdge = new DevExpress.XtraBars.BarButtonItem();
            popupMenuGAE = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemGAEExport = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemGAEImport = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemGAESwapLineEnds = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemGAEShowHideLineEnds = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationGoRout = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemDownloadBackgrounds = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemInstallLANTATRAImportConfigurations = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLicenseDetails = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemNewVersionAvailable = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLicenseExpiringSoon = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRefresh = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemPackages = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddToAdvance = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemPlayLibrarySettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationCatapultCutupGenerator = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationQwikCutCutupGenerator = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationHudlCutupGenerator = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationQwikCutMenu = new DevExpress.XtraBars.BarButtonItem();
            popupMenuQwikCut = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemIntegrationQwikCutPlayLists = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationHudlMenu = new DevExpress.XtraBars.BarButtonItem();
            popupMenuHudl = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemIntegrationHudlPlayLists = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemIntegrationCatapultMenu = new DevExpress.XtraBars.BarButtonItem();
            popupMenuCatapult = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemIntegrationCatapultPlayLists = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemInstallCutupDefinitions = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemPlaybookDiagnostics = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemBackupSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRestoreSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemReleaseNotes = new DevExpress.XtraBars.BarButtonItem();
            riSearch = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            lbItems = new DevExpress.XtraEditors.ImageListBoxControl();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            popupMenuItems = new DevExpress.XtraBars.PopupMenu(components);
            flowLayoutPanelActionMenu = new System.Windows.Forms.FlowLayoutPanel();
            ddnbtnMessage = new DevExpress.XtraEditors.DropDownButton();
            popupMenuMessage = new DevExpress.XtraBars.PopupMenu(components);
            ddbtnSupport = new DevExpress.XtraEditors.DropDownButton();
            popupMenuSupport = new DevExpress.XtraBars.PopupMenu(components);
            ddbtnSettings = new DevExpress.XtraEditors.DropDownButton();
            ddnbtnEditTemplate = new DevExpress.XtraEditors.DropDownButton();
            ddbtnLibraries = new DevExpress.XtraEditors.DropDownButton();
            popupMenuLibraries = new DevExpress.XtraBars.PopupMenu(components);
            ddnbtnIntegrations = new DevExpress.XtraEditors.DropDownButton();
            popupMenuIntegrations = new DevExpress.XtraBars.PopupMenu(components);
            ddnbtnExportPartner = new DevExpress.XtraEditors.DropDownButton();
            ddnbtnIntegration = new DevExpress.XtraEditors.DropDownButton();
            panelControlItems = new DevExpress.XtraEditors.PanelControl();
            panelControlFiles = new DevExpress.XtraEditors.PanelControl();
            panelControlSearch = new DevExpress.XtraEditors.PanelControl();
            txtSearch = new DevExpress.XtraEditors.ButtonEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            searchBar = new DevExpress.XtraBars.Bar();
            popupMenuSettings = new DevExpress.XtraBars.PopupMenu(components);
            barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            barSubItemClearOptions = new DevExpress.XtraBars.BarSubItem();
            panelControl = new DevExpress.XtraEditors.PanelControl();
            popupMenuFolders = new DevExpress.XtraBars.PopupMenu(components);
            tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlMain).BeginInit();
            panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlFolderSelector).BeginInit();
            panelControlFolderSelector.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlFolders).BeginInit();
            panelControlFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tlFolders).BeginInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollectionState).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbLibraries.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuAdd).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuClearSlideItems).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuEditAndAdd).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuCopyAndAdd).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuClipboard).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBoxDeleteType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuLANTATRA).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuGAE).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuQwikCut).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuHudl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuCatapult).BeginInit();
            ((System.ComponentModel.ISupportInitialize)riSearch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lbItems).BeginInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuItems).BeginInit();
            flowLayoutPanelActionMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)popupMenuMessage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuSupport).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuLibraries).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuIntegrations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControlItems).BeginInit();
            panelControlItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlFiles).BeginInit();
            panelControlFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlSearch).BeginInit();
            panelControlSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtSearch.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuSettings).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl).BeginInit();
            panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)popupMenuFolders).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(pageHeader, 0, 0);
            tableLayoutPanel.Controls.Add(panelControlMain, 0, 1);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel.Location = new System.Drawing.Point(2, 2);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 2;
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.Size = new System.Drawing.Size(392, 594);
            tableLayoutPanel.TabIndex = 0;
            // 
            // pageHeader
            // 
            pageHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pageHeader.Location = new System.Drawing.Point(3, 3);
            pageHeader.Name = "pageHeader";
            pageHeader.Readonly = true;
            pageHeader.Size = new System.Drawing.Size(386, 44);
            pageHeader.TabIndex = 0;
            // 
            // panelControlMain
            // 
            panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlMain.Controls.Add(splitContainerControl);
            panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControlMain.Location = new System.Drawing.Point(3, 53);
            panelControlMain.Name = "panelControlMain";
            panelControlMain.Size = new System.Drawing.Size(386, 538);
            panelControlMain.TabIndex = 1;
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainerControl.Horizontal = false;
            splitContainerControl.Location = new System.Drawing.Point(0, 0);
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            // 
            // splitContainerControl.Panel1
            // 
            splitContainerControl.Panel1.Controls.Add(panelControlFolderSelector);
            splitContainerControl.Panel1.Controls.Add(flowLayoutPanelActionMenu);
            splitContainerControl.Panel1.Text = "Panel1";
            // 
            // splitContainerControl.Panel2
            // 
            splitContainerControl.Panel2.Controls.Add(panelControlItems);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            splitContainerControl.Size = new System.Drawing.Size(386, 538);
            splitContainerControl.SplitterPosition = 287;
            splitContainerControl.TabIndex = 5;
            // 
            // panelControlFolderSelector
            // 
            panelControlFolderSelector.Controls.Add(panelControlFolders);
            panelControlFolderSelector.Controls.Add(cmbLibraries);
            panelControlFolderSelector.Controls.Add(ddbtnAdvanced);
            panelControlFolderSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControlFolderSelector.Location = new System.Drawing.Point(0, 42);
            panelControlFolderSelector.Name = "panelControlFolderSelector";
            panelControlFolderSelector.Size = new System.Drawing.Size(386, 245);
            panelControlFolderSelector.TabIndex = 4;
            // 
            // panelControlFolders
            // 
            panelControlFolders.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelControlFolders.Controls.Add(tlFolders);
            panelControlFolders.Location = new System.Drawing.Point(5, 41);
            panelControlFolders.Name = "panelControlFolders";
            panelControlFolders.Size = new System.Drawing.Size(374, 199);
            panelControlFolders.TabIndex = 1;
            // 
            // tlFolders
            // 
            tlFolders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            tlFolders.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { coltreeListColumnFileName });
            tlFolders.CustomizationFormBounds = new System.Drawing.Rectangle(384, 60, 259, 272);
            tlFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            tlFolders.Location = new System.Drawing.Point(2, 2);
            tlFolders.Name = "tlFolders";
            tlFolders.OptionsBehavior.ReadOnly = true;
            tlFolders.OptionsMenu.EnableNodeMenu = false;
            tlFolders.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlFolders.OptionsView.ShowColumns = false;
            tlFolders.OptionsView.ShowHorzLines = false;
            tlFolders.OptionsView.ShowIndicator = false;
            tlFolders.OptionsView.ShowRoot = false;
            tlFolders.OptionsView.ShowVertLines = false;
            tlFolders.RowHeight = 20;
            tlFolders.Size = new System.Drawing.Size(370, 195);
            tlFolders.StateImageList = svgImageCollectionState;
            tlFolders.TabIndex = 0;
            tlFolders.TreeLevelWidth = 12;
            tlFolders.BeforeExpand += tlFolders_BeforeExpand;
            tlFolders.BeforeCollapse += tlFolders_BeforeCollapse;
            tlFolders.AfterFocusNode += tlFolders_AfterFocusNode;
            tlFolders.PopupMenuShowing += tlFolders_PopupMenuShowing;
            // 
            // coltreeListColumnFileName
            // 
            coltreeListColumnFileName.Caption = "Folder Name";
            coltreeListColumnFileName.FieldName = "Name";
            coltreeListColumnFileName.Name = "coltreeListColumnFileName";
            coltreeListColumnFileName.OptionsColumn.AllowFocus = false;
            coltreeListColumnFileName.OptionsColumn.ReadOnly = true;
            coltreeListColumnFileName.Visible = true;
            coltreeListColumnFileName.VisibleIndex = 0;
            // 
            // svgImageCollectionState
            // 
            svgImageCollectionState.Add("folder", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollectionState.folder"));
            svgImageCollectionState.Add("folder-open", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollectionState.folder-open"));
            svgImageCollectionState.Add("document-in-folder", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollectionState.document-in-folder"));
            // 
            // cmbLibraries
            // 
            cmbLibraries.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbLibraries.Location = new System.Drawing.Point(5, 7);
            cmbLibraries.Name = "cmbLibraries";
            cmbLibraries.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.False;
            cmbLibraries.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmbLibraries.Properties.Appearance.Options.UseFont = true;
            cmbLibraries.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmbLibraries.Properties.AppearanceDropDown.Options.UseFont = true;
            cmbLibraries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cmbLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbLibraries.Size = new System.Drawing.Size(339, 20);
            cmbLibraries.TabIndex = 0;
            cmbLibraries.ToolTipController = toolTipController;
            cmbLibraries.SelectedIndexChanged += cmbLibraries_SelectedIndexChanged;
            // 
            // toolTipController
            // 
            toolTipController.KeepWhileHovered = true;
            toolTipController.Rounded = true;
            toolTipController.RoundRadius = 15;
            toolTipController.GetActiveObjectInfo += toolTipController_GetActiveObjectInfo;
            toolTipController.BeforeShow += toolTipController_BeforeShow;
            toolTipController.HyperlinkClick += toolTipController_HyperlinkClick;
            // 
            // ddbtnAdvanced
            // 
            ddbtnAdvanced.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ddbtnAdvanced.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddbtnAdvanced.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddbtnAdvanced.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddbtnAdvanced.ImageOptions.SvgImage");
            ddbtnAdvanced.ImageOptions.SvgImageSize = new System.Drawing.Size(22, 22);
            ddbtnAdvanced.Location = new System.Drawing.Point(349, 6);
            ddbtnAdvanced.MenuManager = barManager;
            ddbtnAdvanced.Name = "ddbtnAdvanced";
            ddbtnAdvanced.Size = new System.Drawing.Size(30, 30);
            ddbtnAdvanced.TabIndex = 10;
            ddbtnAdvanced.ToolTip = "Open Advanced Play Selector";
            ddbtnAdvanced.Click += ddbtnAdvanced_Click;
            // 
            // barManager
            // 
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { barFileActions });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockControls.Add(standaloneBarDockControlFileAction);
            barManager.Form = this;
            barManager.Images = imageList;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { bbtnAdd, bbtnBlank, bbtnUpdate, bbtnInsert, barEditItemDeleteType, barButtonItemEditPlay, barButtonItemSaveAs, barButtonItemClear, barButtonItemLeave, barButtonItemSlideUpPage, barButtonItemSlideUpBook, barButtonItemSettings, barButtonItemManagePlayLibraries, barButtonItemManageTemplateLibraries, barButtonItemInstallPackages, barButtonItemSubmitTicket, barButtonItemHelpCenter, barButtonItemDeactivate, barButtonItemViewInFolder, barButtonItemRename, barButtonItemOpenFolder, barButtonItemMakeLibrary, barListItemSortBy, barButtonItemEditAndAdd, barButtonItemCopyAndAdd, barButtonItemIntegrationHudl, barButtonItemIntegrationCatapult, barButtonItemIntegrationQwikCut, barButtonItemIntegrationHudlIq, barButtonItemIntegrationLearnToWin, barButtonItemIntegrationLANTATRA, barButtonItemIntegrationGoArmyEdge, barButtonItemGAESwapLineEnds, barButtonItemGAEShowHideLineEnds, barButtonItemGAEExport, barButtonItemGAEImport, barButtonItemLANTATRAImport, barButtonItemLANTATRADataFileSettings, barButtonItemIntegrationGoRout, barButtonItemClipboard, barButtonItemClipboardUpdate, barButtonItemDownloadBackgrounds, barButtonItemInstallLANTATRAImportConfigurations, barButtonItemLicenseDetails, barButtonItemNewVersionAvailable, barButtonItemLicenseExpiringSoon, barButtonItemRefresh, barButtonItemPackages, barButtonItemAddAll, barButtonItemAddToAdvance, barButtonItemPlayLibrarySettings, barButtonItemIntegrationCatapultCutupGenerator, barButtonItemIntegrationQwikCutCutupGenerator, barButtonItemIntegrationHudlCutupGenerator, barButtonItemIntegrationQwikCutMenu, barButtonItemIntegrationQwikCutPlayLists, barButtonItemIntegrationHudlMenu, barButtonItemIntegrationHudlPlayLists, barButtonItemIntegrationCatapultMenu, barButtonItemIntegrationCatapultPlayLists, barButtonItemInstallCutupDefinitions, barButtonItemPlaybookDiagnostics, barButtonItemBackupSettings, barButtonItemRestoreSettings, barButtonItemReleaseNotes });
            barManager.MaxItemId = 76;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { riSearch, repositoryItemComboBoxDeleteType });
            // 
            // barFileActions
            // 
            barFileActions.BarItemVertIndent = 8;
            barFileActions.BarName = "File Actions";
            barFileActions.DockCol = 0;
            barFileActions.DockRow = 0;
            barFileActions.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barFileActions.FloatLocation = new System.Drawing.Point(336, 517);
            barFileActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(bbtnAdd), new DevExpress.XtraBars.LinkPersistInfo(bbtnUpdate), new DevExpress.XtraBars.LinkPersistInfo(bbtnInsert), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemClear), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemEditPlay), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSaveAs), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemClipboard) });
            barFileActions.OptionsBar.DisableClose = true;
            barFileActions.OptionsBar.DisableCustomization = true;
            barFileActions.OptionsBar.DrawBorder = false;
            barFileActions.OptionsBar.DrawDragBorder = false;
            barFileActions.OptionsBar.MultiLine = true;
            barFileActions.OptionsBar.UseWholeRow = true;
            barFileActions.StandaloneBarDockControl = standaloneBarDockControlFileAction;
            barFileActions.Text = "File Actions";
            // 
            // bbtnAdd
            // 
            bbtnAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            bbtnAdd.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            bbtnAdd.Caption = "Add";
            bbtnAdd.DropDownControl = popupMenuAdd;
            bbtnAdd.Id = 0;
            bbtnAdd.Name = "bbtnAdd";
            bbtnAdd.ItemClick += bbtnAdd_ItemClick;
            // 
            // popupMenuAdd
            // 
            popupMenuAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddAll) });
            popupMenuAdd.Manager = barManager;
            popupMenuAdd.Name = "popupMenuAdd";
            // 
            // barButtonItemAddAll
            // 
            barButtonItemAddAll.Caption = "Add All";
            barButtonItemAddAll.Id = 58;
            barButtonItemAddAll.Name = "barButtonItemAddAll";
            barButtonItemAddAll.ItemClick += barButtonItemAddAll_ItemClick;
            // 
            // bbtnUpdate
            // 
            bbtnUpdate.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            bbtnUpdate.Caption = "Update";
            bbtnUpdate.Id = 2;
            bbtnUpdate.Name = "bbtnUpdate";
            bbtnUpdate.ItemClick += bbtnUpdate_ItemClick;
            // 
            // bbtnInsert
            // 
            bbtnInsert.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            bbtnInsert.Caption = "Insert";
            bbtnInsert.Id = 3;
            bbtnInsert.Name = "bbtnInsert";
            bbtnInsert.ItemClick += bbtnInsert_ItemClick;
            // 
            // barButtonItemClear
            // 
            barButtonItemClear.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemClear.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            barButtonItemClear.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemClear.Caption = "Clear";
            barButtonItemClear.DropDownControl = popupMenuClearSlideItems;
            barButtonItemClear.Id = 10;
            barButtonItemClear.Name = "barButtonItemClear";
            barButtonItemClear.ItemClick += barButtonItemClear_ItemClick;
            // 
            // popupMenuClearSlideItems
            // 
            popupMenuClearSlideItems.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSlideUpBook), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSlideUpPage) });
            popupMenuClearSlideItems.Manager = barManager;
            popupMenuClearSlideItems.Name = "popupMenuClearSlideItems";
            // 
            // barButtonItemSlideUpBook
            // 
            barButtonItemSlideUpBook.Caption = "Slide Up Book";
            barButtonItemSlideUpBook.Id = 13;
            barButtonItemSlideUpBook.Name = "barButtonItemSlideUpBook";
            barButtonItemSlideUpBook.ItemClick += barButtonItemSlideUpBook_ItemClick;
            // 
            // barButtonItemSlideUpPage
            // 
            barButtonItemSlideUpPage.Caption = "Slide Up Page";
            barButtonItemSlideUpPage.Id = 12;
            barButtonItemSlideUpPage.Name = "barButtonItemSlideUpPage";
            barButtonItemSlideUpPage.ItemClick += barButtonItemSlideUpPage_ItemClick;
            // 
            // barButtonItemEditPlay
            // 
            barButtonItemEditPlay.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemEditPlay.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            barButtonItemEditPlay.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemEditPlay.Caption = "Edit";
            barButtonItemEditPlay.Description = "Open file for editing";
            barButtonItemEditPlay.DropDownControl = popupMenuEditAndAdd;
            barButtonItemEditPlay.Hint = "Open file for editing";
            barButtonItemEditPlay.Id = 8;
            barButtonItemEditPlay.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemEditPlay.ImageOptions.SvgImage");
            barButtonItemEditPlay.Name = "barButtonItemEditPlay";
            barButtonItemEditPlay.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            barButtonItemEditPlay.ItemClick += barButtonItemEditPlay_ItemClick;
            // 
            // popupMenuEditAndAdd
            // 
            popupMenuEditAndAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemEditAndAdd) });
            popupMenuEditAndAdd.Manager = barManager;
            popupMenuEditAndAdd.Name = "popupMenuEditAndAdd";
            // 
            // barButtonItemEditAndAdd
            // 
            barButtonItemEditAndAdd.Caption = "Edit and Add";
            barButtonItemEditAndAdd.Id = 34;
            barButtonItemEditAndAdd.Name = "barButtonItemEditAndAdd";
            barButtonItemEditAndAdd.ItemClick += barButtonItemEditAndAdd_ItemClick;
            // 
            // barButtonItemSaveAs
            // 
            barButtonItemSaveAs.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemSaveAs.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            barButtonItemSaveAs.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemSaveAs.Caption = "Copy Edit";
            barButtonItemSaveAs.Description = "Make a copy of the file and open it for editing";
            barButtonItemSaveAs.DropDownControl = popupMenuCopyAndAdd;
            barButtonItemSaveAs.Hint = "Make a copy of the file and open it for editing";
            barButtonItemSaveAs.Id = 9;
            barButtonItemSaveAs.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemSaveAs.ImageOptions.SvgImage");
            barButtonItemSaveAs.Name = "barButtonItemSaveAs";
            barButtonItemSaveAs.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            barButtonItemSaveAs.ItemClick += barButtonItemSaveAs_ItemClick;
            // 
            // popupMenuCopyAndAdd
            // 
            popupMenuCopyAndAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemCopyAndAdd) });
            popupMenuCopyAndAdd.Manager = barManager;
            popupMenuCopyAndAdd.Name = "popupMenuCopyAndAdd";
            // 
            // barButtonItemCopyAndAdd
            // 
            barButtonItemCopyAndAdd.Caption = "Copy Edit and Add";
            barButtonItemCopyAndAdd.Id = 35;
            barButtonItemCopyAndAdd.Name = "barButtonItemCopyAndAdd";
            barButtonItemCopyAndAdd.ItemClick += barButtonItemCopyAndAdd_ItemClick;
            // 
            // barButtonItemClipboard
            // 
            barButtonItemClipboard.ActAsDropDown = true;
            barButtonItemClipboard.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemClipboard.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemClipboard.Caption = "Clipboard";
            barButtonItemClipboard.DropDownControl = popupMenuClipboard;
            barButtonItemClipboard.Id = 49;
            barButtonItemClipboard.Name = "barButtonItemClipboard";
            barButtonItemClipboard.ItemClick += barButtonItemClipboard_ItemClick;
            // 
            // popupMenuClipboard
            // 
            popupMenuClipboard.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemClipboardUpdate) });
            popupMenuClipboard.Manager = barManager;
            popupMenuClipboard.Name = "popupMenuClipboard";
            // 
            // barButtonItemClipboardUpdate
            // 
            barButtonItemClipboardUpdate.Caption = "Update From Clipboard";
            barButtonItemClipboardUpdate.Id = 50;
            barButtonItemClipboardUpdate.Name = "barButtonItemClipboardUpdate";
            barButtonItemClipboardUpdate.ItemClick += barButtonItemClipboardUpdate_ItemClick;
            // 
            // standaloneBarDockControlFileAction
            // 
            standaloneBarDockControlFileAction.AutoSize = true;
            standaloneBarDockControlFileAction.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            standaloneBarDockControlFileAction.CausesValidation = false;
            standaloneBarDockControlFileAction.Dock = System.Windows.Forms.DockStyle.Bottom;
            standaloneBarDockControlFileAction.Location = new System.Drawing.Point(0, 197);
            standaloneBarDockControlFileAction.Manager = barManager;
            standaloneBarDockControlFileAction.Name = "standaloneBarDockControlFileAction";
            standaloneBarDockControlFileAction.Size = new System.Drawing.Size(382, 31);
            standaloneBarDockControlFileAction.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(396, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 598);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(396, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 598);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(396, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 598);
            // 
            // imageList
            // 
            imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "connect-64.png");
            imageList.Images.SetKeyName(1, "Hudl-64.png");
            imageList.Images.SetKeyName(2, "Catapult-64.png");
            imageList.Images.SetKeyName(3, "QwikCut-64.png");
            imageList.Images.SetKeyName(4, "Learn2Win.png");
            imageList.Images.SetKeyName(5, "lantatra-logo-64.png");
            imageList.Images.SetKeyName(6, "GoArmyEdge-48.png");
            imageList.Images.SetKeyName(7, "GoRout-32.png");
            imageList.Images.SetKeyName(8, "HudlIQ-64.png");
            // 
            // bbtnBlank
            // 
            bbtnBlank.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            bbtnBlank.Caption = "Blank";
            bbtnBlank.Id = 1;
            bbtnBlank.Name = "bbtnBlank";
            bbtnBlank.ItemClick += bbtnBlank_ItemClick;
            // 
            // barEditItemDeleteType
            // 
            barEditItemDeleteType.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            barEditItemDeleteType.Edit = repositoryItemComboBoxDeleteType;
            barEditItemDeleteType.Id = 7;
            barEditItemDeleteType.ImageOptions.ImageIndex = 3;
            barEditItemDeleteType.Name = "barEditItemDeleteType";
            // 
            // repositoryItemComboBoxDeleteType
            // 
            repositoryItemComboBoxDeleteType.AutoHeight = false;
            repositoryItemComboBoxDeleteType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemComboBoxDeleteType.Items.AddRange(new object[] { "Leave", "Slide Up Page", "Slide Up Book" });
            repositoryItemComboBoxDeleteType.Name = "repositoryItemComboBoxDeleteType";
            // 
            // barButtonItemLeave
            // 
            barButtonItemLeave.Caption = "Leave";
            barButtonItemLeave.Id = 11;
            barButtonItemLeave.Name = "barButtonItemLeave";
            // 
            // barButtonItemSettings
            // 
            barButtonItemSettings.Caption = "Settings";
            barButtonItemSettings.Id = 14;
            barButtonItemSettings.Name = "barButtonItemSettings";
            barButtonItemSettings.ItemClick += barButtonItemSettings_ItemClick;
            // 
            // barButtonItemManagePlayLibraries
            // 
            barButtonItemManagePlayLibraries.Caption = "Manage Play Libraries";
            barButtonItemManagePlayLibraries.Id = 15;
            barButtonItemManagePlayLibraries.Name = "barButtonItemManagePlayLibraries";
            barButtonItemManagePlayLibraries.ItemClick += barButtonItemManagePlayLibraries_ItemClick;
            // 
            // barButtonItemManageTemplateLibraries
            // 
            barButtonItemManageTemplateLibraries.Caption = "Manage Template Libraries";
            barButtonItemManageTemplateLibraries.Id = 16;
            barButtonItemManageTemplateLibraries.Name = "barButtonItemManageTemplateLibraries";
            barButtonItemManageTemplateLibraries.ItemClick += barButtonItemManageTemplateLibraries_ItemClick;
            // 
            // barButtonItemInstallPackages
            // 
            barButtonItemInstallPackages.Caption = "Install Packages";
            barButtonItemInstallPackages.Id = 17;
            barButtonItemInstallPackages.Name = "barButtonItemInstallPackages";
            barButtonItemInstallPackages.ItemClick += InstallPackages_ItemClick;
            // 
            // barButtonItemSubmitTicket
            // 
            barButtonItemSubmitTicket.Caption = "Submit Support Ticket";
            barButtonItemSubmitTicket.Id = 18;
            barButtonItemSubmitTicket.Name = "barButtonItemSubmitTicket";
            barButtonItemSubmitTicket.ItemClick += barButtonItemSubmitTicket_ItemClick;
            // 
            // barButtonItemHelpCenter
            // 
            barButtonItemHelpCenter.Caption = "Knowledge Base";
            barButtonItemHelpCenter.Id = 19;
            barButtonItemHelpCenter.Name = "barButtonItemHelpCenter";
            barButtonItemHelpCenter.ItemClick += barButtonItemHelpCenter_ItemClick;
            // 
            // barButtonItemDeactivate
            // 
            barButtonItemDeactivate.Caption = "Deactivate";
            barButtonItemDeactivate.Id = 20;
            barButtonItemDeactivate.Name = "barButtonItemDeactivate";
            barButtonItemDeactivate.ItemClick += barButtonItemDeactivate_ItemClick;
            // 
            // barButtonItemViewInFolder
            // 
            barButtonItemViewInFolder.Caption = "View In Folder";
            barButtonItemViewInFolder.Id = 21;
            barButtonItemViewInFolder.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemViewInFolder.ImageOptions.SvgImage");
            barButtonItemViewInFolder.Name = "barButtonItemViewInFolder";
            barButtonItemViewInFolder.ItemClick += barButtonItemViewInFolder_ItemClick;
            // 
            // barButtonItemRename
            // 
            barButtonItemRename.Caption = "Rename";
            barButtonItemRename.Id = 22;
            barButtonItemRename.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemRename.ImageOptions.SvgImage");
            barButtonItemRename.Name = "barButtonItemRename";
            barButtonItemRename.ItemClick += barButtonItemRename_ItemClick;
            // 
            // barButtonItemOpenFolder
            // 
            barButtonItemOpenFolder.Caption = "Open Folder";
            barButtonItemOpenFolder.Id = 31;
            barButtonItemOpenFolder.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemOpenFolder.ImageOptions.SvgImage");
            barButtonItemOpenFolder.Name = "barButtonItemOpenFolder";
            barButtonItemOpenFolder.ItemClick += barButtonItemOpenFolder_ItemClick;
            // 
            // barButtonItemMakeLibrary
            // 
            barButtonItemMakeLibrary.Caption = "Make Library Shortcut";
            barButtonItemMakeLibrary.Id = 32;
            barButtonItemMakeLibrary.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemMakeLibrary.ImageOptions.SvgImage");
            barButtonItemMakeLibrary.Name = "barButtonItemMakeLibrary";
            barButtonItemMakeLibrary.ItemClick += barButtonItemMakeLibrary_ItemClick;
            // 
            // barListItemSortBy
            // 
            barListItemSortBy.Caption = "Sort By";
            barListItemSortBy.Id = 33;
            barListItemSortBy.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barListItemSortBy.ImageOptions.SvgImage");
            barListItemSortBy.Name = "barListItemSortBy";
            barListItemSortBy.ShowChecks = true;
            barListItemSortBy.Strings.AddRange(new object[] { "Name Ascending", "Name Descending", "Newest to Oldest", "Oldest to Newest" });
            barListItemSortBy.ListItemClick += barListItemSortBy_ListItemClick;
            // 
            // barButtonItemIntegrationHudl
            // 
            barButtonItemIntegrationHudl.Caption = "Hudl";
            barButtonItemIntegrationHudl.Id = 36;
            barButtonItemIntegrationHudl.ImageOptions.ImageIndex = 1;
            barButtonItemIntegrationHudl.Name = "barButtonItemIntegrationHudl";
            barButtonItemIntegrationHudl.ItemClick += barButtonItemIntegrationHudl_ItemClick;
            // 
            // barButtonItemIntegrationCatapult
            // 
            barButtonItemIntegrationCatapult.Caption = "Catapult";
            barButtonItemIntegrationCatapult.Id = 37;
            barButtonItemIntegrationCatapult.ImageOptions.ImageIndex = 2;
            barButtonItemIntegrationCatapult.Name = "barButtonItemIntegrationCatapult";
            barButtonItemIntegrationCatapult.ItemClick += barButtonItemIntegrationCatapult_ItemClick;
            // 
            // barButtonItemIntegrationQwikCut
            // 
            barButtonItemIntegrationQwikCut.Caption = "QwikCut";
            barButtonItemIntegrationQwikCut.Id = 38;
            barButtonItemIntegrationQwikCut.ImageOptions.ImageIndex = 3;
            barButtonItemIntegrationQwikCut.Name = "barButtonItemIntegrationQwikCut";
            barButtonItemIntegrationQwikCut.ItemClick += barButtonItemIntegrationQwikCut_ItemClick;
            // 
            // barButtonItemIntegrationHudlIq
            // 
            barButtonItemIntegrationHudlIq.Caption = "Hudl IQ";
            barButtonItemIntegrationHudlIq.Id = 75;
            barButtonItemIntegrationHudlIq.ImageOptions.ImageIndex = 8;
            barButtonItemIntegrationHudlIq.Name = "barButtonItemIntegrationHudlIq";
            barButtonItemIntegrationHudlIq.ItemClick += barButtonItemIntegrationHudlIq_ItemClick;
            // 
            // barButtonItemIntegrationLearnToWin
            // 
            barButtonItemIntegrationLearnToWin.Caption = "Learn To Win";
            barButtonItemIntegrationLearnToWin.Id = 39;
            barButtonItemIntegrationLearnToWin.ImageOptions.ImageIndex = 4;
            barButtonItemIntegrationLearnToWin.Name = "barButtonItemIntegrationLearnToWin";
            barButtonItemIntegrationLearnToWin.ItemClick += barButtonItemIntegrationLearnToWin_ItemClick;
            // 
            // barButtonItemIntegrationLANTATRA
            // 
            barButtonItemIntegrationLANTATRA.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemIntegrationLANTATRA.Caption = "LANTATRA";
            barButtonItemIntegrationLANTATRA.DropDownControl = popupMenuLANTATRA;
            barButtonItemIntegrationLANTATRA.Id = 40;
            barButtonItemIntegrationLANTATRA.ImageOptions.ImageIndex = 5;
            barButtonItemIntegrationLANTATRA.Name = "barButtonItemIntegrationLANTATRA";
            barButtonItemIntegrationLANTATRA.ItemClick += barButtonItemLANTATRAImport_ItemClick;
            // 
            // popupMenuLANTATRA
            // 
            popupMenuLANTATRA.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLANTATRAImport), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLANTATRADataFileSettings) });
            popupMenuLANTATRA.Manager = barManager;
            popupMenuLANTATRA.Name = "popupMenuLANTATRA";
            // 
            // barButtonItemLANTATRAImport
            // 
            barButtonItemLANTATRAImport.Caption = "Import";
            barButtonItemLANTATRAImport.Id = 46;
            barButtonItemLANTATRAImport.Name = "barButtonItemLANTATRAImport";
            barButtonItemLANTATRAImport.ItemClick += barButtonItemLANTATRAImport_ItemClick;
            // 
            // barButtonItemLANTATRADataFileSettings
            // 
            barButtonItemLANTATRADataFileSettings.Caption = "Data File Settings";
            barButtonItemLANTATRADataFileSettings.Id = 47;
            barButtonItemLANTATRADataFileSettings.Name = "barButtonItemLANTATRADataFileSettings";
            barButtonItemLANTATRADataFileSettings.ItemClick += barButtonItemLANTATRADataFileSettings_ItemClick;
            // 
            // barButtonItemIntegrationGoArmyEdge
            // 
            barButtonItemIntegrationGoArmyEdge.ActAsDropDown = true;
            barButtonItemIntegrationGoArmyEdge.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemIntegrationGoArmyEdge.Caption = "Go Army Edge";
            barButtonItemIntegrationGoArmyEdge.DropDownControl = popupMenuGAE;
            barButtonItemIntegrationGoArmyEdge.Id = 41;
            barButtonItemIntegrationGoArmyEdge.ImageOptions.ImageIndex = 6;
            barButtonItemIntegrationGoArmyEdge.Name = "barButtonItemIntegrationGoArmyEdge";
            // 
            // popupMenuGAE
            // 
            popupMenuGAE.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemGAEExport), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemGAEImport), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemGAESwapLineEnds, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemGAEShowHideLineEnds) });
            popupMenuGAE.Manager = barManager;
            popupMenuGAE.Name = "popupMenuGAE";
            // 
            // barButtonItemGAEExport
            // 
            barButtonItemGAEExport.Caption = "Export";
            barButtonItemGAEExport.Id = 44;
            barButtonItemGAEExport.Name = "barButtonItemGAEExport";
            barButtonItemGAEExport.ItemClick += barButtonItemGAEExport_ItemClick;
            // 
            // barButtonItemGAEImport
            // 
            barButtonItemGAEImport.Caption = "Import";
            barButtonItemGAEImport.Id = 45;
            barButtonItemGAEImport.Name = "barButtonItemGAEImport";
            barButtonItemGAEImport.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemGAEImport.ItemClick += barButtonItemGAEImport_ItemClick;
            // 
            // barButtonItemGAESwapLineEnds
            // 
            barButtonItemGAESwapLineEnds.Caption = "Swap Line Ends";
            barButtonItemGAESwapLineEnds.Id = 42;
            barButtonItemGAESwapLineEnds.Name = "barButtonItemGAESwapLineEnds";
            barButtonItemGAESwapLineEnds.ItemClick += barButtonItemGAESwapLineEnds_ItemClick;
            // 
            // barButtonItemGAEShowHideLineEnds
            // 
            barButtonItemGAEShowHideLineEnds.Caption = "Show/Hide Line Ends";
            barButtonItemGAEShowHideLineEnds.Id = 43;
            barButtonItemGAEShowHideLineEnds.Name = "barButtonItemGAEShowHideLineEnds";
            barButtonItemGAEShowHideLineEnds.ItemClick += barButtonItemGAEShowHideLineEnds_ItemClick;
            // 
            // barButtonItemIntegrationGoRout
            // 
            barButtonItemIntegrationGoRout.Caption = "GoRout";
            barButtonItemIntegrationGoRout.Id = 48;
            barButtonItemIntegrationGoRout.ImageOptions.ImageIndex = 7;
            barButtonItemIntegrationGoRout.Name = "barButtonItemIntegrationGoRout";
            barButtonItemIntegrationGoRout.ItemClick += barButtonItemIntegrationGoRout_ItemClick;
            // 
            // barButtonItemDownloadBackgrounds
            // 
            barButtonItemDownloadBackgrounds.Caption = "Download Backgrounds";
            barButtonItemDownloadBackgrounds.Id = 51;
            barButtonItemDownloadBackgrounds.Name = "barButtonItemDownloadBackgrounds";
            barButtonItemDownloadBackgrounds.ItemClick += barButtonItemDownloadBackgrounds_ItemClick;
            // 
            // barButtonItemInstallLANTATRAImportConfigurations
            // 
            barButtonItemInstallLANTATRAImportConfigurations.Caption = "Install LANTATRA Import Configurations";
            barButtonItemInstallLANTATRAImportConfigurations.Id = 52;
            barButtonItemInstallLANTATRAImportConfigurations.Name = "barButtonItemInstallLANTATRAImportConfigurations";
            barButtonItemInstallLANTATRAImportConfigurations.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemInstallLANTATRAImportConfigurations.ItemClick += barButtonItemInstallLANTATRAImportConfigurations_ItemClick;
            // 
            // barButtonItemLicenseDetails
            // 
            barButtonItemLicenseDetails.Caption = "License Details";
            barButtonItemLicenseDetails.Id = 53;
            barButtonItemLicenseDetails.Name = "barButtonItemLicenseDetails";
            barButtonItemLicenseDetails.ItemClick += barButtonItemLicenseDetails_ItemClick;
            // 
            // barButtonItemNewVersionAvailable
            // 
            barButtonItemNewVersionAvailable.Caption = "New Version Available";
            barButtonItemNewVersionAvailable.Id = 54;
            barButtonItemNewVersionAvailable.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemNewVersionAvailable.ImageOptions.SvgImage");
            barButtonItemNewVersionAvailable.Name = "barButtonItemNewVersionAvailable";
            toolTipItem3.Text = "Click to view release notes and download";
            superToolTip2.Items.Add(toolTipItem3);
            barButtonItemNewVersionAvailable.SuperTip = superToolTip2;
            barButtonItemNewVersionAvailable.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemNewVersionAvailable.ItemClick += barButtonItemNewVersionAvailable_ItemClick;
            // 
            // barButtonItemLicenseExpiringSoon
            // 
            barButtonItemLicenseExpiringSoon.Caption = "License Expiring Soon";
            barButtonItemLicenseExpiringSoon.Id = 55;
            barButtonItemLicenseExpiringSoon.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemLicenseExpiringSoon.ImageOptions.SvgImage");
            barButtonItemLicenseExpiringSoon.Name = "barButtonItemLicenseExpiringSoon";
            toolTipItem4.Text = "Your MileNor Playbook license is expiring soon!";
            superToolTip3.Items.Add(toolTipItem4);
            barButtonItemLicenseExpiringSoon.SuperTip = superToolTip3;
            barButtonItemLicenseExpiringSoon.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemLicenseExpiringSoon.ItemClick += barButtonItemLicenseExpiringSoon_ItemClick;
            // 
            // barButtonItemRefresh
            // 
            barButtonItemRefresh.Caption = "Refresh";
            barButtonItemRefresh.Id = 56;
            barButtonItemRefresh.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemRefresh.ImageOptions.SvgImage");
            barButtonItemRefresh.Name = "barButtonItemRefresh";
            barButtonItemRefresh.ItemClick += barButtonItemRefresh_ItemClick;
            // 
            // barButtonItemPackages
            // 
            barButtonItemPackages.Caption = "Packages";
            barButtonItemPackages.Id = 57;
            barButtonItemPackages.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemPackages.ImageOptions.SvgImage");
            barButtonItemPackages.Name = "barButtonItemPackages";
            barButtonItemPackages.ItemClick += barButtonItemPackages_ItemClick;
            // 
            // barButtonItemAddToAdvance
            // 
            barButtonItemAddToAdvance.Caption = "Add Folder Drawings to Advance";
            barButtonItemAddToAdvance.Id = 59;
            barButtonItemAddToAdvance.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemAddToAdvance.ImageOptions.SvgImage");
            barButtonItemAddToAdvance.Name = "barButtonItemAddToAdvance";
            barButtonItemAddToAdvance.ItemClick += barButtonItemAddToAdvance_ItemClick;
            // 
            // barButtonItemPlayLibrarySettings
            // 
            barButtonItemPlayLibrarySettings.Caption = "Play Library Settings";
            barButtonItemPlayLibrarySettings.Id = 60;
            barButtonItemPlayLibrarySettings.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemPlayLibrarySettings.ImageOptions.SvgImage");
            barButtonItemPlayLibrarySettings.Name = "barButtonItemPlayLibrarySettings";
            barButtonItemPlayLibrarySettings.ItemClick += barButtonItemPlayLibrarySettings_ItemClick;
            // 
            // barButtonItemIntegrationCatapultCutupGenerator
            // 
            barButtonItemIntegrationCatapultCutupGenerator.Caption = "Cutup Generator";
            barButtonItemIntegrationCatapultCutupGenerator.Id = 61;
            barButtonItemIntegrationCatapultCutupGenerator.Name = "barButtonItemIntegrationCatapultCutupGenerator";
            barButtonItemIntegrationCatapultCutupGenerator.ItemClick += barButtonItemIntegrationCatapultCutupGenerator_ItemClick;
            // 
            // barButtonItemIntegrationQwikCutCutupGenerator
            // 
            barButtonItemIntegrationQwikCutCutupGenerator.Caption = "Cutup Generator";
            barButtonItemIntegrationQwikCutCutupGenerator.Id = 62;
            barButtonItemIntegrationQwikCutCutupGenerator.Name = "barButtonItemIntegrationQwikCutCutupGenerator";
            barButtonItemIntegrationQwikCutCutupGenerator.ItemClick += barButtonItemIntegrationQwikCutCutupGenerator_ItemClick;
            // 
            // barButtonItemIntegrationHudlCutupGenerator
            // 
            barButtonItemIntegrationHudlCutupGenerator.Caption = "Cutup Generator";
            barButtonItemIntegrationHudlCutupGenerator.Id = 63;
            barButtonItemIntegrationHudlCutupGenerator.Name = "barButtonItemIntegrationHudlCutupGenerator";
            barButtonItemIntegrationHudlCutupGenerator.ItemClick += barButtonItemIntegrationHudlCutupGenerator_ItemClick;
            // 
            // barButtonItemIntegrationQwikCutMenu
            // 
            barButtonItemIntegrationQwikCutMenu.ActAsDropDown = true;
            barButtonItemIntegrationQwikCutMenu.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemIntegrationQwikCutMenu.Caption = "QuikCut";
            barButtonItemIntegrationQwikCutMenu.DropDownControl = popupMenuQwikCut;
            barButtonItemIntegrationQwikCutMenu.Id = 64;
            barButtonItemIntegrationQwikCutMenu.ImageOptions.ImageIndex = 3;
            barButtonItemIntegrationQwikCutMenu.Name = "barButtonItemIntegrationQwikCutMenu";
            // 
            // popupMenuQwikCut
            // 
            popupMenuQwikCut.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationQwikCutPlayLists), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationQwikCutCutupGenerator) });
            popupMenuQwikCut.Manager = barManager;
            popupMenuQwikCut.Name = "popupMenuQwikCut";
            // 
            // barButtonItemIntegrationQwikCutPlayLists
            // 
            barButtonItemIntegrationQwikCutPlayLists.Caption = "Play Lists";
            barButtonItemIntegrationQwikCutPlayLists.Id = 65;
            barButtonItemIntegrationQwikCutPlayLists.Name = "barButtonItemIntegrationQwikCutPlayLists";
            barButtonItemIntegrationQwikCutPlayLists.ItemClick += barButtonItemIntegrationQwikCut_ItemClick;
            // 
            // barButtonItemIntegrationHudlMenu
            // 
            barButtonItemIntegrationHudlMenu.ActAsDropDown = true;
            barButtonItemIntegrationHudlMenu.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemIntegrationHudlMenu.Caption = "Hudl";
            barButtonItemIntegrationHudlMenu.DropDownControl = popupMenuHudl;
            barButtonItemIntegrationHudlMenu.Id = 66;
            barButtonItemIntegrationHudlMenu.ImageOptions.ImageIndex = 1;
            barButtonItemIntegrationHudlMenu.Name = "barButtonItemIntegrationHudlMenu";
            // 
            // popupMenuHudl
            // 
            popupMenuHudl.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationHudlPlayLists), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationHudlCutupGenerator) });
            popupMenuHudl.Manager = barManager;
            popupMenuHudl.Name = "popupMenuHudl";
            // 
            // barButtonItemIntegrationHudlPlayLists
            // 
            barButtonItemIntegrationHudlPlayLists.Caption = "Play Lists";
            barButtonItemIntegrationHudlPlayLists.Id = 67;
            barButtonItemIntegrationHudlPlayLists.Name = "barButtonItemIntegrationHudlPlayLists";
            barButtonItemIntegrationHudlPlayLists.ItemClick += barButtonItemIntegrationHudl_ItemClick;
            // 
            // barButtonItemIntegrationCatapultMenu
            // 
            barButtonItemIntegrationCatapultMenu.ActAsDropDown = true;
            barButtonItemIntegrationCatapultMenu.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemIntegrationCatapultMenu.Caption = "Catapult";
            barButtonItemIntegrationCatapultMenu.DropDownControl = popupMenuCatapult;
            barButtonItemIntegrationCatapultMenu.Id = 68;
            barButtonItemIntegrationCatapultMenu.ImageOptions.ImageIndex = 2;
            barButtonItemIntegrationCatapultMenu.Name = "barButtonItemIntegrationCatapultMenu";
            // 
            // popupMenuCatapult
            // 
            popupMenuCatapult.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationCatapultPlayLists), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationCatapultCutupGenerator) });
            popupMenuCatapult.Manager = barManager;
            popupMenuCatapult.Name = "popupMenuCatapult";
            // 
            // barButtonItemIntegrationCatapultPlayLists
            // 
            barButtonItemIntegrationCatapultPlayLists.Caption = "Play Lists";
            barButtonItemIntegrationCatapultPlayLists.Id = 69;
            barButtonItemIntegrationCatapultPlayLists.Name = "barButtonItemIntegrationCatapultPlayLists";
            barButtonItemIntegrationCatapultPlayLists.ItemClick += barButtonItemIntegrationCatapult_ItemClick;
            // 
            // barButtonItemInstallCutupDefinitions
            // 
            barButtonItemInstallCutupDefinitions.Caption = "Install Cutup Definitions";
            barButtonItemInstallCutupDefinitions.Id = 70;
            barButtonItemInstallCutupDefinitions.Name = "barButtonItemInstallCutupDefinitions";
            barButtonItemInstallCutupDefinitions.ItemClick += barButtonItemInstallCutupDefinitions_ItemClick;
            // 
            // barButtonItemPlaybookDiagnostics
            // 
            barButtonItemPlaybookDiagnostics.Caption = "Playbook Diagnostics";
            barButtonItemPlaybookDiagnostics.Id = 71;
            barButtonItemPlaybookDiagnostics.Name = "barButtonItemPlaybookDiagnostics";
            barButtonItemPlaybookDiagnostics.ItemClick += barButtonItemPlaybookDiagnostics_ItemClick;
            // 
            // barButtonItemBackupSettings
            // 
            barButtonItemBackupSettings.Caption = "Backup Your JALRITEC Settings…";
            barButtonItemBackupSettings.Id = 72;
            barButtonItemBackupSettings.Name = "barButtonItemBackupSettings";
            barButtonItemBackupSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemBackupSettings.ItemClick += barButtonItemBackupSettings_ItemClick;
            // 
            // barButtonItemRestoreSettings
            // 
            barButtonItemRestoreSettings.Caption = "Restore Your JALRITEC Settings…";
            barButtonItemRestoreSettings.Id = 73;
            barButtonItemRestoreSettings.Name = "barButtonItemRestoreSettings";
            barButtonItemRestoreSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemRestoreSettings.ItemClick += barButtonItemRestoreSettings_ItemClick;
            // 
            // barButtonItemReleaseNotes
            // 
            barButtonItemReleaseNotes.Caption = "Release Notes";
            barButtonItemReleaseNotes.Id = 74;
            barButtonItemReleaseNotes.Name = "barButtonItemReleaseNotes";
            barButtonItemReleaseNotes.ItemClick += barButtonItemReleaseNotes_ItemClick;
            // 
            // riSearch
            // 
            riSearch.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            riSearch.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete) });
            riSearch.ContextImageOptions.Image = (System.Drawing.Image)resources.GetObject("riSearch.ContextImageOptions.Image");
            riSearch.EditValueChangedDelay = 500;
            riSearch.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            riSearch.Name = "riSearch";
            riSearch.ButtonClick += riSearch_ButtonClick;
            riSearch.EditValueChanged += riSearch_EditValueChanged;
            // 
            // lbItems
            // 
            lbItems.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            lbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            lbItems.ImageList = svgImageCollection;
            lbItems.ItemHeight = 24;
            lbItems.Location = new System.Drawing.Point(0, 37);
            lbItems.Name = "lbItems";
            barManager.SetPopupContextMenu(lbItems, popupMenuItems);
            lbItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            lbItems.Size = new System.Drawing.Size(382, 159);
            lbItems.TabIndex = 1;
            lbItems.ToolTipController = toolTipController;
            lbItems.SelectedValueChanged += lbItems_SelectedValueChanged;
            lbItems.DoubleClick += lbItems_DoubleClick;
            lbItems.MouseDown += lbItems_MouseDown;
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("image", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.image"));
            svgImageCollection.Add("microsoft-excel", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-excel"));
            svgImageCollection.Add("microsoft-powerpoint", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-powerpoint"));
            svgImageCollection.Add("microsoft-visio", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-visio"));
            svgImageCollection.Add("microsoft-word", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-word"));
            svgImageCollection.Add("blank", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.blank"));
            svgImageCollection.Add("video", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.video"));
            // 
            // popupMenuItems
            // 
            popupMenuItems.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemViewInFolder), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRename), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemEditPlay, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSaveAs), new DevExpress.XtraBars.LinkPersistInfo(barListItemSortBy, true) });
            popupMenuItems.Manager = barManager;
            popupMenuItems.Name = "popupMenuItems";
            // 
            // flowLayoutPanelActionMenu
            // 
            flowLayoutPanelActionMenu.AutoSize = true;
            flowLayoutPanelActionMenu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanelActionMenu.Controls.Add(ddnbtnMessage);
            flowLayoutPanelActionMenu.Controls.Add(ddbtnSupport);
            flowLayoutPanelActionMenu.Controls.Add(ddbtnSettings);
            flowLayoutPanelActionMenu.Controls.Add(ddnbtnEditTemplate);
            flowLayoutPanelActionMenu.Controls.Add(ddbtnLibraries);
            flowLayoutPanelActionMenu.Controls.Add(ddnbtnIntegrations);
            flowLayoutPanelActionMenu.Controls.Add(ddnbtnExportPartner);
            flowLayoutPanelActionMenu.Controls.Add(ddnbtnIntegration);
            flowLayoutPanelActionMenu.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanelActionMenu.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flowLayoutPanelActionMenu.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanelActionMenu.Name = "flowLayoutPanelActionMenu";
            flowLayoutPanelActionMenu.Size = new System.Drawing.Size(386, 42);
            flowLayoutPanelActionMenu.TabIndex = 5;
            // 
            // ddnbtnMessage
            // 
            ddnbtnMessage.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddnbtnMessage.DropDownControl = popupMenuMessage;
            ddnbtnMessage.ImageOptions.ImageList = imageList;
            ddnbtnMessage.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddnbtnMessage.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddnbtnMessage.ImageOptions.SvgImage");
            ddnbtnMessage.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddnbtnMessage.Location = new System.Drawing.Point(347, 3);
            ddnbtnMessage.MenuManager = barManager;
            ddnbtnMessage.Name = "ddnbtnMessage";
            ddnbtnMessage.Size = new System.Drawing.Size(36, 36);
            ddnbtnMessage.TabIndex = 13;
            ddnbtnMessage.ToolTip = "Important Message";
            ddnbtnMessage.Visible = false;
            // 
            // popupMenuMessage
            // 
            popupMenuMessage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemNewVersionAvailable), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLicenseExpiringSoon) });
            popupMenuMessage.Manager = barManager;
            popupMenuMessage.Name = "popupMenuMessage";
            // 
            // ddbtnSupport
            // 
            ddbtnSupport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ddbtnSupport.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddbtnSupport.DropDownControl = popupMenuSupport;
            ddbtnSupport.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddbtnSupport.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddbtnSupport.ImageOptions.SvgImage");
            ddbtnSupport.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddbtnSupport.Location = new System.Drawing.Point(305, 3);
            ddbtnSupport.MenuManager = barManager;
            ddbtnSupport.Name = "ddbtnSupport";
            ddbtnSupport.Size = new System.Drawing.Size(36, 36);
            ddbtnSupport.TabIndex = 5;
            ddbtnSupport.ToolTip = "Support";
            // 
            // popupMenuSupport
            // 
            popupMenuSupport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSubmitTicket), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemHelpCenter), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLicenseDetails), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemReleaseNotes), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPlaybookDiagnostics), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemBackupSettings, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRestoreSettings), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemDeactivate, true) });
            popupMenuSupport.Manager = barManager;
            popupMenuSupport.Name = "popupMenuSupport";
            // 
            // ddbtnSettings
            // 
            ddbtnSettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ddbtnSettings.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddbtnSettings.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddbtnSettings.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddbtnSettings.ImageOptions.SvgImage");
            ddbtnSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddbtnSettings.Location = new System.Drawing.Point(263, 3);
            ddbtnSettings.MenuManager = barManager;
            ddbtnSettings.Name = "ddbtnSettings";
            ddbtnSettings.Size = new System.Drawing.Size(36, 36);
            ddbtnSettings.TabIndex = 3;
            ddbtnSettings.ToolTip = "Settings";
            ddbtnSettings.Click += ddbtnSettings_Click;
            // 
            // ddnbtnEditTemplate
            // 
            ddnbtnEditTemplate.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddnbtnEditTemplate.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddnbtnEditTemplate.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddnbtnEditTemplate.ImageOptions.SvgImage");
            ddnbtnEditTemplate.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddnbtnEditTemplate.Location = new System.Drawing.Point(221, 3);
            ddnbtnEditTemplate.MenuManager = barManager;
            ddnbtnEditTemplate.Name = "ddnbtnEditTemplate";
            ddnbtnEditTemplate.Size = new System.Drawing.Size(36, 36);
            ddnbtnEditTemplate.TabIndex = 9;
            ddnbtnEditTemplate.ToolTip = "Open Template Editor";
            ddnbtnEditTemplate.Click += ddnbtnEditTemplate_Click;
            // 
            // ddbtnLibraries
            // 
            ddbtnLibraries.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ddbtnLibraries.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddbtnLibraries.DropDownControl = popupMenuLibraries;
            ddbtnLibraries.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddbtnLibraries.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddbtnLibraries.ImageOptions.SvgImage");
            ddbtnLibraries.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddbtnLibraries.Location = new System.Drawing.Point(179, 3);
            ddbtnLibraries.MenuManager = barManager;
            ddbtnLibraries.Name = "ddbtnLibraries";
            ddbtnLibraries.Size = new System.Drawing.Size(36, 36);
            ddbtnLibraries.TabIndex = 4;
            ddbtnLibraries.ToolTip = "Libraries";
            // 
            // popupMenuLibraries
            // 
            popupMenuLibraries.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemManagePlayLibraries), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemManageTemplateLibraries), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemDownloadBackgrounds), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemInstallLANTATRAImportConfigurations), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemInstallCutupDefinitions), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemInstallPackages, true) });
            popupMenuLibraries.Manager = barManager;
            popupMenuLibraries.Name = "popupMenuLibraries";
            // 
            // ddnbtnIntegrations
            // 
            ddnbtnIntegrations.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddnbtnIntegrations.DropDownControl = popupMenuIntegrations;
            ddnbtnIntegrations.ImageOptions.ImageList = svgImageCollection;
            ddnbtnIntegrations.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddnbtnIntegrations.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ddnbtnIntegrations.ImageOptions.SvgImage");
            ddnbtnIntegrations.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddnbtnIntegrations.Location = new System.Drawing.Point(137, 3);
            ddnbtnIntegrations.MenuManager = barManager;
            ddnbtnIntegrations.Name = "ddnbtnIntegrations";
            ddnbtnIntegrations.Size = new System.Drawing.Size(36, 36);
            ddnbtnIntegrations.TabIndex = 10;
            ddnbtnIntegrations.ToolTip = "Open a JALRITEC Partner Integration Tool";
            ddnbtnIntegrations.Visible = false;
            // 
            // popupMenuIntegrations
            // 
            popupMenuIntegrations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPackages), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationCatapultMenu), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationCatapult), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationLANTATRA), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationHudlMenu), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationHudl), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationQwikCutMenu), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationQwikCut), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationHudlIq), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationGoArmyEdge), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationLearnToWin), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemIntegrationGoRout) });
            popupMenuIntegrations.Manager = barManager;
            popupMenuIntegrations.Name = "popupMenuIntegrations";
            // 
            // ddnbtnExportPartner
            // 
            ddnbtnExportPartner.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddnbtnExportPartner.ImageOptions.ImageIndex = 0;
            ddnbtnExportPartner.ImageOptions.ImageList = imageList;
            ddnbtnExportPartner.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddnbtnExportPartner.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddnbtnExportPartner.Location = new System.Drawing.Point(95, 3);
            ddnbtnExportPartner.MenuManager = barManager;
            ddnbtnExportPartner.Name = "ddnbtnExportPartner";
            ddnbtnExportPartner.Size = new System.Drawing.Size(36, 36);
            ddnbtnExportPartner.TabIndex = 12;
            ddnbtnExportPartner.ToolTip = "Open a JALRITEC Partnerr";
            ddnbtnExportPartner.Visible = false;
            // 
            // ddnbtnIntegration
            // 
            ddnbtnIntegration.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            ddnbtnIntegration.ImageOptions.ImageIndex = 0;
            ddnbtnIntegration.ImageOptions.ImageList = imageList;
            ddnbtnIntegration.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            ddnbtnIntegration.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            ddnbtnIntegration.Location = new System.Drawing.Point(53, 3);
            ddnbtnIntegration.MenuManager = barManager;
            ddnbtnIntegration.Name = "ddnbtnIntegration";
            ddnbtnIntegration.Size = new System.Drawing.Size(36, 36);
            ddnbtnIntegration.TabIndex = 11;
            ddnbtnIntegration.ToolTip = "Open a JALRITEC Integration";
            ddnbtnIntegration.Visible = false;
            ddnbtnIntegration.Click += ddnbtnIntegration_Click;
            // 
            // panelControlItems
            // 
            panelControlItems.Controls.Add(panelControlFiles);
            panelControlItems.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControlItems.Location = new System.Drawing.Point(0, 0);
            panelControlItems.Name = "panelControlItems";
            panelControlItems.Size = new System.Drawing.Size(386, 236);
            panelControlItems.TabIndex = 1;
            // 
            // panelControlFiles
            // 
            panelControlFiles.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlFiles.Controls.Add(lbItems);
            panelControlFiles.Controls.Add(standaloneBarDockControlFileAction);
            panelControlFiles.Controls.Add(panelControlSearch);
            panelControlFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControlFiles.Location = new System.Drawing.Point(2, 2);
            panelControlFiles.Name = "panelControlFiles";
            panelControlFiles.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            panelControlFiles.Size = new System.Drawing.Size(382, 232);
            panelControlFiles.TabIndex = 6;
            // 
            // panelControlSearch
            // 
            panelControlSearch.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlSearch.Controls.Add(txtSearch);
            panelControlSearch.Controls.Add(labelControl1);
            panelControlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            panelControlSearch.Location = new System.Drawing.Point(0, 0);
            panelControlSearch.Name = "panelControlSearch";
            panelControlSearch.Size = new System.Drawing.Size(382, 37);
            panelControlSearch.TabIndex = 4;
            // 
            // txtSearch
            // 
            txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtSearch.Location = new System.Drawing.Point(196, 3);
            txtSearch.MenuManager = barManager;
            txtSearch.Name = "txtSearch";
            txtSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete) });
            txtSearch.Properties.ContextImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("txtSearch.Properties.ContextImageOptions.SvgImage");
            txtSearch.Properties.ContextImageOptions.SvgImageSize = new System.Drawing.Size(12, 12);
            txtSearch.Properties.EditValueChangedDelay = 500;
            txtSearch.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            txtSearch.Properties.ButtonClick += txtSearch_Properties_ButtonClick;
            txtSearch.Properties.EditValueChanged += txtSearch_Properties_EditValueChanged;
            txtSearch.Size = new System.Drawing.Size(183, 20);
            txtSearch.TabIndex = 8;
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(6, 9);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(44, 13);
            labelControl1.TabIndex = 7;
            labelControl1.Text = "Drawings";
            // 
            // searchBar
            // 
            searchBar.BarItemVertIndent = 10;
            searchBar.BarName = "Search";
            searchBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            searchBar.DockCol = 0;
            searchBar.DockRow = 0;
            searchBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            searchBar.FloatLocation = new System.Drawing.Point(229, 338);
            searchBar.OptionsBar.AllowQuickCustomization = false;
            searchBar.OptionsBar.DisableClose = true;
            searchBar.OptionsBar.DisableCustomization = true;
            searchBar.OptionsBar.DrawBorder = false;
            searchBar.OptionsBar.DrawDragBorder = false;
            searchBar.OptionsBar.UseWholeRow = true;
            searchBar.Text = "searchBar";
            // 
            // popupMenuSettings
            // 
            popupMenuSettings.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSettings), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemManagePlayLibraries, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemManageTemplateLibraries), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemInstallPackages), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSubmitTicket, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemHelpCenter), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemDeactivate) });
            popupMenuSettings.Manager = barManager;
            popupMenuSettings.Name = "popupMenuSettings";
            // 
            // barSubItem1
            // 
            barSubItem1.Caption = "Sort By";
            barSubItem1.Id = 25;
            barSubItem1.Name = "barSubItem1";
            // 
            // barSubItemClearOptions
            // 
            barSubItemClearOptions.Caption = "Clear Options";
            barSubItemClearOptions.Id = 5;
            barSubItemClearOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLeave), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSlideUpPage), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSlideUpBook) });
            barSubItemClearOptions.Name = "barSubItemClearOptions";
            // 
            // panelControl
            // 
            panelControl.Controls.Add(tableLayoutPanel);
            panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl.Location = new System.Drawing.Point(0, 0);
            panelControl.Name = "panelControl";
            panelControl.Size = new System.Drawing.Size(396, 598);
            panelControl.TabIndex = 1;
            // 
            // popupMenuFolders
            // 
            popupMenuFolders.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemOpenFolder), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRefresh), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemMakeLibrary, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddToAdvance, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPlayLibrarySettings) });
            popupMenuFolders.Manager = barManager;
            popupMenuFolders.Name = "popupMenuFolders";
            // 
            // PlaySelectorPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "PlaySelectorPage";
            Size = new System.Drawing.Size(396, 598);
            tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlMain).EndInit();
            panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel1).EndInit();
            splitContainerControl.Panel1.ResumeLayout(false);
            splitContainerControl.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel2).EndInit();
            splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlFolderSelector).EndInit();
            panelControlFolderSelector.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlFolders).EndInit();
            panelControlFolders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tlFolders).EndInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollectionState).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbLibraries.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuAdd).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuClearSlideItems).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuEditAndAdd).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuCopyAndAdd).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuClipboard).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBoxDeleteType).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuLANTATRA).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuGAE).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuQwikCut).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuHudl).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuCatapult).EndInit();
            ((System.ComponentModel.ISupportInitialize)riSearch).EndInit();
            ((System.ComponentModel.ISupportInitialize)lbItems).EndInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuItems).EndInit();
            flowLayoutPanelActionMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)popupMenuMessage).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuSupport).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuLibraries).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuIntegrations).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControlItems).EndInit();
            panelControlItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlFiles).EndInit();
            panelControlFiles.ResumeLayout(false);
            panelControlFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlSearch).EndInit();
            panelControlSearch.ResumeLayout(false);
            panelControlSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtSearch.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuSettings).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl).EndInit();
            panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)popupMenuFolders).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
