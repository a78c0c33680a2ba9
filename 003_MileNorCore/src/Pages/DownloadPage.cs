/*
 * Shows a grid of downloadable files for one folder type, lets the user tick rows, and downloads
 * each ticked item to a default or user-picked folder. The constructor makes the grid group and
 * sort by the profile column. ViewActivated fetches the file list asynchronously and binds it on
 * the UI thread. Selection changes and finished downloads both call UpdateUI, which enables the
 * Download button only while rows are ticked. The Done button hands control back to the owning
 * multi-view control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MileNor.Core.Helpers;
using MileNor.Core.Activity;

namespace MileNor.Core.Pages
{
    public class DownloadPage : Controls.MultiViewPage
    {
        #region Instance Variables
        private MileNor.Core.Controls.MultiViewControl _multiViewControl;
        /// <summary>
        /// Default destination, read once at construction from the add-in environment's backgrounds
        /// path. Used unless the Custom Folder option is chosen.
        /// </summary>
        private readonly string _defaultFolder;
        private readonly string _folderType;
        private readonly string _title;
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
        /// <summary>
        /// Maps profile names to sort ranks for the custom profile sort. A name without an entry
        /// makes the comparer fall back to the grid's own ordering.
        /// </summary>
        private Dictionary<string, int> _profileSortOrders = new Dictionary<string, int>();
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.RadioGroup rgSelectFolder;
        private IContainer components = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Throws ArgumentNullException for a null control, folder type or title.
        /// InitializeComponent must run before the grid and label settings below, because it
        /// creates those fields.
        /// </summary>
        public DownloadPage(Controls.MultiViewControl multiViewControl, string folderType, string title)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));

            InitializeComponent();

            _defaultFolder = ServiceRegistry.AddInEnvironment.DefBackgroundsPath;
            _folderType = folderType ?? throw new ArgumentNullException(nameof(folderType));
            _title = title ?? throw new ArgumentNullException(nameof(title));


            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);

            // Group the rows by the profile column
            gridViewJALRITECLibraries.GroupCount = 1;

            // Clear existing sort info
            gridViewJALRITECLibraries.SortInfo.Clear();

            // Add sort for profile column using the built-in collection syntax
            gridViewJALRITECLibraries.SortInfo.Add(gcProfile, DevExpress.Data.ColumnSortOrder.Ascending);

            if (ServiceRegistry.AddInEnvironment.TryGetText("PackageMessage", out var packageMessage))
            {
                lblMileNor.Text = packageMessage;
            }

            // With the title "Images", the header reads "Images Downloads" and the top label reads
            // "MileNor Images Downloads".
            titleLabel.Text = $"{_title} Downloads";
            lblMileNor.Text = $"MileNor {_title} Downloads";
        }
        #endregion

        /// <summary>
        /// Reads the radio group's value: false for the first item and true for Custom Folder. The
        /// designer starts it at false, so the cast has a bool to unbox.
        /// </summary>
        private bool SelectFolder => (bool)rgSelectFolder.EditValue;

        #region Event Handlers

        public override void ViewActivated()
        {
            // Fetches the list off the UI thread. The continuation materialises it with ToList,
            // then uses Invoke so DataSource is set on the control's own thread. A faulted task is
            // reported through the message service, and the grid keeps its previous data.
            ServiceRegistry.InstallService.GetFileListForType(_folderType).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    var libraries = task.Result.ToList();

                    gridControlJALRITECLibraries.Invoke(new Action(() =>
                    {
                        gridControlJALRITECLibraries.DataSource = libraries;
                    }));
                }
                else
                {
                    ServiceRegistry.MessageService.HandleException("Failed to load libraries.", task.Exception);
                }
            });

            // These run immediately, without waiting for the fetch above to finish.
            pageHeader1.Reload();
            UpdateUI();
        }

        private void gridViewJALRITECLibraries_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Download is enabled only while at least one row is ticked. Done depends on whether
            // the settings already hold any libraries, not on this page's selection.
            btnImport.Enabled = gridViewJALRITECLibraries.SelectedRowsCount > 0;
            btnDone.Enabled = ServiceRegistry.SettingsService.Default.Libraries.HasLibraries;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (gridViewJALRITECLibraries.SelectedRowsCount > 0)
            {
                string destination = _defaultFolder;

                // With Custom Folder chosen, the picker opens at a path derived from the default
                // folder. Cancelling returns before the wait panel appears, so nothing is
                // downloaded.
                if (SelectFolder)
                {
                    var folderPicker = new FolderPicker { Title = "Select Backgrounds Folder", InputPath = ServiceRegistry.AddInEnvironment.GetValidLibraryPath(_defaultFolder, false) };
                    if (folderPicker.ShowDialog(Handle, false) == true)
                    {
                        destination = folderPicker.ResultPath;
                    }
                    else
                    {
                        return;
                    }
                }

                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait("Starting download...");

                    // Installs run one after another on the UI thread. Rows whose object is not a
                    // DownloadLink are skipped. If one install throws, the loop stops, later rows
                    // are not attempted, and earlier ones stay installed and logged.
                    foreach (var rowHandle in gridViewJALRITECLibraries.GetSelectedRows())
                    {
                        if (gridViewJALRITECLibraries.GetRow(rowHandle) is DownloadLink selectedItem)
                        {
                            ServiceRegistry.WaitingService.ShowPanelWait($"Downloading {selectedItem.Name}...");

                            ServiceRegistry.InstallService.Install(selectedItem, destination);
                            ServiceRegistry.ActivityService.AddActivity(ActivityType.Download, $"Downloaded {selectedItem.Name}");
                            ServiceRegistry.AlertService.ShowSuccess($"Successfully downloaded the file {selectedItem.Name}.");
                        }
                    }
                }
                catch (Exception exception)
                {
                    ServiceRegistry.MessageService.HandleException("Failed to download the files.", exception);
                }
                finally
                {
                    // Runs after success or failure: clearing the ticks makes UpdateUI disable
                    // Download again, and the wait panel is hidden.
                    gridViewJALRITECLibraries.ClearSelection();
                    UpdateUI();
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetOkView();
        }

        // Custom sort handler
        private void gridViewJALRITECLibraries_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            // Only the profile column is ranked here. Other columns keep Handled false, so the
            // grid uses its default comparison.
            if (e.Column == null) return;

            if (e.Column == gcProfile)
            {
                try
                {
                    var val1 = e.Value1?.ToString() ?? string.Empty;
                    var val2 = e.Value2?.ToString() ?? string.Empty;

                    // Null values were turned into empty strings above. A name missing from the
                    // map makes the indexer throw, and the catch leaves Handled false. Example:
                    // ranks 2 and 5 give a negative Result, so the first value sorts above the
                    // second.
                    int order1 = _profileSortOrders[val1];
                    int order2 = _profileSortOrders[val2];

                    e.Result = order1.CompareTo(order2);
                    e.Handled = true;
                }
                catch
                {
                    e.Handled = false;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the behavior manager. Then the base class
        /// disposes the page and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-row table: a 50 px header row, a 42 px title bar holding Done, and a
        /// filling area with the message label, the grid, and the folder choice beside the Download
        /// button. The grid is read-only and multi-selects through a checkbox column. Its profile
        /// column uses custom sort mode, so CustomColumnSort sets the group order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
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
            ((ISupportInitialize)repositoryItemTextEdit2).BeginInit();
            contentPanel.SuspendLayout();
            ((ISupportInitialize)pcHelp).BeginInit();
            pcHelp.SuspendLayout();
            ((ISupportInitialize)gridControlJALRITECLibraries).BeginInit();
            ((ISupportInitialize)gridViewJALRITECLibraries).BeginInit();
            ((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            ((ISupportInitialize)panelControl4).BeginInit();
            panelControl4.SuspendLayout();
            ((ISupportInitialize)rgSelectFolder.Properties).BeginInit();
            ((ISupportInitialize)panelControl3).BeginInit();
            panelControl3.SuspendLayout();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)panelControl).BeginInit();
            panelControl.SuspendLayout();
            ((ISupportInitialize)behaviorManager).BeginInit();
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
            titleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            titleLabel.Location = new System.Drawing.Point(5, 9);
            titleLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(269, 19);
            titleLabel.TabIndex = 1;
            titleLabel.Text = "Downloads";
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
            gridControlJALRITECLibraries.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            repositoryItemCheckEdit1,
            repositoryItemTextEdit1});
            gridControlJALRITECLibraries.Size = new System.Drawing.Size(351, 547);
            gridControlJALRITECLibraries.TabIndex = 2;
            gridControlJALRITECLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridViewJALRITECLibraries});
            // 
            // gridViewJALRITECLibraries
            // 
            gridViewJALRITECLibraries.ColumnPanelRowHeight = 30;
            gridViewJALRITECLibraries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            gcName,
            gcProfile});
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
            gridViewJALRITECLibraries.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(gridViewJALRITECLibraries_SelectionChanged);
            gridViewJALRITECLibraries.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(gridViewJALRITECLibraries_CustomColumnSort);
            // 
            // gcName
            // 
            gcName.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gcName.AppearanceCell.Options.UseFont = true;
            gcName.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            rgSelectFolder.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "JALRITEC Folder"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Custom Folder")});
            rgSelectFolder.Size = new System.Drawing.Size(198, 35);
            rgSelectFolder.TabIndex = 3;
            // 
            // btnImport
            // 
            btnImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnImport.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnImport.Appearance.Options.UseFont = true;
            btnImport.Location = new System.Drawing.Point(207, 8);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(140, 28);
            btnImport.TabIndex = 1;
            btnImport.Text = "Download Selected";
            btnImport.ToolTip = "Download and import selected libraries from MileNor to your computer";
            btnImport.Click += new EventHandler(btnImport_Click);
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
            lblMileNor.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblMileNor.Appearance.Options.UseFont = true;
            lblMileNor.Appearance.Options.UseTextOptions = true;
            lblMileNor.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            lblMileNor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lblMileNor.Location = new System.Drawing.Point(7, 5);
            lblMileNor.Margin = new System.Windows.Forms.Padding(0);
            lblMileNor.Name = "lblMileNor";
            lblMileNor.Size = new System.Drawing.Size(339, 49);
            lblMileNor.TabIndex = 1;
            lblMileNor.Text = "Select the files you would like to download";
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
            btnDone.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnDone.Appearance.Options.UseFont = true;
            btnDone.Location = new System.Drawing.Point(287, 4);
            btnDone.Name = "btnDone";
            btnDone.Size = new System.Drawing.Size(59, 26);
            btnDone.TabIndex = 1;
            btnDone.Text = "Done";
            btnDone.Click += new EventHandler(btnDone_Click);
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
            // DownloadPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelControl);
            Name = "DownloadPage";
            Size = new System.Drawing.Size(361, 746);
            ((ISupportInitialize)repositoryItemTextEdit2).EndInit();
            contentPanel.ResumeLayout(false);
            ((ISupportInitialize)pcHelp).EndInit();
            pcHelp.ResumeLayout(false);
            ((ISupportInitialize)gridControlJALRITECLibraries).EndInit();
            ((ISupportInitialize)gridViewJALRITECLibraries).EndInit();
            ((ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ((ISupportInitialize)panelControl4).EndInit();
            panelControl4.ResumeLayout(false);
            ((ISupportInitialize)rgSelectFolder.Properties).EndInit();
            ((ISupportInitialize)panelControl3).EndInit();
            panelControl3.ResumeLayout(false);
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((ISupportInitialize)panelControl).EndInit();
            panelControl.ResumeLayout(false);
            ((ISupportInitialize)behaviorManager).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
