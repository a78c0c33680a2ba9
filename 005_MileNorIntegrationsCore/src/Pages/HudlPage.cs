/*
 * Builds a page that pairs a folder and playlist tree with a play-data grid, backed by the partner
 * controller resolved from ServiceRegistry. When the view is activated it loads the team list and
 * the column sets. Choosing a team reloads the tree, and choosing a tree node loads that
 * playlist's plays into the grid, shaped by the selected column set. The selection fields
 * (_currentPlaylist, _currentPlaylistNode, _currentFolder) are shared by the toolbar handlers that
 * add media, upload, export and refresh. Per-partner settings are read through
 * TryGetIntegrationDataSetting keyed by PartnerName, and they are saved whenever the column-set
 * choice changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;

using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.PlayVideoData;

using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Core.Models;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using UploadOptions = MileNor.Integrations.Core.Models.PlayVideoData.UploadOptions;


namespace MileNor.Integrations.Core.Pages
{
    /// <summary>
    /// Derives from MultiViewPage, and ViewActivated is the override through which the page fills
    /// its team and column-set lists.
    /// </summary>
    public class HudlPage : MultiViewPage
    {
        readonly MultiViewControl _multiViewControl;
        /// <summary>
        /// The constructor assigns the same resolved IHudlController instance to both fields, so
        /// _integrationController is that object seen through its IIntegrationController members
        /// (PartnerName, AddMedia, Columns).
        /// </summary>
        IHudlController _partnerController = null;
        IIntegrationController _integrationController = null;

        /// <summary>
        /// Null whenever the combo's EditValue is not a JALRITECColumnSet, including before column sets
        /// have been loaded.
        /// </summary>
        JALRITECColumnSet _selectedColumnSet
            => barEditItemColumnSets.EditValue as JALRITECColumnSet;

        /// <summary>
        /// The last folder whose plays were loaded into the grid. It stays null until a folder with
        /// plays is selected, and refresh, media adds, uploads and export read it.
        /// </summary>
        FolderDataHudl _currentPlaylist = null;
        /// <summary>
        /// Tree node of _currentPlaylist, kept only so RefreshGridData can call LoadGridData again
        /// with the same node.
        /// </summary>
        TreeListNode _currentPlaylistNode = null;
        /// <summary>
        /// Upload destination given to the upload forms. It is the playlist's parent node Tag when
        /// a playlist is picked, which is null if there is no parent or the Tag is not a
        /// FolderDataHudl. It is the folder itself when a folder without plays is picked.
        /// </summary>
        FolderDataHudl _currentFolder = null;

        /// <summary>
        /// Container that owns the bar manager, popup menus and image collection; Dispose releases
        /// it.
        /// </summary>
        IContainer components = null;

        PictureEdit pictureEdit1;
        SplitContainerControl splitContainerControl;
        DictionaryComboBox cmbTeams;
        DevExpress.Utils.SvgImageCollection svgImageCollection;
        BarManager barManager;
        Bar bar;
        BarDockControl barDockControlTop;
        BarDockControl barDockControlBottom;
        BarDockControl barDockControlLeft;
        BarDockControl barDockControlRight;
        StandaloneBarDockControl standaloneBarDockControl;
        BarButtonItem barButtonItemSettings;
        BarButtonItem barButtonItemColumnSets;
        BarButtonItem barButtonItemMediaToAdd;
        BarEditItem barEditItemColumnSets;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxColumnSets;
        PopupMenu popupMenuHudl;
        BarButtonItem barButtonItemClose;
        FrequencyGridControl freqGridControl;
        BarHeaderItem barHeaderItemCutupName;
        BarStaticItem barStaticItemSelectedMedia;
        BarButtonItem barButtonItemUpload;
        BarButtonItem barButtonItemCreateNewJob;
        BarButtonItem barButtonItemViewJobStatus;
        BarButtonItem barButtonItemExportPlaybook;
        PopupMenu popupMenuExport;
        BarButtonItem barButtonItemPrepareAndPresent;
        BarButtonItem barButtonItemPrepareForOffline;
        BarButtonItem barButtonItemUploadPlaylist;
        BarButtonItem barButtonItemExportToExcel;
        StandaloneBarDockControl standaloneBarDockControlAdd;
        Bar barAdd;
        BarButtonItem barButtonItemAddSelected;
        BarButtonItem barButtonItemAddAll;
        HudlTreeListControl hudlTreeListControl;
        BarButtonItem barButtonItemLogout;
        BarButtonItem barButtonItemPackage;
        BarButtonItem barButtonItemPackageGroups;
        BarButtonItem barButtonItemPackageUsers;
        PopupMenu popupMenuPackage;
        BarButtonItem barButtonItemCreatePlayerPackage;

        #region Constructor & OnLoad

        public HudlPage(MultiViewControl multiViewControl)
        {
            // Must run first so every control and bar item exists before the controller fields are
            // set and before OnLoad reads them.
            InitializeComponent();

            _multiViewControl = multiViewControl;

            _partnerController = ServiceRegistry.Get<IHudlController>();
            _integrationController = _partnerController;
        }

        /// <summary>
        /// Shows the packages dropdown only when the licence has the PackagePlayer extension. It
        /// then copies the sort flag and the media-type caption from saved settings; without
        /// settings the designer defaults stay, namely hint "None" and FreqSortOnColumnClick false.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            barButtonItemCreatePlayerPackage.Visibility = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.PackagePlayer) ? BarItemVisibility.Always : BarItemVisibility.Never;

            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
            {
                freqGridControl.FreqSortOnColumnClick = integrationSettings.FreqSortOnColumnClick;
                barButtonItemMediaToAdd.Hint = integrationSettings.SelectedMediaTypesAsString;
                barStaticItemSelectedMedia.Caption = integrationSettings.SelectedMediaTypesAsString;
            }
        }

        #endregion Constructor & OnLoad

        #region Private Methods

        public override void ViewActivated()
        {
            // Points the bar manager at the containing form instead of the page assigned in
            // InitializeComponent; FindForm returns null while the page has no parent form.
            barManager.Form = FindForm();

            // Teams load before column sets, and each step does its own work: the first fills the
            // team combo, the second fills the column-set combo.
            LoadTeams();
            LoadColumnSets();
        }

        void LoadTeams()
        {
            // A null team dictionary is replaced by an empty one, so the combo is emptied rather
            // than left holding a stale list.
            cmbTeams.SetItems(_partnerController.Teams ?? new Dictionary<string, string>());
            // cmbTeams_SelectedItemChanged ignores a value equal to the controller's current team,
            // so restoring the selection here does not by itself reload the tree.
            cmbTeams.SelectedValue = _partnerController.SelectedTeam;
        }

        /// <summary>
        /// Does nothing when no settings exist for the partner. When the settings hold no column
        /// sets it opens the manager, and a successful save calls this method again, so the manager
        /// reopens for as long as the saved list is still empty.
        /// </summary>
        void LoadColumnSets()
        {
            try
            {
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
                {
                    if (!integrationSettings.ColumnSets.Any())
                    {
                        ManageColumnSets();
                    }
                    else
                    {
                        // Captured before the combo items are replaced so the previous choice can
                        // be matched by name against the reloaded list.
                        var currentColumnSet = _selectedColumnSet;

                        repositoryItemComboBoxColumnSets.Items.Clear();
                        repositoryItemComboBoxColumnSets.Items.AddRange(integrationSettings.ColumnSets.ToArray());

                        // Selection order: same name as the current set (case-sensitive), then the
                        // saved SelectedColumnSet name (case-insensitive), then the first set. For
                        // example, if the current set is "Run" and the list only has "run", the
                        // first test fails and the saved name decides.
                        if (currentColumnSet != null && integrationSettings.ColumnSets.Any(x => x.Name == currentColumnSet.Name))
                        {
                            // The instance is taken from the new settings list so that EditValue
                            // is one of the combo's items. A changed EditValue raises
                            // barEditItemColumnSets_EditValueChanged, which saves the name and
                            // reloads the columns and grid.
                            barEditItemColumnSets.EditValue = integrationSettings.ColumnSets.First(x => x.Name == currentColumnSet.Name);
                        }
                        else
                        {
                            var colSet = integrationSettings.ColumnSets.FirstOrDefault(x => x.Name.Equals(integrationSettings.SelectedColumnSet, StringComparison.InvariantCultureIgnoreCase));

                            if (colSet != null)
                            {
                                barEditItemColumnSets.EditValue = colSet;
                            }
                            else
                            {
                                barEditItemColumnSets.EditValue = integrationSettings.ColumnSets.First();
                            }
                        }

                        // Forces the bar manager to finish creating item links so Links below is
                        // populated and the combo link can take focus.
                        barManager.ForceInitialize();

                        var link = barEditItemColumnSets.Links.FirstOrDefault();
                        link?.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported through the message service, so ViewActivated never
                // throws from here.
                ServiceRegistry.MessageService.HandleException("Error Loading Column Sets", ex);
            }
        }

        void LoadGridColumns()
        {
            // A no-op when EditValue is not a column set, such as the plain string items put into
            // the combo in InitializeComponent.
            if (barEditItemColumnSets.EditValue is JALRITECColumnSet currentColumnSet)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    freqGridControl.ApplyColumnSet(currentColumnSet);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error Loading Columns", ex);
                }
                finally
                {
                    // Restored in finally so the wait cursor clears even when ApplyColumnSet
                    // throws.
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Reloads the last playlist. When none was ever loaded, _currentPlaylist is null and
        /// LoadGridData returns at once.
        /// </summary>
        void RefreshGridData()
        {
            LoadGridData(_currentPlaylist, _currentPlaylistNode);
        }

        /// <summary>
        /// Needs both a folder and a column set, otherwise nothing changes. A folder with plays
        /// becomes the current playlist and fills the grid; a folder without plays only updates
        /// _currentFolder and leaves the grid and _currentPlaylist as they were.
        /// </summary>
        void LoadGridData(FolderDataHudl folder, TreeListNode node)
        {
            if (folder is not null && barEditItemColumnSets.EditValue is JALRITECColumnSet currentColumnSet)
            {
                if (folder.HasPlays)
                {
                    // State is assigned before the fetch, so if GetPlayData throws, the new
                    // playlist is current while the grid still shows the earlier data.
                    _currentPlaylist = folder;
                    _currentPlaylistNode = node;
                    _currentFolder = node?.ParentNode?.Tag as FolderDataHudl;

                    Cursor = Cursors.WaitCursor;

                    try
                    {
                        barHeaderItemCutupName.Caption = _currentPlaylist.Name;

                        var playData = _partnerController.GetPlayData(_currentPlaylist);
                        // The DataTable's columns come from the selected column set, so a
                        // different set yields different grid columns for the same plays.
                        var dataTable = Play.ToDataTable(playData, currentColumnSet);

                        freqGridControl.SetData(dataTable);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("Error Loading Play Data", ex);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
                else
                {
                    _currentFolder = folder;
                }
            }
        }

        /// <summary>
        /// Skips empty values and the team already selected. The wait panel is hidden in finally,
        /// but exceptions from the team switch or LoadRoot are not caught here.
        /// </summary>
        private void cmbTeams_SelectedItemChanged(object sender, string e)
        {
            if (!string.IsNullOrEmpty(cmbTeams.SelectedValue) && _partnerController.SelectedTeam != cmbTeams.SelectedValue)
            {
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait("Loading Team Data...");
                    _partnerController.SelectedTeam = cmbTeams.SelectedValue;
                    hudlTreeListControl.LoadRoot();
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }


        private void barButtonItemMediaToAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // The captions are refreshed only when the form reports a change; the settings
                // object it edited is the one whose string is shown.
                if (MediaToAddForm.Open(_integrationController, settings))
                {
                    barButtonItemMediaToAdd.Hint = settings.SelectedMediaTypesAsString;
                    barStaticItemSelectedMedia.Caption = settings.SelectedMediaTypesAsString;
                }
            }
        }

        /// <summary>
        /// The grid is refreshed whether or not the manager saved anything.
        /// </summary>
        private void barButtonItemColumnSets_ItemClick(object sender, ItemClickEventArgs e)
        {
            ManageColumnSets();
            RefreshGridData();
        }

        private void ManageColumnSets()
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // The current selection is handed to the form, and the lists reload only when the
                // form returns true.
                if (IntegrationColumnSetsForm.ManageColumnSets(_integrationController, _selectedColumnSet, settings))
                {
                    LoadColumnSets();
                }
            }
        }

        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IntegrationSettingsForm.OpenForm(_integrationController.PartnerName))
            {
                // Only the sort flag is re-read after the settings form closes; the media caption
                // and column sets are left as they were.
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
                {
                    freqGridControl.FreqSortOnColumnClick = integrationSettings.FreqSortOnColumnClick;
                }
            }
        }

        private void barButtonItemClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Nothing happens when no IIntegrationUIController is registered.
            if (ServiceRegistry.TryGet<IIntegrationUIController>(out IIntegrationUIController integrationUIController))
            {
                integrationUIController.Hide(ExtensionTypes.VideoWindow);
            }
        }

        private void barEditItemColumnSets_EditValueChanged(object sender, EventArgs e)
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // Stores null when EditValue is not a column set, then saves immediately, so the
                // choice persists across sessions.
                settings.SelectedColumnSet = _selectedColumnSet?.Name;
                settings.Save();
            }

            // Columns are applied before the data is reloaded, so SetData fills a grid already
            // laid out for the same column set that ToDataTable uses.
            LoadGridColumns();
            RefreshGridData();
        }

        private void freqGridControl_DoubleClick(object sender, EventArgs e)
        {
            // Unlike Add Selected, there is no empty-selection warning; an empty row array goes
            // straight to AddMedia.
            AddPlayMediaTypes(freqGridControl.GetSelectedRows());
        }

        /// <summary>
        /// Passes the playlist name, which is null when no playlist is loaded, and the column set's
        /// Angles as a list, which is null when there is no set or no Angles. The cursor is reset
        /// in finally, but exceptions are not caught.
        /// </summary>
        void AddPlayMediaTypes(DataRow[] rows)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                var colSet = _selectedColumnSet;
                var fieldLinkSettings = colSet?.Angles?.ToList();
                _integrationController.AddMedia(_currentPlaylist?.Name, rows, fieldLinkSettings);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void barButtonItemUploadPlaylist_ItemClick(object sender, ItemClickEventArgs e)
        {
            var allRows = freqGridControl.GetAllRows();
            // An empty grid stops here before the upload form opens.
            if (allRows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("There are no plays to upload.", "No Plays Available");
                return;
            }

            var selectedRows = freqGridControl.GetSelectedRows();

            // selectedRows.Any() tells the form whether a selection exists, so it can offer the
            // choice between selected and all plays.
            if (HudlUploadPlayListForm.TryGetUploadInfo(_currentFolder, _currentPlaylist?.Name, selectedRows.Any(), out UploadOptions uploadOptions, out FolderDataHudl emailFolder))
            {
                Cursor = Cursors.WaitCursor;

                try
                {
                    // A PlaysToUpload value of "all" uses every grid row; any other value uses the
                    // selection, which may be empty. The rows become plays and then playlists
                    // through the playbook controller.
                    var rowsToUpload = uploadOptions.PlaysToUpload == "all" ? allRows : selectedRows;
                    var plays = Play.ToPlays(rowsToUpload);
                    var playlists = ServiceRegistry.Get<IPlaybookController>().ToPlayList(plays);

                    _partnerController.UploadPlayList(playlists, uploadOptions, emailFolder);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred uploading the playlist.", ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void barButtonItemCreateNewJob_ItemClick(object sender, ItemClickEventArgs e)
        {
            var playbook = ServiceRegistry.Get<IPlaybookController>();
            // A null or zero Count shows the warning at the end instead of opening the form.
            if (playbook.Count.HasValue && playbook.Count.Value > 0)
            {
                var playbookPlayCount = playbook.Count.Value;
                // For example, an ActiveFilename of "Week 3.xlsx" gives the default playlist name
                // "Week 3".
                var defaultPlaylistName = Path.GetFileNameWithoutExtension(playbook.ActiveFilename);

                if (HudlUploadPlaybookForm.TryGetUploadInfo(_currentFolder, defaultPlaylistName, playbookPlayCount, out UploadOptions uploadInfo, out FolderDataHudl emailFolder))
                {
                    Cursor = Cursors.WaitCursor;

                    try
                    {
                        // Shared by playlist conversion and the upload call, so both use the same
                        // temporary folder.
                        var tempFolder = FileHelper.GetTemporaryFolderPath("QwikCutUploads");
                        List<PlayBookPlayList> playlists = null;

                        // The transform path checks that a template path is set and that the file
                        // exists. Each early return inside the try still runs the finally, so the
                        // cursor is reset.
                        if (uploadInfo.TransformTemplate)
                        {
                            if (string.IsNullOrEmpty(uploadInfo.TransformTemplateFilepath))
                            {
                                ServiceRegistry.AlertService.ShowWarning("A valid template must be selected to transform the playbook.", "Template Required");
                                return;
                            }

                            if (!File.Exists(uploadInfo.TransformTemplateFilepath))
                            {
                                ServiceRegistry.AlertService.ShowWarning("Could not find the template " + uploadInfo.TransformTemplateFilepath + ".", "Template Not Found");
                                return;
                            }

                            // ExportRange and FlipDrawing are applied by the transform here; the
                            // transformed file is then converted with a null third argument,
                            // whereas the untransformed path passes ExportRange to
                            // PlaybookToPlayList.
                            var filePath = playbook.TransformActivePlaybook(uploadInfo.TransformTemplateFilepath, uploadInfo.ExportRange, uploadInfo.FlipDrawing);

                            // An empty result ends the command silently, with no alert.
                            if (string.IsNullOrEmpty(filePath))
                            {
                                return;
                            }

                            playlists = playbook.PlaybookToPlayList(filePath, uploadInfo.EditName, null, tempFolder);
                            // The transformed file is deleted once its playlists are built, before
                            // the upload starts.
                            FileHelper.SafeDeleteFile(filePath);
                        }
                        else
                        {
                            playlists = playbook.PlaybookToPlayList(uploadInfo.EditName, uploadInfo.ExportRange, tempFolder);
                        }

                        // Both null and an empty list end with a warning, and nothing is uploaded.
                        if (playlists == null || playlists.Count == 0)
                        {
                            ServiceRegistry.AlertService.ShowWarning("No plays were found to upload. Nothing was sent.", "No Plays Found");
                            return;
                        }

                        _partnerController.UploadPlayList(playlists, uploadInfo, emailFolder, tempFolder);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred creating the job from the playbook.", ex);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning("There are no plays to upload from the current playbook.", "No Plays Available");
            }
        }

        private void barButtonItemViewJobStatus_ItemClick(object sender, ItemClickEventArgs e)
        {
            IntegrationJobLogForm.ShowJobLogForm(_integrationController);
        }

        /// <summary>
        /// Requires a loaded playlist. The rows come from all records or the selection, and the
        /// columns come from all controller columns or the selected set, both decided by
        /// ExportPlayDataSettings. The single outer catch reports any failure, including the write.
        /// </summary>
        private void barButtonItemExportToExcel_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (_currentPlaylist == null)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select a playlist to export.", "No Playlist Selected");
                    return;
                }

                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
                {
                    if (ExportGridDataForm.ShowExportForm(integrationSettings, _currentPlaylist.Name, out string filePath))
                    {
                        // Determine which rows to export based on settings
                        DataRow[] rowsToExport = null;
                        if (integrationSettings.ExportPlayDataSettings.ExportAllRecords)
                        {
                            // Export all records from the grid
                            rowsToExport = freqGridControl.GetAllRows();
                        }
                        else
                        {
                            // Export only selected rows
                            rowsToExport = freqGridControl.GetSelectedRows();
                        }

                        var plays = Play.ToPlays(rowsToExport);

                        // Determine which columns to export
                        List<JALRITECColumnSet.JALRITECColumn> columnsToExport = null;
                        if (integrationSettings.ExportPlayDataSettings.ExportAllColumns)
                        {
                            // Export all columns from integration controller
                            columnsToExport = _integrationController.Columns.Select(x => x.ToJALRITECColumn()).ToList();
                        }
                        else
                        {
                            // Export only visible column set columns
                            columnsToExport = _selectedColumnSet.Columns.ToList();
                        }

                        // The rows are passed along with the plays, and ExportFieldName decides
                        // the header naming in the built table.
                        var dataTable = Play.ToDataTable(plays, columnsToExport, rowsToExport,
                            integrationSettings.ExportPlayDataSettings.ExportFieldName);

                        // When no export service is registered, the dialog has already closed and
                        // nothing is written or reported.
                        if (ServiceRegistry.TryGet<IExportDataTableService>(out IExportDataTableService srvExport))
                        {
                            try
                            {
                                Cursor = Cursors.WaitCursor;
                                // The table name given to the writer is the file name without its
                                // extension; for example, "Plays.xlsx" gives "Plays".
                                srvExport.WriteDataTable(filePath, Path.GetFileNameWithoutExtension(filePath), dataTable);
                                ServiceRegistry.AlertService.ShowSuccess("Play data exported successfully to " + filePath + ".", "Export Successful");
                            }
                            finally
                            {
                                Cursor = Cursors.Default;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Exporting Play Data", ex);
            }
        }

        private void barButtonItemPrepareAndPresent_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out IPlaybookController playbook))
            {
                playbook.PrepareToPresent();
            }
        }

        private void barButtonItemPrepareForOffline_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A call from another thread is re-run synchronously on the UI thread through Invoke,
            // and the original call returns without acting.
            if (InvokeRequired)
            {
                Invoke(new Action(() => barButtonItemPrepareForOffline_ItemClick(sender, e)));
                return;
            }
            if (ServiceRegistry.TryGet<IPlaybookController>(out IPlaybookController playbook))
            {
                playbook.PrepareForOffline();
            }
        }

        private void barButtonItemAddSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Empty selection shows a warning instead of calling AddMedia, unlike the double-click
            // path.
            var selectedRows = freqGridControl.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select at least one play to add.", "No Plays Selected");
                return;
            }

            AddPlayMediaTypes(selectedRows);
        }

        private void barButtonItemAddAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same guard for an empty grid; both buttons feed the same AddPlayMediaTypes path.
            var allRows = freqGridControl.GetAllRows();
            if (allRows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("There are no plays to add.", "No Plays Available");
                return;
            }

            AddPlayMediaTypes(allRows);
        }

        #endregion Private Methods

        private void hudlTreeListControl_FolderSelected(object sender, HudlTreeListControl.FolderSelectedEventArgs e)
        {
            // Tree selection is the only entry point that changes which playlist the grid shows;
            // RefreshGridData reuses the stored node.
            LoadGridData(e.Folder, e.Node);
        }

        private void barButtonItemLogout_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show("Are you sure you want to log out of Hudl?", "Confirm Logout", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Logout and hiding the video window happen together, and only when the UI
                // controller is registered, so without it the user stays logged in.
                if (ServiceRegistry.TryGet<IIntegrationUIController>(out IIntegrationUIController integrationUIController))
                {
                    _partnerController.Logout();
                    integrationUIController.Hide(ExtensionTypes.VideoWindow);
                }
            }
        }

        private void barButtonItemPackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out IPlaybookController cntrlPlaybook))
            {
                // The selected column set is passed as is and may be null.
                cntrlPlaybook.PlaybookToPlayerPackage(_integrationController.PartnerName, _selectedColumnSet);
            }
        }

        private void barButtonItemPackageGroups_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out IPlaybookController cntrlPlaybook))
            {
                cntrlPlaybook.ManagePackageGroups(_integrationController.PartnerName);
            }
        }

        private void barButtonItemPackageUsers_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out IPlaybookController cntrlPlaybook))
            {
                cntrlPlaybook.ManagePackageUsers(_integrationController.PartnerName);
            }
        }

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, which holds the bar manager, popup menus and image
            // collection, then lets the base class dispose the controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires every control; all event handlers are attached here.
        /// ImageOptions.ImageIndex is a position in svgImageCollection's Add order, so reordering
        /// those calls changes icons: index 10 is "data-grid-add-all" for Add All and index 4 is
        /// "columns" for the column-set button. MaxItemId 23 is one more than the highest item Id,
        /// 22.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(HudlPage));
            pictureEdit1 = new PictureEdit();
            splitContainerControl = new SplitContainerControl();
            hudlTreeListControl = new HudlTreeListControl();
            cmbTeams = new DictionaryComboBox();
            freqGridControl = new FrequencyGridControl();
            barManager = new BarManager(components);
            bar = new Bar();
            barHeaderItemCutupName = new BarHeaderItem();
            barButtonItemMediaToAdd = new BarButtonItem();
            barStaticItemSelectedMedia = new BarStaticItem();
            barButtonItemUpload = new BarButtonItem();
            popupMenuHudl = new PopupMenu(components);
            barButtonItemUploadPlaylist = new BarButtonItem();
            barButtonItemCreateNewJob = new BarButtonItem();
            barButtonItemViewJobStatus = new BarButtonItem();
            barButtonItemLogout = new BarButtonItem();
            barButtonItemExportPlaybook = new BarButtonItem();
            popupMenuExport = new PopupMenu(components);
            barButtonItemExportToExcel = new BarButtonItem();
            barButtonItemPrepareAndPresent = new BarButtonItem();
            barButtonItemPrepareForOffline = new BarButtonItem();
            barEditItemColumnSets = new BarEditItem();
            repositoryItemComboBoxColumnSets = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItemColumnSets = new BarButtonItem();
            barButtonItemSettings = new BarButtonItem();
            barButtonItemClose = new BarButtonItem();
            standaloneBarDockControl = new StandaloneBarDockControl();
            barAdd = new Bar();
            barButtonItemAddSelected = new BarButtonItem();
            barButtonItemAddAll = new BarButtonItem();
            standaloneBarDockControlAdd = new StandaloneBarDockControl();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            barButtonItemPackage = new BarButtonItem();
            barButtonItemPackageGroups = new BarButtonItem();
            barButtonItemPackageUsers = new BarButtonItem();
            barButtonItemCreatePlayerPackage = new BarButtonItem();
            popupMenuPackage = new PopupMenu(components);
            ((ISupportInitialize)pictureEdit1.Properties).BeginInit();
            ((ISupportInitialize)splitContainerControl).BeginInit();
            ((ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((ISupportInitialize)freqGridControl).BeginInit();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)popupMenuHudl).BeginInit();
            ((ISupportInitialize)popupMenuExport).BeginInit();
            ((ISupportInitialize)repositoryItemComboBoxColumnSets).BeginInit();
            ((ISupportInitialize)svgImageCollection).BeginInit();
            ((ISupportInitialize)popupMenuPackage).BeginInit();
            SuspendLayout();
            // 
            // pictureEdit1
            // 
            pictureEdit1.Dock = DockStyle.Top;
            pictureEdit1.EditValue = resources.GetObject("pictureEdit1.EditValue");
            pictureEdit1.Location = new System.Drawing.Point(0, 0);
            pictureEdit1.Name = "pictureEdit1";
            pictureEdit1.Properties.AllowFocused = false;
            pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            pictureEdit1.Properties.BorderStyle = BorderStyles.NoBorder;
            pictureEdit1.Properties.PictureAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            pictureEdit1.Properties.ShowCameraMenuItem = CameraMenuItemVisibility.Auto;
            pictureEdit1.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.ShowMenu = false;
            pictureEdit1.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.SizeMode = PictureSizeMode.Zoom;
            pictureEdit1.Size = new System.Drawing.Size(300, 35);
            pictureEdit1.TabIndex = 0;
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = DockStyle.Fill;
            splitContainerControl.Location = new System.Drawing.Point(0, 0);
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Panel1.Controls.Add(hudlTreeListControl);
            splitContainerControl.Panel1.Controls.Add(cmbTeams);
            splitContainerControl.Panel1.Controls.Add(pictureEdit1);
            splitContainerControl.Panel1.Text = "Panel1";
            splitContainerControl.Panel2.Controls.Add(freqGridControl);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControlAdd);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControl);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            splitContainerControl.Size = new System.Drawing.Size(980, 279);
            splitContainerControl.SplitterPosition = 300;
            splitContainerControl.TabIndex = 1;
            // 
            // hudlTreeListControl
            // 
            hudlTreeListControl.Dock = DockStyle.Fill;
            hudlTreeListControl.Location = new System.Drawing.Point(0, 75);
            hudlTreeListControl.Name = "hudlTreeListControl";
            hudlTreeListControl.ShowPlayLists = true;
            hudlTreeListControl.Size = new System.Drawing.Size(300, 204);
            hudlTreeListControl.TabIndex = 3;
            hudlTreeListControl.FolderSelected += hudlTreeListControl_FolderSelected;
            // 
            // cmbTeams
            // 
            cmbTeams.Dock = DockStyle.Top;
            cmbTeams.Location = new System.Drawing.Point(0, 35);
            cmbTeams.Name = "cmbTeams";
            cmbTeams.SelectedValue = null;
            cmbTeams.Size = new System.Drawing.Size(300, 40);
            cmbTeams.TabIndex = 1;
            cmbTeams.SelectedItemChanged += cmbTeams_SelectedItemChanged;
            // 
            // freqGridControl
            // 
            freqGridControl.Dock = DockStyle.Fill;
            freqGridControl.FreqSortOnColumnClick = false;
            freqGridControl.Location = new System.Drawing.Point(0, 32);
            freqGridControl.MenuManager = barManager;
            freqGridControl.Name = "freqGridControl";
            freqGridControl.Size = new System.Drawing.Size(636, 247);
            freqGridControl.TabIndex = 1;
            freqGridControl.DoubleClick += freqGridControl_DoubleClick;
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.AllowShowToolbarsPopup = false;
            barManager.Bars.AddRange(new Bar[] { bar, barAdd });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockControls.Add(standaloneBarDockControl);
            barManager.DockControls.Add(standaloneBarDockControlAdd);
            barManager.Form = this;
            barManager.Images = svgImageCollection;
            barManager.Items.AddRange(new BarItem[] {
                barButtonItemSettings,
                barButtonItemColumnSets,
                barButtonItemMediaToAdd,
                barEditItemColumnSets,
                barButtonItemClose,
                barHeaderItemCutupName,
                barStaticItemSelectedMedia,
                barButtonItemUpload,
                barButtonItemCreateNewJob,
                barButtonItemViewJobStatus,
                barButtonItemExportPlaybook,
                barButtonItemPrepareAndPresent,
                barButtonItemPrepareForOffline,
                barButtonItemUploadPlaylist,
                barButtonItemExportToExcel,
                barButtonItemAddSelected,
                barButtonItemAddAll,
                barButtonItemLogout,
                barButtonItemPackage,
                barButtonItemPackageGroups,
                barButtonItemPackageUsers,
                barButtonItemCreatePlayerPackage });
            barManager.MaxItemId = 23;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemComboBoxColumnSets });
            // 
            // bar
            // 
            bar.BarName = "Tools";
            bar.CanDockStyle = BarCanDockStyle.Standalone;
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = BarDockStyle.Standalone;
            bar.FloatLocation = new System.Drawing.Point(618, 141);
            bar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barHeaderItemCutupName),
                new LinkPersistInfo(BarLinkUserDefines.KeyTip, barButtonItemMediaToAdd, "", false, true, true, 0, null, BarItemPaintStyle.Standard, "", ""),
                new LinkPersistInfo(barStaticItemSelectedMedia, true),
                new LinkPersistInfo(barButtonItemCreatePlayerPackage),
                new LinkPersistInfo(barButtonItemUpload),
                new LinkPersistInfo(barButtonItemExportPlaybook, true),
                new LinkPersistInfo(barEditItemColumnSets, true),
                new LinkPersistInfo(barButtonItemColumnSets),
                new LinkPersistInfo(barButtonItemSettings),
                new LinkPersistInfo(barButtonItemClose) });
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
            barButtonItemMediaToAdd.Hint = "None";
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
            barButtonItemUpload.Alignment = BarItemLinkAlignment.Right;
            barButtonItemUpload.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItemUpload.Caption = "Upload";
            barButtonItemUpload.DropDownControl = popupMenuHudl;
            barButtonItemUpload.Id = 8;
            barButtonItemUpload.ImageOptions.ImageIndex = 0;
            barButtonItemUpload.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemUpload.Name = "barButtonItemUpload";
            // 
            // popupMenuHudl
            // 
            popupMenuHudl.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItemUploadPlaylist),
                new LinkPersistInfo(barButtonItemCreateNewJob, true),
                new LinkPersistInfo(barButtonItemViewJobStatus),
                new LinkPersistInfo(barButtonItemLogout, true) });
            popupMenuHudl.Manager = barManager;
            popupMenuHudl.Name = "popupMenuHudl";
            // 
            // barButtonItemUploadPlaylist
            // 
            barButtonItemUploadPlaylist.Caption = "Upload Play Data as New Playlist";
            barButtonItemUploadPlaylist.Id = 14;
            barButtonItemUploadPlaylist.ImageOptions.ImageIndex = 10;
            barButtonItemUploadPlaylist.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemUploadPlaylist.Name = "barButtonItemUploadPlaylist";
            barButtonItemUploadPlaylist.ItemClick += barButtonItemUploadPlaylist_ItemClick;
            // 
            // barButtonItemCreateNewJob
            // 
            barButtonItemCreateNewJob.Caption = "Upload Playbook as New Playlist";
            barButtonItemCreateNewJob.Id = 9;
            barButtonItemCreateNewJob.ImageOptions.ImageIndex = 14;
            barButtonItemCreateNewJob.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemCreateNewJob.Name = "barButtonItemCreateNewJob";
            barButtonItemCreateNewJob.ItemClick += barButtonItemCreateNewJob_ItemClick;
            // 
            // barButtonItemViewJobStatus
            // 
            barButtonItemViewJobStatus.Caption = "View Job Status";
            barButtonItemViewJobStatus.Id = 10;
            barButtonItemViewJobStatus.ImageOptions.ImageIndex = 5;
            barButtonItemViewJobStatus.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemViewJobStatus.Name = "barButtonItemViewJobStatus";
            barButtonItemViewJobStatus.ItemClick += barButtonItemViewJobStatus_ItemClick;
            // 
            // barButtonItemLogout
            // 
            barButtonItemLogout.Caption = "Logout";
            barButtonItemLogout.Id = 18;
            barButtonItemLogout.Name = "barButtonItemLogout";
            barButtonItemLogout.ItemClick += barButtonItemLogout_ItemClick;
            // 
            // barButtonItemExportPlaybook
            // 
            barButtonItemExportPlaybook.ActAsDropDown = true;
            barButtonItemExportPlaybook.Alignment = BarItemLinkAlignment.Right;
            barButtonItemExportPlaybook.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItemExportPlaybook.Caption = "Export";
            barButtonItemExportPlaybook.DropDownControl = popupMenuExport;
            barButtonItemExportPlaybook.Id = 11;
            barButtonItemExportPlaybook.ImageOptions.ImageIndex = 9;
            barButtonItemExportPlaybook.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemExportPlaybook.Name = "barButtonItemExportPlaybook";
            // 
            // popupMenuExport
            // 
            popupMenuExport.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItemExportToExcel),
                new LinkPersistInfo(barButtonItemPrepareAndPresent, true),
                new LinkPersistInfo(barButtonItemPrepareForOffline) });
            popupMenuExport.Manager = barManager;
            popupMenuExport.Name = "popupMenuExport";
            // 
            // barButtonItemExportToExcel
            // 
            barButtonItemExportToExcel.Caption = "Export Play Data";
            barButtonItemExportToExcel.Id = 15;
            barButtonItemExportToExcel.ImageOptions.ImageIndex = 13;
            barButtonItemExportToExcel.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemExportToExcel.Name = "barButtonItemExportToExcel";
            barButtonItemExportToExcel.ItemClick += barButtonItemExportToExcel_ItemClick;
            // 
            // barButtonItemPrepareAndPresent
            // 
            barButtonItemPrepareAndPresent.Caption = "Prepare and Present";
            barButtonItemPrepareAndPresent.Id = 12;
            barButtonItemPrepareAndPresent.ImageOptions.ImageIndex = 7;
            barButtonItemPrepareAndPresent.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemPrepareAndPresent.Name = "barButtonItemPrepareAndPresent";
            barButtonItemPrepareAndPresent.ItemClick += barButtonItemPrepareAndPresent_ItemClick;
            // 
            // barButtonItemPrepareForOffline
            // 
            barButtonItemPrepareForOffline.Caption = "Prepare for Offline";
            barButtonItemPrepareForOffline.Id = 13;
            barButtonItemPrepareForOffline.ImageOptions.ImageIndex = 6;
            barButtonItemPrepareForOffline.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemPrepareForOffline.Name = "barButtonItemPrepareForOffline";
            barButtonItemPrepareForOffline.ItemClick += barButtonItemPrepareForOffline_ItemClick;
            // 
            // barEditItemColumnSets
            // 
            barEditItemColumnSets.Alignment = BarItemLinkAlignment.Right;
            barEditItemColumnSets.Edit = repositoryItemComboBoxColumnSets;
            barEditItemColumnSets.Hint = "Select column set";
            barEditItemColumnSets.Id = 3;
            barEditItemColumnSets.Name = "barEditItemColumnSets";
            barEditItemColumnSets.Size = new System.Drawing.Size(200, 0);
            barEditItemColumnSets.EditValueChanged += barEditItemColumnSets_EditValueChanged;
            // 
            // repositoryItemComboBoxColumnSets
            // 
            repositoryItemComboBoxColumnSets.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemComboBoxColumnSets.Items.AddRange(new object[] { "First", "Second", "Thrid" });
            repositoryItemComboBoxColumnSets.Name = "repositoryItemComboBoxColumnSets";
            repositoryItemComboBoxColumnSets.TextEditStyle = TextEditStyles.HideTextEditor;
            // 
            // barButtonItemColumnSets
            // 
            barButtonItemColumnSets.Alignment = BarItemLinkAlignment.Right;
            barButtonItemColumnSets.Hint = "Open column set manager";
            barButtonItemColumnSets.Id = 1;
            barButtonItemColumnSets.ImageOptions.ImageIndex = 4;
            barButtonItemColumnSets.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemColumnSets.Name = "barButtonItemColumnSets";
            barButtonItemColumnSets.ItemClick += barButtonItemColumnSets_ItemClick;
            // 
            // barButtonItemSettings
            // 
            barButtonItemSettings.Alignment = BarItemLinkAlignment.Right;
            barButtonItemSettings.Hint = "Open settings";
            barButtonItemSettings.Id = 0;
            barButtonItemSettings.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemSettings.ImageOptions.SvgImage");
            barButtonItemSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemSettings.Name = "barButtonItemSettings";
            barButtonItemSettings.ItemClick += barButtonItemSettings_ItemClick;
            // 
            // barButtonItemClose
            // 
            barButtonItemClose.Alignment = BarItemLinkAlignment.Right;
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
            standaloneBarDockControl.Dock = DockStyle.Top;
            standaloneBarDockControl.Location = new System.Drawing.Point(0, 0);
            standaloneBarDockControl.Manager = barManager;
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControl.Size = new System.Drawing.Size(670, 32);
            standaloneBarDockControl.Text = "standaloneBarDockControl1";
            // 
            // barAdd
            // 
            barAdd.BarName = "Add Play Data";
            barAdd.DockCol = 0;
            barAdd.DockRow = 0;
            barAdd.DockStyle = BarDockStyle.Standalone;
            barAdd.FloatLocation = new System.Drawing.Point(1234, 193);
            barAdd.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItemAddSelected),
                new LinkPersistInfo(barButtonItemAddAll) });
            barAdd.OptionsBar.AllowQuickCustomization = false;
            barAdd.OptionsBar.DisableClose = true;
            barAdd.OptionsBar.DisableCustomization = true;
            barAdd.OptionsBar.DrawBorder = false;
            barAdd.OptionsBar.DrawDragBorder = false;
            barAdd.OptionsBar.DrawSizeGrip = true;
            barAdd.OptionsBar.UseWholeRow = true;
            barAdd.StandaloneBarDockControl = standaloneBarDockControlAdd;
            barAdd.Text = "Add Play Data";
            // 
            // barButtonItemAddSelected
            // 
            barButtonItemAddSelected.Caption = "Add Selected";
            barButtonItemAddSelected.Id = 16;
            barButtonItemAddSelected.ImageOptions.ImageIndex = 11;
            barButtonItemAddSelected.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemAddSelected.Name = "barButtonItemAddSelected";
            barButtonItemAddSelected.ItemClick += barButtonItemAddSelected_ItemClick;
            // 
            // barButtonItemAddAll
            // 
            barButtonItemAddAll.Caption = "Add All";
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
            standaloneBarDockControlAdd.Dock = DockStyle.Right;
            standaloneBarDockControlAdd.IsVertical = true;
            standaloneBarDockControlAdd.Location = new System.Drawing.Point(636, 32);
            standaloneBarDockControlAdd.Manager = barManager;
            standaloneBarDockControlAdd.Name = "standaloneBarDockControlAdd";
            standaloneBarDockControlAdd.Size = new System.Drawing.Size(34, 247);
            standaloneBarDockControlAdd.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(980, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 279);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(980, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 279);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(980, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 279);
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("Hudl-64", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.Hudl-64"));
            svgImageCollection.Add("folder", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.folder"));
            svgImageCollection.Add("folder-open", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.folder-open"));
            svgImageCollection.Add("list", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.list"));
            svgImageCollection.Add("columns", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.columns"));
            svgImageCollection.Add("activity-history", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.activity-history"));
            svgImageCollection.Add("no-network", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.no-network"));
            svgImageCollection.Add("presentation", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.presentation"));
            svgImageCollection.Add("upload", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.upload"));
            svgImageCollection.Add("export", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.export"));
            svgImageCollection.Add("data-grid-add-all", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.data-grid-add-all"));
            svgImageCollection.Add("data-grid-add-selected", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.data-grid-add-selected"));
            svgImageCollection.Add("data-grid-arrow", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.data-grid-arrow"));
            svgImageCollection.Add("microsoft-excel-2025", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.microsoft-excel-2025"));
            svgImageCollection.Add("upload-playbook", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.upload-playbook"));
            svgImageCollection.Add("milenor-logo", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.milenor-logo"));
            svgImageCollection.Add("cloud-presentation-50", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.cloud-presentation-50"));
            svgImageCollection.Add("group", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.group"));
            svgImageCollection.Add("user", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.user"));
            // 
            // barButtonItemPackage
            // 
            barButtonItemPackage.Caption = "Upload Playbook Package";
            barButtonItemPackage.Id = 19;
            barButtonItemPackage.ImageOptions.ImageIndex = 16;
            barButtonItemPackage.Name = "barButtonItemPackage";
            barButtonItemPackage.ItemClick += barButtonItemPackage_ItemClick;
            // 
            // barButtonItemPackageGroups
            // 
            barButtonItemPackageGroups.Caption = "Manage Package Groups";
            barButtonItemPackageGroups.Id = 20;
            barButtonItemPackageGroups.ImageOptions.ImageIndex = 17;
            barButtonItemPackageGroups.Name = "barButtonItemPackageGroups";
            barButtonItemPackageGroups.ItemClick += barButtonItemPackageGroups_ItemClick;
            // 
            // barButtonItemPackageUsers
            // 
            barButtonItemPackageUsers.Caption = "Manage Package Users";
            barButtonItemPackageUsers.Id = 21;
            barButtonItemPackageUsers.ImageOptions.ImageIndex = 18;
            barButtonItemPackageUsers.Name = "barButtonItemPackageUsers";
            barButtonItemPackageUsers.ItemClick += barButtonItemPackageUsers_ItemClick;
            // 
            // barButtonItemCreatePlayerPackage
            // 
            barButtonItemCreatePlayerPackage.ActAsDropDown = true;
            barButtonItemCreatePlayerPackage.Alignment = BarItemLinkAlignment.Right;
            barButtonItemCreatePlayerPackage.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItemCreatePlayerPackage.Caption = "Playbook Packages";
            barButtonItemCreatePlayerPackage.DropDownControl = popupMenuPackage;
            barButtonItemCreatePlayerPackage.Id = 22;
            barButtonItemCreatePlayerPackage.ImageOptions.ImageIndex = 15;
            barButtonItemCreatePlayerPackage.Name = "barButtonItemCreatePlayerPackage";
            // 
            // popupMenuPackage
            // 
            popupMenuPackage.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItemPackage),
                new LinkPersistInfo(barButtonItemPackageGroups),
                new LinkPersistInfo(barButtonItemPackageUsers) });
            popupMenuPackage.Manager = barManager;
            popupMenuPackage.Name = "popupMenuPackage";
            // 
            // HudlPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "HudlPage";
            Size = new System.Drawing.Size(980, 279);
            ((ISupportInitialize)pictureEdit1.Properties).EndInit();
            ((ISupportInitialize)splitContainerControl.Panel1).EndInit();
            splitContainerControl.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl.Panel2).EndInit();
            splitContainerControl.Panel2.ResumeLayout(false);
            splitContainerControl.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((ISupportInitialize)freqGridControl).EndInit();
            ((ISupportInitialize)barManager).EndInit();
            ((ISupportInitialize)popupMenuHudl).EndInit();
            ((ISupportInitialize)popupMenuExport).EndInit();
            ((ISupportInitialize)repositoryItemComboBoxColumnSets).EndInit();
            ((ISupportInitialize)svgImageCollection).EndInit();
            ((ISupportInitialize)popupMenuPackage).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Component Designer
    }
}
