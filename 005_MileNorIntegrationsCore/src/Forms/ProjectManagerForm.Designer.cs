namespace MileNor.Integrations.Core.Forms
{
    partial class ProjectManagerForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectManagerForm));
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControlProjects = new DevExpress.XtraEditors.PanelControl();
            this.gridControlProjects = new DevExpress.XtraGrid.GridControl();
            this.gridViewProjects = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnGames = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barProjectCRUD = new DevExpress.XtraBars.Bar();
            this.barStaticItemProjects = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemNew = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlProjects = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barGames = new DevExpress.XtraBars.Bar();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemGameAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.standaloneBarDockControlGames = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelControlGamesArea = new DevExpress.XtraEditors.PanelControl();
            this.gridControlGames = new DevExpress.XtraGrid.GridControl();
            this.gridViewGames = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnGameName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnGameId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControlProjectFilter = new DevExpress.XtraEditors.PanelControl();
            this.memoEditProjectFilter = new DevExpress.XtraEditors.MemoEdit();
            this.btnFilterProject = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).BeginInit();
            this.splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).BeginInit();
            this.splitContainerControl.Panel2.SuspendLayout();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjects)).BeginInit();
            this.panelControlProjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlGamesArea)).BeginInit();
            this.panelControlGamesArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlGames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewGames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjectFilter)).BeginInit();
            this.panelControlProjectFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditProjectFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
            this.panelControlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.Location = new System.Drawing.Point(10, 0);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.panelControlProjects);
            this.splitContainerControl.Panel1.Text = "Panel1";
            this.splitContainerControl.Panel2.Controls.Add(this.panelControlGamesArea);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            this.splitContainerControl.Size = new System.Drawing.Size(678, 330);
            this.splitContainerControl.SplitterPosition = 333;
            this.splitContainerControl.TabIndex = 0;
            // 
            // panelControlProjects
            // 
            this.panelControlProjects.Controls.Add(this.gridControlProjects);
            this.panelControlProjects.Controls.Add(this.standaloneBarDockControlProjects);
            this.panelControlProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlProjects.Location = new System.Drawing.Point(0, 0);
            this.panelControlProjects.Name = "panelControlProjects";
            this.panelControlProjects.Size = new System.Drawing.Size(333, 330);
            this.panelControlProjects.TabIndex = 0;
            // 
            // gridControlProjects
            // 
            this.gridControlProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlProjects.Location = new System.Drawing.Point(2, 35);
            this.gridControlProjects.MainView = this.gridViewProjects;
            this.gridControlProjects.MenuManager = this.barManager;
            this.gridControlProjects.Name = "gridControlProjects";
            this.gridControlProjects.Size = new System.Drawing.Size(329, 293);
            this.gridControlProjects.TabIndex = 0;
            this.gridControlProjects.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewProjects});
            // 
            // gridViewProjects
            // 
            this.gridViewProjects.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewProjects.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnName,
            this.gridColumnGames});
            this.gridViewProjects.GridControl = this.gridControlProjects;
            this.gridViewProjects.Name = "gridViewProjects";
            this.gridViewProjects.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewProjects.OptionsCustomization.AllowGroup = false;
            this.gridViewProjects.OptionsMenu.EnableColumnMenu = false;
            this.gridViewProjects.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewProjects.OptionsView.ShowGroupPanel = false;
            this.gridViewProjects.OptionsView.ShowIndicator = false;
            this.gridViewProjects.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GridViewProjects_FocusedRowChanged);
            this.gridViewProjects.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.GridViewProjects_CellValueChanged);
            this.gridViewProjects.DoubleClick += new System.EventHandler(this.GridViewProjects_DoubleClick);
            // 
            // gridColumnName
            // 
            this.gridColumnName.Caption = "Name";
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.Visible = true;
            this.gridColumnName.VisibleIndex = 0;
            this.gridColumnName.Width = 180;
            // 
            // gridColumnGames
            // 
            this.gridColumnGames.Caption = "# Games";
            this.gridColumnGames.FieldName = "Games";
            this.gridColumnGames.MaxWidth = 80;
            this.gridColumnGames.MinWidth = 80;
            this.gridColumnGames.Name = "gridColumnGames";
            this.gridColumnGames.OptionsColumn.AllowEdit = false;
            this.gridColumnGames.Visible = true;
            this.gridColumnGames.VisibleIndex = 1;
            this.gridColumnGames.Width = 80;
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barProjectCRUD,
            this.barGames});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControlProjects);
            this.barManager.DockControls.Add(this.standaloneBarDockControlGames);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemNew,
            this.barButtonItemDelete,
            this.barStaticItemProjects,
            this.barButtonItemGameAdd,
            this.barButtonItem1,
            this.barStaticItem1});
            this.barManager.MaxItemId = 8;
            // 
            // barProjectCRUD
            // 
            this.barProjectCRUD.BarName = "Projects";
            this.barProjectCRUD.DockCol = 0;
            this.barProjectCRUD.DockRow = 0;
            this.barProjectCRUD.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barProjectCRUD.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemProjects),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete)});
            this.barProjectCRUD.OptionsBar.AllowQuickCustomization = false;
            this.barProjectCRUD.OptionsBar.DisableCustomization = true;
            this.barProjectCRUD.OptionsBar.DrawBorder = false;
            this.barProjectCRUD.OptionsBar.UseWholeRow = true;
            this.barProjectCRUD.StandaloneBarDockControl = this.standaloneBarDockControlProjects;
            this.barProjectCRUD.Text = "Project Management";
            // 
            // barStaticItemProjects
            // 
            this.barStaticItemProjects.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemProjects.Caption = "Projects";
            this.barStaticItemProjects.Id = 3;
            this.barStaticItemProjects.Name = "barStaticItemProjects";
            // 
            // barButtonItemNew
            // 
            this.barButtonItemNew.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemNew.Caption = "New";
            this.barButtonItemNew.Hint = "Create a new project";
            this.barButtonItemNew.Id = 0;
            this.barButtonItemNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemNew.ImageOptions.SvgImage")));
            this.barButtonItemNew.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemNew.Name = "barButtonItemNew";
            this.barButtonItemNew.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemNew_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemDelete.Caption = "Delete";
            this.barButtonItemDelete.Hint = "Delete the selected project";
            this.barButtonItemDelete.Id = 2;
            this.barButtonItemDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDelete.ImageOptions.SvgImage")));
            this.barButtonItemDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            this.barButtonItemDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemDelete_ItemClick);
            // 
            // standaloneBarDockControlProjects
            // 
            this.standaloneBarDockControlProjects.AutoSize = true;
            this.standaloneBarDockControlProjects.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlProjects.CausesValidation = false;
            this.standaloneBarDockControlProjects.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlProjects.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlProjects.Manager = this.barManager;
            this.standaloneBarDockControlProjects.Name = "standaloneBarDockControlProjects";
            this.standaloneBarDockControlProjects.Size = new System.Drawing.Size(329, 33);
            this.standaloneBarDockControlProjects.Text = "standaloneBarDockControlProjects";
            // 
            // barGames
            // 
            this.barGames.BarName = "Games";
            this.barGames.DockCol = 0;
            this.barGames.DockRow = 0;
            this.barGames.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barGames.FloatLocation = new System.Drawing.Point(825, 166);
            this.barGames.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemGameAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
            this.barGames.OptionsBar.AllowCollapse = true;
            this.barGames.OptionsBar.AllowDelete = true;
            this.barGames.OptionsBar.AllowQuickCustomization = false;
            this.barGames.OptionsBar.DisableClose = true;
            this.barGames.OptionsBar.DisableCustomization = true;
            this.barGames.OptionsBar.DrawBorder = false;
            this.barGames.OptionsBar.DrawDragBorder = false;
            this.barGames.OptionsBar.UseWholeRow = true;
            this.barGames.StandaloneBarDockControl = this.standaloneBarDockControlGames;
            this.barGames.Text = "Games";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItem1.Caption = "Games";
            this.barStaticItem1.Id = 6;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // barButtonItemGameAdd
            // 
            this.barButtonItemGameAdd.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItemGameAdd.Caption = "Add";
            this.barButtonItemGameAdd.Id = 4;
            this.barButtonItemGameAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemGameAdd.ImageOptions.SvgImage")));
            this.barButtonItemGameAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItemGameAdd.Name = "barButtonItemGameAdd";
            this.barButtonItemGameAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemGameAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGameAdd_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItem1.Caption = "Delete";
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // standaloneBarDockControlGames
            // 
            this.standaloneBarDockControlGames.AutoSize = true;
            this.standaloneBarDockControlGames.Border = DevExpress.XtraBars.BarDockControlBorder.Bottom;
            this.standaloneBarDockControlGames.CausesValidation = false;
            this.standaloneBarDockControlGames.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControlGames.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControlGames.Manager = this.barManager;
            this.standaloneBarDockControlGames.Name = "standaloneBarDockControlGames";
            this.standaloneBarDockControlGames.Size = new System.Drawing.Size(331, 33);
            this.standaloneBarDockControlGames.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(698, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 368);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(698, 0);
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
            this.barDockControlRight.Location = new System.Drawing.Point(698, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 368);
            // 
            // panelControlGamesArea
            // 
            this.panelControlGamesArea.Controls.Add(this.gridControlGames);
            this.panelControlGamesArea.Controls.Add(this.panelControlProjectFilter);
            this.panelControlGamesArea.Controls.Add(this.standaloneBarDockControlGames);
            this.panelControlGamesArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlGamesArea.Location = new System.Drawing.Point(0, 0);
            this.panelControlGamesArea.Name = "panelControlGamesArea";
            this.panelControlGamesArea.Size = new System.Drawing.Size(335, 330);
            this.panelControlGamesArea.TabIndex = 0;
            // 
            // gridControlGames
            // 
            this.gridControlGames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlGames.Location = new System.Drawing.Point(2, 35);
            this.gridControlGames.MainView = this.gridViewGames;
            this.gridControlGames.Name = "gridControlGames";
            this.gridControlGames.Size = new System.Drawing.Size(331, 199);
            this.gridControlGames.TabIndex = 0;
            this.gridControlGames.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewGames});
            // 
            // gridViewGames
            // 
            this.gridViewGames.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewGames.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnGameName,
            this.gridColumnGameId});
            this.gridViewGames.GridControl = this.gridControlGames;
            this.gridViewGames.Name = "gridViewGames";
            this.gridViewGames.OptionsBehavior.Editable = false;
            this.gridViewGames.OptionsCustomization.AllowGroup = false;
            this.gridViewGames.OptionsMenu.EnableColumnMenu = false;
            this.gridViewGames.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewGames.OptionsView.ShowGroupPanel = false;
            this.gridViewGames.OptionsView.ShowIndicator = false;
            // 
            // gridColumnGameName
            // 
            this.gridColumnGameName.Caption = "Name";
            this.gridColumnGameName.FieldName = "Name";
            this.gridColumnGameName.Name = "gridColumnGameName";
            this.gridColumnGameName.Visible = true;
            this.gridColumnGameName.VisibleIndex = 0;
            // 
            // gridColumnGameId
            // 
            this.gridColumnGameId.Caption = "Game ID";
            this.gridColumnGameId.FieldName = "GameId";
            this.gridColumnGameId.Name = "gridColumnGameId";
            this.gridColumnGameId.Width = 80;
            // 
            // panelControlProjectFilter
            // 
            this.panelControlProjectFilter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlProjectFilter.Controls.Add(this.memoEditProjectFilter);
            this.panelControlProjectFilter.Controls.Add(this.btnFilterProject);
            this.panelControlProjectFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlProjectFilter.Location = new System.Drawing.Point(2, 234);
            this.panelControlProjectFilter.Name = "panelControlProjectFilter";
            this.panelControlProjectFilter.Size = new System.Drawing.Size(331, 94);
            this.panelControlProjectFilter.TabIndex = 2;
            // 
            // memoEditProjectFilter
            // 
            this.memoEditProjectFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.memoEditProjectFilter.Location = new System.Drawing.Point(8, 10);
            this.memoEditProjectFilter.MenuManager = this.barManager;
            this.memoEditProjectFilter.Name = "memoEditProjectFilter";
            this.memoEditProjectFilter.Properties.ReadOnly = true;
            this.memoEditProjectFilter.Size = new System.Drawing.Size(228, 71);
            this.memoEditProjectFilter.TabIndex = 1;
            // 
            // btnFilterProject
            // 
            this.btnFilterProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilterProject.Location = new System.Drawing.Point(242, 58);
            this.btnFilterProject.Name = "btnFilterProject";
            this.btnFilterProject.Size = new System.Drawing.Size(75, 23);
            this.btnFilterProject.TabIndex = 0;
            this.btnFilterProject.Text = "Filter Project";
            // 
            // panelControlFooter
            // 
            this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFooter.Controls.Add(this.btnClose);
            this.panelControlFooter.Controls.Add(this.btnOpen);
            this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlFooter.Location = new System.Drawing.Point(0, 330);
            this.panelControlFooter.Name = "panelControlFooter";
            this.panelControlFooter.Size = new System.Drawing.Size(698, 38);
            this.panelControlFooter.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(532, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOpen.Location = new System.Drawing.Point(613, 6);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "Open";
            this.btnOpen.Click += new System.EventHandler(this.BtnOpen_Click);
            // 
            // panelControlMain
            // 
            this.panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMain.Controls.Add(this.splitContainerControl);
            this.panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlMain.Location = new System.Drawing.Point(0, 0);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.panelControlMain.Size = new System.Drawing.Size(698, 330);
            this.panelControlMain.TabIndex = 5;
            // 
            // ProjectManagerForm
            // 
            this.AcceptButton = this.btnOpen;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(698, 368);
            this.Controls.Add(this.panelControlMain);
            this.Controls.Add(this.panelControlFooter);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ProjectManagerForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "ProjectManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cutup Generator - Manage Projects";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).EndInit();
            this.splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).EndInit();
            this.splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjects)).EndInit();
            this.panelControlProjects.ResumeLayout(false);
            this.panelControlProjects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlGamesArea)).EndInit();
            this.panelControlGamesArea.ResumeLayout(false);
            this.panelControlGamesArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlGames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewGames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjectFilter)).EndInit();
            this.panelControlProjectFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditProjectFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
            this.panelControlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraEditors.PanelControl panelControlProjects;
        private DevExpress.XtraGrid.GridControl gridControlProjects;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewProjects;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnGames;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlProjects;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barProjectCRUD;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNew;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.PanelControl panelControlGamesArea;
        private DevExpress.XtraEditors.PanelControl panelControlFooter;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnOpen;
        private DevExpress.XtraGrid.GridControl gridControlGames;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewGames;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnGameName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnGameId;
        private DevExpress.XtraBars.BarStaticItem barStaticItemProjects;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlGames;
        private DevExpress.XtraBars.Bar barGames;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGameAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.XtraEditors.PanelControl panelControlProjectFilter;
        private DevExpress.XtraEditors.SimpleButton btnFilterProject;
        private DevExpress.XtraEditors.MemoEdit memoEditProjectFilter;
    }
}
