/*
 * A WinForms page lists downloadable settings of one folder type in a checkbox grid and installs
 * the checked ones into a default install path. When activated, it checks the license for the
 * title, fetches the file list asynchronously and binds it to the grid on the UI thread. If the
 * title is not licensed, it sends the host control to its OK view instead. Checking rows enables
 * the import button, which installs each checked row in turn behind a wait panel and logs one
 * activity per install. Done returns the host to its OK view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Humanizer;
using MileNor.Core.Controls;
using MileNor.Core.Activity;

namespace MileNor.Core.Pages
{
    public class ImportSettingsPage : MultiViewPage
    {
        /// <summary>
        /// Host control, used only to switch to its OK view when the title is unlicensed or Done is
        /// clicked.
        /// </summary>
        private MultiViewControl _multiViewControl;
        private readonly string _folderType;
        private readonly string _title;
        private readonly string _titlePlural;
        private readonly string _defaultFolder;

        private LabelControl titleLabel;
        private TableLayoutPanel contentPanel;
        private DevExpress.XtraEditors.PanelControl pcHelp;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraGrid.GridControl gridControlJALRITECLibraries;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJALRITECLibraries;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private LabelControl lblMileNor;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.SimpleButton btnDone;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private PageHeader pageHeader1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.ComponentModel.IContainer components = null;

        public ImportSettingsPage(MultiViewControl multiViewControl, string folderType, string title)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            _folderType = folderType ?? throw new ArgumentNullException(nameof(folderType));
            _title = title ?? throw new ArgumentNullException(nameof(title));

            // Used only in the success alert; Humanizer turns a title such as "Library" into
            // "Libraries".
            _titlePlural = _title.Pluralize();
            // Resolved once, so every import made through this page instance goes to this folder.
            _defaultFolder = ServiceRegistry.AddInEnvironment.DefaultInstallPath(folderType);

            InitializeComponent();
            // Styling must follow InitializeComponent, because the child controls exist only after
            // it runs.
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);
            // Replaces the designer placeholder text "CONFIGURE".
            titleLabel.Text = $"{_title} Settings";

            lblMileNor.Text = $"MileNor {_title} Settings";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public override void ViewActivated()
        {
            // The license is looked up by the display title, not by the folder type.
            if (ServiceRegistry.ConfigurationService.IsLibraryLicensed(_title))
            {
                ServiceRegistry
                    .InstallService
                    .GetFileListForType(_folderType)
                    .ContinueWith(task =>
                    {
                        // The continuation may run off the UI thread, which is why the grid
                        // binding goes through Invoke. On failure the grid keeps whatever data
                        // source it had.
                        if (!task.IsFaulted)
                        {
                            List<DownloadLink> libraries = task.Result.ToList();
                            gridControlJALRITECLibraries.Invoke(new Action(() => {
                                gridControlJALRITECLibraries.DataSource = libraries;
                            }));
                        }
                        else
                        {
                            ServiceRegistry.MessageService.HandleException("Failed to load libraries.", task.Exception);
                        }
                    });

                // These run at once, without waiting for the fetch, so UpdateUI reflects the
                // selection as it stands before the new list is bound.
                pageHeader1.Reload();
                UpdateUI();
            }
            else
            {
                _multiViewControl.SetOkView();
            }
        }

        private void gridViewJALRITECLibraries_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Import is enabled only while at least one row is checked.
            btnImport.Enabled = gridViewJALRITECLibraries.SelectedRowsCount > 0;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (gridViewJALRITECLibraries.SelectedRowsCount > 0)
            {
                string folder = _defaultFolder;

                ServiceRegistry.WaitingService.ShowPanelWait($"Importing selected {_title} Settings");
                try
                {
                    // Installs run one after another on the UI thread. If one throws, the
                    // remaining rows are skipped, along with ClearSelection and the success alert.
                    // Rows already installed stay installed and logged.
                    foreach (int idx in gridViewJALRITECLibraries.GetSelectedRows())
                    {
                        // The as-cast skips any row whose object is not a DownloadLink instead of
                        // throwing.
                        DownloadLink download = (gridViewJALRITECLibraries.GetRow(idx) as DownloadLink);
                        if (download != null)
                        {
                            ServiceRegistry.InstallService.Install(download, folder);
                            ServiceRegistry.ActivityService.AddActivity(ActivityType.LibraryImported, $"Downloaded and imported {download.Name}");
                        }
                    }

                    gridViewJALRITECLibraries.ClearSelection();
                    ServiceRegistry.AlertService.ShowSuccess($"{_titlePlural} settings imported successfully.");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"Failed to import the {_title} settings.", ex);
                }
                finally
                {
                    // Runs on both success and failure, so the wait panel shown above is always
                    // removed.
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetOkView();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the behaviorManager created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a three-row table holds the 50px page header, a 42px title bar with
        /// Done, and a filling area with the grid. The grid uses checkbox multi-select over a
        /// single read-only Name column, with the import button docked below it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            titleLabel = new DevExpress.XtraEditors.LabelControl();
            contentPanel = new System.Windows.Forms.TableLayoutPanel();
            pcHelp = new DevExpress.XtraEditors.PanelControl();
            gridControlJALRITECLibraries = new DevExpress.XtraGrid.GridControl();
            gridViewJALRITECLibraries = new DevExpress.XtraGrid.Views.Grid.GridView();
            gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            panelControl4 = new DevExpress.XtraEditors.PanelControl();
            btnImport = new DevExpress.XtraEditors.SimpleButton();
            panelControl3 = new DevExpress.XtraEditors.PanelControl();
            lblMileNor = new DevExpress.XtraEditors.LabelControl();
            pageHeader1 = new MileNor.Core.Controls.PageHeader();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            btnDone = new DevExpress.XtraEditors.SimpleButton();
            panelControl = new DevExpress.XtraEditors.PanelControl();
            behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).BeginInit();
            contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pcHelp)).BeginInit();
            pcHelp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridControlJALRITECLibraries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewJALRITECLibraries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(panelControl4)).BeginInit();
            panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(panelControl3)).BeginInit();
            panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(panelControl)).BeginInit();
            panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(behaviorManager)).BeginInit();
            SuspendLayout();
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.AutoHeight = false;
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.ReadOnly = true;
            // 
            // repositoryItemTextEdit2
            // 
            repositoryItemTextEdit2.AutoHeight = false;
            repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // titleLabel
            // 
            titleLabel.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            titleLabel.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            titleLabel.Location = new Point(8, 9);
            titleLabel.Margin = new Padding(10, 5, 10, 5);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(274, 19);
            titleLabel.TabIndex = 1;
            titleLabel.Text = "CONFIGURE";
            // 
            // contentPanel
            // 
            contentPanel.ColumnCount = 1;
            contentPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            contentPanel.Controls.Add(pcHelp, 0, 2);
            contentPanel.Controls.Add(pageHeader1, 0, 0);
            contentPanel.Controls.Add(panelControl1, 0, 1);
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Location = new Point(2, 2);
            contentPanel.Margin = new Padding(0);
            contentPanel.Name = "contentPanel";
            contentPanel.RowCount = 3;
            contentPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            contentPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            contentPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            contentPanel.Size = new Size(357, 724);
            contentPanel.TabIndex = 0;
            // 
            // pcHelp
            // 
            pcHelp.Appearance.BackColor = Color.Transparent;
            pcHelp.Appearance.Options.UseBackColor = true;
            pcHelp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pcHelp.Controls.Add(gridControlJALRITECLibraries);
            pcHelp.Controls.Add(panelControl4);
            pcHelp.Controls.Add(panelControl3);
            pcHelp.Dock = DockStyle.Fill;
            pcHelp.Location = new Point(3, 95);
            pcHelp.Name = "pcHelp";
            pcHelp.Size = new Size(351, 626);
            pcHelp.TabIndex = 3;
            // 
            // gridControlJALRITECLibraries
            // 
            gridControlJALRITECLibraries.Dock = DockStyle.Fill;
            gridControlJALRITECLibraries.Location = new Point(0, 26);
            gridControlJALRITECLibraries.MainView = gridViewJALRITECLibraries;
            gridControlJALRITECLibraries.Name = "gridControlJALRITECLibraries";
            gridControlJALRITECLibraries.Size = new Size(351, 557);
            gridControlJALRITECLibraries.TabIndex = 2;
            gridControlJALRITECLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewJALRITECLibraries });
            // 
            // gridViewJALRITECLibraries
            // 
            gridViewJALRITECLibraries.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            gridViewJALRITECLibraries.ColumnPanelRowHeight = 30;
            gridViewJALRITECLibraries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gcName });
            gridViewJALRITECLibraries.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            gridViewJALRITECLibraries.GridControl = gridControlJALRITECLibraries;
            gridViewJALRITECLibraries.Name = "gridViewJALRITECLibraries";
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
            // 
            // gcName
            // 
            gcName.AppearanceCell.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            gcName.AppearanceCell.Options.UseFont = true;
            gcName.AppearanceHeader.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            gcName.AppearanceHeader.Options.UseFont = true;
            gcName.AppearanceHeader.Options.UseTextOptions = true;
            gcName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gcName.Caption = "Settings";
            gcName.ColumnEdit = repositoryItemTextEdit1;
            gcName.FieldName = "Name";
            gcName.Name = "gcName";
            gcName.OptionsColumn.ReadOnly = true;
            gcName.Visible = true;
            gcName.VisibleIndex = 1;
            // 
            // panelControl4
            // 
            panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl4.Controls.Add(btnImport);
            panelControl4.Dock = DockStyle.Bottom;
            panelControl4.Location = new Point(0, 583);
            panelControl4.Name = "panelControl4";
            panelControl4.Size = new Size(351, 43);
            panelControl4.TabIndex = 1;
            // 
            // btnImport
            // 
            btnImport.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            btnImport.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnImport.Appearance.Options.UseFont = true;
            btnImport.Location = new Point(208, 8);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(139, 28);
            btnImport.TabIndex = 1;
            btnImport.Text = "Import Selected";
            btnImport.ToolTip = "Download and import selected libraries from MileNor to your computer";
            btnImport.Click += btnImport_Click;
            // 
            // panelControl3
            // 
            panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl3.Controls.Add(lblMileNor);
            panelControl3.Dock = DockStyle.Top;
            panelControl3.Location = new Point(0, 0);
            panelControl3.Name = "panelControl3";
            panelControl3.Size = new Size(351, 26);
            panelControl3.TabIndex = 0;
            // 
            // lblMileNor
            // 
            lblMileNor.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblMileNor.Appearance.Options.UseFont = true;
            lblMileNor.Location = new Point(4, 7);
            lblMileNor.Margin = new Padding(0);
            lblMileNor.Name = "lblMileNor";
            lblMileNor.Size = new Size(73, 13);
            lblMileNor.TabIndex = 1;
            lblMileNor.Text = "MileNor";
            // 
            // pageHeader1
            // 
            pageHeader1.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            pageHeader1.Location = new Point(3, 3);
            pageHeader1.Name = "pageHeader1";
            pageHeader1.Readonly = true;
            pageHeader1.Size = new Size(351, 44);
            pageHeader1.TabIndex = 4;
            // 
            // panelControl1
            // 
            panelControl1.Controls.Add(btnDone);
            panelControl1.Controls.Add(titleLabel);
            panelControl1.Dock = DockStyle.Fill;
            panelControl1.Location = new Point(3, 53);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(351, 36);
            panelControl1.TabIndex = 5;
            // 
            // btnDone
            // 
            btnDone.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            btnDone.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnDone.Appearance.Options.UseFont = true;
            btnDone.Location = new Point(287, 5);
            btnDone.Name = "btnDone";
            btnDone.Size = new Size(59, 26);
            btnDone.TabIndex = 1;
            btnDone.Text = "Done";
            btnDone.Click += btnDone_Click;
            // 
            // panelControl
            // 
            panelControl.Controls.Add(contentPanel);
            panelControl.Dock = DockStyle.Fill;
            panelControl.Location = new Point(0, 0);
            panelControl.Name = "panelControl";
            panelControl.Size = new Size(361, 728);
            panelControl.TabIndex = 3;
            // 
            // ImportSettingsPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelControl);
            Name = "ImportSettingsPage";
            Size = new Size(361, 728);
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).EndInit();
            contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pcHelp)).EndInit();
            pcHelp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(gridControlJALRITECLibraries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewJALRITECLibraries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(panelControl4)).EndInit();
            panelControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(panelControl3)).EndInit();
            panelControl3.ResumeLayout(false);
            panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(panelControl)).EndInit();
            panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(behaviorManager)).EndInit();
            ResumeLayout(false);
        }
    }
}
