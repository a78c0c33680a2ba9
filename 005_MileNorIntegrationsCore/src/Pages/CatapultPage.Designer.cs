namespace MileNor.Integrations.Core.Pages
{
    partial class CatapultPage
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatapultPage));
            pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            catapultTreeListControl = new Controls.CatapultTreeListControl();
            catapultFolderTypeControl = new Controls.CatapultFolderTypeControl();
            freqGridControl = new MileNor.Core.Controls.FrequencyGridControl();
            barManager = new DevExpress.XtraBars.BarManager(components);
            popupMenuTreeList = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemAddMyJALRITECFolder = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRemoveMyJALRITECFolder = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemRefreshPlaylist = new DevExpress.XtraBars.BarButtonItem();
            bar = new DevExpress.XtraBars.Bar();
            barHeaderItemCutupName = new DevExpress.XtraBars.BarHeaderItem();
            barButtonItemMediaToAdd = new DevExpress.XtraBars.BarButtonItem();
            barStaticItemSelectedMedia = new DevExpress.XtraBars.BarStaticItem();
            barButtonItemUpload = new DevExpress.XtraBars.BarButtonItem();
            popupMenuCatapult = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemGeneratePlayerPackage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemExportPlaybook = new DevExpress.XtraBars.BarButtonItem();
            popupMenuExport = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemExportToExcel = new DevExpress.XtraBars.BarButtonItem();
            barEditItemColumnSets = new DevExpress.XtraBars.BarEditItem();
            repositoryItemComboBoxColumnSets = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItemColumnSets = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemClose = new DevExpress.XtraBars.BarButtonItem();
            standaloneBarDockControl = new DevExpress.XtraBars.StandaloneBarDockControl();
            barAdd = new DevExpress.XtraBars.Bar();
            barButtonItemAddSelected = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemAddAll = new DevExpress.XtraBars.BarButtonItem();
            standaloneBarDockControlAdd = new DevExpress.XtraBars.StandaloneBarDockControl();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            barEditItemLANTATRAImportConfigurations = new DevExpress.XtraBars.BarEditItem();
            repositoryItemComboBoxLantatraSettings = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItemLantatra = new DevExpress.XtraBars.BarButtonItem();
            popupMenuLantatra = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemImportProfiles = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLantatraDiagramSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLantatraViewPlayDiagram = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemExportLANTATRAPlayDiagrams = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemImportLANTATRAPlayDiagrams = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLogout = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemPackage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemPackageGroups = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemPackageUsers = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemUploadPlaybookToHubPro = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLANTATRASettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemUploadPlayDataToHubPro = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)pictureEdit1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)freqGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuTreeList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBoxLantatraSettings).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuLantatra).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuCatapult).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuExport).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBoxColumnSets).BeginInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).BeginInit();
            SuspendLayout();
            // 
            // pictureEdit1
            // 
            pictureEdit1.Dock = System.Windows.Forms.DockStyle.Top;
            pictureEdit1.EditValue = resources.GetObject("pictureEdit1.EditValue");
            pictureEdit1.Location = new System.Drawing.Point(0, 40);
            pictureEdit1.Name = "pictureEdit1";
            pictureEdit1.Properties.AllowFocused = false;
            pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pictureEdit1.Properties.PictureAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            pictureEdit1.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            pictureEdit1.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.ShowMenu = false;
            pictureEdit1.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            pictureEdit1.Size = new System.Drawing.Size(300, 35);
            pictureEdit1.TabIndex = 0;
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainerControl.Location = new System.Drawing.Point(0, 0);
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Panel1.Controls.Add(catapultTreeListControl);
            splitContainerControl.Panel1.Controls.Add(pictureEdit1);
            splitContainerControl.Panel1.Controls.Add(catapultFolderTypeControl);
            splitContainerControl.Panel1.Text = "Panel1";
            splitContainerControl.Panel2.Controls.Add(freqGridControl);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControlAdd);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControl);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            splitContainerControl.Size = new System.Drawing.Size(1114, 279);
            splitContainerControl.SplitterPosition = 300;
            splitContainerControl.TabIndex = 1;
            // 
            // catapultTreeListControl
            // 
            catapultTreeListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            catapultTreeListControl.Location = new System.Drawing.Point(0, 75);
            catapultTreeListControl.Name = "catapultTreeListControl";
            barManager.SetPopupContextMenu(catapultTreeListControl, popupMenuTreeList);
            catapultTreeListControl.ShowPlayLists = true;
            catapultTreeListControl.Size = new System.Drawing.Size(300, 204);
            catapultTreeListControl.TabIndex = 5;
            catapultTreeListControl.FolderSelected += catapultTreeListControl_FolderSelected;
            // 
            // catapultFolderTypeControl
            // 
            catapultFolderTypeControl.Dock = System.Windows.Forms.DockStyle.Top;
            catapultFolderTypeControl.Location = new System.Drawing.Point(0, 0);
            catapultFolderTypeControl.Name = "catapultFolderTypeControl";
            catapultFolderTypeControl.Size = new System.Drawing.Size(300, 40);
            catapultFolderTypeControl.TabIndex = 4;
            catapultFolderTypeControl.FolderTypeDataChanged += catapultFolderTypeControl_FolderTypeDataChanged;
            // 
            // freqGridControl
            // 
            freqGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            freqGridControl.FreqSortOnColumnClick = false;
            freqGridControl.Location = new System.Drawing.Point(0, 32);
            freqGridControl.MenuManager = barManager;
            freqGridControl.Name = "freqGridControl";
            freqGridControl.Size = new System.Drawing.Size(770, 247);
            freqGridControl.TabIndex = 1;
            freqGridControl.DoubleClick += freqGridControl_DoubleClick;
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar, barAdd });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockControls.Add(standaloneBarDockControl);
            barManager.DockControls.Add(standaloneBarDockControlAdd);
            barManager.Form = this;
            barManager.Images = svgImageCollection;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonItemSettings, barButtonItemColumnSets, barButtonItemMediaToAdd, barEditItemColumnSets, barButtonItemClose, barHeaderItemCutupName, barStaticItemSelectedMedia, barButtonItemUpload, barButtonItemGeneratePlayerPackage, barButtonItemExportPlaybook, barButtonItemExportToExcel, barButtonItemAddSelected, barButtonItemAddAll, barButtonItemAddMyJALRITECFolder, barButtonItemRemoveMyJALRITECFolder, barButtonItemRefreshPlaylist, barButtonItemLantatra, barButtonItemLantatraDiagramSettings, barButtonItemLANTATRASettings, barEditItemLANTATRAImportConfigurations, barButtonItemImportProfiles, barButtonItemLantatraViewPlayDiagram, barButtonItemExportLANTATRAPlayDiagrams, barButtonItemImportLANTATRAPlayDiagrams, barButtonItemLogout, barButtonItemPackage, barButtonItemPackageGroups, barButtonItemPackageUsers, barButtonItemUploadPlaybookToHubPro, barButtonItemUploadPlayDataToHubPro });
            barManager.MaxItemId = 36;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemComboBoxColumnSets, repositoryItemComboBoxLantatraSettings });
            // 
            // popupMenuTreeList
            // 
            popupMenuTreeList.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddMyJALRITECFolder), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRemoveMyJALRITECFolder), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemRefreshPlaylist), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemImportLANTATRAPlayDiagrams, true) });
            popupMenuTreeList.Manager = barManager;
            popupMenuTreeList.Name = "popupMenuTreeList";
            popupMenuTreeList.BeforePopup += popupMenuTreeList_BeforePopup;
            // 
            // barButtonItemAddMyJALRITECFolder
            // 
            barButtonItemAddMyJALRITECFolder.Caption = "Add to My JALRITEC Folder";
            barButtonItemAddMyJALRITECFolder.Id = 18;
            barButtonItemAddMyJALRITECFolder.Name = "barButtonItemAddMyJALRITECFolder";
            barButtonItemAddMyJALRITECFolder.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemAddMyJALRITECFolder.ItemClick += barButtonItemAddMyJALRITECFolder_ItemClick;
            // 
            // barButtonItemRemoveMyJALRITECFolder
            // 
            barButtonItemRemoveMyJALRITECFolder.Caption = "Remove from My JALRITEC Folder";
            barButtonItemRemoveMyJALRITECFolder.Id = 19;
            barButtonItemRemoveMyJALRITECFolder.Name = "barButtonItemRemoveMyJALRITECFolder";
            barButtonItemRemoveMyJALRITECFolder.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            barButtonItemRemoveMyJALRITECFolder.ItemClick += barButtonItemRemoveMyJALRITECFolder_ItemClick;
            // 
            // barButtonItemRefreshPlaylist
            // 
            barButtonItemRefreshPlaylist.Caption = "Refresh";
            barButtonItemRefreshPlaylist.Id = 20;
            barButtonItemRefreshPlaylist.Name = "barButtonItemRefreshPlaylist";
            barButtonItemRefreshPlaylist.ItemClick += barButtonItemRefreshPlaylist_ItemClick;
            // 
            // barButtonItemImportLANTATRAPlayDiagrams
            // 
            barButtonItemImportLANTATRAPlayDiagrams.Caption = "Import LANTATRA Play Diagrams";
            barButtonItemImportLANTATRAPlayDiagrams.Id = 28;
            barButtonItemImportLANTATRAPlayDiagrams.Name = "barButtonItemImportLANTATRAPlayDiagrams";
            barButtonItemImportLANTATRAPlayDiagrams.ItemClick += barButtonItemImportLANTATRAPlayDiagrams_ItemClick;
            // 
            // bar
            // 
            bar.BarName = "Tools";
            bar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            bar.FloatLocation = new System.Drawing.Point(618, 141);
            bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barHeaderItemCutupName), new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarLinkUserDefines)16, barButtonItemMediaToAdd, "", false, true, true, 0, (System.Drawing.Image)null, DevExpress.XtraBars.BarItemPaintStyle.Standard, "", ""), new DevExpress.XtraBars.LinkPersistInfo(barStaticItemSelectedMedia, true), new DevExpress.XtraBars.LinkPersistInfo(barEditItemLANTATRAImportConfigurations), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLantatra), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUpload), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemExportPlaybook, true), new DevExpress.XtraBars.LinkPersistInfo(barEditItemColumnSets, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemColumnSets), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemSettings), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemClose) });
            bar.OptionsBar.AllowQuickCustomization = false;
            bar.OptionsBar.DisableClose = true;
            bar.OptionsBar.DisableCustomization = true;
            bar.OptionsBar.DrawDragBorder = false;
            bar.OptionsBar.UseWholeRow = true;
            bar.StandaloneBarDockControl = standaloneBarDockControl;
            bar.Text = "Tools";
            // 
            // barHeaderItemCutupName
            // 
            barHeaderItemCutupName.Caption = "None Selected";
            barHeaderItemCutupName.Id = 6;
            barHeaderItemCutupName.Name = "barHeaderItemCutupName";
            // 
            // barButtonItemMediaToAdd
            // 
            barButtonItemMediaToAdd.Caption = "Media To Add";
            barButtonItemMediaToAdd.Description = "Select media to add to playbook";
            barButtonItemMediaToAdd.Hint = "Select media to add to playbook";
            barButtonItemMediaToAdd.Id = 2;
            barButtonItemMediaToAdd.Name = "barButtonItemMediaToAdd";
            barButtonItemMediaToAdd.ItemClick += barButtonItemMediaToAdd_ItemClick;
            // 
            // barStaticItemSelectedMedia
            // 
            barStaticItemSelectedMedia.Id = 7;
            barStaticItemSelectedMedia.Name = "barStaticItemSelectedMedia";
            // 
            // barButtonItemUpload
            // 
            barButtonItemUpload.ActAsDropDown = true;
            barButtonItemUpload.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemUpload.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemUpload.Caption = "Upload";
            barButtonItemUpload.Description = "Upload";
            barButtonItemUpload.DropDownControl = popupMenuCatapult;
            barButtonItemUpload.Hint = "Upload";
            barButtonItemUpload.Id = 8;
            barButtonItemUpload.ImageOptions.ImageIndex = 0;
            barButtonItemUpload.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemUpload.Name = "barButtonItemUpload";
            // 
            // popupMenuCatapult
            // 
            popupMenuCatapult.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUploadPlaybookToHubPro, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUploadPlayDataToHubPro), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemGeneratePlayerPackage, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLogout, true) });
            popupMenuCatapult.Manager = barManager;
            popupMenuCatapult.Name = "popupMenuCatapult";
            // 
            // barButtonItemUploadPlaybookToHubPro
            // 
            barButtonItemUploadPlaybookToHubPro.Caption = "Upload Playbook to Hub Pro";
            barButtonItemUploadPlaybookToHubPro.Id = 34;
            barButtonItemUploadPlaybookToHubPro.Name = "barButtonItemUploadPlaybookToHubPro";
            barButtonItemUploadPlaybookToHubPro.ItemClick += barButtonItemUploadPlaybookToHubPro_ItemClick;
            // 
            // barButtonItemGeneratePlayerPackage
            // 
            barButtonItemGeneratePlayerPackage.Caption = "Generate Player Package";
            barButtonItemGeneratePlayerPackage.Id = 9;
            barButtonItemGeneratePlayerPackage.ImageOptions.ImageIndex = 14;
            barButtonItemGeneratePlayerPackage.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemGeneratePlayerPackage.Name = "barButtonItemGeneratePlayerPackage";
            barButtonItemGeneratePlayerPackage.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItemLogout
            // 
            barButtonItemLogout.Caption = "Logout";
            barButtonItemLogout.Id = 29;
            barButtonItemLogout.Name = "barButtonItemLogout";
            barButtonItemLogout.ItemClick += barButtonItemLogout_ItemClick;
            // 
            // barButtonItemExportPlaybook
            // 
            barButtonItemExportPlaybook.ActAsDropDown = true;
            barButtonItemExportPlaybook.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemExportPlaybook.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemExportPlaybook.Caption = "Export";
            barButtonItemExportPlaybook.Description = "Export";
            barButtonItemExportPlaybook.DropDownControl = popupMenuExport;
            barButtonItemExportPlaybook.Hint = "Export";
            barButtonItemExportPlaybook.Id = 11;
            barButtonItemExportPlaybook.ImageOptions.ImageIndex = 18;
            barButtonItemExportPlaybook.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemExportPlaybook.Name = "barButtonItemExportPlaybook";
            // 
            // popupMenuExport
            // 
            popupMenuExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemExportToExcel), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPackage, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPackageGroups), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemPackageUsers) });
            popupMenuExport.Manager = barManager;
            popupMenuExport.Name = "popupMenuExport";
            // 
            // barButtonItemExportToExcel
            // 
            barButtonItemExportToExcel.Caption = "Export Play Data to Excel";
            barButtonItemExportToExcel.Id = 15;
            barButtonItemExportToExcel.ImageOptions.ImageIndex = 13;
            barButtonItemExportToExcel.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemExportToExcel.Name = "barButtonItemExportToExcel";
            barButtonItemExportToExcel.ItemClick += barButtonItemExportToExcel_ItemClick;
            // 
            // barButtonItemPackage
            // 
            barButtonItemPackage.Caption = "Upload Playbook Package";
            barButtonItemPackage.Id = 30;
            barButtonItemPackage.ImageOptions.ImageIndex = 17;
            barButtonItemPackage.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemPackage.Name = "barButtonItemPackage";
            barButtonItemPackage.ItemClick += barButtonItemPackage_ItemClick;
            // 
            // barButtonItemPackageGroups
            // 
            barButtonItemPackageGroups.Caption = "Manage Package Groups";
            barButtonItemPackageGroups.Id = 31;
            barButtonItemPackageGroups.ImageOptions.ImageIndex = 19;
            barButtonItemPackageGroups.Name = "barButtonItemPackageGroups";
            barButtonItemPackageGroups.ItemClick += barButtonItemPackageGroups_ItemClick;
            // 
            // barButtonItemPackageUsers
            // 
            barButtonItemPackageUsers.Caption = "Manage Package Users";
            barButtonItemPackageUsers.Id = 32;
            barButtonItemPackageUsers.ImageOptions.ImageIndex = 20;
            barButtonItemPackageUsers.Name = "barButtonItemPackageUsers";
            barButtonItemPackageUsers.ItemClick += barButtonItemPackageUsers_ItemClick;
            // 
            // barEditItemColumnSets
            // 
            barEditItemColumnSets.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barEditItemColumnSets.Description = "Select column set";
            barEditItemColumnSets.Edit = repositoryItemComboBoxColumnSets;
            barEditItemColumnSets.Hint = "Select column set";
            barEditItemColumnSets.Id = 3;
            barEditItemColumnSets.Name = "barEditItemColumnSets";
            barEditItemColumnSets.Size = new System.Drawing.Size(200, 0);
            barEditItemColumnSets.EditValueChanged += barEditItemColumnSets_EditValueChanged;
            // 
            // repositoryItemComboBoxColumnSets
            // 
            repositoryItemComboBoxColumnSets.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemComboBoxColumnSets.Name = "repositoryItemComboBoxColumnSets";
            repositoryItemComboBoxColumnSets.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barButtonItemColumnSets
            // 
            barButtonItemColumnSets.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemColumnSets.Description = "Open column set manager";
            barButtonItemColumnSets.Hint = "Open column set manager";
            barButtonItemColumnSets.Id = 1;
            barButtonItemColumnSets.ImageOptions.ImageIndex = 4;
            barButtonItemColumnSets.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemColumnSets.Name = "barButtonItemColumnSets";
            barButtonItemColumnSets.ItemClick += barButtonItemColumnSets_ItemClick;
            // 
            // barButtonItemSettings
            // 
            barButtonItemSettings.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemSettings.Description = "Open settings";
            barButtonItemSettings.Hint = "Open settings";
            barButtonItemSettings.Id = 0;
            barButtonItemSettings.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemSettings.ImageOptions.SvgImage");
            barButtonItemSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemSettings.Name = "barButtonItemSettings";
            barButtonItemSettings.ItemClick += barButtonItemSettings_ItemClick;
            // 
            // barButtonItemClose
            // 
            barButtonItemClose.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemClose.Description = "Close task pane";
            barButtonItemClose.Hint = "Close task pane";
            barButtonItemClose.Id = 4;
            barButtonItemClose.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemClose.ImageOptions.SvgImage");
            barButtonItemClose.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            barButtonItemClose.Name = "barButtonItemClose";
            barButtonItemClose.ItemClick += barButtonItemClose_ItemClick;
            // 
            // standaloneBarDockControl
            // 
            standaloneBarDockControl.AutoSize = true;
            standaloneBarDockControl.CausesValidation = false;
            standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Top;
            standaloneBarDockControl.Location = new System.Drawing.Point(0, 0);
            standaloneBarDockControl.Manager = barManager;
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControl.Size = new System.Drawing.Size(804, 32);
            standaloneBarDockControl.Text = "standaloneBarDockControl1";
            // 
            // barAdd
            // 
            barAdd.BarName = "Add Play Data";
            barAdd.DockCol = 0;
            barAdd.DockRow = 0;
            barAdd.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barAdd.FloatLocation = new System.Drawing.Point(1240, 246);
            barAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddSelected), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAddAll) });
            barAdd.OptionsBar.AllowQuickCustomization = false;
            barAdd.OptionsBar.DisableClose = true;
            barAdd.OptionsBar.DisableCustomization = true;
            barAdd.OptionsBar.DrawBorder = false;
            barAdd.OptionsBar.DrawDragBorder = false;
            barAdd.OptionsBar.UseWholeRow = true;
            barAdd.StandaloneBarDockControl = standaloneBarDockControlAdd;
            barAdd.Text = "Add Play Data";
            // 
            // barButtonItemAddSelected
            // 
            barButtonItemAddSelected.Caption = "Add Selected";
            barButtonItemAddSelected.Hint = "Add selected plays";
            barButtonItemAddSelected.Id = 16;
            barButtonItemAddSelected.ImageOptions.ImageIndex = 11;
            barButtonItemAddSelected.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemAddSelected.Name = "barButtonItemAddSelected";
            barButtonItemAddSelected.ItemClick += barButtonItemAddSelected_ItemClick;
            // 
            // barButtonItemAddAll
            // 
            barButtonItemAddAll.Caption = "Add All";
            barButtonItemAddAll.Hint = "Add all plays";
            barButtonItemAddAll.Id = 17;
            barButtonItemAddAll.ImageOptions.ImageIndex = 10;
            barButtonItemAddAll.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemAddAll.Name = "barButtonItemAddAll";
            barButtonItemAddAll.ItemClick += barButtonItemAddAll_ItemClick;
            // 
            // standaloneBarDockControlAdd
            // 
            standaloneBarDockControlAdd.AutoSize = true;
            standaloneBarDockControlAdd.CausesValidation = false;
            standaloneBarDockControlAdd.Dock = System.Windows.Forms.DockStyle.Right;
            standaloneBarDockControlAdd.IsVertical = true;
            standaloneBarDockControlAdd.Location = new System.Drawing.Point(770, 32);
            standaloneBarDockControlAdd.Manager = barManager;
            standaloneBarDockControlAdd.Name = "standaloneBarDockControlAdd";
            standaloneBarDockControlAdd.Size = new System.Drawing.Size(34, 247);
            standaloneBarDockControlAdd.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(1114, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 279);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(1114, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 279);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(1114, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 279);
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("Catapult-64", resources.GetObject("svgImageCollection.Catapult-64"));
            svgImageCollection.Add("folder", resources.GetObject("svgImageCollection.folder"));
            svgImageCollection.Add("folder-open", resources.GetObject("svgImageCollection.folder-open"));
            svgImageCollection.Add("list", resources.GetObject("svgImageCollection.list"));
            svgImageCollection.Add("columns", resources.GetObject("svgImageCollection.columns"));
            svgImageCollection.Add("activity-history", resources.GetObject("svgImageCollection.activity-history"));
            svgImageCollection.Add("no-network", resources.GetObject("svgImageCollection.no-network"));
            svgImageCollection.Add("presentation", resources.GetObject("svgImageCollection.presentation"));
            svgImageCollection.Add("upload", resources.GetObject("svgImageCollection.upload"));
            svgImageCollection.Add("export", resources.GetObject("svgImageCollection.export"));
            svgImageCollection.Add("data-grid-add-all", resources.GetObject("svgImageCollection.data-grid-add-all"));
            svgImageCollection.Add("data-grid-add-selected", resources.GetObject("svgImageCollection.data-grid-add-selected"));
            svgImageCollection.Add("data-grid-arrow", resources.GetObject("svgImageCollection.data-grid-arrow"));
            svgImageCollection.Add("microsoft-excel-2025", resources.GetObject("svgImageCollection.microsoft-excel-2025"));
            svgImageCollection.Add("upload-playbook", resources.GetObject("svgImageCollection.upload-playbook"));
            svgImageCollection.Add("lantatra-logo-64", resources.GetObject("svgImageCollection.lantatra-logo-64"));
            svgImageCollection.Add("form", resources.GetObject("svgImageCollection.form"));
            svgImageCollection.Add("cloud-presentation-50", resources.GetObject("svgImageCollection.cloud-presentation-50"));
            svgImageCollection.Add("milenor-logo", resources.GetObject("svgImageCollection.milenor-logo"));
            svgImageCollection.Add("group", resources.GetObject("svgImageCollection.group"));
            svgImageCollection.Add("user", resources.GetObject("svgImageCollection.user"));
            // 
            // barEditItemLANTATRAImportConfigurations
            // 
            barEditItemLANTATRAImportConfigurations.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barEditItemLANTATRAImportConfigurations.Description = "Select Setting to use while importing LANTATRA Play Drawings";
            barEditItemLANTATRAImportConfigurations.Edit = repositoryItemComboBoxLantatraSettings;
            barEditItemLANTATRAImportConfigurations.Hint = "Select Setting to use while importing LANTATRA Play Drawings";
            barEditItemLANTATRAImportConfigurations.Id = 25;
            barEditItemLANTATRAImportConfigurations.Name = "barEditItemLANTATRAImportConfigurations";
            barEditItemLANTATRAImportConfigurations.Size = new System.Drawing.Size(200, 0);
            barEditItemLANTATRAImportConfigurations.EditValueChanged += barEditItemLANTATRAImportConfigurations_EditValueChanged;
            // 
            // repositoryItemComboBoxLantatraSettings
            // 
            repositoryItemComboBoxLantatraSettings.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemComboBoxLantatraSettings.Name = "repositoryItemComboBoxLantatraSettings";
            repositoryItemComboBoxLantatraSettings.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barButtonItemLantatra
            // 
            barButtonItemLantatra.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemLantatra.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemLantatra.Caption = "LANTATRA Import Settings";
            barButtonItemLantatra.Description = "LANTATRA Import Settings";
            barButtonItemLantatra.DropDownControl = popupMenuLantatra;
            barButtonItemLantatra.Hint = "LANTATRA Import Settings";
            barButtonItemLantatra.Id = 21;
            barButtonItemLantatra.ImageOptions.ImageIndex = 15;
            barButtonItemLantatra.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemLantatra.Name = "barButtonItemLantatra";
            barButtonItemLantatra.ItemClick += barButtonItemLantatra_ItemClick;
            // 
            // popupMenuLantatra
            // 
            popupMenuLantatra.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemImportProfiles), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLantatraDiagramSettings), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLantatraViewPlayDiagram), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemExportLANTATRAPlayDiagrams, true) });
            popupMenuLantatra.Manager = barManager;
            popupMenuLantatra.Name = "popupMenuLantatra";
            // 
            // barButtonItemImportProfiles
            // 
            barButtonItemImportProfiles.Caption = "Manage Import Configurations";
            barButtonItemImportProfiles.Id = 26;
            barButtonItemImportProfiles.ImageOptions.ImageIndex = 16;
            barButtonItemImportProfiles.Name = "barButtonItemImportProfiles";
            barButtonItemImportProfiles.ItemClick += barButtonItemImportProfiles_ItemClick;
            // 
            // barButtonItemLantatraDiagramSettings
            // 
            barButtonItemLantatraDiagramSettings.Caption = "Catapult LANTATRA Settings";
            barButtonItemLantatraDiagramSettings.Id = 22;
            barButtonItemLantatraDiagramSettings.ImageOptions.ImageIndex = 0;
            barButtonItemLantatraDiagramSettings.Name = "barButtonItemLantatraDiagramSettings";
            barButtonItemLantatraDiagramSettings.ItemClick += barButtonItemLantatraDiagramSettings_ItemClick;
            // 
            // barButtonItemLantatraViewPlayDiagram
            // 
            barButtonItemLantatraViewPlayDiagram.Caption = "View LANTATRA Play Diagram";
            barButtonItemLantatraViewPlayDiagram.Id = 27;
            barButtonItemLantatraViewPlayDiagram.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemLantatraViewPlayDiagram.ImageOptions.SvgImage");
            barButtonItemLantatraViewPlayDiagram.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            barButtonItemLantatraViewPlayDiagram.Name = "barButtonItemLantatraViewPlayDiagram";
            barButtonItemLantatraViewPlayDiagram.ItemClick += barButtonItemLantatraViewPlayDiagram_ItemClick;
            // 
            // barButtonItemExportLANTATRAPlayDiagrams
            // 
            barButtonItemExportLANTATRAPlayDiagrams.Caption = "Export LANTATRA Play Diagrams";
            barButtonItemExportLANTATRAPlayDiagrams.Id = 33;
            barButtonItemExportLANTATRAPlayDiagrams.ImageOptions.ImageIndex = 18;
            barButtonItemExportLANTATRAPlayDiagrams.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            barButtonItemExportLANTATRAPlayDiagrams.Name = "barButtonItemExportLANTATRAPlayDiagrams";
            barButtonItemExportLANTATRAPlayDiagrams.ItemClick += barButtonItemExportLANTATRAPlayDiagrams_ItemClick;
            // 
            // barButtonItemLANTATRASettings
            // 
            barButtonItemLANTATRASettings.Caption = "Import File";
            barButtonItemLANTATRASettings.Id = 23;
            barButtonItemLANTATRASettings.Name = "barButtonItemLANTATRASettings";
            // 
            // barButtonItem1
            // 
            barButtonItem1.ActAsDropDown = true;
            barButtonItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItem1.Caption = "Upload";
            barButtonItem1.Description = "QuickDraw";
            barButtonItem1.DropDownControl = popupMenuCatapult;
            barButtonItem1.Hint = "QuickDraw";
            barButtonItem1.Id = 8;
            barButtonItem1.ImageOptions.ImageIndex = 0;
            barButtonItem1.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItemUploadPlayDataToHubPro
            // 
            barButtonItemUploadPlayDataToHubPro.Caption = "Upload Play Data to Hub Pro";
            barButtonItemUploadPlayDataToHubPro.Id = 35;
            barButtonItemUploadPlayDataToHubPro.Name = "barButtonItemUploadPlayDataToHubPro";
            barButtonItemUploadPlayDataToHubPro.ItemClick += barButtonItemUploadPlayDataToHubPro_ItemClick;
            // 
            // CatapultPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainerControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "CatapultPage";
            Size = new System.Drawing.Size(1114, 279);
            ((System.ComponentModel.ISupportInitialize)pictureEdit1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel1).EndInit();
            splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl.Panel2).EndInit();
            splitContainerControl.Panel2.ResumeLayout(false);
            splitContainerControl.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)freqGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuTreeList).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBoxLantatraSettings).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuLantatra).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuCatapult).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenuExport).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBoxColumnSets).EndInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar bar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSettings;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumnSets;
        private DevExpress.XtraBars.BarButtonItem barButtonItemMediaToAdd;
        private DevExpress.XtraBars.BarEditItem barEditItemColumnSets;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxColumnSets;
        private DevExpress.XtraBars.PopupMenu popupMenuCatapult;
        private DevExpress.XtraBars.BarButtonItem barButtonItemClose;
        private MileNor.Core.Controls.FrequencyGridControl freqGridControl;
        private DevExpress.XtraBars.BarHeaderItem barHeaderItemCutupName;
        private DevExpress.XtraBars.BarStaticItem barStaticItemSelectedMedia;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUpload;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGeneratePlayerPackage;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportPlaybook;
        private DevExpress.XtraBars.PopupMenu popupMenuExport;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlAdd;
        private DevExpress.XtraBars.Bar barAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportToExcel;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddSelected;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddAll;
        private Controls.CatapultFolderTypeControl catapultFolderTypeControl;
        private Controls.CatapultTreeListControl catapultTreeListControl;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddMyJALRITECFolder;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRemoveMyJALRITECFolder;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRefreshPlaylist;
        private DevExpress.XtraBars.PopupMenu popupMenuTreeList;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLantatra;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLantatraDiagramSettings;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLANTATRASettings;
        private DevExpress.XtraBars.PopupMenu popupMenuLantatra;
        private DevExpress.XtraBars.BarEditItem barEditItemLANTATRAImportConfigurations;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxLantatraSettings;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImportProfiles;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLantatraViewPlayDiagram;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportLANTATRAPlayDiagrams;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImportLANTATRAPlayDiagrams;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLogout;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPackage;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPackageGroups;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPackageUsers;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUploadPlaybookToHubPro;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUploadPlayDataToHubPro;
    }
}
