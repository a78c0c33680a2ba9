/*
 * Shows the downloadable libraries of one folder type in a check-box grid, installs the ticked
 * ones and hands the wizard on. When the page is shown, ViewActivated first runs the licence
 * check. An unlicensed type moves straight to the next view. Otherwise the file list is fetched in
 * the background and bound to the grid when it arrives. Ticking rows turns the Install button on
 * and off through UpdateUI. The install then runs row by row on the calling thread behind a wait
 * panel, into the folder type's default install path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Humanizer;
using MileNor.Core.Activity;
using MileNor.Core.Controls;

namespace MileNor.Core.Pages
{
    /// <summary>
    /// Configuration wizard page for one library type: lists the downloads of that folder type,
    /// installs the ticked ones into the type's default install folder and moves on with Next.
    /// A library type the licence does not cover is skipped.
    /// </summary>
    public class InstallPage : MultiViewPage
    {
        private readonly MultiViewControl _multiViewControl;
        private readonly string _folderType;
        private readonly string _title;
        private readonly string _titlePlural;
        private PageHeader pageHeader1;
        private LabelControl titleLabel;
        private LabelControl lblMileNor;
        private GridControl gridControlLibraries;
        private GridView gridViewLibraries;
        private GridColumn gcName;
        private SimpleButton btnImport;
        private SimpleButton btnNext;

        /// <summary>
        /// All three arguments are required. The labels are set after InitializeComponent has
        /// filled in its placeholder text, so a title of "Formation" gives "Formation Libraries"
        /// and "Select the MileNor Formations to install."
        /// </summary>
        public InstallPage(MultiViewControl multiViewControl, string folderType, string title)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            _folderType = folderType ?? throw new ArgumentNullException(nameof(folderType));
            _title = title ?? throw new ArgumentNullException(nameof(title));
            _titlePlural = _title.Pluralize();

            InitializeComponent();
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);
            titleLabel.Text = $"{_title} Libraries";
            lblMileNor.Text = $"Select the MileNor {_titlePlural} to install.";
        }

        public override void ViewActivated()
        {
            if (!ServiceRegistry.ConfigurationService.IsLibraryLicensed(_title))
            {
                _multiViewControl.SetOkView();
                return;
            }

            // The list arrives later, so the header reload and button update below run before the
            // grid is filled. The grid is set through Invoke because the continuation need not run
            // on the UI thread, and a failed fetch is reported rather than rethrown.
            ServiceRegistry.InstallService.GetFileListForType(_folderType).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    List<DownloadLink> libraries = task.Result.ToList();
                    gridControlLibraries.Invoke(new Action(() => gridControlLibraries.DataSource = libraries));
                }
                else
                {
                    ServiceRegistry.MessageService.HandleException($"Failed to load the {_title} libraries.", task.Exception);
                }
            });

            pageHeader1.Reload();
            UpdateUI();
        }

        private void UpdateUI()
        {
            btnImport.Enabled = gridViewLibraries.SelectedRowsCount > 0;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (gridViewLibraries.SelectedRowsCount <= 0) return;

            // One folder, looked up once, receives every ticked library.
            string folder = ServiceRegistry.AddInEnvironment.DefaultInstallPath(_folderType);
            ServiceRegistry.WaitingService.ShowPanelWait($"Installing selected {_titlePlural}");
            try
            {
                // The first failure ends the loop; libraries already installed stay in the settings.
                foreach (int row in gridViewLibraries.GetSelectedRows())
                {
                    if (gridViewLibraries.GetRow(row) is DownloadLink download)
                    {
                        ServiceRegistry.WaitingService.UpdateMessage("Installing " + download.Name);
                        ServiceRegistry.InstallService.Install(download, folder);
                        ServiceRegistry.ActivityService.AddActivity(ActivityType.LibraryImported, $"Downloaded and imported {download.Name}");
                    }
                }
                // Reached only when every ticked row has installed; on failure the ticks stay, so
                // the same rows can be tried again.
                gridViewLibraries.ClearSelection();
                ServiceRegistry.AlertService.ShowSuccess($"{_titlePlural} installed successfully.");
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Failed to install the {_title} libraries.", ex);
            }
            finally
            {
                // Runs after ClearSelection too, so a successful install leaves the button
                // disabled.
                UpdateUI();
                ServiceRegistry.WaitingService.Hide();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetOkView();
        }

        /// <summary>
        /// Check-box row selection makes the ticks the grid's selection, and SelectionChanged keeps
        /// the Install button in step; LayOut gives the grid the height the other rows leave.
        /// </summary>
        private void InitializeComponent()
        {
            pageHeader1 = new PageHeader();
            titleLabel = new LabelControl();
            lblMileNor = new LabelControl();
            gridControlLibraries = new GridControl();
            gridViewLibraries = new GridView();
            gcName = new GridColumn();
            btnImport = new SimpleButton();
            btnNext = new SimpleButton();
            SuspendLayout();

            titleLabel.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.Text = "CONFIGURE";
            lblMileNor.AutoSizeMode = LabelAutoSizeMode.Vertical;

            gcName.Caption = "Library";
            gcName.FieldName = "Name";
            gcName.Name = "gcName";
            gcName.OptionsColumn.ReadOnly = true;
            gcName.Visible = true;
            gcName.VisibleIndex = 1;
            gridViewLibraries.Columns.AddRange(new GridColumn[] { gcName });
            gridViewLibraries.GridControl = gridControlLibraries;
            gridViewLibraries.Name = "gridViewLibraries";
            gridViewLibraries.OptionsBehavior.Editable = false;
            gridViewLibraries.OptionsSelection.MultiSelect = true;
            gridViewLibraries.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            gridViewLibraries.OptionsView.ShowGroupPanel = false;
            gridViewLibraries.SelectionChanged += (s, e) => UpdateUI();
            gridControlLibraries.MainView = gridViewLibraries;
            gridControlLibraries.Name = "gridControlLibraries";
            gridControlLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewLibraries });

            btnImport.Name = "btnImport";
            btnImport.Text = "Install Selected";
            btnImport.Click += btnImport_Click;
            btnNext.Name = "btnNext";
            btnNext.Text = "Next";
            btnNext.Click += btnNext_Click;

            WizardMessagePage.LayOut(this, "InstallPage", gridControlLibraries, pageHeader1, titleLabel, lblMileNor, gridControlLibraries, btnImport, btnNext);
            ResumeLayout(false);
        }
    }
}
