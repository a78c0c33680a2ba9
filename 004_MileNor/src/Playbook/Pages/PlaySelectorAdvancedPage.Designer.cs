namespace MileNor.Playbook.Pages
{
	partial class PlaySelectorAdvancedPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAddFromPage;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAddFromDocument;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAddFromPlaybook;
		private DevExpress.XtraBars.PopupMenu popupMenuAddFrom;
		private DevExpress.XtraBars.BarButtonItem barButtonItemPlays;
		private DevExpress.XtraBars.BarButtonItem barButtonItemRemoveSelected;
		private DevExpress.XtraBars.BarButtonItem barButtonItemRemoveAll;
		private DevExpress.XtraBars.PopupMenu popupMenuPlays;
		private DevExpress.XtraBars.BarButtonItem barButtonItemUpdatePage;
		private DevExpress.XtraBars.BarButtonItem barButtonItemUpdateDocument;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAddToDocument;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAddFromLibrary;
		private DevExpress.XtraBars.Bar barAdvance;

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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaySelectorAdvancedPage));
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            btnDone = new DevExpress.XtraEditors.SimpleButton();
            titleLabel = new DevExpress.XtraEditors.LabelControl();
            pageHeader = new MileNor.Core.Controls.PageHeader();
            panelControlMain = new DevExpress.XtraEditors.PanelControl();
            panelControl2 = new DevExpress.XtraEditors.PanelControl();
            lbItemsAdvanced = new DevExpress.XtraEditors.ImageListBoxControl();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            toolTipController = new DevExpress.Utils.ToolTipController(components);
            standaloneBarDockControlAdvanced = new DevExpress.XtraBars.StandaloneBarDockControl();
            barManager = new DevExpress.XtraBars.BarManager(components);
            popupMenuItems = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemViewInFolder = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRename = new DevExpress.XtraBars.BarButtonItem();
            barFileActions = new DevExpress.XtraBars.Bar();
            barButtonItemAddFrom = new DevExpress.XtraBars.BarButtonItem();
            popupMenuAddFrom = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemAddFromLibrary = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddFromPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddFromDocument = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddFromPlaybook = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemImageFiles = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddFromPDFFile = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddFromList = new DevExpress.XtraBars.BarButtonItem();
            bbtnBlank = new DevExpress.XtraBars.BarButtonItem();
            standaloneBarDockControlFileAction = new DevExpress.XtraBars.StandaloneBarDockControl();
            barAdvance = new DevExpress.XtraBars.Bar();
            barButtonItemPlays = new DevExpress.XtraBars.BarButtonItem();
            popupMenuPlays = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemUpdatePage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemUpdateDocument = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddToDocument = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRemoveSelected = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRemoveAll = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            panelControlItems = new DevExpress.XtraEditors.PanelControl();
            svgImageCollectionState = new DevExpress.Utils.SvgImageCollection(components);
            barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            barSubItemClearOptions = new DevExpress.XtraBars.BarSubItem();
            panelControl = new DevExpress.XtraEditors.PanelControl();
            behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            bar1 = new DevExpress.XtraBars.Bar();
            tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControlMain).BeginInit();
            panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl2).BeginInit();
            panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lbItemsAdvanced).BeginInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuItems).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuAddFrom).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuPlays).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControlItems).BeginInit();
            panelControlItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)svgImageCollectionState).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl).BeginInit();
            panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)behaviorManager).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(panelControl1, 0, 1);
            tableLayoutPanel.Controls.Add(pageHeader, 0, 0);
            tableLayoutPanel.Controls.Add(panelControlMain, 0, 2);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel.Location = new System.Drawing.Point(2, 2);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 3;
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.Size = new System.Drawing.Size(380, 531);
            tableLayoutPanel.TabIndex = 0;
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(btnDone);
            panelControl1.Controls.Add(titleLabel);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl1.Location = new System.Drawing.Point(3, 53);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(374, 36);
            panelControl1.TabIndex = 6;
            // 
            // btnDone
            // 
            btnDone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDone.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnDone.Appearance.Options.UseFont = true;
            btnDone.Location = new System.Drawing.Point(310, 5);
            btnDone.Name = "btnDone";
            btnDone.Size = new System.Drawing.Size(59, 26);
            btnDone.TabIndex = 1;
            btnDone.Text = "Done";
            btnDone.Click += btnDone_Click;
            // 
            // titleLabel
            // 
            titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            titleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            titleLabel.Location = new System.Drawing.Point(8, 9);
            titleLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(297, 19);
            titleLabel.TabIndex = 1;
            titleLabel.Text = "ADVANCED";
            // 
            // pageHeader
            // 
            pageHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pageHeader.Location = new System.Drawing.Point(3, 3);
            pageHeader.Name = "pageHeader";
            pageHeader.Readonly = true;
            pageHeader.Size = new System.Drawing.Size(374, 44);
            pageHeader.TabIndex = 0;
            // 
            // panelControlMain
            // 
            panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControlMain.Controls.Add(panelControl2);
            panelControlMain.Controls.Add(standaloneBarDockControlAdvanced);
            panelControlMain.Controls.Add(panelControlItems);
            panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControlMain.Location = new System.Drawing.Point(3, 95);
            panelControlMain.Name = "panelControlMain";
            panelControlMain.Size = new System.Drawing.Size(374, 433);
            panelControlMain.TabIndex = 1;
            // 
            // panelControl2
            // 
            panelControl2.Controls.Add(lbItemsAdvanced);
            panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl2.Location = new System.Drawing.Point(0, 34);
            panelControl2.Name = "panelControl2";
            panelControl2.Size = new System.Drawing.Size(374, 368);
            panelControl2.TabIndex = 2;
            // 
            // lbItemsAdvanced
            // 
            lbItemsAdvanced.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbItemsAdvanced.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            lbItemsAdvanced.ImageList = svgImageCollection;
            lbItemsAdvanced.ItemHeight = 24;
            lbItemsAdvanced.Location = new System.Drawing.Point(8, 6);
            lbItemsAdvanced.Name = "lbItemsAdvanced";
            barManager.SetPopupContextMenu(lbItemsAdvanced, popupMenuItems);
            lbItemsAdvanced.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            lbItemsAdvanced.ShowFocusRect = false;
            lbItemsAdvanced.Size = new System.Drawing.Size(361, 356);
            lbItemsAdvanced.TabIndex = 1;
            lbItemsAdvanced.ToolTipController = toolTipController;
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("image", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.image"));
            svgImageCollection.Add("microsoft-excel", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-excel"));
            svgImageCollection.Add("microsoft-powerpoint", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-powerpoint"));
            svgImageCollection.Add("microsoft-visio", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-visio"));
            svgImageCollection.Add("microsoft-word", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-word"));
            svgImageCollection.Add("blank", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.blank"));
            svgImageCollection.Add("pdf", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.pdf"));
            svgImageCollection.Add("milenor-logo", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.milenor-logo"));
            svgImageCollection.Add("library", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.library"));
            svgImageCollection.Add("page", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.page"));
            svgImageCollection.Add("pages", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.pages"));
            // 
            // toolTipController
            // 
            toolTipController.RoundRadius = 15;
            toolTipController.GetActiveObjectInfo += toolTipController_GetActiveObjectInfo;
            toolTipController.BeforeShow += toolTipController_BeforeShow;
            // 
            // standaloneBarDockControlAdvanced
            // 
            standaloneBarDockControlAdvanced.CausesValidation = false;
            standaloneBarDockControlAdvanced.Dock = System.Windows.Forms.DockStyle.Bottom;
            standaloneBarDockControlAdvanced.Location = new System.Drawing.Point(0, 402);
            standaloneBarDockControlAdvanced.Manager = barManager;
            standaloneBarDockControlAdvanced.Name = "standaloneBarDockControlAdvanced";
            standaloneBarDockControlAdvanced.Size = new System.Drawing.Size(374, 31);
            standaloneBarDockControlAdvanced.Text = "standaloneBarDockControl1";
            // 
            // barManager
            // 
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { barFileActions, barAdvance });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockControls.Add(standaloneBarDockControlFileAction);
            barManager.DockControls.Add(standaloneBarDockControlAdvanced);
            barManager.Form = this;
            barManager.Images = svgImageCollection;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { bbtnBlank, barButtonItemAddFrom, barButtonItemAddFromPage, barButtonItemAddFromDocument, barButtonItemAddFromPlaybook, barButtonItemPlays, barButtonItemRemoveSelected, barButtonItemRemoveAll, barButtonItemUpdatePage, barButtonItemUpdateDocument, barButtonItemAddToDocument, barButtonItemAddFromLibrary, barButtonItemImageFiles, barButtonItemRename, barButtonItemViewInFolder, barButtonItemAddFromPDFFile, barButtonItemAddFromList });
            barManager.MaxItemId = 55;
            // 
            // popupMenuItems
            // 
            popupMenuItems.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemViewInFolder), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRename) });
            popupMenuItems.Manager = barManager;
            popupMenuItems.Name = "popupMenuItems";
            popupMenuItems.BeforePopup += popupMenuItems_BeforePopup;
            // 
            // barButtonItemViewInFolder
            // 
            barButtonItemViewInFolder.Caption = "View In Folder";
            barButtonItemViewInFolder.Id = 52;
            barButtonItemViewInFolder.Name = "barButtonItemViewInFolder";
            barButtonItemViewInFolder.ItemClick += barButtonItemViewInFolder_ItemClick;
            // 
            // barButtonItemRename
            // 
            barButtonItemRename.Caption = "Rename";
            barButtonItemRename.Id = 51;
            barButtonItemRename.Name = "barButtonItemRename";
            barButtonItemRename.ItemClick += barButtonItemRename_ItemClick;
            // 
            // barFileActions
            // 
            barFileActions.BarItemVertIndent = 8;
            barFileActions.BarName = "File Actions";
            barFileActions.DockCol = 0;
            barFileActions.DockRow = 0;
            barFileActions.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barFileActions.FloatLocation = new System.Drawing.Point(336, 517);
            barFileActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFrom), new DevExpress.XtraBars.LinkPersistInfo(bbtnBlank) });
            barFileActions.OptionsBar.DisableClose = true;
            barFileActions.OptionsBar.DisableCustomization = true;
            barFileActions.OptionsBar.DrawBorder = false;
            barFileActions.OptionsBar.DrawDragBorder = false;
            barFileActions.OptionsBar.MultiLine = true;
            barFileActions.OptionsBar.UseWholeRow = true;
            barFileActions.StandaloneBarDockControl = standaloneBarDockControlFileAction;
            barFileActions.Text = "File Actions";
            // 
            // barButtonItemAddFrom
            // 
            barButtonItemAddFrom.ActAsDropDown = true;
            barButtonItemAddFrom.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            barButtonItemAddFrom.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemAddFrom.Caption = "Add Files";
            barButtonItemAddFrom.DropDownControl = popupMenuAddFrom;
            barButtonItemAddFrom.Id = 37;
            barButtonItemAddFrom.Name = "barButtonItemAddFrom";
            // 
            // popupMenuAddFrom
            // 
            popupMenuAddFrom.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFromLibrary), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFromList), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFromPage), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFromDocument), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFromPlaybook), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemImageFiles), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFromPDFFile) });
            popupMenuAddFrom.Manager = barManager;
            popupMenuAddFrom.Name = "popupMenuAddFrom";
            // 
            // barButtonItemAddFromLibrary
            // 
            barButtonItemAddFromLibrary.Caption = "Play Library";
            barButtonItemAddFromLibrary.Id = 49;
            barButtonItemAddFromLibrary.ImageOptions.ImageIndex = 8;
            barButtonItemAddFromLibrary.Name = "barButtonItemAddFromLibrary";
            barButtonItemAddFromLibrary.ItemClick += barButtonItemAddFromLibrary_ItemClick;
            // 
            // barButtonItemAddFromPage
            // 
            barButtonItemAddFromPage.Caption = "Page";
            barButtonItemAddFromPage.Id = 39;
            barButtonItemAddFromPage.ImageOptions.ImageIndex = 9;
            barButtonItemAddFromPage.Name = "barButtonItemAddFromPage";
            barButtonItemAddFromPage.ItemClick += barButtonItemAddFromPage_ItemClick;
            // 
            // barButtonItemAddFromDocument
            // 
            barButtonItemAddFromDocument.Caption = "Document";
            barButtonItemAddFromDocument.Id = 40;
            barButtonItemAddFromDocument.ImageOptions.ImageIndex = 10;
            barButtonItemAddFromDocument.Name = "barButtonItemAddFromDocument";
            barButtonItemAddFromDocument.ItemClick += barButtonItemAddFromDocument_ItemClick;
            // 
            // barButtonItemAddFromPlaybook
            // 
            barButtonItemAddFromPlaybook.Caption = "Playbook";
            barButtonItemAddFromPlaybook.Id = 41;
            barButtonItemAddFromPlaybook.ImageOptions.ImageIndex = 7;
            barButtonItemAddFromPlaybook.Name = "barButtonItemAddFromPlaybook";
            barButtonItemAddFromPlaybook.ItemClick += barButtonItemAddFromPlaybook_ItemClick;
            // 
            // barButtonItemImageFiles
            // 
            barButtonItemImageFiles.Caption = "Images";
            barButtonItemImageFiles.Id = 50;
            barButtonItemImageFiles.ImageOptions.ImageIndex = 0;
            barButtonItemImageFiles.Name = "barButtonItemImageFiles";
            barButtonItemImageFiles.ItemClick += barButtonItemImageFiles_ItemClick;
            // 
            // barButtonItemAddFromPDFFile
            // 
            barButtonItemAddFromPDFFile.Caption = "PDF";
            barButtonItemAddFromPDFFile.Id = 53;
            barButtonItemAddFromPDFFile.ImageOptions.ImageIndex = 6;
            barButtonItemAddFromPDFFile.Name = "barButtonItemAddFromPDFFile";
            barButtonItemAddFromPDFFile.ItemClick += barButtonItemAddFromPDFFile_ItemClick;
            // 
            // barButtonItemAddFromList
            // 
            barButtonItemAddFromList.Caption = "Excel/CSV List";
            barButtonItemAddFromList.Id = 54;
            barButtonItemAddFromList.ImageOptions.ImageIndex = 1;
            barButtonItemAddFromList.Name = "barButtonItemAddFromList";
            barButtonItemAddFromList.ItemClick += barButtonItemAddFromList_ItemClick;
            // 
            // bbtnBlank
            // 
            bbtnBlank.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            bbtnBlank.Caption = "Add Blank";
            bbtnBlank.Id = 2;
            bbtnBlank.Name = "bbtnBlank";
            bbtnBlank.ItemClick += bbtnBlank_ItemClick;
            // 
            // standaloneBarDockControlFileAction
            // 
            standaloneBarDockControlFileAction.AutoSize = true;
            standaloneBarDockControlFileAction.CausesValidation = false;
            standaloneBarDockControlFileAction.Dock = System.Windows.Forms.DockStyle.Bottom;
            standaloneBarDockControlFileAction.Location = new System.Drawing.Point(2, 2);
            standaloneBarDockControlFileAction.Manager = barManager;
            standaloneBarDockControlFileAction.Name = "standaloneBarDockControlFileAction";
            standaloneBarDockControlFileAction.Size = new System.Drawing.Size(370, 30);
            standaloneBarDockControlFileAction.Text = "standaloneBarDockControl1";
            // 
            // barAdvance
            // 
            barAdvance.BarItemVertIndent = 8;
            barAdvance.BarName = "Advance";
            barAdvance.DockCol = 0;
            barAdvance.DockRow = 0;
            barAdvance.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barAdvance.FloatLocation = new System.Drawing.Point(444, 643);
            barAdvance.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPlays), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRemoveSelected), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRemoveAll) });
            barAdvance.OptionsBar.DisableClose = true;
            barAdvance.OptionsBar.DisableCustomization = true;
            barAdvance.OptionsBar.DrawBorder = false;
            barAdvance.OptionsBar.DrawDragBorder = false;
            barAdvance.OptionsBar.UseWholeRow = true;
            barAdvance.StandaloneBarDockControl = standaloneBarDockControlAdvanced;
            barAdvance.Text = "Advance";
            // 
            // barButtonItemPlays
            // 
            barButtonItemPlays.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            barButtonItemPlays.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemPlays.Caption = "Plays";
            barButtonItemPlays.DropDownControl = popupMenuPlays;
            barButtonItemPlays.Id = 42;
            barButtonItemPlays.Name = "barButtonItemPlays";
            // 
            // popupMenuPlays
            // 
            popupMenuPlays.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUpdatePage), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUpdateDocument), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddToDocument) });
            popupMenuPlays.Manager = barManager;
            popupMenuPlays.Name = "popupMenuPlays";
            // 
            // barButtonItemUpdatePage
            // 
            barButtonItemUpdatePage.Caption = "Update Page";
            barButtonItemUpdatePage.Id = 45;
            barButtonItemUpdatePage.Name = "barButtonItemUpdatePage";
            barButtonItemUpdatePage.ItemClick += barButtonItemUpdatePage_ItemClick;
            // 
            // barButtonItemUpdateDocument
            // 
            barButtonItemUpdateDocument.Caption = "Update Document";
            barButtonItemUpdateDocument.Id = 46;
            barButtonItemUpdateDocument.Name = "barButtonItemUpdateDocument";
            barButtonItemUpdateDocument.ItemClick += barButtonItemUpdateDocument_ItemClick;
            // 
            // barButtonItemAddToDocument
            // 
            barButtonItemAddToDocument.Caption = "Add To Document";
            barButtonItemAddToDocument.Id = 47;
            barButtonItemAddToDocument.Name = "barButtonItemAddToDocument";
            barButtonItemAddToDocument.ItemClick += barButtonItemAddToDocument_ItemClick;
            // 
            // barButtonItemRemoveSelected
            // 
            barButtonItemRemoveSelected.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemRemoveSelected.Caption = "Remove Selected";
            barButtonItemRemoveSelected.Id = 43;
            barButtonItemRemoveSelected.Name = "barButtonItemRemoveSelected";
            barButtonItemRemoveSelected.ItemClick += barButtonItemRemoveSelected_ItemClick;
            // 
            // barButtonItemRemoveAll
            // 
            barButtonItemRemoveAll.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemRemoveAll.Caption = "Remove All";
            barButtonItemRemoveAll.Id = 44;
            barButtonItemRemoveAll.Name = "barButtonItemRemoveAll";
            barButtonItemRemoveAll.ItemClick += barButtonItemRemoveAll_ItemClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(384, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 535);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(384, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 535);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(384, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 535);
            // 
            // panelControlItems
            // 
            panelControlItems.Controls.Add(standaloneBarDockControlFileAction);
            panelControlItems.Dock = System.Windows.Forms.DockStyle.Top;
            panelControlItems.Location = new System.Drawing.Point(0, 0);
            panelControlItems.Name = "panelControlItems";
            panelControlItems.Size = new System.Drawing.Size(374, 34);
            panelControlItems.TabIndex = 1;
            // 
            // svgImageCollectionState
            // 
            svgImageCollectionState.Add("folder", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollectionState.folder"));
            svgImageCollectionState.Add("folder-open", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollectionState.folder-open"));
            svgImageCollectionState.Add("document-in-folder", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollectionState.document-in-folder"));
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
            barSubItemClearOptions.Name = "barSubItemClearOptions";
            // 
            // panelControl
            // 
            panelControl.Controls.Add(tableLayoutPanel);
            panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl.Location = new System.Drawing.Point(0, 0);
            panelControl.Name = "panelControl";
            panelControl.Size = new System.Drawing.Size(384, 535);
            panelControl.TabIndex = 1;
            // 
            // barButtonItem1
            // 
            barButtonItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItem1.Caption = "Add";
            barButtonItem1.Id = 3;
            barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            barButtonItem2.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItem2.Caption = "Add";
            barButtonItem2.Id = 3;
            barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            barButtonItem3.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItem3.Caption = "Add From";
            barButtonItem3.Id = 0;
            barButtonItem3.Name = "barButtonItem3";
            // 
            // bar1
            // 
            bar1.BarItemVertIndent = 8;
            bar1.BarName = "File Actions";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            bar1.FloatLocation = new System.Drawing.Point(336, 517);
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddFrom), new DevExpress.XtraBars.LinkPersistInfo(bbtnBlank) });
            bar1.OptionsBar.DisableClose = true;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawBorder = false;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            bar1.StandaloneBarDockControl = standaloneBarDockControlFileAction;
            bar1.Text = "File Actions";
            // 
            // PlaySelectorAdvancedPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "PlaySelectorAdvancedPage";
            Size = new System.Drawing.Size(384, 535);
            tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControlMain).EndInit();
            panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl2).EndInit();
            panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lbItemsAdvanced).EndInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuItems).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuAddFrom).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuPlays).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControlItems).EndInit();
            panelControlItems.ResumeLayout(false);
            panelControlItems.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)svgImageCollectionState).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl).EndInit();
            panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)behaviorManager).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
		#endregion
		private DevExpress.XtraBars.BarSubItem barSubItem1;
		private DevExpress.XtraBars.BarSubItem barSubItemClearOptions;
		private DevExpress.Utils.SvgImageCollection svgImageCollectionState;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnDone;
        private DevExpress.XtraEditors.LabelControl titleLabel;
        private MileNor.Core.Controls.PageHeader pageHeader;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.XtraEditors.PanelControl panelControlItems;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlFileAction;
        private DevExpress.XtraBars.Bar barFileActions;
        private DevExpress.XtraBars.BarButtonItem bbtnBlank;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFrom;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.ImageListBoxControl lbItemsAdvanced;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlAdvanced;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImageFiles;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRename;
        private DevExpress.XtraBars.BarButtonItem barButtonItemViewInFolder;
        private DevExpress.XtraBars.PopupMenu popupMenuItems;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFromPDFFile;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFromList;
    }
}
