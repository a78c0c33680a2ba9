namespace MileNor
{
    partial class AddinModule
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTabHome = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonToggle = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonButtonPlayEditor = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator7 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonMenuOptions = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonLicensing = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonHideMe = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparatorNewVersion = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonNewVersion = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparatorExpiring = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonExpire = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxPowerPointAppEvents = new AddinExpress.MSO.ADXPowerPointAppEvents(this.components);
            this.adxVisioAppEvents = new AddinExpress.MSO.ADXVisioAppEvents(this.components);
            this.adxRibbonTabMain = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupTemplate = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonGalleryTemplate = new AddinExpress.MSO.ADXRibbonGallery(this.components);
            this.adxRibbonSeparator3 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonAddTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonUpdateTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator4 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonCheckBoxUseLettering = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonEditBoxStartNumber = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonDialogBoxLauncherTemplate = new AddinExpress.MSO.ADXRibbonDialogBoxLauncher(this.components);
            this.adxRibbonGroupPlay = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonEditPlay = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonSaveAsPlay = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonFlipDrawing = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonFlipDrawingHorizontal = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator5 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonCheckBoxSkipPlayNumbering = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonComboBoxAlign = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonItemCenter = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonItemBottom = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonItemTop = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonItemLeft = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonItemRight = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonItemNoResize = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonSeparator6 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonCheckBoxUseFilename = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonCheckBoxDoNotResizeFont = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonCheckBoxUsePlayTitleStyle = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonDialogBoxLauncherPlay = new AddinExpress.MSO.ADXRibbonDialogBoxLauncher(this.components);
            this.adxRibbonGroupPlayBook = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonSplitButtonRefresh = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuRefreshDrawing = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonRefreshDrawing = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonRefreshPage = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonRefreshDocument = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator8 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonFlipPlaybook = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonFlipPlaybookHorizontal = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator9 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonTransferTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonMergeFiles = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonConvertToPowerPoint = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupPage = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonCheckBoxResetNumbering = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonCheckBoxResetNumberingAllPages = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonGroupVideo = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonVideoExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonVideoSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupPlayLibrary = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonCatapultPanel = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonHudlPanel = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonQwikCutPanel = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabTemplate = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupTemplateEditor = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonAddContainer = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonApply = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonEditBoxGroupNo = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonComboBoxType = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.Count = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.Title = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.Drawing = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.TitleBox = new AddinExpress.MSO.ADXRibbonItem(this.components);
            this.adxRibbonComboBoxCatapultHeadings = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonComboBoxHudlHeadings = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonComboBoxQwikCutHeadings = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonComboBoxTypePlayInfo = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonComboBoxDataFileHeadings = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonSeparator2 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonClear = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imageListTemplates = new System.Windows.Forms.ImageList(this.components);
            this.adxPowerPointTaskPanesCollectionItem2 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItem1 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesManager = new AddinExpress.PP.ADXPowerPointTaskPanesManager(this.components);
            this.adxPowerPointTaskPanesCollectionItem3 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItem4 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItem5 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItem6 = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxRibbonTabStatusPro = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupStatusProEdit = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonStatusProFlipLineEndPts = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonStatusProShowEnds = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonStatusProSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupStatusProAdjustment = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonGroupStatusProRoutes = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupStatusProThreeD = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonStatusProExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabJALRITECExtensions = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupJALRITECExtensionsEdit = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonJALRITECExtensionsSwapEnds = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonJALRITECExtensionsViewEnds = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonJALRITECExtensionsFlip = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonJALRITECExtensionsSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonTester = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonZentefen = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonRenteno = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonChargers = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupJALRITECExtensionsAdjustment = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonJALRITECExtensionsWRSplits = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupJALRITECExtensions3D = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonJALRITECExtensionsView3D = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabLearnToWin = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupLearnToWin = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonLearnToWinExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabLANTATRAImport = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupImport = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonGroupJALRITECExtensionsLANTATRA = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonLANTATRAImportSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabPlayMakePro = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupPlayMakerProConvert = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonPlayMakerProExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonPlayMakerProConvertPPT = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupPlayMakerProImport = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonPlayMakerProImport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonPlayMakerProImportFolder = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabGoArmyEdge = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonTabGoArmyEdgeEdit = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabGoArmyEdgeShowEnds = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabGoArmyEdgeSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabGoArmyEdgeDrillNotes = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabGoArmyEdgePlaybook = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonTabGoArmyEdgeExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabGoArmyEdgeImport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabHudl = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupHudlImport = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonHudlImport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupHudlPlaybook = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonHudlUploadPlaybook = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonHudlViewJobs = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonHudlJobsSeparator = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonHudlPresent = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonHudlOffline = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabCatapult = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupCatapultPlaybook = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonCatapultExportExcel = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultPresent = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupCatapultDocument = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonCatapultReimportAllPlayDrawings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultRefreshAllPlayData = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupCatapultDrawing = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonCatapultReimportPlayDrawing = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultRefreshPlayData = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonTabQwikCut = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupQuickCutPlaybook = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonQwikCutUploadPlaybook = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonQwikCutViewJobs = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator10 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonQwikCutPresent = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonQwikCutOffline = new AddinExpress.MSO.ADXRibbonButton(this.components);
            // 
            // adxRibbonTabHome
            // 
            this.adxRibbonTabHome.Caption = "MILENOR";
            this.adxRibbonTabHome.Controls.Add(this.adxRibbonGroup2);
            this.adxRibbonTabHome.Id = "adxRibbonTab_a324b52282294e24869d74c1b8b27cf6";
            this.adxRibbonTabHome.IdMso = "TabHome";
            this.adxRibbonTabHome.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonGroup2
            // 
            this.adxRibbonGroup2.Caption = "MileNor 4";
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonToggle);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonPlayEditor);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonTemplate);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonSeparator7);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonMenuOptions);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonLicensing);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonHideMe);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonSeparatorNewVersion);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonNewVersion);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonSeparatorExpiring);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonExpire);
            this.adxRibbonGroup2.Id = "adxRibbonGroup_0c936433190d44469542a1c4f9d1b8e4";
            this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup2.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonToggle
            // 
            this.adxRibbonButtonToggle.Caption = "Toggle Panel";
            this.adxRibbonButtonToggle.Id = "adxRibbonButton_706772d65da14243b7bd8d6a91450f94";
            this.adxRibbonButtonToggle.Image = 0;
            this.adxRibbonButtonToggle.ImageList = this.imageList;
            this.adxRibbonButtonToggle.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonToggle.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonToggle.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonToggle.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonToggle_OnClick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "MileNor Clock - Square.png");
            this.imageList.Images.SetKeyName(1, "icons8-template-50.png");
            this.imageList.Images.SetKeyName(2, "icons8-wrench-50.png");
            this.imageList.Images.SetKeyName(3, "icons8-frame-32.png");
            this.imageList.Images.SetKeyName(4, "icons8-update-50.png");
            this.imageList.Images.SetKeyName(5, "icons8-erase-50.png");
            this.imageList.Images.SetKeyName(6, "icons8-plus-50.png");
            this.imageList.Images.SetKeyName(7, "icons8-replace-filled-50.png");
            this.imageList.Images.SetKeyName(8, "icons8-template-50.png");
            this.imageList.Images.SetKeyName(9, "icons8-compose-50.png");
            this.imageList.Images.SetKeyName(10, "icons8-save-as-50.png");
            this.imageList.Images.SetKeyName(11, "icons8-export-32.png");
            this.imageList.Images.SetKeyName(12, "icons8-folder-50.png");
            this.imageList.Images.SetKeyName(13, "icons8-services-32.png");
            this.imageList.Images.SetKeyName(14, "icons8-restart-filled-50.png");
            this.imageList.Images.SetKeyName(15, "icons8-convert-50.png");
            this.imageList.Images.SetKeyName(16, "icons8-merge-docunemts-80.png");
            this.imageList.Images.SetKeyName(17, "icons8-repeat-64.png");
            this.imageList.Images.SetKeyName(18, "icons8-upgrade-64.png");
            this.imageList.Images.SetKeyName(19, "icons8-swap-24.png");
            this.imageList.Images.SetKeyName(20, "icons8-3d-model-60.png");
            this.imageList.Images.SetKeyName(21, "icons8-direction-48.png");
            this.imageList.Images.SetKeyName(22, "icons8-divider-26.png");
            this.imageList.Images.SetKeyName(23, "icons8-up-left-30.png");
            this.imageList.Images.SetKeyName(24, "icons8-import-file-32.png");
            this.imageList.Images.SetKeyName(25, "icons8-swap-80.png");
            this.imageList.Images.SetKeyName(26, "learn2win.png");
            this.imageList.Images.SetKeyName(27, "icons8-microsoft-powerpoint-32.png");
            this.imageList.Images.SetKeyName(28, "icons8-microsoft-visio-32.png");
            this.imageList.Images.SetKeyName(29, "icons8-change-24.png");
            this.imageList.Images.SetKeyName(30, "icons8-import-folder-50.png");
            this.imageList.Images.SetKeyName(31, "icons8-swap-80 - Horizontal.png");
            this.imageList.Images.SetKeyName(32, "Catapult.png");
            this.imageList.Images.SetKeyName(33, "icons8-video-32.png");
            this.imageList.Images.SetKeyName(34, "icons8-sending-video-frames-50.png");
            this.imageList.Images.SetKeyName(35, "icons8-note-50.png");
            this.imageList.Images.SetKeyName(36, "icons8-import-80.png");
            this.imageList.Images.SetKeyName(37, "LANTATRA-Logo-Black.png");
            this.imageList.Images.SetKeyName(38, "LANTATRA-Logo-White.png");
            this.imageList.Images.SetKeyName(39, "icons8-export-excel-50.png");
            this.imageList.Images.SetKeyName(40, "icons8-upload-50.png");
            this.imageList.Images.SetKeyName(41, "icons8-settings-50.png");
            this.imageList.Images.SetKeyName(42, "icons8-open-book-50.png");
            this.imageList.Images.SetKeyName(43, "icons8-page-48.png");
            this.imageList.Images.SetKeyName(44, "QwikCut Icon 64.png");
            this.imageList.Images.SetKeyName(45, "icons8-list-view-80.png");
            this.imageList.Images.SetKeyName(46, "icons8-expired-48.png");
            this.imageList.Images.SetKeyName(47, "icons8-no-network-50.png");
            this.imageList.Images.SetKeyName(48, "icons8-strategy-50.png");
            this.imageList.Images.SetKeyName(49, "Hub.png");
            this.imageList.Images.SetKeyName(50, "icons8-options-60.png");
            this.imageList.Images.SetKeyName(51, "icons8-message-50.png");
            this.imageList.Images.SetKeyName(52, "icons8-download-50.png");
            this.imageList.Images.SetKeyName(53, "icons8-question-mark-32.png");
            this.imageList.Images.SetKeyName(54, "lantatra-logo-64.png");
            this.imageList.Images.SetKeyName(55, "icons8-upload-grid-2-50.png");
            this.imageList.Images.SetKeyName(56, "icons8-microsoft-powerpoint-50.png");
            // 
            // adxRibbonButtonPlayEditor
            // 
            this.adxRibbonButtonPlayEditor.Caption = "Play Editor";
            this.adxRibbonButtonPlayEditor.Id = "adxRibbonButton_dc41a76d1a7e43b992a8228b4b4f2faf";
            this.adxRibbonButtonPlayEditor.Image = 48;
            this.adxRibbonButtonPlayEditor.ImageList = this.imageList;
            this.adxRibbonButtonPlayEditor.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPlayEditor.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonPlayEditor.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonPlayEditor.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPlayEditor_OnClick);
            // 
            // adxRibbonButtonTemplate
            // 
            this.adxRibbonButtonTemplate.Caption = "Template Editor";
            this.adxRibbonButtonTemplate.Id = "adxRibbonButton_b9aba1335f99472380e4cc53b6df5960";
            this.adxRibbonButtonTemplate.Image = 1;
            this.adxRibbonButtonTemplate.ImageList = this.imageList;
            this.adxRibbonButtonTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonTemplate_OnClick);
            // 
            // adxRibbonSeparator7
            // 
            this.adxRibbonSeparator7.Id = "adxRibbonSeparator_6eae1b7e5c4b4e659077dd0934cc4575";
            this.adxRibbonSeparator7.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonMenuOptions
            // 
            this.adxRibbonMenuOptions.Caption = "Settings";
            this.adxRibbonMenuOptions.Dynamic = true;
            this.adxRibbonMenuOptions.Id = "adxRibbonMenu_6d800e7d84a84b9bb5a5a82441842a7b";
            this.adxRibbonMenuOptions.Image = 50;
            this.adxRibbonMenuOptions.ImageList = this.imageList;
            this.adxRibbonMenuOptions.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuOptions.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonMenuOptions.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonMenuOptions.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuOptions_OnCreate);
            // 
            // adxRibbonButtonLicensing
            // 
            this.adxRibbonButtonLicensing.Caption = "Licensing";
            this.adxRibbonButtonLicensing.Id = "adxRibbonButton_8a24b4968b6743a884ce48a5ee005f45";
            this.adxRibbonButtonLicensing.Image = 2;
            this.adxRibbonButtonLicensing.ImageList = this.imageList;
            this.adxRibbonButtonLicensing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonLicensing.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonLicensing.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonLicensing.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonLicensing_OnClick);
            // 
            // adxRibbonButtonHideMe
            // 
            this.adxRibbonButtonHideMe.Caption = "Hide Me";
            this.adxRibbonButtonHideMe.Id = "adxRibbonButton_ba67942bbff34b63ae3d11149156c8b7";
            this.adxRibbonButtonHideMe.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHideMe.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHideMe.Visible = false;
            this.adxRibbonButtonHideMe.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonHideMe_OnClick);
            // 
            // adxRibbonSeparatorNewVersion
            // 
            this.adxRibbonSeparatorNewVersion.Id = "adxRibbonSeparator_8a39815bf12141b88f812ead0e7e6b84";
            this.adxRibbonSeparatorNewVersion.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonSeparatorNewVersion.Visible = false;
            // 
            // adxRibbonButtonNewVersion
            // 
            this.adxRibbonButtonNewVersion.Caption = "New Version Available";
            this.adxRibbonButtonNewVersion.Id = "adxRibbonButton_c43d8401f7024b77b245d827573fd125";
            this.adxRibbonButtonNewVersion.Image = 18;
            this.adxRibbonButtonNewVersion.ImageList = this.imageList;
            this.adxRibbonButtonNewVersion.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonNewVersion.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonNewVersion.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonNewVersion.Visible = false;
            this.adxRibbonButtonNewVersion.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonNewVersion_OnClick);
            // 
            // adxRibbonSeparatorExpiring
            // 
            this.adxRibbonSeparatorExpiring.Id = "adxRibbonSeparator_2e111bab9cef4a0c91025588a6f93ba0";
            this.adxRibbonSeparatorExpiring.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonSeparatorExpiring.Visible = false;
            // 
            // adxRibbonButtonExpire
            // 
            this.adxRibbonButtonExpire.Caption = "License Expiring";
            this.adxRibbonButtonExpire.Id = "adxRibbonButton_a0ce6acf61f14a9f88d6d82ed8013f11";
            this.adxRibbonButtonExpire.Image = 46;
            this.adxRibbonButtonExpire.ImageList = this.imageList;
            this.adxRibbonButtonExpire.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExpire.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonExpire.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonExpire.Visible = false;
            this.adxRibbonButtonExpire.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonExpire_OnClick);
            // 
            // adxPowerPointAppEvents
            // 
            this.adxPowerPointAppEvents.WindowSelectionChange += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_WindowSelectionChange);
            this.adxPowerPointAppEvents.PresentationOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_PresentationOpen);
            this.adxPowerPointAppEvents.NewPresentation += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_NewPresentation);
            // 
            // adxVisioAppEvents
            // 
            this.adxVisioAppEvents.WindowOpened += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_WindowOpened);
            this.adxVisioAppEvents.SelectionChanged += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_SelectionChanged);
            this.adxVisioAppEvents.BeforeWindowClosed += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_BeforeWindowClosed);
            this.adxVisioAppEvents.WindowActivated += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_WindowActivated);
            this.adxVisioAppEvents.WindowTurnedToPage += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_WindowTurnedToPage);
            // 
            // adxRibbonTabMain
            // 
            this.adxRibbonTabMain.Caption = "MILENOR";
            this.adxRibbonTabMain.Controls.Add(this.adxRibbonGroupTemplate);
            this.adxRibbonTabMain.Controls.Add(this.adxRibbonGroupPlay);
            this.adxRibbonTabMain.Controls.Add(this.adxRibbonGroupPlayBook);
            this.adxRibbonTabMain.Controls.Add(this.adxRibbonGroupPage);
            this.adxRibbonTabMain.Controls.Add(this.adxRibbonGroupVideo);
            this.adxRibbonTabMain.Controls.Add(this.adxRibbonGroupPlayLibrary);
            this.adxRibbonTabMain.Id = "adxRibbonTab_126360d3e38546d2b04055453c4d35f5";
            this.adxRibbonTabMain.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabMain.Visible = false;
            // 
            // adxRibbonGroupTemplate
            // 
            this.adxRibbonGroupTemplate.Caption = "Page Templates";
            this.adxRibbonGroupTemplate.CenterVertically = true;
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonGalleryTemplate);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonSeparator3);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonButtonAddTemplate);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonButtonUpdateTemplate);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonSeparator4);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonCheckBoxUseLettering);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonEditBoxStartNumber);
            this.adxRibbonGroupTemplate.Controls.Add(this.adxRibbonDialogBoxLauncherTemplate);
            this.adxRibbonGroupTemplate.Id = "adxRibbonGroup_b4108b0b376a43fcbe5ff87028cb2ccd";
            this.adxRibbonGroupTemplate.Image = 8;
            this.adxRibbonGroupTemplate.ImageList = this.imageList;
            this.adxRibbonGroupTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonGalleryTemplate
            // 
            this.adxRibbonGalleryTemplate.Caption = "Select Template";
            this.adxRibbonGalleryTemplate.Columns = 4;
            this.adxRibbonGalleryTemplate.Id = "adxRibbonGallery_3e49ca620ba9414f8c0ab149fdb11ca5";
            this.adxRibbonGalleryTemplate.Image = 8;
            this.adxRibbonGalleryTemplate.ImageList = this.imageList;
            this.adxRibbonGalleryTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGalleryTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonGalleryTemplate.Rows = 4;
            this.adxRibbonGalleryTemplate.ScreenTip = "No template has been selected";
            this.adxRibbonGalleryTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonGalleryTemplate.OnAction += new AddinExpress.MSO.ADXRibbonOnActionSelected_EventHandler(this.adxRibbonGalleryTemplate_OnAction);
            // 
            // adxRibbonSeparator3
            // 
            this.adxRibbonSeparator3.Id = "adxRibbonSeparator_8f6313002a8c4ac7b821029db057d149";
            this.adxRibbonSeparator3.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonAddTemplate
            // 
            this.adxRibbonButtonAddTemplate.Caption = "Add";
            this.adxRibbonButtonAddTemplate.Id = "adxRibbonButton_fc3faaad82444bbc969d00d449e8fb87";
            this.adxRibbonButtonAddTemplate.Image = 6;
            this.adxRibbonButtonAddTemplate.ImageList = this.imageList;
            this.adxRibbonButtonAddTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAddTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonAddTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonAddTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAddTemplate_OnClick);
            // 
            // adxRibbonButtonUpdateTemplate
            // 
            this.adxRibbonButtonUpdateTemplate.Caption = "Update";
            this.adxRibbonButtonUpdateTemplate.Id = "adxRibbonButton_8659d75c073d44748602bdfbcae908fc";
            this.adxRibbonButtonUpdateTemplate.Image = 7;
            this.adxRibbonButtonUpdateTemplate.ImageList = this.imageList;
            this.adxRibbonButtonUpdateTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonUpdateTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonUpdateTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonUpdateTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonUpdateTemplate_OnClick);
            // 
            // adxRibbonSeparator4
            // 
            this.adxRibbonSeparator4.Id = "adxRibbonSeparator_ee7bf2fb1a76409585c6f1426324d20b";
            this.adxRibbonSeparator4.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonCheckBoxUseLettering
            // 
            this.adxRibbonCheckBoxUseLettering.Caption = "Use Lettering";
            this.adxRibbonCheckBoxUseLettering.Id = "adxRibbonCheckBox_5f7ec0a59b3c48c5b9a1300d8522768d";
            this.adxRibbonCheckBoxUseLettering.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxUseLettering.Visible = false;
            // 
            // adxRibbonEditBoxStartNumber
            // 
            this.adxRibbonEditBoxStartNumber.Caption = "Start Number";
            this.adxRibbonEditBoxStartNumber.Id = "adxRibbonEditBox_3c5ece80b1a14d01861955533e0d95e9";
            this.adxRibbonEditBoxStartNumber.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonEditBoxStartNumber.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonEditBoxStartNumber.SizeString = "XXXX";
            this.adxRibbonEditBoxStartNumber.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonEditBoxStartNumber_OnChange);
            // 
            // adxRibbonDialogBoxLauncherTemplate
            // 
            this.adxRibbonDialogBoxLauncherTemplate.Id = "adxRibbonDialogBoxLauncher_355118fee3e040e38c30b538a07980fb";
            this.adxRibbonDialogBoxLauncherTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonDialogBoxLauncherTemplate.ScreenTip = "Select template file location";
            this.adxRibbonDialogBoxLauncherTemplate.OnAction += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonDialogBoxLauncherTemplate_OnAction);
            // 
            // adxRibbonGroupPlay
            // 
            this.adxRibbonGroupPlay.Caption = "Drawing";
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonButtonEditPlay);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonButtonSaveAsPlay);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonButtonFlipDrawing);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonButtonFlipDrawingHorizontal);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonSeparator5);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonCheckBoxSkipPlayNumbering);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonComboBoxAlign);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonSeparator6);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonCheckBoxUseFilename);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonCheckBoxDoNotResizeFont);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonCheckBoxUsePlayTitleStyle);
            this.adxRibbonGroupPlay.Controls.Add(this.adxRibbonDialogBoxLauncherPlay);
            this.adxRibbonGroupPlay.Id = "adxRibbonGroup_270aa1d370d246589edea417a361ae08";
            this.adxRibbonGroupPlay.Image = 41;
            this.adxRibbonGroupPlay.ImageList = this.imageList;
            this.adxRibbonGroupPlay.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPlay.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonEditPlay
            // 
            this.adxRibbonButtonEditPlay.Caption = "Edit";
            this.adxRibbonButtonEditPlay.Id = "adxRibbonButton_2b8ef6756bed44ba93c2ef8bd1111952";
            this.adxRibbonButtonEditPlay.Image = 9;
            this.adxRibbonButtonEditPlay.ImageList = this.imageList;
            this.adxRibbonButtonEditPlay.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonEditPlay.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonEditPlay.ScreenTip = "Open selected drawing in another window for editing";
            this.adxRibbonButtonEditPlay.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonEditPlay.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonEditPlay_OnClick);
            // 
            // adxRibbonButtonSaveAsPlay
            // 
            this.adxRibbonButtonSaveAsPlay.Caption = "Save As";
            this.adxRibbonButtonSaveAsPlay.Id = "adxRibbonButton_e7174caa45f7458aa54046d2d004d648";
            this.adxRibbonButtonSaveAsPlay.Image = 10;
            this.adxRibbonButtonSaveAsPlay.ImageList = this.imageList;
            this.adxRibbonButtonSaveAsPlay.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonSaveAsPlay.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonSaveAsPlay.ScreenTip = "Save drawing as new name and opens it another window for editing";
            this.adxRibbonButtonSaveAsPlay.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonSaveAsPlay.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonSaveAsPlay_OnClick);
            // 
            // adxRibbonButtonFlipDrawing
            // 
            this.adxRibbonButtonFlipDrawing.Caption = "Flip Vertical";
            this.adxRibbonButtonFlipDrawing.Id = "adxRibbonButton_8c8e50987210463a989c5dcae76745cb";
            this.adxRibbonButtonFlipDrawing.Image = 25;
            this.adxRibbonButtonFlipDrawing.ImageList = this.imageList;
            this.adxRibbonButtonFlipDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonFlipDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonFlipDrawing.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonFlipDrawing.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonFlipDrawing_OnClick);
            // 
            // adxRibbonButtonFlipDrawingHorizontal
            // 
            this.adxRibbonButtonFlipDrawingHorizontal.Caption = "Flip Horizontal";
            this.adxRibbonButtonFlipDrawingHorizontal.Id = "adxRibbonButton_7307c64af3234517b7a6ec556ffce9ff";
            this.adxRibbonButtonFlipDrawingHorizontal.Image = 31;
            this.adxRibbonButtonFlipDrawingHorizontal.ImageList = this.imageList;
            this.adxRibbonButtonFlipDrawingHorizontal.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonFlipDrawingHorizontal.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonFlipDrawingHorizontal.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonFlipDrawingHorizontal.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonFlipDrawingHorizontal_OnClick);
            // 
            // adxRibbonSeparator5
            // 
            this.adxRibbonSeparator5.Id = "adxRibbonSeparator_efe03c1b109f4c3d8fb257a11a5debc5";
            this.adxRibbonSeparator5.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonCheckBoxSkipPlayNumbering
            // 
            this.adxRibbonCheckBoxSkipPlayNumbering.Caption = "Skip Numbering";
            this.adxRibbonCheckBoxSkipPlayNumbering.Id = "adxRibbonCheckBox_05677653a7f5426785e8f38a1121d95d";
            this.adxRibbonCheckBoxSkipPlayNumbering.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxSkipPlayNumbering.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxSkipPlayNumbering_OnClick);
            // 
            // adxRibbonComboBoxAlign
            // 
            this.adxRibbonComboBoxAlign.Caption = "Align";
            this.adxRibbonComboBoxAlign.Id = "adxRibbonComboBox_54f4d756605648a2b6c177329522364f";
            this.adxRibbonComboBoxAlign.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxAlign.Items.Add(this.adxRibbonItemCenter);
            this.adxRibbonComboBoxAlign.Items.Add(this.adxRibbonItemBottom);
            this.adxRibbonComboBoxAlign.Items.Add(this.adxRibbonItemTop);
            this.adxRibbonComboBoxAlign.Items.Add(this.adxRibbonItemLeft);
            this.adxRibbonComboBoxAlign.Items.Add(this.adxRibbonItemRight);
            this.adxRibbonComboBoxAlign.Items.Add(this.adxRibbonItemNoResize);
            this.adxRibbonComboBoxAlign.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxAlign.Text = "Center";
            this.adxRibbonComboBoxAlign.Visible = false;
            this.adxRibbonComboBoxAlign.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxAlign_OnChange);
            // 
            // adxRibbonItemCenter
            // 
            this.adxRibbonItemCenter.Caption = "Center";
            this.adxRibbonItemCenter.Id = "adxRibbonItem_3cf60bb340f246299783ef099a5ac86c";
            this.adxRibbonItemCenter.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonItemBottom
            // 
            this.adxRibbonItemBottom.Caption = "Bottom";
            this.adxRibbonItemBottom.Id = "adxRibbonItem_ec5cab43bddf41a78537bfe15feec384";
            this.adxRibbonItemBottom.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonItemTop
            // 
            this.adxRibbonItemTop.Caption = "Top";
            this.adxRibbonItemTop.Id = "adxRibbonItem_7a8292646931463c91dbe895345d8e38";
            this.adxRibbonItemTop.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonItemLeft
            // 
            this.adxRibbonItemLeft.Caption = "Left";
            this.adxRibbonItemLeft.Id = "adxRibbonItem_98a77b4161554c57a65a6248ce5f2767";
            this.adxRibbonItemLeft.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonItemRight
            // 
            this.adxRibbonItemRight.Caption = "Right";
            this.adxRibbonItemRight.Id = "adxRibbonItem_483018f5ca23455b968a3a80a94cf591";
            this.adxRibbonItemRight.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonItemNoResize
            // 
            this.adxRibbonItemNoResize.Caption = "No Resize";
            this.adxRibbonItemNoResize.Id = "adxRibbonItem_c6eb2eb596b0461c978b76503a463be1";
            this.adxRibbonItemNoResize.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonSeparator6
            // 
            this.adxRibbonSeparator6.Id = "adxRibbonSeparator_7e28dbfa2333433ca08cf33d8ada56f1";
            this.adxRibbonSeparator6.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonSeparator6.Visible = false;
            // 
            // adxRibbonCheckBoxUseFilename
            // 
            this.adxRibbonCheckBoxUseFilename.Caption = "Use Filename for Title";
            this.adxRibbonCheckBoxUseFilename.Id = "adxRibbonCheckBox_283b82c4ca9d4ffa863c24bd27e32e67";
            this.adxRibbonCheckBoxUseFilename.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxUseFilename.Visible = false;
            this.adxRibbonCheckBoxUseFilename.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxUseFilename_OnClick);
            // 
            // adxRibbonCheckBoxDoNotResizeFont
            // 
            this.adxRibbonCheckBoxDoNotResizeFont.Caption = "Do Not Resize Font";
            this.adxRibbonCheckBoxDoNotResizeFont.Id = "adxRibbonCheckBox_373f379984c14af4b6073de9c56fdcae";
            this.adxRibbonCheckBoxDoNotResizeFont.Ribbons = AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxDoNotResizeFont.Visible = false;
            this.adxRibbonCheckBoxDoNotResizeFont.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxDoNotResizeFont_OnClick);
            // 
            // adxRibbonCheckBoxUsePlayTitleStyle
            // 
            this.adxRibbonCheckBoxUsePlayTitleStyle.Caption = "Use Drawing Title Style";
            this.adxRibbonCheckBoxUsePlayTitleStyle.Id = "adxRibbonCheckBox_e23eb603da754b5f9730c29a62b0d148";
            this.adxRibbonCheckBoxUsePlayTitleStyle.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxUsePlayTitleStyle.Visible = false;
            this.adxRibbonCheckBoxUsePlayTitleStyle.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxUsePlayTitleStyle_OnClick);
            // 
            // adxRibbonDialogBoxLauncherPlay
            // 
            this.adxRibbonDialogBoxLauncherPlay.Id = "adxRibbonDialogBoxLauncher_f16a07de82fe4470a69bde516f591a0f";
            this.adxRibbonDialogBoxLauncherPlay.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonDialogBoxLauncherPlay.ScreenTip = "Select play root folder location";
            this.adxRibbonDialogBoxLauncherPlay.OnAction += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonDialogBoxLauncherPlay_OnAction);
            // 
            // adxRibbonGroupPlayBook
            // 
            this.adxRibbonGroupPlayBook.Caption = "Document";
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonSplitButtonRefresh);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonSeparator8);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonButtonFlipPlaybook);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonButtonFlipPlaybookHorizontal);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonSeparator9);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonButtonTransferTemplate);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonButtonMergeFiles);
            this.adxRibbonGroupPlayBook.Controls.Add(this.adxRibbonButtonConvertToPowerPoint);
            this.adxRibbonGroupPlayBook.Id = "adxRibbonGroup_0c8305b00fbf47bea75027adb319b957";
            this.adxRibbonGroupPlayBook.Image = 42;
            this.adxRibbonGroupPlayBook.ImageList = this.imageList;
            this.adxRibbonGroupPlayBook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPlayBook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonSplitButtonRefresh
            // 
            this.adxRibbonSplitButtonRefresh.Caption = "Refresh";
            this.adxRibbonSplitButtonRefresh.Controls.Add(this.adxRibbonMenuRefreshDrawing);
            this.adxRibbonSplitButtonRefresh.Id = "adxRibbonSplitButton_cb1988c2d8554f798ff69cba945ef125";
            this.adxRibbonSplitButtonRefresh.Image = 14;
            this.adxRibbonSplitButtonRefresh.ImageList = this.imageList;
            this.adxRibbonSplitButtonRefresh.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtonRefresh.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonSplitButtonRefresh.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            // 
            // adxRibbonMenuRefreshDrawing
            // 
            this.adxRibbonMenuRefreshDrawing.Caption = "Selected Drawing";
            this.adxRibbonMenuRefreshDrawing.Controls.Add(this.adxRibbonButtonRefreshDrawing);
            this.adxRibbonMenuRefreshDrawing.Controls.Add(this.adxRibbonButtonRefreshPage);
            this.adxRibbonMenuRefreshDrawing.Controls.Add(this.adxRibbonButtonRefreshDocument);
            this.adxRibbonMenuRefreshDrawing.Id = "adxRibbonMenu_d48ed164dc414d1db377264d16900261";
            this.adxRibbonMenuRefreshDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuRefreshDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonMenuRefreshDrawing.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            // 
            // adxRibbonButtonRefreshDrawing
            // 
            this.adxRibbonButtonRefreshDrawing.Caption = "Selected Drawing";
            this.adxRibbonButtonRefreshDrawing.Id = "adxRibbonButton_e952ade87b25498f875e0fb21b23e091";
            this.adxRibbonButtonRefreshDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonRefreshDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonRefreshDrawing.SuperTip = "Refresh the selected drawing from master library";
            this.adxRibbonButtonRefreshDrawing.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonRefreshDrawing_OnClick);
            // 
            // adxRibbonButtonRefreshPage
            // 
            this.adxRibbonButtonRefreshPage.Caption = "Page Drawings";
            this.adxRibbonButtonRefreshPage.Id = "adxRibbonButton_cdff010315d1431cb9cea984931e85f7";
            this.adxRibbonButtonRefreshPage.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonRefreshPage.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonRefreshPage.SuperTip = "Refresh the drawings on curent page from master library";
            this.adxRibbonButtonRefreshPage.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonRefreshPage_OnClick);
            // 
            // adxRibbonButtonRefreshDocument
            // 
            this.adxRibbonButtonRefreshDocument.Caption = "Document Drawings";
            this.adxRibbonButtonRefreshDocument.Id = "adxRibbonButton_e2186a8dfe6348a28d7666e8186000ef";
            this.adxRibbonButtonRefreshDocument.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonRefreshDocument.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonRefreshDocument.SuperTip = "Refresh all document drawings from master library";
            this.adxRibbonButtonRefreshDocument.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonRefreshDocument_OnClick);
            // 
            // adxRibbonSeparator8
            // 
            this.adxRibbonSeparator8.Id = "adxRibbonSeparator_22f3803eeb9d4186b4deaeb036233b77";
            this.adxRibbonSeparator8.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonFlipPlaybook
            // 
            this.adxRibbonButtonFlipPlaybook.Caption = "Flip All Drawings Vertical";
            this.adxRibbonButtonFlipPlaybook.Id = "adxRibbonButton_63d0121b434e479695ac4fdced66419d";
            this.adxRibbonButtonFlipPlaybook.Image = 25;
            this.adxRibbonButtonFlipPlaybook.ImageList = this.imageList;
            this.adxRibbonButtonFlipPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonFlipPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonFlipPlaybook.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonFlipPlaybook.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonFlipPlaybook_OnClick);
            // 
            // adxRibbonButtonFlipPlaybookHorizontal
            // 
            this.adxRibbonButtonFlipPlaybookHorizontal.Caption = "Flip All Drawings Horizontal";
            this.adxRibbonButtonFlipPlaybookHorizontal.Id = "adxRibbonButton_edf2baae231d4fe988e7fe0a052eeaa4";
            this.adxRibbonButtonFlipPlaybookHorizontal.Image = 31;
            this.adxRibbonButtonFlipPlaybookHorizontal.ImageList = this.imageList;
            this.adxRibbonButtonFlipPlaybookHorizontal.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonFlipPlaybookHorizontal.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonFlipPlaybookHorizontal.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonFlipPlaybookHorizontal.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonFlipPlaybookHorizontal_OnClick);
            // 
            // adxRibbonSeparator9
            // 
            this.adxRibbonSeparator9.Id = "adxRibbonSeparator_63ed7f16be4f4ffbae5e4b23bc3f7641";
            this.adxRibbonSeparator9.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonTransferTemplate
            // 
            this.adxRibbonButtonTransferTemplate.Caption = "Convert Template";
            this.adxRibbonButtonTransferTemplate.Id = "adxRibbonButton_8ba025883e9c415d95712a25422bad7d";
            this.adxRibbonButtonTransferTemplate.Image = 15;
            this.adxRibbonButtonTransferTemplate.ImageList = this.imageList;
            this.adxRibbonButtonTransferTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonTransferTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonTransferTemplate.ScreenTip = "Exports the current document to a new Template";
            this.adxRibbonButtonTransferTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonTransferTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonTransferTemplate_OnClick);
            // 
            // adxRibbonButtonMergeFiles
            // 
            this.adxRibbonButtonMergeFiles.Caption = "Merge Files";
            this.adxRibbonButtonMergeFiles.Id = "adxRibbonButton_08db5a1d09cb410197600bc620495503";
            this.adxRibbonButtonMergeFiles.Image = 16;
            this.adxRibbonButtonMergeFiles.ImageList = this.imageList;
            this.adxRibbonButtonMergeFiles.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonMergeFiles.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonMergeFiles.ScreenTip = "Merges files to the current document";
            this.adxRibbonButtonMergeFiles.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonMergeFiles.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonMergeFiles_OnClick);
            // 
            // adxRibbonButtonConvertToPowerPoint
            // 
            this.adxRibbonButtonConvertToPowerPoint.Caption = "Convert To PowerPoint";
            this.adxRibbonButtonConvertToPowerPoint.Id = "adxRibbonButton_d3a5c96964e84599857bc7fe42c2f838";
            this.adxRibbonButtonConvertToPowerPoint.Image = 56;
            this.adxRibbonButtonConvertToPowerPoint.ImageList = this.imageList;
            this.adxRibbonButtonConvertToPowerPoint.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonConvertToPowerPoint.Ribbons = AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonConvertToPowerPoint.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonConvertToPowerPoint.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonConvertToPowerPoint_OnClick);
            // 
            // adxRibbonGroupPage
            // 
            this.adxRibbonGroupPage.Caption = "Page";
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonCheckBoxResetNumbering);
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonCheckBoxResetNumberingAllPages);
            this.adxRibbonGroupPage.Id = "adxRibbonGroup_e279d9819be54f8c9d99bc29ba29a30b";
            this.adxRibbonGroupPage.Image = 43;
            this.adxRibbonGroupPage.ImageList = this.imageList;
            this.adxRibbonGroupPage.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPage.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonCheckBoxResetNumbering
            // 
            this.adxRibbonCheckBoxResetNumbering.Caption = "Reset Numbering";
            this.adxRibbonCheckBoxResetNumbering.Id = "adxRibbonCheckBox_8e78358a5ed44931a71f312457a05f7e";
            this.adxRibbonCheckBoxResetNumbering.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxResetNumbering.ScreenTip = "When checked, the page numbering for current page will reset to 1";
            this.adxRibbonCheckBoxResetNumbering.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxResetNumbering_OnClick);
            // 
            // adxRibbonCheckBoxResetNumberingAllPages
            // 
            this.adxRibbonCheckBoxResetNumberingAllPages.Caption = "Reset Numbering All Pages";
            this.adxRibbonCheckBoxResetNumberingAllPages.Id = "adxRibbonCheckBox_b4dd4430960f4d2082d4c1a1f4988b39";
            this.adxRibbonCheckBoxResetNumberingAllPages.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonCheckBoxResetNumberingAllPages.ScreenTip = "When checked, the numbering will reset on each page";
            this.adxRibbonCheckBoxResetNumberingAllPages.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxResetNumberingAllPages_OnClick);
            // 
            // adxRibbonGroupVideo
            // 
            this.adxRibbonGroupVideo.Caption = "Video";
            this.adxRibbonGroupVideo.Controls.Add(this.adxRibbonButtonVideoExport);
            this.adxRibbonGroupVideo.Controls.Add(this.adxRibbonButtonVideoSettings);
            this.adxRibbonGroupVideo.Id = "adxRibbonGroup_3363dfdee8af4c6ab084c17bdb6ae7d5";
            this.adxRibbonGroupVideo.ImageList = this.imageList;
            this.adxRibbonGroupVideo.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupVideo.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonVideoExport
            // 
            this.adxRibbonButtonVideoExport.Caption = "Export";
            this.adxRibbonButtonVideoExport.Id = "adxRibbonButton_ea50f9b8b51343cc8d4f09a55e7d09ff";
            this.adxRibbonButtonVideoExport.Image = 11;
            this.adxRibbonButtonVideoExport.ImageList = this.imageList;
            this.adxRibbonButtonVideoExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonVideoExport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonVideoExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonVideoExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonVideoExport_OnClick);
            // 
            // adxRibbonButtonVideoSettings
            // 
            this.adxRibbonButtonVideoSettings.Caption = "Settings";
            this.adxRibbonButtonVideoSettings.Id = "adxRibbonButton_900bfdd1aa344674994ec014b4f15b6c";
            this.adxRibbonButtonVideoSettings.Image = 13;
            this.adxRibbonButtonVideoSettings.ImageList = this.imageList;
            this.adxRibbonButtonVideoSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonVideoSettings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonVideoSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonVideoSettings.Visible = false;
            this.adxRibbonButtonVideoSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonVideoSettings_OnClick);
            // 
            // adxRibbonGroupPlayLibrary
            // 
            this.adxRibbonGroupPlayLibrary.Caption = "Play Library";
            this.adxRibbonGroupPlayLibrary.Controls.Add(this.adxRibbonButtonCatapultPanel);
            this.adxRibbonGroupPlayLibrary.Controls.Add(this.adxRibbonButtonHudlPanel);
            this.adxRibbonGroupPlayLibrary.Controls.Add(this.adxRibbonButtonQwikCutPanel);
            this.adxRibbonGroupPlayLibrary.Id = "adxRibbonGroup_fc1654fe26504b7cb927a4a171076c8b";
            this.adxRibbonGroupPlayLibrary.Image = 43;
            this.adxRibbonGroupPlayLibrary.ImageList = this.imageList;
            this.adxRibbonGroupPlayLibrary.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPlayLibrary.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonCatapultPanel
            // 
            this.adxRibbonButtonCatapultPanel.Caption = "Catapult";
            this.adxRibbonButtonCatapultPanel.Id = "adxRibbonButton_0fb65e7cca124e19bd6279f4e8c0f931";
            this.adxRibbonButtonCatapultPanel.Image = 32;
            this.adxRibbonButtonCatapultPanel.ImageList = this.imageList;
            this.adxRibbonButtonCatapultPanel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultPanel.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultPanel.ScreenTip = "Open Catapult Play Library";
            this.adxRibbonButtonCatapultPanel.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultPanel.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultPanel_OnClick);
            // 
            // adxRibbonButtonHudlPanel
            // 
            this.adxRibbonButtonHudlPanel.Caption = "Hudl";
            this.adxRibbonButtonHudlPanel.Id = "adxRibbonButton_68dfa825c46b4eb490461013e365ef28";
            this.adxRibbonButtonHudlPanel.Image = 33;
            this.adxRibbonButtonHudlPanel.ImageList = this.imageList;
            this.adxRibbonButtonHudlPanel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHudlPanel.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHudlPanel.ScreenTip = "Open Hudl Play Library";
            this.adxRibbonButtonHudlPanel.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonHudlPanel.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonHudlPanel_OnClick);
            // 
            // adxRibbonButtonQwikCutPanel
            // 
            this.adxRibbonButtonQwikCutPanel.Caption = "QwikCut";
            this.adxRibbonButtonQwikCutPanel.Id = "adxRibbonButton_48e810a6e3ef4287acd78c9000e32ffb";
            this.adxRibbonButtonQwikCutPanel.Image = 44;
            this.adxRibbonButtonQwikCutPanel.ImageList = this.imageList;
            this.adxRibbonButtonQwikCutPanel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonQwikCutPanel.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonQwikCutPanel.ScreenTip = "Open Catapult QwikCut Library";
            this.adxRibbonButtonQwikCutPanel.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonQwikCutPanel.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonQwikCutPanel_OnClick);
            // 
            // adxRibbonTabTemplate
            // 
            this.adxRibbonTabTemplate.Caption = "MILENOR";
            this.adxRibbonTabTemplate.Controls.Add(this.adxRibbonGroupTemplateEditor);
            this.adxRibbonTabTemplate.Id = "adxRibbonTab_7af2a703396c44a595635b0a7c61a5de";
            this.adxRibbonTabTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabTemplate.Visible = false;
            // 
            // adxRibbonGroupTemplateEditor
            // 
            this.adxRibbonGroupTemplateEditor.Caption = "Template Editor";
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonButtonAddContainer);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonSeparator1);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonButtonApply);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonEditBoxGroupNo);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonComboBoxType);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonComboBoxCatapultHeadings);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonComboBoxHudlHeadings);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonComboBoxQwikCutHeadings);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonComboBoxTypePlayInfo);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonComboBoxDataFileHeadings);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonSeparator2);
            this.adxRibbonGroupTemplateEditor.Controls.Add(this.adxRibbonButtonClear);
            this.adxRibbonGroupTemplateEditor.Id = "adxRibbonGroup_101eb37a7f5946ce80df2c84963a2feb";
            this.adxRibbonGroupTemplateEditor.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupTemplateEditor.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonAddContainer
            // 
            this.adxRibbonButtonAddContainer.Caption = "Add Box";
            this.adxRibbonButtonAddContainer.Enabled = false;
            this.adxRibbonButtonAddContainer.Id = "adxRibbonButton_c5a6374a44eb4719bbf2db7bcb0bbe8d";
            this.adxRibbonButtonAddContainer.Image = 3;
            this.adxRibbonButtonAddContainer.ImageList = this.imageList;
            this.adxRibbonButtonAddContainer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAddContainer.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonAddContainer.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonAddContainer.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAddContainer_OnClick);
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_79f7ec9f4e5144baaf8bf4f4667d1d23";
            this.adxRibbonSeparator1.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonApply
            // 
            this.adxRibbonButtonApply.Caption = "Apply";
            this.adxRibbonButtonApply.Enabled = false;
            this.adxRibbonButtonApply.Id = "adxRibbonButton_8f26a44eefaa453ead8726e7b6a57e92";
            this.adxRibbonButtonApply.Image = 4;
            this.adxRibbonButtonApply.ImageList = this.imageList;
            this.adxRibbonButtonApply.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonApply.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonApply.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonApply.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonApply_OnClick);
            // 
            // adxRibbonEditBoxGroupNo
            // 
            this.adxRibbonEditBoxGroupNo.Caption = "Group No";
            this.adxRibbonEditBoxGroupNo.Enabled = false;
            this.adxRibbonEditBoxGroupNo.Id = "adxRibbonEditBox_89f61c185d2341cfb9622b6bcdca9f9b";
            this.adxRibbonEditBoxGroupNo.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonEditBoxGroupNo.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonEditBoxGroupNo.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonEditBoxGroupNo_OnChange);
            // 
            // adxRibbonComboBoxType
            // 
            this.adxRibbonComboBoxType.Caption = "Type";
            this.adxRibbonComboBoxType.Enabled = false;
            this.adxRibbonComboBoxType.Id = "adxRibbonComboBox_22ee52492ad64c39b01d4a0b6a2ed4bf";
            this.adxRibbonComboBoxType.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxType.Items.Add(this.Count);
            this.adxRibbonComboBoxType.Items.Add(this.Title);
            this.adxRibbonComboBoxType.Items.Add(this.Drawing);
            this.adxRibbonComboBoxType.Items.Add(this.TitleBox);
            this.adxRibbonComboBoxType.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxType.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxType_OnChange);
            // 
            // Count
            // 
            this.Count.Caption = "Count";
            this.Count.Id = "adxRibbonItem_68bcac8832614b6e975e59a2c91cb947";
            this.Count.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // Title
            // 
            this.Title.Caption = "Title";
            this.Title.Id = "adxRibbonItem_d4a0049d1d4d4db6b793304826c8f9da";
            this.Title.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // Drawing
            // 
            this.Drawing.Caption = "Drawing";
            this.Drawing.Id = "adxRibbonItem_acb61ec5206d4914b06894a87cff6b17";
            this.Drawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // TitleBox
            // 
            this.TitleBox.Caption = "Title Box";
            this.TitleBox.Id = "adxRibbonItem_2abc612db7a44c54a0c7a04b967030a8";
            this.TitleBox.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxRibbonComboBoxCatapultHeadings
            // 
            this.adxRibbonComboBoxCatapultHeadings.Caption = "Catapult";
            this.adxRibbonComboBoxCatapultHeadings.Id = "adxRibbonComboBox_0a1c334e26ee48c88e12635cc37c81ed";
            this.adxRibbonComboBoxCatapultHeadings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxCatapultHeadings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxCatapultHeadings.Visible = false;
            this.adxRibbonComboBoxCatapultHeadings.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxCatapultHeadings_OnChange);
            // 
            // adxRibbonComboBoxHudlHeadings
            // 
            this.adxRibbonComboBoxHudlHeadings.Caption = "Hudl";
            this.adxRibbonComboBoxHudlHeadings.Id = "adxRibbonComboBox_939a64edfdfb4bd5842e571ccdd8a686";
            this.adxRibbonComboBoxHudlHeadings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxHudlHeadings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxHudlHeadings.Visible = false;
            this.adxRibbonComboBoxHudlHeadings.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxHudlHeadings_OnChange);
            // 
            // adxRibbonComboBoxQwikCutHeadings
            // 
            this.adxRibbonComboBoxQwikCutHeadings.Caption = "QwikCut";
            this.adxRibbonComboBoxQwikCutHeadings.Id = "adxRibbonComboBox_e0409b5d97044d5292c0d0384b9b7477";
            this.adxRibbonComboBoxQwikCutHeadings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxQwikCutHeadings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxQwikCutHeadings.Visible = false;
            this.adxRibbonComboBoxQwikCutHeadings.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxQwikCutHeadings_OnChange);
            // 
            // adxRibbonComboBoxTypePlayInfo
            // 
            this.adxRibbonComboBoxTypePlayInfo.Caption = "Play Info";
            this.adxRibbonComboBoxTypePlayInfo.Enabled = false;
            this.adxRibbonComboBoxTypePlayInfo.Id = "adxRibbonComboBox_7cdb500a22484f6e944a3e3254b45c4c";
            this.adxRibbonComboBoxTypePlayInfo.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxTypePlayInfo.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxTypePlayInfo.Visible = false;
            this.adxRibbonComboBoxTypePlayInfo.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxTypePlayInfo_OnChange);
            // 
            // adxRibbonComboBoxDataFileHeadings
            // 
            this.adxRibbonComboBoxDataFileHeadings.Caption = "Data File";
            this.adxRibbonComboBoxDataFileHeadings.Id = "adxRibbonComboBox_8f5ddc23d6334c249ff8231f00a65db7";
            this.adxRibbonComboBoxDataFileHeadings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonComboBoxDataFileHeadings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonComboBoxDataFileHeadings.Visible = false;
            this.adxRibbonComboBoxDataFileHeadings.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonComboBoxDataFileHeadings_OnChange);
            // 
            // adxRibbonSeparator2
            // 
            this.adxRibbonSeparator2.Id = "adxRibbonSeparator_074ab97b0f59441cad8418e43680ca2b";
            this.adxRibbonSeparator2.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonClear
            // 
            this.adxRibbonButtonClear.Caption = "Clear";
            this.adxRibbonButtonClear.Enabled = false;
            this.adxRibbonButtonClear.Id = "adxRibbonButton_96a6d5b517f141b29ec3b6cba7379621";
            this.adxRibbonButtonClear.Image = 5;
            this.adxRibbonButtonClear.ImageList = this.imageList;
            this.adxRibbonButtonClear.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonClear.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonClear.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonClear.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonClear_OnClick);
            // 
            // imageListTemplates
            // 
            this.imageListTemplates.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListTemplates.ImageSize = new System.Drawing.Size(128, 128);
            this.imageListTemplates.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // adxPowerPointTaskPanesCollectionItem2
            // 
            this.adxPowerPointTaskPanesCollectionItem2.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem2.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem2.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.RIGHT;
            this.adxPowerPointTaskPanesCollectionItem2.TaskPaneClassName = "MileNor.TaskPanels.MainPanel";
            // 
            // adxPowerPointTaskPanesCollectionItem1
            // 
            this.adxPowerPointTaskPanesCollectionItem1.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem1.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem1.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.RIGHT;
            this.adxPowerPointTaskPanesCollectionItem1.TaskPaneClassName = "MileNor.TaskPanels.TemplatePanel";
            // 
            // adxPowerPointTaskPanesManager
            // 
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItem1);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItem2);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItem3);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItem4);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItem5);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItem6);
            this.adxPowerPointTaskPanesManager.VisualStyle = AddinExpress.PP.ADXPowerPointVisualStyle.DEFAULT;
            this.adxPowerPointTaskPanesManager.SetOwner(this);
            // 
            // adxPowerPointTaskPanesCollectionItem3
            // 
            this.adxPowerPointTaskPanesCollectionItem3.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem3.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem3.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.LEFT;
            this.adxPowerPointTaskPanesCollectionItem3.TaskPaneClassName = "MileNor.TaskPanels.CatapultPanel";
            // 
            // adxPowerPointTaskPanesCollectionItem4
            // 
            this.adxPowerPointTaskPanesCollectionItem4.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem4.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem4.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.LEFT;
            this.adxPowerPointTaskPanesCollectionItem4.TaskPaneClassName = "MileNor.TaskPanels.HudlPanel";
            // 
            // adxPowerPointTaskPanesCollectionItem5
            // 
            this.adxPowerPointTaskPanesCollectionItem5.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem5.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem5.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.LEFT;
            this.adxPowerPointTaskPanesCollectionItem5.TaskPaneClassName = "MileNor.TaskPanels.QwikCutPanel";
            // 
            // adxPowerPointTaskPanesCollectionItem6
            // 
            this.adxPowerPointTaskPanesCollectionItem6.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem6.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItem6.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.FLOATING;
            this.adxPowerPointTaskPanesCollectionItem6.TaskPaneClassName = "MileNor.TaskPanels.ShapesPanel";
            // 
            // adxRibbonTabStatusPro
            // 
            this.adxRibbonTabStatusPro.Caption = "PRE-GAME PREP";
            this.adxRibbonTabStatusPro.Controls.Add(this.adxRibbonGroupStatusProEdit);
            this.adxRibbonTabStatusPro.Controls.Add(this.adxRibbonGroupStatusProAdjustment);
            this.adxRibbonTabStatusPro.Controls.Add(this.adxRibbonGroupStatusProThreeD);
            this.adxRibbonTabStatusPro.Id = "adxRibbonTab_5d1121621200486c90d4334686581e8d";
            this.adxRibbonTabStatusPro.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabStatusPro.Visible = false;
            // 
            // adxRibbonGroupStatusProEdit
            // 
            this.adxRibbonGroupStatusProEdit.Caption = "Edit";
            this.adxRibbonGroupStatusProEdit.Controls.Add(this.adxRibbonButtonStatusProFlipLineEndPts);
            this.adxRibbonGroupStatusProEdit.Controls.Add(this.adxRibbonButtonStatusProShowEnds);
            this.adxRibbonGroupStatusProEdit.Controls.Add(this.adxRibbonButtonStatusProSettings);
            this.adxRibbonGroupStatusProEdit.Id = "adxRibbonGroup_7bf88efe89104f64b4a3672161527a68";
            this.adxRibbonGroupStatusProEdit.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupStatusProEdit.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonStatusProFlipLineEndPts
            // 
            this.adxRibbonButtonStatusProFlipLineEndPts.Caption = "Swap Line Ends";
            this.adxRibbonButtonStatusProFlipLineEndPts.Id = "adxRibbonButton_03ea1394801340e5a5695a32baebd352";
            this.adxRibbonButtonStatusProFlipLineEndPts.Image = 19;
            this.adxRibbonButtonStatusProFlipLineEndPts.ImageList = this.imageList;
            this.adxRibbonButtonStatusProFlipLineEndPts.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonStatusProFlipLineEndPts.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonStatusProFlipLineEndPts.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonStatusProFlipLineEndPts.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeFlipLineEndPts_OnClick);
            // 
            // adxRibbonButtonStatusProShowEnds
            // 
            this.adxRibbonButtonStatusProShowEnds.Caption = "Show/Hide Line Ends";
            this.adxRibbonButtonStatusProShowEnds.Id = "adxRibbonButton_5e0006aba3534f54958af9a0129bd1d0";
            this.adxRibbonButtonStatusProShowEnds.Image = 21;
            this.adxRibbonButtonStatusProShowEnds.ImageList = this.imageList;
            this.adxRibbonButtonStatusProShowEnds.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonStatusProShowEnds.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonStatusProShowEnds.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonStatusProShowEnds.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeShowEnds_OnClick);
            // 
            // adxRibbonButtonStatusProSettings
            // 
            this.adxRibbonButtonStatusProSettings.Caption = "Play Settings";
            this.adxRibbonButtonStatusProSettings.Id = "adxRibbonButton_164f5e7b08e2430180a720adc1b83eb3";
            this.adxRibbonButtonStatusProSettings.Image = 13;
            this.adxRibbonButtonStatusProSettings.ImageList = this.imageList;
            this.adxRibbonButtonStatusProSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonStatusProSettings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonStatusProSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonStatusProSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonStatusProSettings_OnClick);
            // 
            // adxRibbonGroupStatusProAdjustment
            // 
            this.adxRibbonGroupStatusProAdjustment.Caption = "Adjustment";
            this.adxRibbonGroupStatusProAdjustment.Controls.Add(this.adxRibbonGroupStatusProRoutes);
            this.adxRibbonGroupStatusProAdjustment.Id = "adxRibbonGroup_4f4ed8df5d6644aa9c078f1bea0341d3";
            this.adxRibbonGroupStatusProAdjustment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupStatusProAdjustment.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonGroupStatusProAdjustment.Visible = false;
            // 
            // adxRibbonGroupStatusProRoutes
            // 
            this.adxRibbonGroupStatusProRoutes.Caption = "Routes";
            this.adxRibbonGroupStatusProRoutes.Enabled = false;
            this.adxRibbonGroupStatusProRoutes.Id = "adxRibbonButton_8ea10a5473034ec088f8206365adedd3";
            this.adxRibbonGroupStatusProRoutes.Image = 23;
            this.adxRibbonGroupStatusProRoutes.ImageList = this.imageList;
            this.adxRibbonGroupStatusProRoutes.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupStatusProRoutes.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonGroupStatusProRoutes.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonGroupStatusProRoutes.Visible = false;
            this.adxRibbonGroupStatusProRoutes.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonGroupStatusProRoutes_OnClick);
            // 
            // adxRibbonGroupStatusProThreeD
            // 
            this.adxRibbonGroupStatusProThreeD.Caption = "3D";
            this.adxRibbonGroupStatusProThreeD.Controls.Add(this.adxRibbonButtonStatusProExport);
            this.adxRibbonGroupStatusProThreeD.Id = "adxRibbonGroup_efd2eed934f242be905e014fa490fed8";
            this.adxRibbonGroupStatusProThreeD.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupStatusProThreeD.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonStatusProExport
            // 
            this.adxRibbonButtonStatusProExport.Caption = "Export";
            this.adxRibbonButtonStatusProExport.Id = "adxRibbonButton_b6e541e6ff8744d39e6e8ca1d9f3ec40";
            this.adxRibbonButtonStatusProExport.Image = 11;
            this.adxRibbonButtonStatusProExport.ImageList = this.imageList;
            this.adxRibbonButtonStatusProExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonStatusProExport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonStatusProExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonStatusProExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonStatusProExport_OnClick);
            // 
            // adxRibbonTabJALRITECExtensions
            // 
            this.adxRibbonTabJALRITECExtensions.Caption = "JALRITEC Extensions";
            this.adxRibbonTabJALRITECExtensions.Controls.Add(this.adxRibbonGroupJALRITECExtensionsEdit);
            this.adxRibbonTabJALRITECExtensions.Controls.Add(this.adxRibbonGroupJALRITECExtensionsAdjustment);
            this.adxRibbonTabJALRITECExtensions.Controls.Add(this.adxRibbonGroupJALRITECExtensions3D);
            this.adxRibbonTabJALRITECExtensions.Id = "adxRibbonTab_f3cea5ac49a34fb49af687d48ff0b97f";
            this.adxRibbonTabJALRITECExtensions.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabJALRITECExtensions.Visible = false;
            // 
            // adxRibbonGroupJALRITECExtensionsEdit
            // 
            this.adxRibbonGroupJALRITECExtensionsEdit.Caption = "Edit";
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonJALRITECExtensionsSwapEnds);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonJALRITECExtensionsViewEnds);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonJALRITECExtensionsFlip);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonJALRITECExtensionsSettings);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonTester);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonZentefen);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonRenteno);
            this.adxRibbonGroupJALRITECExtensionsEdit.Controls.Add(this.adxRibbonButtonChargers);
            this.adxRibbonGroupJALRITECExtensionsEdit.Id = "adxRibbonGroup_41f95d4093c1430b919ae84dba7e74cf";
            this.adxRibbonGroupJALRITECExtensionsEdit.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupJALRITECExtensionsEdit.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonJALRITECExtensionsSwapEnds
            // 
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.Caption = "Swap Line Ends";
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.Enabled = false;
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.Id = "adxRibbonButton_0cc59ae9b8ab4e8d89ad1a11bd6958c1";
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.Image = 19;
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.ImageList = this.imageList;
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonJALRITECExtensionsSwapEnds.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeFlipLineEndPts_OnClick);
            // 
            // adxRibbonButtonJALRITECExtensionsViewEnds
            // 
            this.adxRibbonButtonJALRITECExtensionsViewEnds.Caption = "Show/Hide Line Ends";
            this.adxRibbonButtonJALRITECExtensionsViewEnds.Enabled = false;
            this.adxRibbonButtonJALRITECExtensionsViewEnds.Id = "adxRibbonButton_6391f36710f745f1b39e5d5cdbd4fef5";
            this.adxRibbonButtonJALRITECExtensionsViewEnds.Image = 21;
            this.adxRibbonButtonJALRITECExtensionsViewEnds.ImageList = this.imageList;
            this.adxRibbonButtonJALRITECExtensionsViewEnds.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonJALRITECExtensionsViewEnds.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonJALRITECExtensionsViewEnds.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonJALRITECExtensionsViewEnds.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeShowEnds_OnClick);
            // 
            // adxRibbonButtonJALRITECExtensionsFlip
            // 
            this.adxRibbonButtonJALRITECExtensionsFlip.Caption = "Flip";
            this.adxRibbonButtonJALRITECExtensionsFlip.Enabled = false;
            this.adxRibbonButtonJALRITECExtensionsFlip.Id = "adxRibbonButton_09a30e138e0344ec9bbe16afea6ffe8d";
            this.adxRibbonButtonJALRITECExtensionsFlip.Image = 25;
            this.adxRibbonButtonJALRITECExtensionsFlip.ImageList = this.imageList;
            this.adxRibbonButtonJALRITECExtensionsFlip.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonJALRITECExtensionsFlip.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonJALRITECExtensionsFlip.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonJALRITECExtensionsFlip.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonJALRITECExtensionsFlip_OnClick);
            // 
            // adxRibbonButtonJALRITECExtensionsSettings
            // 
            this.adxRibbonButtonJALRITECExtensionsSettings.Caption = "Play Settings";
            this.adxRibbonButtonJALRITECExtensionsSettings.Enabled = false;
            this.adxRibbonButtonJALRITECExtensionsSettings.Id = "adxRibbonButton_11d3b39fe15a4d4db2c489b2589de4dc";
            this.adxRibbonButtonJALRITECExtensionsSettings.Image = 13;
            this.adxRibbonButtonJALRITECExtensionsSettings.ImageList = this.imageList;
            this.adxRibbonButtonJALRITECExtensionsSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonJALRITECExtensionsSettings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonJALRITECExtensionsSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonJALRITECExtensionsSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonJALRITECExtensionsSettings_OnClick);
            // 
            // adxRibbonButtonTester
            // 
            this.adxRibbonButtonTester.Caption = "Tester";
            this.adxRibbonButtonTester.Id = "adxRibbonButton_9a2aa43f49774c7da23127e9f0fea931";
            this.adxRibbonButtonTester.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonTester.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonTester.Visible = false;
            this.adxRibbonButtonTester.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonTester_OnClick);
            // 
            // adxRibbonButtonZentefen
            // 
            this.adxRibbonButtonZentefen.Caption = "Box Template Converter";
            this.adxRibbonButtonZentefen.Id = "adxRibbonButton_b9095614b8d947b3b36b74ea4618aa92";
            this.adxRibbonButtonZentefen.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonZentefen.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonZentefen.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonZentefen_OnClick);
            // 
            // adxRibbonButtonRenteno
            // 
            this.adxRibbonButtonRenteno.Caption = "Team Tool Two";
            this.adxRibbonButtonRenteno.Id = "adxRibbonButton_269109d5e4154a2abf6f47c3e2e8481b";
            this.adxRibbonButtonRenteno.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonRenteno.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonRenteno.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonRenteno_OnClick);
            // 
            // adxRibbonButtonChargers
            // 
            this.adxRibbonButtonChargers.Caption = "Team Tool Three";
            this.adxRibbonButtonChargers.Id = "adxRibbonButton_71371a83a87b4081a3da3213b6f6cdc2";
            this.adxRibbonButtonChargers.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonChargers.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonChargers.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonChargers_OnClick);
            // 
            // adxRibbonGroupJALRITECExtensionsAdjustment
            // 
            this.adxRibbonGroupJALRITECExtensionsAdjustment.Caption = "Adjustment";
            this.adxRibbonGroupJALRITECExtensionsAdjustment.Controls.Add(this.adxRibbonButtonJALRITECExtensionsWRSplits);
            this.adxRibbonGroupJALRITECExtensionsAdjustment.Id = "adxRibbonGroup_e7410081a21841298c565c7b4b2bc5f5";
            this.adxRibbonGroupJALRITECExtensionsAdjustment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupJALRITECExtensionsAdjustment.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonJALRITECExtensionsWRSplits
            // 
            this.adxRibbonButtonJALRITECExtensionsWRSplits.Caption = "Routes";
            this.adxRibbonButtonJALRITECExtensionsWRSplits.Id = "adxRibbonButton_dfcea903fa674879ab85903d453e4894";
            this.adxRibbonButtonJALRITECExtensionsWRSplits.Image = 23;
            this.adxRibbonButtonJALRITECExtensionsWRSplits.ImageList = this.imageList;
            this.adxRibbonButtonJALRITECExtensionsWRSplits.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonJALRITECExtensionsWRSplits.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonJALRITECExtensionsWRSplits.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonJALRITECExtensionsWRSplits.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonJALRITECExtensionsWRSplits_OnClick);
            // 
            // adxRibbonGroupJALRITECExtensions3D
            // 
            this.adxRibbonGroupJALRITECExtensions3D.Caption = "3D";
            this.adxRibbonGroupJALRITECExtensions3D.Controls.Add(this.adxRibbonButtonJALRITECExtensionsView3D);
            this.adxRibbonGroupJALRITECExtensions3D.Id = "adxRibbonGroup_86fc45e43e9f4e1385aae212a71c01c2";
            this.adxRibbonGroupJALRITECExtensions3D.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupJALRITECExtensions3D.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonJALRITECExtensionsView3D
            // 
            this.adxRibbonButtonJALRITECExtensionsView3D.Caption = "Open Viewer";
            this.adxRibbonButtonJALRITECExtensionsView3D.Id = "adxRibbonButton_9a3be976860c44f28ddf9ddedbd6fe72";
            this.adxRibbonButtonJALRITECExtensionsView3D.Image = 20;
            this.adxRibbonButtonJALRITECExtensionsView3D.ImageList = this.imageList;
            this.adxRibbonButtonJALRITECExtensionsView3D.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonJALRITECExtensionsView3D.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonJALRITECExtensionsView3D.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonJALRITECExtensionsView3D.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonJALRITECExtensionsView3D_OnClick);
            // 
            // adxRibbonTabLearnToWin
            // 
            this.adxRibbonTabLearnToWin.Caption = "LEARN TO WIN";
            this.adxRibbonTabLearnToWin.Controls.Add(this.adxRibbonGroupLearnToWin);
            this.adxRibbonTabLearnToWin.Id = "adxRibbonTab_bf00d4636d5d44a48a07cdeaecc244c2";
            this.adxRibbonTabLearnToWin.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabLearnToWin.Visible = false;
            // 
            // adxRibbonGroupLearnToWin
            // 
            this.adxRibbonGroupLearnToWin.Caption = "Learn To Win";
            this.adxRibbonGroupLearnToWin.Controls.Add(this.adxRibbonButtonLearnToWinExport);
            this.adxRibbonGroupLearnToWin.Id = "adxRibbonGroup_8349924085224cf4a54ef9a6dcd3e5a2";
            this.adxRibbonGroupLearnToWin.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupLearnToWin.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonLearnToWinExport
            // 
            this.adxRibbonButtonLearnToWinExport.Caption = "Export";
            this.adxRibbonButtonLearnToWinExport.Id = "adxRibbonButton_d601b1c99f1b48468960f7f3405b58fd";
            this.adxRibbonButtonLearnToWinExport.Image = 26;
            this.adxRibbonButtonLearnToWinExport.ImageList = this.imageList;
            this.adxRibbonButtonLearnToWinExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonLearnToWinExport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonLearnToWinExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonLearnToWinExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonLearnToWinExport_OnClick);
            // 
            // adxRibbonTabLANTATRAImport
            // 
            this.adxRibbonTabLANTATRAImport.Caption = "LANTATRA";
            this.adxRibbonTabLANTATRAImport.Controls.Add(this.adxRibbonGroupImport);
            this.adxRibbonTabLANTATRAImport.Id = "adxRibbonTab_b1ee9eabaccc43babea7251e8ecbdbc2";
            this.adxRibbonTabLANTATRAImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabLANTATRAImport.Visible = false;
            // 
            // adxRibbonGroupImport
            // 
            this.adxRibbonGroupImport.Caption = "Import";
            this.adxRibbonGroupImport.Controls.Add(this.adxRibbonGroupJALRITECExtensionsLANTATRA);
            this.adxRibbonGroupImport.Controls.Add(this.adxRibbonButtonLANTATRAImportSettings);
            this.adxRibbonGroupImport.Id = "adxRibbonGroup_4ec4cd4b21f248fc91a972073901310d";
            this.adxRibbonGroupImport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonGroupJALRITECExtensionsLANTATRA
            // 
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.Caption = "File";
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.Id = "adxRibbonButton_afcd764e524841f1860594bd840b3338";
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.Image = 54;
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.ImageList = this.imageList;
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonGroupJALRITECExtensionsLANTATRA.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonJALRITECExtensionsImportLANTATRAFile_OnClick);
            // 
            // adxRibbonButtonLANTATRAImportSettings
            // 
            this.adxRibbonButtonLANTATRAImportSettings.Caption = "Data File Settings";
            this.adxRibbonButtonLANTATRAImportSettings.Id = "adxRibbonButton_615845af0299488d8b2d02f355161af0";
            this.adxRibbonButtonLANTATRAImportSettings.Image = 13;
            this.adxRibbonButtonLANTATRAImportSettings.ImageList = this.imageList;
            this.adxRibbonButtonLANTATRAImportSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonLANTATRAImportSettings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonLANTATRAImportSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonLANTATRAImportSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonLANTATRAImportSettings_OnClick);
            // 
            // adxRibbonTabPlayMakePro
            // 
            this.adxRibbonTabPlayMakePro.Caption = "PLAYMAKER PRO";
            this.adxRibbonTabPlayMakePro.Controls.Add(this.adxRibbonGroupPlayMakerProConvert);
            this.adxRibbonTabPlayMakePro.Controls.Add(this.adxRibbonGroupPlayMakerProImport);
            this.adxRibbonTabPlayMakePro.Id = "adxRibbonTab_2fca8ab3135544bfad15724e0d6766fc";
            this.adxRibbonTabPlayMakePro.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            this.adxRibbonTabPlayMakePro.Visible = false;
            // 
            // adxRibbonGroupPlayMakerProConvert
            // 
            this.adxRibbonGroupPlayMakerProConvert.Caption = "Presentation/Video";
            this.adxRibbonGroupPlayMakerProConvert.Controls.Add(this.adxRibbonButtonPlayMakerProExport);
            this.adxRibbonGroupPlayMakerProConvert.Controls.Add(this.adxRibbonButtonPlayMakerProConvertPPT);
            this.adxRibbonGroupPlayMakerProConvert.Id = "adxRibbonGroup_e03d328f9e0a4252ae687bb3d4273bf2";
            this.adxRibbonGroupPlayMakerProConvert.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPlayMakerProConvert.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            // 
            // adxRibbonButtonPlayMakerProExport
            // 
            this.adxRibbonButtonPlayMakerProExport.Caption = "Export";
            this.adxRibbonButtonPlayMakerProExport.Id = "adxRibbonButton_a772f1bcf7c84cb68d641df013f61fa4";
            this.adxRibbonButtonPlayMakerProExport.Image = 11;
            this.adxRibbonButtonPlayMakerProExport.ImageList = this.imageList;
            this.adxRibbonButtonPlayMakerProExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPlayMakerProExport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            this.adxRibbonButtonPlayMakerProExport.ScreenTip = "Export PlayMaker Pro File to flat image for presentation";
            this.adxRibbonButtonPlayMakerProExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonPlayMakerProExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPlayMakerProExport_OnClick);
            // 
            // adxRibbonButtonPlayMakerProConvertPPT
            // 
            this.adxRibbonButtonPlayMakerProConvertPPT.Caption = "Convert to PowerPoint";
            this.adxRibbonButtonPlayMakerProConvertPPT.Id = "adxRibbonButton_9966c25f78e845058c8e988bd6a8ce5a";
            this.adxRibbonButtonPlayMakerProConvertPPT.Image = 27;
            this.adxRibbonButtonPlayMakerProConvertPPT.ImageList = this.imageList;
            this.adxRibbonButtonPlayMakerProConvertPPT.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPlayMakerProConvertPPT.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            this.adxRibbonButtonPlayMakerProConvertPPT.ScreenTip = "One to One Conversion of PlayMaker Pro File to Editable pptx File";
            this.adxRibbonButtonPlayMakerProConvertPPT.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonPlayMakerProConvertPPT.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPlayMakerProConvertPPT_OnClick);
            // 
            // adxRibbonGroupPlayMakerProImport
            // 
            this.adxRibbonGroupPlayMakerProImport.Caption = "Import";
            this.adxRibbonGroupPlayMakerProImport.Controls.Add(this.adxRibbonButtonPlayMakerProImport);
            this.adxRibbonGroupPlayMakerProImport.Controls.Add(this.adxRibbonButtonPlayMakerProImportFolder);
            this.adxRibbonGroupPlayMakerProImport.Id = "adxRibbonGroup_a67458621f6948db84ef3dbb86b88ab5";
            this.adxRibbonGroupPlayMakerProImport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPlayMakerProImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            // 
            // adxRibbonButtonPlayMakerProImport
            // 
            this.adxRibbonButtonPlayMakerProImport.Caption = "File";
            this.adxRibbonButtonPlayMakerProImport.Id = "adxRibbonButton_3fd94817deba45579359c3def3a0b186";
            this.adxRibbonButtonPlayMakerProImport.Image = 24;
            this.adxRibbonButtonPlayMakerProImport.ImageList = this.imageList;
            this.adxRibbonButtonPlayMakerProImport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPlayMakerProImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            this.adxRibbonButtonPlayMakerProImport.ScreenTip = "Import PlayMaker Pro File to MileNor Library";
            this.adxRibbonButtonPlayMakerProImport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonPlayMakerProImport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPlayMakerProImport_OnClick);
            // 
            // adxRibbonButtonPlayMakerProImportFolder
            // 
            this.adxRibbonButtonPlayMakerProImportFolder.Caption = "Folder";
            this.adxRibbonButtonPlayMakerProImportFolder.Id = "adxRibbonButton_0fe9b30f287a4861993cf693d88357a4";
            this.adxRibbonButtonPlayMakerProImportFolder.Image = 30;
            this.adxRibbonButtonPlayMakerProImportFolder.ImageList = this.imageList;
            this.adxRibbonButtonPlayMakerProImportFolder.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPlayMakerProImportFolder.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12;
            this.adxRibbonButtonPlayMakerProImportFolder.ScreenTip = "Import PlayMaker Pro Folder to MileNor Library";
            this.adxRibbonButtonPlayMakerProImportFolder.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonPlayMakerProImportFolder.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPlayMakerProImportFolder_OnClick);
            // 
            // adxRibbonButton1
            // 
            this.adxRibbonButton1.Id = "adxRibbonButton_d0463408edf94fed836c9b65faffe948";
            this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12 | AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Outlook_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Excel_Ribbon_12;
            // 
            // adxRibbonTabGoArmyEdge
            // 
            this.adxRibbonTabGoArmyEdge.Caption = "GO ARMY EDGE";
            this.adxRibbonTabGoArmyEdge.Controls.Add(this.adxRibbonTabGoArmyEdgeEdit);
            this.adxRibbonTabGoArmyEdge.Controls.Add(this.adxRibbonTabGoArmyEdgePlaybook);
            this.adxRibbonTabGoArmyEdge.Id = "adxRibbonTab_b101e599eeb94681b74ffc9fed16112c";
            this.adxRibbonTabGoArmyEdge.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdge.Visible = false;
            // 
            // adxRibbonTabGoArmyEdgeEdit
            // 
            this.adxRibbonTabGoArmyEdgeEdit.Caption = "Edit";
            this.adxRibbonTabGoArmyEdgeEdit.Controls.Add(this.adxRibbonTabGoArmyEdgeFlipLineEndPts);
            this.adxRibbonTabGoArmyEdgeEdit.Controls.Add(this.adxRibbonTabGoArmyEdgeShowEnds);
            this.adxRibbonTabGoArmyEdgeEdit.Controls.Add(this.adxRibbonTabGoArmyEdgeSettings);
            this.adxRibbonTabGoArmyEdgeEdit.Controls.Add(this.adxRibbonTabGoArmyEdgeDrillNotes);
            this.adxRibbonTabGoArmyEdgeEdit.Id = "adxRibbonGroup_fae80e67ea274c5695b429e8fef252af";
            this.adxRibbonTabGoArmyEdgeEdit.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeEdit.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonTabGoArmyEdgeFlipLineEndPts
            // 
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.Caption = "Swap Line Ends";
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.Id = "adxRibbonButton_20c55f0b1a03498eb6b6b140429a0b0d";
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.Image = 19;
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.ImageList = this.imageList;
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonTabGoArmyEdgeFlipLineEndPts.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeFlipLineEndPts_OnClick);
            // 
            // adxRibbonTabGoArmyEdgeShowEnds
            // 
            this.adxRibbonTabGoArmyEdgeShowEnds.Caption = "Show/Hide Line Ends";
            this.adxRibbonTabGoArmyEdgeShowEnds.Id = "adxRibbonButton_478fcd41e49e4e67865b2aced6665c8e";
            this.adxRibbonTabGoArmyEdgeShowEnds.Image = 21;
            this.adxRibbonTabGoArmyEdgeShowEnds.ImageList = this.imageList;
            this.adxRibbonTabGoArmyEdgeShowEnds.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeShowEnds.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdgeShowEnds.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonTabGoArmyEdgeShowEnds.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeShowEnds_OnClick);
            // 
            // adxRibbonTabGoArmyEdgeSettings
            // 
            this.adxRibbonTabGoArmyEdgeSettings.Caption = "Play Settings";
            this.adxRibbonTabGoArmyEdgeSettings.Id = "adxRibbonButton_6963dc70fdb842efa5830caa6e10c83e";
            this.adxRibbonTabGoArmyEdgeSettings.Image = 13;
            this.adxRibbonTabGoArmyEdgeSettings.ImageList = this.imageList;
            this.adxRibbonTabGoArmyEdgeSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeSettings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdgeSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonTabGoArmyEdgeSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeSettings_OnClick);
            // 
            // adxRibbonTabGoArmyEdgeDrillNotes
            // 
            this.adxRibbonTabGoArmyEdgeDrillNotes.Caption = "Drill Notes";
            this.adxRibbonTabGoArmyEdgeDrillNotes.Id = "adxRibbonButton_c3fbabebb8b64cf18a8c19f5e6718438";
            this.adxRibbonTabGoArmyEdgeDrillNotes.Image = 35;
            this.adxRibbonTabGoArmyEdgeDrillNotes.ImageList = this.imageList;
            this.adxRibbonTabGoArmyEdgeDrillNotes.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeDrillNotes.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdgeDrillNotes.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonTabGoArmyEdgeDrillNotes.Visible = false;
            this.adxRibbonTabGoArmyEdgeDrillNotes.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeDrillNotes_OnClick);
            // 
            // adxRibbonTabGoArmyEdgePlaybook
            // 
            this.adxRibbonTabGoArmyEdgePlaybook.Caption = "Playbook";
            this.adxRibbonTabGoArmyEdgePlaybook.Controls.Add(this.adxRibbonTabGoArmyEdgeExport);
            this.adxRibbonTabGoArmyEdgePlaybook.Controls.Add(this.adxRibbonTabGoArmyEdgeImport);
            this.adxRibbonTabGoArmyEdgePlaybook.Id = "adxRibbonGroup_f5abf9be32264a65895397b1c4cf4c7a";
            this.adxRibbonTabGoArmyEdgePlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgePlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonTabGoArmyEdgeExport
            // 
            this.adxRibbonTabGoArmyEdgeExport.Caption = "Export";
            this.adxRibbonTabGoArmyEdgeExport.Id = "adxRibbonButton_28f5d6033a864aa198e0e4ac154d18bc";
            this.adxRibbonTabGoArmyEdgeExport.Image = 11;
            this.adxRibbonTabGoArmyEdgeExport.ImageList = this.imageList;
            this.adxRibbonTabGoArmyEdgeExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeExport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdgeExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonTabGoArmyEdgeExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeExport_OnClick);
            // 
            // adxRibbonTabGoArmyEdgeImport
            // 
            this.adxRibbonTabGoArmyEdgeImport.Caption = "Import";
            this.adxRibbonTabGoArmyEdgeImport.Id = "adxRibbonButton_c42357a338eb45b6b80197ecf88efeba";
            this.adxRibbonTabGoArmyEdgeImport.Image = 24;
            this.adxRibbonTabGoArmyEdgeImport.ImageList = this.imageList;
            this.adxRibbonTabGoArmyEdgeImport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonTabGoArmyEdgeImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabGoArmyEdgeImport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonTabGoArmyEdgeImport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonTabGoArmyEdgeImport_OnClick);
            // 
            // adxRibbonTabHudl
            // 
            this.adxRibbonTabHudl.Caption = "HUDL";
            this.adxRibbonTabHudl.Controls.Add(this.adxRibbonGroupHudlImport);
            this.adxRibbonTabHudl.Controls.Add(this.adxRibbonGroupHudlPlaybook);
            this.adxRibbonTabHudl.Id = "adxRibbonTab_0b59e90798c3419bad38110c35909db6";
            this.adxRibbonTabHudl.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabHudl.Visible = false;
            // 
            // adxRibbonGroupHudlImport
            // 
            this.adxRibbonGroupHudlImport.Caption = "Import";
            this.adxRibbonGroupHudlImport.Controls.Add(this.adxRibbonButtonHudlImport);
            this.adxRibbonGroupHudlImport.Id = "adxRibbonGroup_8ddd83e8a3ff42618f3a369aefa77dd3";
            this.adxRibbonGroupHudlImport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupHudlImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonGroupHudlImport.Visible = false;
            // 
            // adxRibbonButtonHudlImport
            // 
            this.adxRibbonButtonHudlImport.Caption = "Hudl";
            this.adxRibbonButtonHudlImport.Id = "adxRibbonButton_f1d4bed40c744b30835d91fa24be8191";
            this.adxRibbonButtonHudlImport.Image = 24;
            this.adxRibbonButtonHudlImport.ImageList = this.imageList;
            this.adxRibbonButtonHudlImport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHudlImport.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHudlImport.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonHudlImport.Visible = false;
            // 
            // adxRibbonGroupHudlPlaybook
            // 
            this.adxRibbonGroupHudlPlaybook.Caption = "PlayBook";
            this.adxRibbonGroupHudlPlaybook.Controls.Add(this.adxRibbonButtonHudlUploadPlaybook);
            this.adxRibbonGroupHudlPlaybook.Controls.Add(this.adxRibbonButtonHudlViewJobs);
            this.adxRibbonGroupHudlPlaybook.Controls.Add(this.adxRibbonButtonHudlJobsSeparator);
            this.adxRibbonGroupHudlPlaybook.Controls.Add(this.adxRibbonButtonHudlPresent);
            this.adxRibbonGroupHudlPlaybook.Controls.Add(this.adxRibbonButtonHudlOffline);
            this.adxRibbonGroupHudlPlaybook.Id = "adxRibbonGroup_7369f5f091fe4ed081dbafb15c4619b8";
            this.adxRibbonGroupHudlPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupHudlPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonHudlUploadPlaybook
            // 
            this.adxRibbonButtonHudlUploadPlaybook.Caption = "Upload Playbook as New Playlist";
            this.adxRibbonButtonHudlUploadPlaybook.Id = "adxRibbonButton_c1986c820af34b5b8080bc7bdced4aae";
            this.adxRibbonButtonHudlUploadPlaybook.Image = 40;
            this.adxRibbonButtonHudlUploadPlaybook.ImageList = this.imageList;
            this.adxRibbonButtonHudlUploadPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHudlUploadPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHudlUploadPlaybook.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonHudlUploadPlaybook.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonHudlUploadPlaybook_OnClick);
            // 
            // adxRibbonButtonHudlViewJobs
            // 
            this.adxRibbonButtonHudlViewJobs.Caption = "View Job Status";
            this.adxRibbonButtonHudlViewJobs.Id = "adxRibbonButton_8bce455595b546c3a012ef7c1159b0d0";
            this.adxRibbonButtonHudlViewJobs.Image = 45;
            this.adxRibbonButtonHudlViewJobs.ImageList = this.imageList;
            this.adxRibbonButtonHudlViewJobs.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHudlViewJobs.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHudlViewJobs.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonHudlViewJobs.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonHudlViewJobs_OnClick);
            // 
            // adxRibbonButtonHudlJobsSeparator
            // 
            this.adxRibbonButtonHudlJobsSeparator.Id = "adxRibbonSeparator_d0429630f82c46b8ae99915f1bcccf2c";
            this.adxRibbonButtonHudlJobsSeparator.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonHudlPresent
            // 
            this.adxRibbonButtonHudlPresent.Caption = "Prepare and Present";
            this.adxRibbonButtonHudlPresent.Id = "adxRibbonButton_7b395c854b3e400fae86f2d5e1f00233";
            this.adxRibbonButtonHudlPresent.Image = 34;
            this.adxRibbonButtonHudlPresent.ImageList = this.imageList;
            this.adxRibbonButtonHudlPresent.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHudlPresent.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHudlPresent.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonHudlPresent.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonHudlPresent_OnClick);
            // 
            // adxRibbonButtonHudlOffline
            // 
            this.adxRibbonButtonHudlOffline.Caption = "Prepare For Offline";
            this.adxRibbonButtonHudlOffline.Id = "adxRibbonButton_7bca310f1ab44a80986b468dbc3eaea3";
            this.adxRibbonButtonHudlOffline.Image = 47;
            this.adxRibbonButtonHudlOffline.ImageList = this.imageList;
            this.adxRibbonButtonHudlOffline.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonHudlOffline.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonHudlOffline.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonHudlOffline.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonHudlOffline_OnClick);
            // 
            // adxRibbonTabCatapult
            // 
            this.adxRibbonTabCatapult.Caption = "CATAPULT";
            this.adxRibbonTabCatapult.Controls.Add(this.adxRibbonGroupCatapultPlaybook);
            this.adxRibbonTabCatapult.Controls.Add(this.adxRibbonGroupCatapultDocument);
            this.adxRibbonTabCatapult.Controls.Add(this.adxRibbonGroupCatapultDrawing);
            this.adxRibbonTabCatapult.Id = "adxRibbonTab_2469872f87ee43f5878b81d5aa77ba36";
            this.adxRibbonTabCatapult.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabCatapult.Visible = false;
            // 
            // adxRibbonGroupCatapultPlaybook
            // 
            this.adxRibbonGroupCatapultPlaybook.Caption = "PlayBook";
            this.adxRibbonGroupCatapultPlaybook.Controls.Add(this.adxRibbonButtonCatapultExportExcel);
            this.adxRibbonGroupCatapultPlaybook.Controls.Add(this.adxRibbonButtonCatapultPresent);
            this.adxRibbonGroupCatapultPlaybook.Id = "adxRibbonGroup_f8f9541087ea4367a37df8e305d68ad7";
            this.adxRibbonGroupCatapultPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupCatapultPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonCatapultExportExcel
            // 
            this.adxRibbonButtonCatapultExportExcel.Caption = "Export Data";
            this.adxRibbonButtonCatapultExportExcel.Id = "adxRibbonButton_305faf3741d6465eb4b92dd902116067";
            this.adxRibbonButtonCatapultExportExcel.Image = 39;
            this.adxRibbonButtonCatapultExportExcel.ImageList = this.imageList;
            this.adxRibbonButtonCatapultExportExcel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultExportExcel.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultExportExcel.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultExportExcel.Visible = false;
            this.adxRibbonButtonCatapultExportExcel.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultExportExcel_OnClick);
            // 
            // adxRibbonButtonCatapultPresent
            // 
            this.adxRibbonButtonCatapultPresent.Caption = "Prepare and Present";
            this.adxRibbonButtonCatapultPresent.Id = "adxRibbonButton_1d4fdc527e4344659d872e6219a4d422";
            this.adxRibbonButtonCatapultPresent.Image = 34;
            this.adxRibbonButtonCatapultPresent.ImageList = this.imageList;
            this.adxRibbonButtonCatapultPresent.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultPresent.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultPresent.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultPresent.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultPresent_OnClick);
            // 
            // adxRibbonGroupCatapultDocument
            // 
            this.adxRibbonGroupCatapultDocument.Caption = "Document";
            this.adxRibbonGroupCatapultDocument.Controls.Add(this.adxRibbonButtonCatapultReimportAllPlayDrawings);
            this.adxRibbonGroupCatapultDocument.Controls.Add(this.adxRibbonButtonCatapultRefreshAllPlayData);
            this.adxRibbonGroupCatapultDocument.Id = "adxRibbonGroup_901971c33ae244318227cbc460fa9b82";
            this.adxRibbonGroupCatapultDocument.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupCatapultDocument.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonCatapultReimportAllPlayDrawings
            // 
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.Caption = "Reimport All LANTATRA Play Diagrams";
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.Id = "adxRibbonButton_4d8702dc00be41c1a79ab9e5935b4063";
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.Image = 36;
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.ImageList = this.imageList;
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.ScreenTip = "Reimports all LANTATRA Play Diagrams the current document";
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultReimportAllPlayDrawings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultReimportAllPlayDrawings_OnClick);
            // 
            // adxRibbonButtonCatapultRefreshAllPlayData
            // 
            this.adxRibbonButtonCatapultRefreshAllPlayData.Caption = "Refresh Play Data for All Drawings";
            this.adxRibbonButtonCatapultRefreshAllPlayData.Id = "adxRibbonButton_4477baf176de45e2a7ee671859bbf39a";
            this.adxRibbonButtonCatapultRefreshAllPlayData.Image = 17;
            this.adxRibbonButtonCatapultRefreshAllPlayData.ImageList = this.imageList;
            this.adxRibbonButtonCatapultRefreshAllPlayData.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultRefreshAllPlayData.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultRefreshAllPlayData.ScreenTip = "Refreshes Play Data for all diagrams in the current document";
            this.adxRibbonButtonCatapultRefreshAllPlayData.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultRefreshAllPlayData.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultRefreshAllPlayData_OnClick);
            // 
            // adxRibbonGroupCatapultDrawing
            // 
            this.adxRibbonGroupCatapultDrawing.Caption = "Drawing";
            this.adxRibbonGroupCatapultDrawing.Controls.Add(this.adxRibbonButtonCatapultReimportPlayDrawing);
            this.adxRibbonGroupCatapultDrawing.Controls.Add(this.adxRibbonButtonCatapultRefreshPlayData);
            this.adxRibbonGroupCatapultDrawing.Id = "adxRibbonGroup_5fb5b1687d0e4aa1b41d519aa1fda1df";
            this.adxRibbonGroupCatapultDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupCatapultDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonCatapultReimportPlayDrawing
            // 
            this.adxRibbonButtonCatapultReimportPlayDrawing.Caption = "Reimport LANTATRA Play Diagram";
            this.adxRibbonButtonCatapultReimportPlayDrawing.Id = "adxRibbonButton_25f7a34a2b174da79253a94157b16009";
            this.adxRibbonButtonCatapultReimportPlayDrawing.Image = 36;
            this.adxRibbonButtonCatapultReimportPlayDrawing.ImageList = this.imageList;
            this.adxRibbonButtonCatapultReimportPlayDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultReimportPlayDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultReimportPlayDrawing.ScreenTip = "Reimports the LANTATRA Play Diagrams for the selected drawing";
            this.adxRibbonButtonCatapultReimportPlayDrawing.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultReimportPlayDrawing.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultReimportPlayDrawing_OnClick);
            // 
            // adxRibbonButtonCatapultRefreshPlayData
            // 
            this.adxRibbonButtonCatapultRefreshPlayData.Caption = "Refresh Play Data";
            this.adxRibbonButtonCatapultRefreshPlayData.Id = "adxRibbonButton_c14daf6cd3774697b69c10b90e47abb1";
            this.adxRibbonButtonCatapultRefreshPlayData.Image = 7;
            this.adxRibbonButtonCatapultRefreshPlayData.ImageList = this.imageList;
            this.adxRibbonButtonCatapultRefreshPlayData.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultRefreshPlayData.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonCatapultRefreshPlayData.ScreenTip = "Refreshes Play Data for for the selected drawing";
            this.adxRibbonButtonCatapultRefreshPlayData.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonCatapultRefreshPlayData.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultRefreshPlayData_OnClick);
            // 
            // adxRibbonTabQwikCut
            // 
            this.adxRibbonTabQwikCut.Caption = "QWIKCUT";
            this.adxRibbonTabQwikCut.Controls.Add(this.adxRibbonGroupQuickCutPlaybook);
            this.adxRibbonTabQwikCut.Id = "adxRibbonTab_dac5f96f5af1405e822f9737c2a5ac7b";
            this.adxRibbonTabQwikCut.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonTabQwikCut.Visible = false;
            // 
            // adxRibbonGroupQuickCutPlaybook
            // 
            this.adxRibbonGroupQuickCutPlaybook.Caption = "PlayBook";
            this.adxRibbonGroupQuickCutPlaybook.Controls.Add(this.adxRibbonButtonQwikCutUploadPlaybook);
            this.adxRibbonGroupQuickCutPlaybook.Controls.Add(this.adxRibbonButtonQwikCutViewJobs);
            this.adxRibbonGroupQuickCutPlaybook.Controls.Add(this.adxRibbonSeparator10);
            this.adxRibbonGroupQuickCutPlaybook.Controls.Add(this.adxRibbonButtonQwikCutPresent);
            this.adxRibbonGroupQuickCutPlaybook.Controls.Add(this.adxRibbonButtonQwikCutOffline);
            this.adxRibbonGroupQuickCutPlaybook.Id = "adxRibbonGroup_79885e40611e4a3b902f1e732d0c78ab";
            this.adxRibbonGroupQuickCutPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupQuickCutPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonQwikCutUploadPlaybook
            // 
            this.adxRibbonButtonQwikCutUploadPlaybook.Caption = "Upload Playbook as New Playlist";
            this.adxRibbonButtonQwikCutUploadPlaybook.Id = "adxRibbonButton_df4f2d9ce8cb458f9f6ece7ca3805c4f";
            this.adxRibbonButtonQwikCutUploadPlaybook.Image = 40;
            this.adxRibbonButtonQwikCutUploadPlaybook.ImageList = this.imageList;
            this.adxRibbonButtonQwikCutUploadPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonQwikCutUploadPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonQwikCutUploadPlaybook.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonQwikCutUploadPlaybook.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonQwikCutUploadPlaybook_OnClick);
            // 
            // adxRibbonButtonQwikCutViewJobs
            // 
            this.adxRibbonButtonQwikCutViewJobs.Caption = "View Job Status";
            this.adxRibbonButtonQwikCutViewJobs.Id = "adxRibbonButton_0f226efb173344cc836db7e87a4ff41f";
            this.adxRibbonButtonQwikCutViewJobs.Image = 45;
            this.adxRibbonButtonQwikCutViewJobs.ImageList = this.imageList;
            this.adxRibbonButtonQwikCutViewJobs.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonQwikCutViewJobs.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonQwikCutViewJobs.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonQwikCutViewJobs.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonQwikCutViewJobs_OnClick);
            // 
            // adxRibbonSeparator10
            // 
            this.adxRibbonSeparator10.Id = "adxRibbonSeparator_e0fc437b10394d988f921a0964d5b591";
            this.adxRibbonSeparator10.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            // 
            // adxRibbonButtonQwikCutPresent
            // 
            this.adxRibbonButtonQwikCutPresent.Caption = "Prepare and Present";
            this.adxRibbonButtonQwikCutPresent.Id = "adxRibbonButton_c13d317228b748348814ed3b70f145ba";
            this.adxRibbonButtonQwikCutPresent.Image = 34;
            this.adxRibbonButtonQwikCutPresent.ImageList = this.imageList;
            this.adxRibbonButtonQwikCutPresent.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonQwikCutPresent.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonQwikCutPresent.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonQwikCutPresent.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonQwikCutPresent_OnClick);
            // 
            // adxRibbonButtonQwikCutOffline
            // 
            this.adxRibbonButtonQwikCutOffline.Caption = "Prepare For Offline";
            this.adxRibbonButtonQwikCutOffline.Id = "adxRibbonButton_c0fafdd4c039424bbf2818a0177989c9";
            this.adxRibbonButtonQwikCutOffline.Image = 47;
            this.adxRibbonButtonQwikCutOffline.ImageList = this.imageList;
            this.adxRibbonButtonQwikCutOffline.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonQwikCutOffline.Ribbons = AddinExpress.MSO.ADXRibbons.PowerPoint_Ribbon_12 | AddinExpress.MSO.ADXRibbons.Visio_Ribbon_12;
            this.adxRibbonButtonQwikCutOffline.Size = AddinExpress.MSO.ADXRibbonXControlSize.GO_XCONTROL_SIZE_LARGE;
            this.adxRibbonButtonQwikCutOffline.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonQwikCutOffline_OnClick);
            // 
            // AddinModule
            // 
            this.AddinName = "MileNor4";
            this.SupportedApps = ((AddinExpress.MSO.ADXOfficeHostApp)((AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPointApplication | AddinExpress.MSO.ADXOfficeHostApp.ohaVisioApplication)));
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnRibbonLoaded += new AddinExpress.MSO.ADXRibbonLoaded_EventHandler(this.AddinModule_OnRibbonLoaded);

        }

        #endregion

        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabHome;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup2;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonToggle;
        private AddinExpress.MSO.ADXPowerPointAppEvents adxPowerPointAppEvents;
        private System.Windows.Forms.ImageList imageList;
        private AddinExpress.MSO.ADXVisioAppEvents adxVisioAppEvents;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabMain;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupTemplate;
        private AddinExpress.MSO.ADXRibbonGallery adxRibbonGalleryTemplate;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator3;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAddTemplate;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonUpdateTemplate;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator4;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonTemplate;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabTemplate;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupTemplateEditor;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAddContainer;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator1;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonApply;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonClear;
        private AddinExpress.MSO.ADXRibbonEditBox adxRibbonEditBoxGroupNo;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxType;
        private AddinExpress.MSO.ADXRibbonItem Count;
        private AddinExpress.MSO.ADXRibbonItem Title;
        private AddinExpress.MSO.ADXRibbonItem Drawing;
        private AddinExpress.MSO.ADXRibbonItem TitleBox;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPlayEditor;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPlay;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonEditPlay;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSaveAsPlay;

        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPlayBook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButton1;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonMergeFiles;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonTransferTemplate;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxCatapultHeadings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonFlipDrawing;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator5;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonFlipPlaybook;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator8;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator9;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPlayLibrary;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultPanel;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHudlPanel;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonQwikCutPanel;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxHudlHeadings;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxQwikCutHeadings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonFlipPlaybookHorizontal;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonFlipDrawingHorizontal;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxUseFilename;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxTypePlayInfo;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxAlign;
        private AddinExpress.MSO.ADXRibbonItem adxRibbonItemCenter;
        private AddinExpress.MSO.ADXRibbonItem adxRibbonItemRight;
        private AddinExpress.MSO.ADXRibbonItem adxRibbonItemLeft;
        private AddinExpress.MSO.ADXRibbonItem adxRibbonItemTop;
        private AddinExpress.MSO.ADXRibbonItem adxRibbonItemBottom;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator6;
        private AddinExpress.MSO.ADXRibbonComboBox adxRibbonComboBoxDataFileHeadings;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPage;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxResetNumbering;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxUsePlayTitleStyle;
        private AddinExpress.MSO.ADXRibbonItem adxRibbonItemNoResize;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxResetNumberingAllPages;
        private AddinExpress.MSO.ADXRibbonEditBox adxRibbonEditBoxStartNumber;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxSkipPlayNumbering;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupVideo;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonVideoExport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonVideoSettings;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxDoNotResizeFont;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxUseLettering;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator2;
        private AddinExpress.MSO.ADXRibbonDialogBoxLauncher adxRibbonDialogBoxLauncherTemplate;
        private AddinExpress.MSO.ADXRibbonDialogBoxLauncher adxRibbonDialogBoxLauncherPlay;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtonRefresh;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuRefreshDrawing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonRefreshDrawing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonRefreshPage;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonRefreshDocument;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuOptions;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonLicensing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonConvertToPowerPoint;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHideMe;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator7;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem2;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem1;
        private System.Windows.Forms.ImageList imageListTemplates;
        private AddinExpress.PP.ADXPowerPointTaskPanesManager adxPowerPointTaskPanesManager;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem3;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem4;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem5;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItem6;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabStatusPro;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupStatusProEdit;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonStatusProFlipLineEndPts;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonStatusProShowEnds;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonStatusProSettings;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupStatusProAdjustment;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonGroupStatusProRoutes;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupStatusProThreeD;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonStatusProExport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonExpire;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparatorNewVersion;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonNewVersion;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparatorExpiring;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabJALRITECExtensions;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupJALRITECExtensionsEdit;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonJALRITECExtensionsSwapEnds;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonJALRITECExtensionsViewEnds;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonJALRITECExtensionsFlip;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonJALRITECExtensionsSettings;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupJALRITECExtensionsAdjustment;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonJALRITECExtensionsWRSplits;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonTester;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonZentefen;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonRenteno;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupJALRITECExtensions3D;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonJALRITECExtensionsView3D;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonChargers;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabLearnToWin;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupLearnToWin;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonLearnToWinExport;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabLANTATRAImport;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupImport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonGroupJALRITECExtensionsLANTATRA;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonLANTATRAImportSettings;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabPlayMakePro;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPlayMakerProConvert;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPlayMakerProExport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPlayMakerProConvertPPT;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPlayMakerProImport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPlayMakerProImport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPlayMakerProImportFolder;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabGoArmyEdge;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonTabGoArmyEdgeEdit;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonTabGoArmyEdgeFlipLineEndPts;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonTabGoArmyEdgeShowEnds;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonTabGoArmyEdgeSettings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonTabGoArmyEdgeDrillNotes;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonTabGoArmyEdgePlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonTabGoArmyEdgeExport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonTabGoArmyEdgeImport;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabHudl;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupHudlImport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHudlImport;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupHudlPlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHudlUploadPlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHudlViewJobs;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonButtonHudlJobsSeparator;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHudlPresent;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonHudlOffline;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabCatapult;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupCatapultPlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultExportExcel;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultPresent;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupCatapultDocument;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultReimportAllPlayDrawings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultRefreshAllPlayData;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupCatapultDrawing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultReimportPlayDrawing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultRefreshPlayData;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabQwikCut;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupQuickCutPlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonQwikCutUploadPlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonQwikCutViewJobs;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator10;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonQwikCutPresent;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonQwikCutOffline;
    }
}
