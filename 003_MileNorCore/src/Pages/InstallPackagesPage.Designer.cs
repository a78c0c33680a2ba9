namespace MileNor.Core.Pages
{
    partial class InstallPackagesPage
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
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            titleLabel = new DevExpress.XtraEditors.LabelControl();
            contentPanel = new System.Windows.Forms.TableLayoutPanel();
            pcHelp = new DevExpress.XtraEditors.PanelControl();
            gridControlJALRITECLibraries = new DevExpress.XtraGrid.GridControl();
            gridViewJALRITECLibraries = new DevExpress.XtraGrid.Views.Grid.GridView();
            gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            gcProfile = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            panelControl4 = new DevExpress.XtraEditors.PanelControl();
            rgSelectFolder = new DevExpress.XtraEditors.RadioGroup();
            btnImport = new DevExpress.XtraEditors.SimpleButton();
            panelControl3 = new DevExpress.XtraEditors.PanelControl();
            lblMileNor = new DevExpress.XtraEditors.LabelControl();
            pageHeader1 = new MileNor.Core.Controls.PageHeader();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            btnDone = new DevExpress.XtraEditors.SimpleButton();
            panelControl = new DevExpress.XtraEditors.PanelControl();
            behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit2).BeginInit();
            contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pcHelp).BeginInit();
            pcHelp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControlJALRITECLibraries).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewJALRITECLibraries).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl4).BeginInit();
            panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)rgSelectFolder.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl3).BeginInit();
            panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl).BeginInit();
            panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)behaviorManager).BeginInit();
            SuspendLayout();
            // 
            // repositoryItemTextEdit2
            // 
            repositoryItemTextEdit2.AutoHeight = false;
            repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // titleLabel
            // 
            titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            titleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            titleLabel.Location = new System.Drawing.Point(5, 9);
            titleLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(269, 19);
            titleLabel.TabIndex = 1;
            titleLabel.Text = "Packages";
            // 
            // contentPanel
            // 
            contentPanel.ColumnCount = 1;
            contentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            contentPanel.Controls.Add(pcHelp, 0, 2);
            contentPanel.Controls.Add(pageHeader1, 0, 0);
            contentPanel.Controls.Add(panelControl1, 0, 1);
            contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            contentPanel.Location = new System.Drawing.Point(2, 2);
            contentPanel.Margin = new System.Windows.Forms.Padding(0);
            contentPanel.Name = "contentPanel";
            contentPanel.RowCount = 3;
            contentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            contentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            contentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            contentPanel.Size = new System.Drawing.Size(357, 742);
            contentPanel.TabIndex = 0;
            // 
            // pcHelp
            // 
            pcHelp.Appearance.BackColor = System.Drawing.Color.Transparent;
            pcHelp.Appearance.Options.UseBackColor = true;
            pcHelp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pcHelp.Controls.Add(gridControlJALRITECLibraries);
            pcHelp.Controls.Add(panelControl4);
            pcHelp.Controls.Add(panelControl3);
            pcHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            pcHelp.Location = new System.Drawing.Point(3, 95);
            pcHelp.Name = "pcHelp";
            pcHelp.Size = new System.Drawing.Size(351, 644);
            pcHelp.TabIndex = 3;
            // 
            // gridControlJALRITECLibraries
            // 
            gridControlJALRITECLibraries.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControlJALRITECLibraries.Location = new System.Drawing.Point(0, 54);
            gridControlJALRITECLibraries.MainView = gridViewJALRITECLibraries;
            gridControlJALRITECLibraries.Name = "gridControlJALRITECLibraries";
            gridControlJALRITECLibraries.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemCheckEdit1, repositoryItemTextEdit1 });
            gridControlJALRITECLibraries.Size = new System.Drawing.Size(351, 547);
            gridControlJALRITECLibraries.TabIndex = 2;
            gridControlJALRITECLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewJALRITECLibraries });
            // 
            // gridViewJALRITECLibraries
            // 
            gridViewJALRITECLibraries.ColumnPanelRowHeight = 30;
            gridViewJALRITECLibraries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gcName, gcProfile });
            gridViewJALRITECLibraries.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            gridViewJALRITECLibraries.GridControl = gridControlJALRITECLibraries;
            gridViewJALRITECLibraries.GroupFormat = "{1}";
            gridViewJALRITECLibraries.Name = "gridViewJALRITECLibraries";
            gridViewJALRITECLibraries.OptionsBehavior.AutoExpandAllGroups = true;
            gridViewJALRITECLibraries.OptionsBehavior.Editable = false;
            gridViewJALRITECLibraries.OptionsCustomization.AllowColumnMoving = false;
            gridViewJALRITECLibraries.OptionsCustomization.AllowColumnResizing = false;
            gridViewJALRITECLibraries.OptionsCustomization.AllowFilter = false;
            gridViewJALRITECLibraries.OptionsCustomization.AllowGroup = false;
            gridViewJALRITECLibraries.OptionsCustomization.AllowSort = false;
            gridViewJALRITECLibraries.OptionsMenu.EnableColumnMenu = false;
            gridViewJALRITECLibraries.OptionsSelection.CheckBoxSelectorColumnWidth = 40;
            gridViewJALRITECLibraries.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridViewJALRITECLibraries.OptionsSelection.MultiSelect = true;
            gridViewJALRITECLibraries.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            gridViewJALRITECLibraries.OptionsView.ShowGroupPanel = false;
            gridViewJALRITECLibraries.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            gridViewJALRITECLibraries.OptionsView.ShowIndicator = false;
            gridViewJALRITECLibraries.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            gridViewJALRITECLibraries.RowHeight = 30;
            gridViewJALRITECLibraries.SelectionChanged += gridViewJALRITECLibraries_SelectionChanged;
            gridViewJALRITECLibraries.CustomColumnSort += gridViewJALRITECLibraries_CustomColumnSort;
            // 
            // gcName
            // 
            gcName.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gcName.AppearanceCell.Options.UseFont = true;
            gcName.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gcName.AppearanceHeader.Options.UseFont = true;
            gcName.AppearanceHeader.Options.UseTextOptions = true;
            gcName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gcName.Caption = "Library";
            gcName.ColumnEdit = repositoryItemTextEdit1;
            gcName.FieldName = "Name";
            gcName.Name = "gcName";
            gcName.OptionsColumn.ReadOnly = true;
            gcName.Visible = true;
            gcName.VisibleIndex = 1;
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.AutoHeight = false;
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.ReadOnly = true;
            // 
            // gcProfile
            // 
            gcProfile.Caption = "Profile";
            gcProfile.FieldName = "ProfileName";
            gcProfile.Name = "gcProfile";
            gcProfile.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemCheckEdit1
            // 
            repositoryItemCheckEdit1.AutoHeight = false;
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // panelControl4
            // 
            panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl4.Controls.Add(rgSelectFolder);
            panelControl4.Controls.Add(btnImport);
            panelControl4.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelControl4.Location = new System.Drawing.Point(0, 601);
            panelControl4.Name = "panelControl4";
            panelControl4.Size = new System.Drawing.Size(351, 43);
            panelControl4.TabIndex = 1;
            // 
            // rgSelectFolder
            // 
            rgSelectFolder.EditValue = false;
            rgSelectFolder.Location = new System.Drawing.Point(3, 5);
            rgSelectFolder.Name = "rgSelectFolder";
            rgSelectFolder.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rgSelectFolder.Properties.Appearance.Options.UseBackColor = true;
            rgSelectFolder.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            rgSelectFolder.Properties.Columns = 2;
            rgSelectFolder.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "JALRITEC Folder"), new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Custom Folder") });
            rgSelectFolder.Size = new System.Drawing.Size(198, 35);
            rgSelectFolder.TabIndex = 3;
            // 
            // btnImport
            // 
            btnImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnImport.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnImport.Appearance.Options.UseFont = true;
            btnImport.Location = new System.Drawing.Point(207, 8);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(140, 28);
            btnImport.TabIndex = 1;
            btnImport.Text = "Install Selected Packages";
            btnImport.ToolTip = "Download and import selected libraries from MileNor to your computer";
            btnImport.Click += btnImport_Click;
            // 
            // panelControl3
            // 
            panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl3.Controls.Add(lblMileNor);
            panelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            panelControl3.Location = new System.Drawing.Point(0, 0);
            panelControl3.Name = "panelControl3";
            panelControl3.Size = new System.Drawing.Size(351, 54);
            panelControl3.TabIndex = 0;
            // 
            // lblMileNor
            // 
            lblMileNor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblMileNor.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblMileNor.Appearance.Options.UseFont = true;
            lblMileNor.Appearance.Options.UseTextOptions = true;
            lblMileNor.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            lblMileNor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lblMileNor.Location = new System.Drawing.Point(7, 5);
            lblMileNor.Margin = new System.Windows.Forms.Padding(0);
            lblMileNor.Name = "lblMileNor";
            lblMileNor.Size = new System.Drawing.Size(339, 49);
            lblMileNor.TabIndex = 1;
            lblMileNor.Text = "Select the packages you would like installed";
            // 
            // pageHeader1
            // 
            pageHeader1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pageHeader1.Location = new System.Drawing.Point(3, 3);
            pageHeader1.Name = "pageHeader1";
            pageHeader1.Readonly = true;
            pageHeader1.Size = new System.Drawing.Size(351, 44);
            pageHeader1.TabIndex = 4;
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(btnDone);
            panelControl1.Controls.Add(titleLabel);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl1.Location = new System.Drawing.Point(3, 53);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(351, 36);
            panelControl1.TabIndex = 5;
            // 
            // btnDone
            // 
            btnDone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDone.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnDone.Appearance.Options.UseFont = true;
            btnDone.Location = new System.Drawing.Point(287, 4);
            btnDone.Name = "btnDone";
            btnDone.Size = new System.Drawing.Size(59, 26);
            btnDone.TabIndex = 1;
            btnDone.Text = "Done";
            btnDone.Click += btnDone_Click;
            // 
            // panelControl
            // 
            panelControl.Controls.Add(contentPanel);
            panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl.Location = new System.Drawing.Point(0, 0);
            panelControl.Name = "panelControl";
            panelControl.Size = new System.Drawing.Size(361, 746);
            panelControl.TabIndex = 3;
            // 
            // InstallPackagesPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelControl);
            Name = "InstallPackagesPage";
            Size = new System.Drawing.Size(361, 746);
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit2).EndInit();
            contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pcHelp).EndInit();
            pcHelp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridControlJALRITECLibraries).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewJALRITECLibraries).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl4).EndInit();
            panelControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)rgSelectFolder.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl3).EndInit();
            panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl).EndInit();
            panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)behaviorManager).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl titleLabel;
        private System.Windows.Forms.TableLayoutPanel contentPanel;
        private DevExpress.XtraEditors.PanelControl pcHelp;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraGrid.GridControl gridControlJALRITECLibraries;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJALRITECLibraries;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.LabelControl lblMileNor;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.SimpleButton btnDone;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraGrid.Columns.GridColumn gcProfile;
        private Controls.PageHeader pageHeader1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.RadioGroup rgSelectFolder;
    }
}
