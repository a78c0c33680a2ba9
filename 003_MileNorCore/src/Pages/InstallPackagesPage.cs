/*
 * Lists installation profiles in a grid grouped by profile name and installs the downloads of the
 * rows the user checks. ViewActivated loads the profiles in the background and then, on the grid's
 * thread, rebuilds _profileSortOrders before binding the data, so
 * gridViewJALRITECLibraries_CustomColumnSort can order the groups. UpdateUI enables Install while
 * any row is selected, and Done once the settings report libraries. btnImport_Click gathers the
 * selected profiles, merges their downloads without duplicates, installs each one into the chosen
 * folder and then calls ImportPackagesComplete to reset the selection.
 */
using DevExpress.XtraSplashScreen;
using MileNor.Core.Controls;
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Activity;
using MileNor.Core.Properties;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace MileNor.Core.Pages
{
    public partial class InstallPackagesPage : MultiViewPage
    {
        private MultiViewControl _multiViewControl;
        private readonly string _defaultFolder;
        /// <summary>
        /// Maps each profile name to the SortOrder of the first library loaded for it, and is
        /// replaced on every load. It stays empty until the first load finishes, and the custom
        /// sort then falls back to the default comparison.
        /// </summary>
        private Dictionary<string, int> _profileSortOrders = new Dictionary<string, int>();

        public InstallPackagesPage(MultiViewControl multiViewControl)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            InitializeComponent();

            // Read once here, and used both as the picker's start path and as the target folder
            // when Custom Folder is chosen.
            _defaultFolder = ServiceRegistry.AddInEnvironment.AppDocumentsPath;

            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);

            // Set initial grouping to Profile, sort by SortOrder
            gridViewJALRITECLibraries.GroupCount = 1;
            gridViewJALRITECLibraries.SortInfo.Clear();
            // gcProfile uses Custom sort mode, so this sort goes through
            // gridViewJALRITECLibraries_CustomColumnSort. With GroupCount at 1, this first sorted
            // column also becomes the grouping.
            gridViewJALRITECLibraries.SortInfo.Add(gcProfile, DevExpress.Data.ColumnSortOrder.Ascending);

            if (ServiceRegistry.AddInEnvironment.TryGetText("PackageMessage", out string message))
            {
                lblMileNor.Text = message;
            }
        }

        /// <summary>
        /// True when the "Custom Folder" radio item, whose value is true, is selected.
        /// </summary>
        private bool SelectFolder => (bool)rgSelectFolder.EditValue;

        public override void ViewActivated()
        {
            //Clear the previous list. This will keep it fresh if they didn't leave the page
            gridControlJALRITECLibraries.DataSource = null;

            ServiceRegistry.WaitingService.ShowPanelWait("Loading available packages...");

            // Results are applied to the grid through Invoke on its own thread, and the task's
            // result is turned into a list before that call.
            ServiceRegistry.InstallService.GetInstallationProfiles()
                .ContinueWith(task =>
                {
                    if (task.IsFaulted == false)
                    {
                        var libraries = task.Result.ToList();

                        gridControlJALRITECLibraries.Invoke((Action)(() =>
                        {
                            // Build sort order dictionary for grouping
                            _profileSortOrders = libraries
                                .GroupBy(x => x.ProfileName)
                                .ToDictionary(k => k.Key, v => v.First().SortOrder);

                            // The dictionary is filled before binding, so the grouping sort can
                            // find every profile name. For example, if profile A has SortOrder 2
                            // and B has SortOrder 1, group B is shown above A.
                            gridControlJALRITECLibraries.DataSource = libraries;
                            gridViewJALRITECLibraries.ExpandAllGroups();
                            ServiceRegistry.WaitingService.Hide();
                        }));

                    }
                    else
                    {
                        ServiceRegistry.WaitingService.Hide();
                        ServiceRegistry.MessageService.HandleException("Failed to load libraries.", task.Exception);
                    }

                });

            // Runs at once, without waiting for the load. With no data bound, no rows are
            // selected, so Install stays disabled.
            pageHeader1.Reload();
            UpdateUI();
        }

        #region Events
        private void gridViewJALRITECLibraries_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateUI();
        }


        #endregion

        private void UpdateUI()
        {
            btnImport.Enabled = gridViewJALRITECLibraries.SelectedRowsCount > 0;
            btnDone.Enabled = ServiceRegistry.SettingsService.Default.Libraries.HasLibraries;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (gridViewJALRITECLibraries.SelectedRowsCount <= 0) return;

            var downloadFolder = _defaultFolder;

            // One folder is picked for all downloads, and cancelling the picker leaves before the
            // wait panel is shown.
            if (SelectFolder)
            {
                var folderPicker = new FolderPicker();
                folderPicker.Title = "Select Library Folder";
                folderPicker.InputPath = ServiceRegistry.AddInEnvironment.GetValidLibraryPath(_defaultFolder, false);

                if (folderPicker.ShowDialog(this.Handle, false) != true)
                    return;

                downloadFolder = folderPicker.ResultPath;
            }

            // One selected row gives "Package"; three give "Packages".
            var libraryName = gridViewJALRITECLibraries.SelectedRowsCount == 1 ? "Package" : "Packages";
            ServiceRegistry.WaitingService.ShowPanelWait("Importing selected " + libraryName);

            // Negative handles, such as those of group rows, are dropped, as are rows that are not
            // InstallationProfileDownload.
            var libraries = gridViewJALRITECLibraries.GetSelectedRows()
                .Where(x => x >= 0)
                .Select(row => gridViewJALRITECLibraries.GetRow(row))
                .OfType<InstallationProfileDownload>()
                .ToList();

            // A download shared by two selected profiles is installed once, as decided by
            // DownloadLinkComparer's equality.
            var downloads = libraries.SelectMany(x => x.Downloads).Distinct(new DownloadLinkComparer()).ToList();

            try
            {
                foreach (var download in downloads)
                {
                    ServiceRegistry.WaitingService.UpdateMessage("Importing " + download.Name);

                    var folderPath = downloadFolder;
                    if (!SelectFolder)
                    {
                        folderPath = ServiceRegistry.AddInEnvironment.DefaultInstallPath(download.FolderType);
                    }

                    // Installs run one after another on this handler's thread. An exception stops
                    // the rest, but downloads already installed stay installed and logged.
                    ServiceRegistry.InstallService.Install(download, folderPath);

                    ServiceRegistry.ActivityService.AddActivity(ActivityType.Import, "Downloaded and imported " + download.Name);
                }

                if (gridControlJALRITECLibraries.InvokeRequired)
                    gridControlJALRITECLibraries.Invoke((Action)(() => { ImportPackagesComplete(libraryName); }));
                else
                    ImportPackagesComplete(libraryName);
            }
            catch (Exception ex)
            {
                // On failure the selection is kept, so the user can retry the same rows.
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("Failed to install the packages.", ex);
            }
        }

        private void ImportPackagesComplete(string libraryName)
        {
            // UpdateUI runs next, so Install is disabled once no rows remain selected.
            gridViewJALRITECLibraries.ClearSelection();
            UpdateUI();

            ServiceRegistry.WaitingService.Hide();
            ServiceRegistry.AlertService.ShowSuccess("Successfully imported the selected " + libraryName + ".");
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetOkView();
        }

        // Custom sort to ensure profiles appear in the correct order
        private void gridViewJALRITECLibraries_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == null) return;

            // Only the profile column is ordered here; other columns keep the grid's default sort.
            if (e.Column == gcProfile)
            {
                try
                {
                    var profile1 = e.Value1?.ToString() ?? string.Empty;
                    var profile2 = e.Value2?.ToString() ?? string.Empty;

                    // The indexer throws for a name missing from the dictionary, and the catch
                    // then hands the comparison back to the grid.
                    var sortOrder1 = _profileSortOrders[profile1];
                    var sortOrder2 = _profileSortOrders[profile2];

                    // SortOrder values of 1 and 3 give a negative result, so the first profile
                    // sorts earlier.
                    e.Result = sortOrder1.CompareTo(sortOrder2);
                    e.Handled = true;
                }
                catch
                {
                    e.Handled = false;
                }
            }
        }
    }
}
