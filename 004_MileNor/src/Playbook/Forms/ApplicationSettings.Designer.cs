namespace MileNor.Playbook.Forms
{
    partial class ApplicationSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationSettings));
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageDrawing = new DevExpress.XtraTab.XtraTabPage();
            this.chkExcludeLANTATRAPlayId = new DevExpress.XtraEditors.CheckEdit();
            this.cbxAddPlay = new DevExpress.XtraEditors.CheckEdit();
            this.rgOrder = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.cmbAlignment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.cbxAlwaysOpen = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.rgTitle = new DevExpress.XtraEditors.RadioGroup();
            this.xtraTabPageVisio = new DevExpress.XtraTab.XtraTabPage();
            this.chkExcludeBoundingBox = new DevExpress.XtraEditors.CheckEdit();
            this.chkDoNotResizeFont = new DevExpress.XtraEditors.CheckEdit();
            this.chkExcludeBackground = new DevExpress.XtraEditors.CheckEdit();
            this.chkConvertTo2D = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.chlbxStencils = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.cbxVisioLegacy = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPagePowerPoint = new DevExpress.XtraTab.XtraTabPage();
            this.chkExcludeBackgroundVisio = new DevExpress.XtraEditors.CheckEdit();
            this.txtBackground = new DevExpress.XtraEditors.ButtonEdit();
            this.chkOverrideBackground = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPageTheme = new DevExpress.XtraTab.XtraTabPage();
            this.themeSettingsControl = new MileNor.Core.Controls.ThemeSettingsControl();
            this.chkShowPreviewPanel = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPagePlayIndex = new DevExpress.XtraTab.XtraTabPage();
            this.playIndexStatus = new MileNor.Playbook.Core.Controls.PlayIndexStatusControl();
            this.labelPlayIndexUnavailable = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexStateCaption = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexState = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexPlaysCaption = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexPlays = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexUpdatedCaption = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexUpdated = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexSkippedCaption = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexSkipped = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexLibrariesCaption = new DevExpress.XtraEditors.LabelControl();
            this.memoIndexLibraries = new DevExpress.XtraEditors.MemoEdit();
            this.labelIndexFileCaption = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexFile = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexErrorCaption = new DevExpress.XtraEditors.LabelControl();
            this.labelIndexError = new DevExpress.XtraEditors.LabelControl();
            this.btnIndexRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.btnIndexRebuild = new DevExpress.XtraEditors.SimpleButton();
            this.btnIndexOpenFolder = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.chkNormalize = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPageDrawing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeLANTATRAPlayId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAddPlay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAlignment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAlwaysOpen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTitle.Properties)).BeginInit();
            this.xtraTabPageVisio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBoundingBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDoNotResizeFont.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBackground.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkConvertTo2D.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chlbxStencils)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxVisioLegacy.Properties)).BeginInit();
            this.xtraTabPagePowerPoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBackgroundVisio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackground.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverrideBackground.Properties)).BeginInit();
            this.xtraTabPageTheme.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowPreviewPanel.Properties)).BeginInit();
            this.xtraTabPagePlayIndex.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoIndexLibraries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNormalize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Location = new System.Drawing.Point(17, 12);
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPageDrawing;
            this.xtraTabControl.Size = new System.Drawing.Size(345, 428);
            this.xtraTabControl.TabIndex = 23;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageDrawing,
            this.xtraTabPageVisio,
            this.xtraTabPagePowerPoint,
            this.xtraTabPageTheme,
            this.xtraTabPagePlayIndex});
            this.xtraTabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControl_SelectedPageChanging);
            // 
            // xtraTabPageDrawing
            // 
            this.xtraTabPageDrawing.Controls.Add(this.chkExcludeLANTATRAPlayId);
            this.xtraTabPageDrawing.Controls.Add(this.cbxAddPlay);
            this.xtraTabPageDrawing.Controls.Add(this.rgOrder);
            this.xtraTabPageDrawing.Controls.Add(this.labelControl3);
            this.xtraTabPageDrawing.Controls.Add(this.cmbAlignment);
            this.xtraTabPageDrawing.Controls.Add(this.labelControl2);
            this.xtraTabPageDrawing.Controls.Add(this.cbxAlwaysOpen);
            this.xtraTabPageDrawing.Controls.Add(this.labelControl1);
            this.xtraTabPageDrawing.Controls.Add(this.rgTitle);
            this.xtraTabPageDrawing.Name = "xtraTabPageDrawing";
            this.xtraTabPageDrawing.Size = new System.Drawing.Size(343, 403);
            this.xtraTabPageDrawing.Text = "Drawing";
            // 
            // chkExcludeLANTATRAPlayId
            // 
            this.chkExcludeLANTATRAPlayId.Location = new System.Drawing.Point(205, 62);
            this.chkExcludeLANTATRAPlayId.Name = "chkExcludeLANTATRAPlayId";
            this.chkExcludeLANTATRAPlayId.Properties.Caption = "Exclude LANTATRA Play Id";
            this.chkExcludeLANTATRAPlayId.Size = new System.Drawing.Size(123, 20);
            this.chkExcludeLANTATRAPlayId.TabIndex = 27;
            // 
            // cbxAddPlay
            // 
            this.cbxAddPlay.Location = new System.Drawing.Point(20, 321);
            this.cbxAddPlay.Name = "cbxAddPlay";
            this.cbxAddPlay.Properties.Caption = "Add Drawing to Slide (Play Editor)";
            this.cbxAddPlay.Size = new System.Drawing.Size(204, 20);
            this.cbxAddPlay.TabIndex = 26;
            // 
            // rgOrder
            // 
            this.rgOrder.EditValue = 0;
            this.rgOrder.Location = new System.Drawing.Point(118, 209);
            this.rgOrder.Name = "rgOrder";
            this.rgOrder.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgOrder.Properties.Appearance.Options.UseBackColor = true;
            this.rgOrder.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgOrder.Properties.Columns = 1;
            this.rgOrder.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Default"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(-1, "Send To Back"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Bring To Front")});
            this.rgOrder.Size = new System.Drawing.Size(155, 103);
            this.rgOrder.TabIndex = 0;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(20, 221);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(32, 13);
            this.labelControl3.TabIndex = 25;
            this.labelControl3.Text = "Order:";
            // 
            // cmbAlignment
            // 
            this.cmbAlignment.Location = new System.Drawing.Point(119, 23);
            this.cmbAlignment.Name = "cmbAlignment";
            this.cmbAlignment.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAlignment.Properties.Items.AddRange(new object[] {
            "Center",
            "Bottom",
            "Top",
            "Left",
            "Right",
            "No Resize"});
            this.cmbAlignment.Size = new System.Drawing.Size(180, 20);
            this.cmbAlignment.TabIndex = 0;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(20, 66);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(24, 13);
            this.labelControl2.TabIndex = 24;
            this.labelControl2.Text = "Title:";
            // 
            // cbxAlwaysOpen
            // 
            this.cbxAlwaysOpen.Location = new System.Drawing.Point(20, 357);
            this.cbxAlwaysOpen.Name = "cbxAlwaysOpen";
            this.cbxAlwaysOpen.Properties.Caption = "Always Open JALRITEC Playbook";
            this.cbxAlwaysOpen.Size = new System.Drawing.Size(183, 20);
            this.cbxAlwaysOpen.TabIndex = 17;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(20, 26);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(93, 13);
            this.labelControl1.TabIndex = 23;
            this.labelControl1.Text = "Drawing Alignment:";
            // 
            // rgTitle
            // 
            this.rgTitle.Location = new System.Drawing.Point(118, 54);
            this.rgTitle.Name = "rgTitle";
            this.rgTitle.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgTitle.Properties.Appearance.Options.UseBackColor = true;
            this.rgTitle.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgTitle.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Filename"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(3, "Slide Notes"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Drawing Title"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Drawing Title Style")});
            this.rgTitle.Properties.EditValueChanged += new System.EventHandler(this.rgTitle_Properties_EditValueChanged);
            this.rgTitle.Size = new System.Drawing.Size(155, 139);
            this.rgTitle.TabIndex = 1;
            // 
            // xtraTabPageVisio
            // 
            this.xtraTabPageVisio.Controls.Add(this.chkNormalize);
            this.xtraTabPageVisio.Controls.Add(this.chkExcludeBoundingBox);
            this.xtraTabPageVisio.Controls.Add(this.chkDoNotResizeFont);
            this.xtraTabPageVisio.Controls.Add(this.chkExcludeBackground);
            this.xtraTabPageVisio.Controls.Add(this.chkConvertTo2D);
            this.xtraTabPageVisio.Controls.Add(this.labelControl4);
            this.xtraTabPageVisio.Controls.Add(this.chlbxStencils);
            this.xtraTabPageVisio.Controls.Add(this.cbxVisioLegacy);
            this.xtraTabPageVisio.Name = "xtraTabPageVisio";
            this.xtraTabPageVisio.Size = new System.Drawing.Size(343, 403);
            this.xtraTabPageVisio.Text = "Visio";
            // 
            // chkExcludeBoundingBox
            // 
            this.chkExcludeBoundingBox.Location = new System.Drawing.Point(149, 61);
            this.chkExcludeBoundingBox.Name = "chkExcludeBoundingBox";
            this.chkExcludeBoundingBox.Properties.Caption = "Exclude Bounding Box";
            this.chkExcludeBoundingBox.Size = new System.Drawing.Size(152, 20);
            this.chkExcludeBoundingBox.TabIndex = 33;
            // 
            // chkDoNotResizeFont
            // 
            this.chkDoNotResizeFont.Location = new System.Drawing.Point(20, 35);
            this.chkDoNotResizeFont.Name = "chkDoNotResizeFont";
            this.chkDoNotResizeFont.Properties.Caption = "Do Not Resize Font";
            this.chkDoNotResizeFont.Size = new System.Drawing.Size(123, 20);
            this.chkDoNotResizeFont.TabIndex = 32;
            // 
            // chkExcludeBackground
            // 
            this.chkExcludeBackground.Location = new System.Drawing.Point(149, 35);
            this.chkExcludeBackground.Name = "chkExcludeBackground";
            this.chkExcludeBackground.Properties.Caption = "Exclude Background";
            this.chkExcludeBackground.Size = new System.Drawing.Size(152, 20);
            this.chkExcludeBackground.TabIndex = 31;
            this.chkExcludeBackground.CheckedChanged += new System.EventHandler(this.chkExcludeBackground_CheckedChanged);
            // 
            // chkConvertTo2D
            // 
            this.chkConvertTo2D.Location = new System.Drawing.Point(149, 9);
            this.chkConvertTo2D.Name = "chkConvertTo2D";
            this.chkConvertTo2D.Properties.Caption = "Convert 1D Shapes to 2D";
            this.chkConvertTo2D.Size = new System.Drawing.Size(152, 20);
            this.chkConvertTo2D.TabIndex = 30;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(18, 95);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(199, 13);
            this.labelControl4.TabIndex = 29;
            this.labelControl4.Text = "Stencils to display when editing a drawing";
            // 
            // chlbxStencils
            // 
            this.chlbxStencils.Location = new System.Drawing.Point(18, 123);
            this.chlbxStencils.Name = "chlbxStencils";
            this.chlbxStencils.Size = new System.Drawing.Size(283, 267);
            this.chlbxStencils.TabIndex = 28;
            // 
            // cbxVisioLegacy
            // 
            this.cbxVisioLegacy.Location = new System.Drawing.Point(20, 9);
            this.cbxVisioLegacy.Name = "cbxVisioLegacy";
            this.cbxVisioLegacy.Properties.Caption = "Use Legacy";
            this.cbxVisioLegacy.Size = new System.Drawing.Size(123, 20);
            this.cbxVisioLegacy.TabIndex = 27;
            this.cbxVisioLegacy.CheckedChanged += new System.EventHandler(this.cbxVisioLegacy_CheckedChanged);
            // 
            // xtraTabPagePowerPoint
            // 
            this.xtraTabPagePowerPoint.Controls.Add(this.chkExcludeBackgroundVisio);
            this.xtraTabPagePowerPoint.Controls.Add(this.txtBackground);
            this.xtraTabPagePowerPoint.Controls.Add(this.chkOverrideBackground);
            this.xtraTabPagePowerPoint.Name = "xtraTabPagePowerPoint";
            this.xtraTabPagePowerPoint.Size = new System.Drawing.Size(343, 403);
            this.xtraTabPagePowerPoint.Text = "PowerPoint";
            // 
            // chkExcludeBackgroundVisio
            // 
            this.chkExcludeBackgroundVisio.Location = new System.Drawing.Point(20, 103);
            this.chkExcludeBackgroundVisio.Name = "chkExcludeBackgroundVisio";
            this.chkExcludeBackgroundVisio.Properties.Caption = "Exclude Background for Visio files";
            this.chkExcludeBackgroundVisio.Size = new System.Drawing.Size(315, 20);
            this.chkExcludeBackgroundVisio.TabIndex = 32;
            this.chkExcludeBackgroundVisio.CheckedChanged += new System.EventHandler(this.chkExcludeBackgroundVisio_CheckedChanged);
            // 
            // txtBackground
            // 
            this.txtBackground.Location = new System.Drawing.Point(20, 52);
            this.txtBackground.Name = "txtBackground";
            this.txtBackground.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtBackground.Properties.ReadOnly = true;
            this.txtBackground.Properties.UseReadOnlyAppearance = false;
            this.txtBackground.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEdit1_Properties_ButtonClick);
            this.txtBackground.Size = new System.Drawing.Size(315, 20);
            this.txtBackground.TabIndex = 1;
            // 
            // chkOverrideBackground
            // 
            this.chkOverrideBackground.Location = new System.Drawing.Point(20, 26);
            this.chkOverrideBackground.Name = "chkOverrideBackground";
            this.chkOverrideBackground.Properties.Caption = "Use background when adding diagram";
            this.chkOverrideBackground.Size = new System.Drawing.Size(291, 20);
            this.chkOverrideBackground.TabIndex = 0;
            this.chkOverrideBackground.CheckedChanged += new System.EventHandler(this.chkOverrideBackground_CheckedChanged);
            // 
            // xtraTabPageTheme
            // 
            this.xtraTabPageTheme.Controls.Add(this.chkShowPreviewPanel);
            this.xtraTabPageTheme.Controls.Add(this.themeSettingsControl);
            this.xtraTabPageTheme.Name = "xtraTabPageTheme";
            this.xtraTabPageTheme.Size = new System.Drawing.Size(343, 403);
            this.xtraTabPageTheme.Text = "Theme";
            // 
            // themeSettingsControl
            // 
            this.themeSettingsControl.Location = new System.Drawing.Point(3, 3);
            this.themeSettingsControl.Name = "themeSettingsControl";
            this.themeSettingsControl.SelectedColor = "#000000";
            this.themeSettingsControl.Size = new System.Drawing.Size(201, 164);
            this.themeSettingsControl.TabIndex = 0;
            this.themeSettingsControl.UserLogo = null;
            // 
            // chkShowPreviewPanel
            // 
            this.chkShowPreviewPanel.Location = new System.Drawing.Point(20, 176);
            this.chkShowPreviewPanel.Name = "chkShowPreviewPanel";
            this.chkShowPreviewPanel.Properties.Caption = "Show preview of the selected play in the library";
            this.chkShowPreviewPanel.Size = new System.Drawing.Size(300, 20);
            this.chkShowPreviewPanel.TabIndex = 1;
            // 
            // xtraTabPagePlayIndex
            // 
            this.xtraTabPagePlayIndex.Controls.Add(this.playIndexStatus);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelPlayIndexUnavailable);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexStateCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexState);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexPlaysCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexPlays);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexUpdatedCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexUpdated);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexSkippedCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexSkipped);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexLibrariesCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.memoIndexLibraries);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexFileCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexFile);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexErrorCaption);
            this.xtraTabPagePlayIndex.Controls.Add(this.labelIndexError);
            this.xtraTabPagePlayIndex.Controls.Add(this.btnIndexRefresh);
            this.xtraTabPagePlayIndex.Controls.Add(this.btnIndexRebuild);
            this.xtraTabPagePlayIndex.Controls.Add(this.btnIndexOpenFolder);
            this.xtraTabPagePlayIndex.Name = "xtraTabPagePlayIndex";
            this.xtraTabPagePlayIndex.Size = new System.Drawing.Size(343, 403);
            this.xtraTabPagePlayIndex.Text = "Play Index";
            // 
            // playIndexStatus
            // 
            this.playIndexStatus.Location = new System.Drawing.Point(20, 20);
            this.playIndexStatus.Margin = new System.Windows.Forms.Padding(0);
            this.playIndexStatus.Name = "playIndexStatus";
            this.playIndexStatus.Size = new System.Drawing.Size(303, 26);
            this.playIndexStatus.TabIndex = 0;
            this.playIndexStatus.StatusChanged += new System.EventHandler(this.playIndexStatus_StatusChanged);
            this.playIndexStatus.SizeChanged += new System.EventHandler(this.playIndexStatus_SizeChanged);
            // 
            // labelPlayIndexUnavailable
            // 
            this.labelPlayIndexUnavailable.Appearance.Options.UseTextOptions = true;
            this.labelPlayIndexUnavailable.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelPlayIndexUnavailable.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelPlayIndexUnavailable.Location = new System.Drawing.Point(20, 56);
            this.labelPlayIndexUnavailable.Name = "labelPlayIndexUnavailable";
            this.labelPlayIndexUnavailable.Size = new System.Drawing.Size(303, 13);
            this.labelPlayIndexUnavailable.TabIndex = 1;
            this.labelPlayIndexUnavailable.Text = "The play index is not available in this host.";
            this.labelPlayIndexUnavailable.Visible = false;
            // 
            // labelIndexStateCaption
            // 
            this.labelIndexStateCaption.Location = new System.Drawing.Point(20, 56);
            this.labelIndexStateCaption.Name = "labelIndexStateCaption";
            this.labelIndexStateCaption.Size = new System.Drawing.Size(95, 13);
            this.labelIndexStateCaption.TabIndex = 2;
            this.labelIndexStateCaption.Text = "State:";
            // 
            // labelIndexState
            // 
            this.labelIndexState.Appearance.Options.UseTextOptions = true;
            this.labelIndexState.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelIndexState.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelIndexState.Location = new System.Drawing.Point(120, 56);
            this.labelIndexState.Name = "labelIndexState";
            this.labelIndexState.Size = new System.Drawing.Size(203, 13);
            this.labelIndexState.TabIndex = 3;
            // 
            // labelIndexPlaysCaption
            // 
            this.labelIndexPlaysCaption.Location = new System.Drawing.Point(20, 76);
            this.labelIndexPlaysCaption.Name = "labelIndexPlaysCaption";
            this.labelIndexPlaysCaption.Size = new System.Drawing.Size(95, 13);
            this.labelIndexPlaysCaption.TabIndex = 4;
            this.labelIndexPlaysCaption.Text = "Plays indexed:";
            // 
            // labelIndexPlays
            // 
            this.labelIndexPlays.Appearance.Options.UseTextOptions = true;
            this.labelIndexPlays.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelIndexPlays.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelIndexPlays.Location = new System.Drawing.Point(120, 76);
            this.labelIndexPlays.Name = "labelIndexPlays";
            this.labelIndexPlays.Size = new System.Drawing.Size(203, 13);
            this.labelIndexPlays.TabIndex = 5;
            // 
            // labelIndexUpdatedCaption
            // 
            this.labelIndexUpdatedCaption.Location = new System.Drawing.Point(20, 96);
            this.labelIndexUpdatedCaption.Name = "labelIndexUpdatedCaption";
            this.labelIndexUpdatedCaption.Size = new System.Drawing.Size(95, 13);
            this.labelIndexUpdatedCaption.TabIndex = 6;
            this.labelIndexUpdatedCaption.Text = "Last updated:";
            // 
            // labelIndexUpdated
            // 
            this.labelIndexUpdated.Appearance.Options.UseTextOptions = true;
            this.labelIndexUpdated.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelIndexUpdated.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelIndexUpdated.Location = new System.Drawing.Point(120, 96);
            this.labelIndexUpdated.Name = "labelIndexUpdated";
            this.labelIndexUpdated.Size = new System.Drawing.Size(203, 13);
            this.labelIndexUpdated.TabIndex = 7;
            // 
            // labelIndexSkippedCaption
            // 
            this.labelIndexSkippedCaption.Location = new System.Drawing.Point(20, 116);
            this.labelIndexSkippedCaption.Name = "labelIndexSkippedCaption";
            this.labelIndexSkippedCaption.Size = new System.Drawing.Size(95, 13);
            this.labelIndexSkippedCaption.TabIndex = 8;
            this.labelIndexSkippedCaption.Text = "Skipped:";
            // 
            // labelIndexSkipped
            // 
            this.labelIndexSkipped.Appearance.Options.UseTextOptions = true;
            this.labelIndexSkipped.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelIndexSkipped.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelIndexSkipped.Location = new System.Drawing.Point(120, 116);
            this.labelIndexSkipped.Name = "labelIndexSkipped";
            this.labelIndexSkipped.Size = new System.Drawing.Size(203, 13);
            this.labelIndexSkipped.TabIndex = 9;
            // 
            // labelIndexLibrariesCaption
            // 
            this.labelIndexLibrariesCaption.Location = new System.Drawing.Point(20, 136);
            this.labelIndexLibrariesCaption.Name = "labelIndexLibrariesCaption";
            this.labelIndexLibrariesCaption.Size = new System.Drawing.Size(303, 13);
            this.labelIndexLibrariesCaption.TabIndex = 10;
            this.labelIndexLibrariesCaption.Text = "Libraries indexed:";
            // 
            // memoIndexLibraries
            // 
            this.memoIndexLibraries.Location = new System.Drawing.Point(20, 153);
            this.memoIndexLibraries.Name = "memoIndexLibraries";
            this.memoIndexLibraries.Properties.ReadOnly = true;
            this.memoIndexLibraries.Properties.WordWrap = false;
            this.memoIndexLibraries.Size = new System.Drawing.Size(303, 64);
            this.memoIndexLibraries.TabIndex = 11;
            this.memoIndexLibraries.TabStop = false;
            // 
            // labelIndexFileCaption
            // 
            this.labelIndexFileCaption.Location = new System.Drawing.Point(20, 223);
            this.labelIndexFileCaption.Name = "labelIndexFileCaption";
            this.labelIndexFileCaption.Size = new System.Drawing.Size(303, 13);
            this.labelIndexFileCaption.TabIndex = 12;
            this.labelIndexFileCaption.Text = "Index file:";
            // 
            // labelIndexFile
            // 
            this.labelIndexFile.Appearance.Options.UseTextOptions = true;
            this.labelIndexFile.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelIndexFile.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelIndexFile.Location = new System.Drawing.Point(20, 240);
            this.labelIndexFile.Name = "labelIndexFile";
            this.labelIndexFile.Size = new System.Drawing.Size(303, 13);
            this.labelIndexFile.TabIndex = 13;
            // 
            // labelIndexErrorCaption
            // 
            this.labelIndexErrorCaption.Location = new System.Drawing.Point(20, 260);
            this.labelIndexErrorCaption.Name = "labelIndexErrorCaption";
            this.labelIndexErrorCaption.Size = new System.Drawing.Size(95, 13);
            this.labelIndexErrorCaption.TabIndex = 14;
            this.labelIndexErrorCaption.Text = "Last error:";
            // 
            // labelIndexError
            // 
            this.labelIndexError.Appearance.Options.UseTextOptions = true;
            this.labelIndexError.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.labelIndexError.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelIndexError.AutoEllipsis = true;
            this.labelIndexError.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelIndexError.Location = new System.Drawing.Point(120, 260);
            this.labelIndexError.Name = "labelIndexError";
            this.labelIndexError.Size = new System.Drawing.Size(203, 26);
            this.labelIndexError.TabIndex = 15;
            // 
            // btnIndexRefresh
            // 
            this.btnIndexRefresh.Location = new System.Drawing.Point(20, 368);
            this.btnIndexRefresh.Name = "btnIndexRefresh";
            this.btnIndexRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnIndexRefresh.TabIndex = 16;
            this.btnIndexRefresh.Text = "Refresh";
            this.btnIndexRefresh.ToolTip = "Read the play files that changed since the last update.";
            this.btnIndexRefresh.Click += new System.EventHandler(this.btnIndexRefresh_Click);
            // 
            // btnIndexRebuild
            // 
            this.btnIndexRebuild.Location = new System.Drawing.Point(101, 368);
            this.btnIndexRebuild.Name = "btnIndexRebuild";
            this.btnIndexRebuild.Size = new System.Drawing.Size(75, 23);
            this.btnIndexRebuild.TabIndex = 17;
            this.btnIndexRebuild.Text = "Rebuild";
            this.btnIndexRebuild.ToolTip = "Delete the index and read every play file again.";
            this.btnIndexRebuild.Click += new System.EventHandler(this.btnIndexRebuild_Click);
            // 
            // btnIndexOpenFolder
            // 
            this.btnIndexOpenFolder.Location = new System.Drawing.Point(203, 368);
            this.btnIndexOpenFolder.Name = "btnIndexOpenFolder";
            this.btnIndexOpenFolder.Size = new System.Drawing.Size(120, 23);
            this.btnIndexOpenFolder.TabIndex = 18;
            this.btnIndexOpenFolder.Text = "Open index folder";
            this.btnIndexOpenFolder.Click += new System.EventHandler(this.btnIndexOpenFolder_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(206, 456);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(287, 456);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 24;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // chkNormalize
            // 
            this.chkNormalize.Location = new System.Drawing.Point(20, 61);
            this.chkNormalize.Name = "chkNormalize";
            this.chkNormalize.Properties.Caption = "Normalize";
            this.chkNormalize.Size = new System.Drawing.Size(123, 20);
            this.chkNormalize.TabIndex = 34;
            // 
            // ApplicationSettings
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(374, 495);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.xtraTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ApplicationSettings.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Application Settings";
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPageDrawing.ResumeLayout(false);
            this.xtraTabPageDrawing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeLANTATRAPlayId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAddPlay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAlignment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAlwaysOpen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTitle.Properties)).EndInit();
            this.xtraTabPageVisio.ResumeLayout(false);
            this.xtraTabPageVisio.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBoundingBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDoNotResizeFont.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkConvertTo2D.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chlbxStencils)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxVisioLegacy.Properties)).EndInit();
            this.xtraTabPagePowerPoint.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkExcludeBackgroundVisio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverrideBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowPreviewPanel.Properties)).EndInit();
            this.xtraTabPageTheme.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoIndexLibraries.Properties)).EndInit();
            this.xtraTabPagePlayIndex.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkNormalize.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageDrawing;
        private DevExpress.XtraEditors.RadioGroup rgOrder;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAlignment;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.CheckEdit cbxAlwaysOpen;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.RadioGroup rgTitle;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageTheme;
        private MileNor.Core.Controls.ThemeSettingsControl themeSettingsControl;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.CheckEdit cbxAddPlay;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageVisio;
        private DevExpress.XtraEditors.CheckEdit cbxVisioLegacy;
        private DevExpress.XtraEditors.CheckedListBoxControl chlbxStencils;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckEdit chkExcludeLANTATRAPlayId;
        private DevExpress.XtraTab.XtraTabPage xtraTabPagePowerPoint;
        private DevExpress.XtraEditors.ButtonEdit txtBackground;
        private DevExpress.XtraEditors.CheckEdit chkOverrideBackground;
        private DevExpress.XtraEditors.CheckEdit chkConvertTo2D;
        private DevExpress.XtraEditors.CheckEdit chkExcludeBackground;
        private DevExpress.XtraEditors.CheckEdit chkDoNotResizeFont;
        private DevExpress.XtraEditors.CheckEdit chkExcludeBackgroundVisio;
        private DevExpress.XtraEditors.CheckEdit chkExcludeBoundingBox;
        private DevExpress.XtraEditors.CheckEdit chkNormalize;
        private DevExpress.XtraEditors.CheckEdit chkShowPreviewPanel;
        private DevExpress.XtraTab.XtraTabPage xtraTabPagePlayIndex;
        private MileNor.Playbook.Core.Controls.PlayIndexStatusControl playIndexStatus;
        private DevExpress.XtraEditors.LabelControl labelPlayIndexUnavailable;
        private DevExpress.XtraEditors.LabelControl labelIndexStateCaption;
        private DevExpress.XtraEditors.LabelControl labelIndexState;
        private DevExpress.XtraEditors.LabelControl labelIndexPlaysCaption;
        private DevExpress.XtraEditors.LabelControl labelIndexPlays;
        private DevExpress.XtraEditors.LabelControl labelIndexUpdatedCaption;
        private DevExpress.XtraEditors.LabelControl labelIndexUpdated;
        private DevExpress.XtraEditors.LabelControl labelIndexSkippedCaption;
        private DevExpress.XtraEditors.LabelControl labelIndexSkipped;
        private DevExpress.XtraEditors.LabelControl labelIndexLibrariesCaption;
        private DevExpress.XtraEditors.MemoEdit memoIndexLibraries;
        private DevExpress.XtraEditors.LabelControl labelIndexFileCaption;
        private DevExpress.XtraEditors.LabelControl labelIndexFile;
        private DevExpress.XtraEditors.LabelControl labelIndexErrorCaption;
        private DevExpress.XtraEditors.LabelControl labelIndexError;
        private DevExpress.XtraEditors.SimpleButton btnIndexRefresh;
        private DevExpress.XtraEditors.SimpleButton btnIndexRebuild;
        private DevExpress.XtraEditors.SimpleButton btnIndexOpenFolder;
    }
}
