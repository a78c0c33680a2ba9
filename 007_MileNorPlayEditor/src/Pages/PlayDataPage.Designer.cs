namespace MileNor.PlayEditor.Pages
{
    partial class PlayDataPage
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
        {      this.components = new System.ComponentModel.Container();
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayDataPage));
   this.barManager = new DevExpress.XtraBars.BarManager(this.components);
   this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
   this.barButtonItemSettings = new DevExpress.XtraBars.BarButtonItem();
   this.barHeaderItem1 = new DevExpress.XtraBars.BarHeaderItem();
   this.bar3 = new DevExpress.XtraBars.Bar();
   this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
   this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
   this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
   this.svgImageCollection = new DevExpress.Utils.SvgImageCollection(this.components);
   this.btnExport = new DevExpress.XtraEditors.SimpleButton();
   this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
   this.btnSettings = new DevExpress.XtraEditors.SimpleButton();
   this.btnColumnSets = new DevExpress.XtraEditors.SimpleButton();
   this.playDataGridControl = new MileNor.PlayEditor.Controls.PlayDataGridControl();
   this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
   this.xtraTabPageData = new DevExpress.XtraTab.XtraTabPage();
   this.xtraTabPageLayout = new DevExpress.XtraTab.XtraTabPage();
   this.periodDataGridControl = new MileNor.PlayEditor.Controls.PeriodDataGridControl();
   ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
   this.tableLayoutPanelHeader.SuspendLayout();
   this.flowLayoutPanel1.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).BeginInit();
   this.flowLayoutPanel2.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
   this.xtraTabControl.SuspendLayout();
   this.xtraTabPageData.SuspendLayout();
   this.xtraTabPageLayout.SuspendLayout();
   this.SuspendLayout();
   // 
   // barManager
   // 
   this.barManager.DockControls.Add(this.barDockControlTop);
   this.barManager.DockControls.Add(this.barDockControlBottom);
   this.barManager.DockControls.Add(this.barDockControlLeft);
   this.barManager.DockControls.Add(this.barDockControlRight);
   this.barManager.Form = this;
   this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemSettings,
            this.barHeaderItem1});
   this.barManager.MaxItemId = 48;
   // 
   // barDockControlTop
   // 
   this.barDockControlTop.CausesValidation = false;
   this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
   this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
   this.barDockControlTop.Manager = this.barManager;
   this.barDockControlTop.Size = new System.Drawing.Size(880, 0);
   // 
   // barDockControlBottom
   // 
   this.barDockControlBottom.CausesValidation = false;
   this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
   this.barDockControlBottom.Location = new System.Drawing.Point(0, 352);
   this.barDockControlBottom.Manager = this.barManager;
   this.barDockControlBottom.Size = new System.Drawing.Size(880, 0);
   // 
   // barDockControlLeft
   // 
   this.barDockControlLeft.CausesValidation = false;
   this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
   this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
   this.barDockControlLeft.Manager = this.barManager;
   this.barDockControlLeft.Size = new System.Drawing.Size(0, 352);
   // 
   // barDockControlRight
   // 
   this.barDockControlRight.CausesValidation = false;
   this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
   this.barDockControlRight.Location = new System.Drawing.Point(880, 0);
   this.barDockControlRight.Manager = this.barManager;
   this.barDockControlRight.Size = new System.Drawing.Size(0, 352);
   // 
   // barButtonItemSettings
   // 
   this.barButtonItemSettings.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
   this.barButtonItemSettings.Caption = "Settings";
   this.barButtonItemSettings.Id = 46;
   this.barButtonItemSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
   this.barButtonItemSettings.Name = "barButtonItemSettings";
   this.barButtonItemSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSettings_ItemClick);
   // 
   // barHeaderItem1
   // 
   this.barHeaderItem1.Caption = "Accel";
   this.barHeaderItem1.Id = 47;
   this.barHeaderItem1.Name = "barHeaderItem1";
   // 
   // bar3
   // 
   this.bar3.BarName = "Status bar";
   this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
   this.bar3.DockCol = 0;
   this.bar3.DockRow = 0;
   this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
   this.bar3.OptionsBar.AllowQuickCustomization = false;
   this.bar3.OptionsBar.DrawDragBorder = false;
   this.bar3.OptionsBar.UseWholeRow = true;
   this.bar3.Text = "Status bar";
   // 
   // tableLayoutPanelHeader
   // 
   this.tableLayoutPanelHeader.AutoSize = true;
   this.tableLayoutPanelHeader.BackColor = System.Drawing.SystemColors.Control;
   this.tableLayoutPanelHeader.ColumnCount = 2;
   this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
   this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
   this.tableLayoutPanelHeader.Controls.Add(this.flowLayoutPanel1, 0, 0);
   this.tableLayoutPanelHeader.Controls.Add(this.flowLayoutPanel2, 1, 0);
   this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Top;
   this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
   this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
   this.tableLayoutPanelHeader.RowCount = 1;
   this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tableLayoutPanelHeader.Size = new System.Drawing.Size(880, 42);
   this.tableLayoutPanelHeader.TabIndex = 20;
   // 
   // flowLayoutPanel1
   // 
   this.flowLayoutPanel1.AutoSize = true;
   this.flowLayoutPanel1.Controls.Add(this.btnExport);
   this.flowLayoutPanel1.Controls.Add(this.btnOpen);
   this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
   this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
   this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
   this.flowLayoutPanel1.Name = "flowLayoutPanel1";
   this.flowLayoutPanel1.Size = new System.Drawing.Size(440, 42);
   this.flowLayoutPanel1.TabIndex = 0;
   // 
   // btnOpen
   // 
   this.btnOpen.ImageOptions.ImageIndex = 2;
   this.btnOpen.ImageOptions.ImageList = this.svgImageCollection;
   this.btnOpen.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
   this.btnOpen.Location = new System.Drawing.Point(128, 3);
   this.btnOpen.Name = "btnOpen";
   this.btnOpen.Size = new System.Drawing.Size(119, 36);
   this.btnOpen.TabIndex = 0;
   this.btnOpen.Text = "Open Accel File";
   this.btnOpen.Visible = false;
   this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
   // 
   // svgImageCollection
   // 
   this.svgImageCollection.Add("image", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.image"))));
   this.svgImageCollection.Add("microsoft-excel", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.microsoft-excel"))));
   this.svgImageCollection.Add("microsoft-powerpoint", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.microsoft-powerpoint"))));
   this.svgImageCollection.Add("microsoft-visio", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.microsoft-visio"))));
   this.svgImageCollection.Add("microsoft-word", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.microsoft-word"))));
   this.svgImageCollection.Add("blank", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.blank"))));
   this.svgImageCollection.Add("folder", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.folder"))));
   this.svgImageCollection.Add("export", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.export"))));
   this.svgImageCollection.Add("columns", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.columns"))));
   // 
   // btnExport
   // 
   this.btnExport.ImageOptions.ImageIndex = 7;
   this.btnExport.ImageOptions.ImageList = this.svgImageCollection;
   this.btnExport.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
   this.btnExport.Location = new System.Drawing.Point(3, 3);
   this.btnExport.Name = "btnExport";
   this.btnExport.Size = new System.Drawing.Size(119, 36);
   this.btnExport.TabIndex = 1;
   this.btnExport.Text = "Accel Export";
   this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
   // 
   // flowLayoutPanel2
   // 
   this.flowLayoutPanel2.AutoSize = true;
   this.flowLayoutPanel2.Controls.Add(this.btnSettings);
   this.flowLayoutPanel2.Controls.Add(this.btnColumnSets);
   this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
   this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
   this.flowLayoutPanel2.Location = new System.Drawing.Point(440, 0);
   this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
   this.flowLayoutPanel2.Name = "flowLayoutPanel2";
   this.flowLayoutPanel2.Size = new System.Drawing.Size(440, 42);
   this.flowLayoutPanel2.TabIndex = 1;
   // 
   // btnSettings
   // 
   this.btnSettings.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
   this.btnSettings.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSettings.ImageOptions.SvgImage")));
   this.btnSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
   this.btnSettings.Location = new System.Drawing.Point(401, 3);
   this.btnSettings.Name = "btnSettings";
   this.btnSettings.Size = new System.Drawing.Size(36, 36);
   this.btnSettings.TabIndex = 2;
   this.btnSettings.Text = "ColumnSets";
   this.btnSettings.ToolTip = "Accel Settings";
   this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
   // 
   // btnColumnSets
   // 
   this.btnColumnSets.ImageOptions.ImageIndex = 8;
   this.btnColumnSets.ImageOptions.ImageList = this.svgImageCollection;
   this.btnColumnSets.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
   this.btnColumnSets.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
   this.btnColumnSets.Location = new System.Drawing.Point(359, 3);
   this.btnColumnSets.Name = "btnColumnSets";
   this.btnColumnSets.Size = new System.Drawing.Size(36, 36);
   this.btnColumnSets.TabIndex = 1;
   this.btnColumnSets.Text = "ColumnSets";
   this.btnColumnSets.ToolTip = "Configure Column Sets";
   this.btnColumnSets.Click += new System.EventHandler(this.btnColumnSets_Click);
   // 
   // playDataGridControl
   // 
   this.playDataGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
   this.playDataGridControl.IsEditing = false;
   this.playDataGridControl.Json = null;
   this.playDataGridControl.Location = new System.Drawing.Point(0, 0);
   this.playDataGridControl.Name = "playDataGridControl";
   this.playDataGridControl.Size = new System.Drawing.Size(854, 308);
   this.playDataGridControl.TabIndex = 25;
   this.playDataGridControl.PlayDataChanged += new System.EventHandler<MileNor.PlayEditor.Controls.PlayDataGridControl.PlayDataChangedEventArgs>(this.playDataGridControl_PlayDataChanged);
   this.playDataGridControl.DataTableChanged += new System.EventHandler<MileNor.PlayEditor.Controls.PlayDataGridControl.DataTableChangedEventArgs>(this.playDataGridControl_DataTableChanged);
   this.playDataGridControl.PlayDataDoubleClicked += new System.EventHandler<MileNor.PlayEditor.Controls.PlayDataGridControl.PlayDataDoubleClickedEventArgs>(this.playDataGridControl_PlayDataDoubleClicked);
   // 
   // xtraTabControl
   // 
   this.xtraTabControl.Appearance.BackColor = System.Drawing.SystemColors.Control;
   this.xtraTabControl.Appearance.Options.UseBackColor = true;
   this.xtraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
   this.xtraTabControl.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.True;
   this.xtraTabControl.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
   this.xtraTabControl.Location = new System.Drawing.Point(0, 42);
   this.xtraTabControl.Name = "xtraTabControl";
   this.xtraTabControl.SelectedTabPage = this.xtraTabPageData;
   this.xtraTabControl.Size = new System.Drawing.Size(880, 310);
   this.xtraTabControl.TabIndex = 35;
   this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageData,
            this.xtraTabPageLayout});
   this.xtraTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl_SelectedPageChanged);
   // 
   // xtraTabPageData
   // 
   this.xtraTabPageData.Controls.Add(this.playDataGridControl);
   this.xtraTabPageData.Name = "xtraTabPageData";
   this.xtraTabPageData.Size = new System.Drawing.Size(854, 308);
   this.xtraTabPageData.Text = "Data";
   // 
   // xtraTabPageLayout
   // 
   this.xtraTabPageLayout.Controls.Add(this.periodDataGridControl);
   this.xtraTabPageLayout.Name = "xtraTabPageLayout";
   this.xtraTabPageLayout.Size = new System.Drawing.Size(854, 308);
   this.xtraTabPageLayout.Text = "Layout";
   // 
   // periodDataGridControl
   // 
   this.periodDataGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
   this.periodDataGridControl.Location = new System.Drawing.Point(0, 0);
   this.periodDataGridControl.Name = "periodDataGridControl";
   this.periodDataGridControl.Size = new System.Drawing.Size(854, 308);
   this.periodDataGridControl.TabIndex = 0;
   this.periodDataGridControl.RefreshRequested += new System.EventHandler(this.periodDataGridControl_RefreshRequested);
   // 
   // PlayDataPage
   // 
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.Controls.Add(this.xtraTabControl);
   this.Controls.Add(this.tableLayoutPanelHeader);
   this.Controls.Add(this.barDockControlLeft);
   this.Controls.Add(this.barDockControlRight);
   this.Controls.Add(this.barDockControlBottom);
   this.Controls.Add(this.barDockControlTop);
   this.Name = "PlayDataPage";
   this.Size = new System.Drawing.Size(880, 352);
   ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
   this.tableLayoutPanelHeader.ResumeLayout(false);
   this.tableLayoutPanelHeader.PerformLayout();
   this.flowLayoutPanel1.ResumeLayout(false);
   ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).EndInit();
   this.flowLayoutPanel2.ResumeLayout(false);
   ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
   this.xtraTabControl.ResumeLayout(false);
   this.xtraTabPageData.ResumeLayout(false);
   this.xtraTabPageLayout.ResumeLayout(false);
   this.ResumeLayout(false);
   this.PerformLayout();
        }

        #endregion
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSettings;
        private DevExpress.XtraBars.BarHeaderItem barHeaderItem1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnOpen;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private DevExpress.XtraEditors.SimpleButton btnColumnSets;
        private Controls.PlayDataGridControl playDataGridControl;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageData;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageLayout;
        private DevExpress.XtraEditors.SimpleButton btnExport;
        private DevExpress.XtraEditors.SimpleButton btnSettings;
        private Controls.PeriodDataGridControl periodDataGridControl;
    }
}
