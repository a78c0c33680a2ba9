using MileNor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;

using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Extensions;
using RestException = MileNor.Shared.Extensions.RestException;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;

using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;

using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Integrations.Core.Services;

using MileNor.Shared.Models;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;


namespace MileNor.Integrations.Core.Pages
{
    /// <summary>
    /// Page for the Catapult integration
    /// </summary>
    public partial class CatapultPage : MultiViewPage
    {
        #region Private members

        private readonly MultiViewControl _multiViewControl;
        private readonly BarButtonItem _copyFolderDetailsItem;
        private ICatapultController _partnerController = null;
        private IIntegrationController _integrationController = null;
        private FolderDataCatapult _currentPlaylist = null;
        private TreeListNode _currentPlaylistNode = null;
        private FolderDataCatapult _currentFolder = null;
        private string _currentFolderPath = null;

        private static List<GridIndicator> _gridIndicators;
        private static GridIndicator _lantatraIndicator;

        /// <summary>
        /// This is null when nothing is selected or the edit value is not a column set.
        /// </summary>
        private JALRITECColumnSet _selectedColumnSet => barEditItemColumnSets.EditValue as JALRITECColumnSet;

        #endregion

        #region Constructor

        public CatapultPage(MultiViewControl multiViewControl)
        {
            InitializeComponent();
            _multiViewControl = multiViewControl;

            //The partner controller is resolved through the service registry and also serves as the integration controller
            _partnerController = ServiceRegistry.Get<ICatapultController>();
            _integrationController = _partnerController;
            //Apply the Controller games settings
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // These settings are applied only when the partner's settings exist. Otherwise the
                // designer defaults stay in place.
                freqGridControl.FreqSortOnColumnClick = settings.FreqSortOnColumnClick;
                barButtonItemMediaToAdd.Hint = settings.SelectedMediaTypesAsString;
                barStaticItemSelectedMedia.Caption = settings.SelectedMediaTypesAsString;
            }

            // Both fields are static, so every instance of this page shares them. The indicator
            // from the most recently constructed page's controller is the one that all grids and
            // row writes use.
            _lantatraIndicator = _partnerController.Indicator;
            // This same list goes to ApplyColumnSet and Play.ToDataTable, which is why the loaded
            // table has the column that the background pass writes into.
            _gridIndicators = new List<GridIndicator> { _lantatraIndicator };

            // This item is created in code rather than in the designer. It is linked into the tree
            // popup on the first popup.
            _copyFolderDetailsItem = new BarButtonItem(barManager, "Copy Folder Details (Debug)");
            _copyFolderDetailsItem.ItemClick += (s, e) => catapultTreeListControl.CopySelectedFolderDetails();
        }

        #endregion

        #region Page Events

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public override void ViewActivated()
        {
            //Set the form object for the images in the bar manager
            barManager.Form = FindForm();

            //Set the visibility of the Delivery Expansion objects
            var visibility = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.JALRITEC_DELIVERY)
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Visibility is recomputed from the licence on every activation, so licence changes
            // show up the next time the page is activated.
            barButtonItemPackage.Visibility =
                barButtonItemPackageGroups.Visibility =
                barButtonItemPackageUsers.Visibility = visibility;

            //Set the visibility of the Core Expansion objects
            visibility = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.JALRITEC_CORE)
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            barButtonItemUploadPlaybookToHubPro.Visibility =
                barButtonItemUploadPlayDataToHubPro.Visibility = visibility;

            // Both lists are reloaded on every activation so they pick up edits made elsewhere.
            LoadColumnSets();
            LoadColumnLANTATRAConfigurations();
        }
        #endregion

        private PlayDiagramSettings _selectedConfiguration => barEditItemLANTATRAImportConfigurations.EditValue as PlayDiagramSettings;

        private void LoadColumnLANTATRAConfigurations()
        {
            if (ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var configManager)
                && configManager.TryGetDiagramConfigurations("LANTATRA", out var configurations))
            {
                // Whichever branch runs, the selection ends up as the configuration whose name
                // matches the controller's SelectedPlayDiagramSetting (ignoring case). Failing
                // that it is the first configuration, or null when the list is empty. Assigning
                // the value raises barEditItemLANTATRAImportConfigurations_EditValueChanged, which
                // writes that name back to the controller.
                var currentValue = _selectedConfiguration;

                // The combo is cleared before it is refilled, so reloading after an edit does not
                // duplicate entries.
                repositoryItemComboBoxLantatraSettings.Items.Clear();
                repositoryItemComboBoxLantatraSettings.Items.AddRange(configurations.PlayDiagramSettings);

                //restore currently selected column set, if any
                if (currentValue is not null && configurations.PlayDiagramSettings.Any(x => x.Name.Equals(_partnerController.SelectedPlayDiagramSetting, StringComparison.InvariantCultureIgnoreCase)))
                {
                    barEditItemLANTATRAImportConfigurations.EditValue = configurations.PlayDiagramSettings
                        .First(x => x.Name.Equals(_partnerController.SelectedPlayDiagramSetting, StringComparison.InvariantCultureIgnoreCase));
                }
                else
                {
                    var persistedValue = configurations.PlayDiagramSettings
                        .FirstOrDefault(x => x.Name.Equals(_partnerController.SelectedPlayDiagramSetting, StringComparison.InvariantCultureIgnoreCase));

                    if (persistedValue is not null)
                    {
                        barEditItemLANTATRAImportConfigurations.EditValue = persistedValue;
                    }
                    else
                    {
                        barEditItemLANTATRAImportConfigurations.EditValue = configurations.PlayDiagramSettings.FirstOrDefault();
                    }
                }
            }
        }

        private void LoadColumnSets()
        {
            try
            {
                //Load the column sets from the settings service
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
                {

                    // With no column sets, the manager form opens. When it reports a change,
                    // ManageColumnSets calls this method again, so the form reopens for as long as
                    // the list stays empty and the user keeps confirming.
                    if (!settings.ColumnSets.Any())
                    {
                        //Trigger the column set manager to show up
                        ManageColumnSets();
                    }
                    else
                    {
                        // The current selection is captured before the items are cleared.
                        // Assigning EditValue below raises barEditItemColumnSets_EditValueChanged
                        // when the value changes, and that handler saves the name and reloads the
                        // columns and the current playlist.
                        var currentValue = _selectedColumnSet;

                        repositoryItemComboBoxColumnSets.Items.Clear();
                        repositoryItemComboBoxColumnSets.Items.AddRange(settings.ColumnSets.ToArray());

                        //restore currently selected column set, if any
                        if (currentValue is not null && settings.ColumnSets.Any(x => x.Name == currentValue.Name))
                        {
                            barEditItemColumnSets.EditValue = settings.ColumnSets
                                .First(x => x.Name == currentValue.Name);
                        }
                        else
                        {
                            //Set the drop down to the column set stored in the underlying settings
                            var persistedValue = settings.ColumnSets
                                .FirstOrDefault(x => x.Name.Equals(settings.SelectedColumnSet, StringComparison.InvariantCultureIgnoreCase));

                            if (persistedValue is not null)
                            {
                                barEditItemColumnSets.EditValue = persistedValue;
                            }
                            else
                            {
                                barEditItemColumnSets.EditValue = settings.ColumnSets
                                    .FirstOrDefault();
                            }
                        }
                        //Force initialization of the manager and select the first item
                        barManager.ForceInitialize();
                        // ForceInitialize above is needed so that the edit item has links before
                        // one is focused.
                        var link = barEditItemColumnSets.Links.FirstOrDefault();
                        if (link is not null)
                        {
                            link.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Column Sets", ex);
            }
        }

        private void LoadGridColumns()
        {
            if (_selectedColumnSet is not null)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // The column set is applied together with the indicators, so the indicator
                    // column is part of the grid layout.
                    freqGridControl.ApplyColumnSet(_selectedColumnSet, _gridIndicators);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error Loading Columns", ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void LoadGridData(FolderDataCatapult folder, TreeListNode node)
        {
            FolderDataCatapult playFolder = null;

            // The method returns without touching the grid when there is no folder or no column
            // set. It only warns when the folder holds plays.
            if (folder is null || _selectedColumnSet is null)
            {
                if (folder is not null && folder.HasPlays)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "No Catapult column set is selected. Choose or create a column set to load play data for this playlist.",
                        "No Column Set Selected");
                }
                return;
            }

            // A folder without plays only becomes the current folder. The loaded playlist and the
            // grid stay as they were, and the Hub Pro dialogs receive this folder.
            if (folder.HasPlays)
            {
                _currentPlaylist = folder;
                _currentPlaylistNode = node;
                // The parent node's folder is null when the playlist sits at the root of the tree.
                playFolder = node?.ParentNode?.Tag as FolderDataCatapult;
                _currentFolder = playFolder;
                // The parent's path is used as the folder path when media is added or diagrams are
                // imported.
                _currentFolderPath = GetFullPath(node?.ParentNode);

                Cursor = Cursors.WaitCursor;
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait($"Loading Play Data for {_currentPlaylist.Name}...", "Integration");
                    barHeaderItemCutupName.Caption = _currentPlaylist.Name;

                    //Retrieve play data
                    var plays = _partnerController.GetPlayData(_currentPlaylist,
                        _selectedColumnSet.Columns.Select(x => x.TemplateName));

                    var dataTable = Play.ToDataTable(plays, _selectedColumnSet, _gridIndicators);

                    freqGridControl.SetData(dataTable);

                    //resolve LANTATRA Play Diagram exists in background mode
                    UpdateLantatraIndicatorsInBackground(dataTable);
                }
                catch (RestException ex) when (ex.IsTimeout)
                {
                    ServiceRegistry.MessageService.HandleWarning(ex.Message, "Loading Play Data");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error Loading Play Data", ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                    ServiceRegistry.WaitingService.Hide();
                }
            }
            else
            {
                _currentFolder = folder;
            }
        }

        private static string GetFullPath(TreeListNode node)
        {
            // A null node, such as the parent of a root-level playlist, gives an empty path.
            if (node == null) return string.Empty;

            // Collect names from all ancestors and the node itself
            List<string> names = new List<string>();
            for (TreeListNode current = node; current != null; current = current.ParentNode)
            {
                var folder = current.Tag as FolderDataCatapult;
                if (folder != null && !string.IsNullOrEmpty(folder.Name))
                {
                    // Names are put in root-first order, and nodes with no name are skipped. For
                    // example, Team > Offense > Week1 becomes "Team\Offense\Week1".
                    names.Insert(0, folder.Name); // Insert at the beginning to keep hierarchy order
                }
            }

            return string.Join("\\", names);
        }

        private void UpdateLantatraIndicatorsInBackground(DataTable table)
        {
            if (table is null) return;

            // Resolve folder from container settings (may return null if missing)
            string folder = null;
            string playIdColumn = null;
            // An exception while reading the Catapult settings is treated the same as the settings
            // being absent.
            if (ServiceRegistry.TryGet<ICatapultSettings>(out var catapultSettings) && catapultSettings != null)
            {
                try
                {
                    folder = catapultSettings.CatapultSettings.FileFolder;
                    playIdColumn = catapultSettings.CatapultSettings.LANTATRAPlayId;
                }
                catch { folder = null; playIdColumn = null; }
            }

            // If the file folder or the play id column is not configured, the indicators are left
            // untouched.
            if (string.IsNullOrEmpty(folder)) return; // nothing to do
            if (string.IsNullOrEmpty(playIdColumn)) return; // nothing to do
            // The lowercased name is the key looked up in PlayFieldValues. A key stored in other
            // casing would only match if that dictionary ignores case.
            playIdColumn = playIdColumn.ToLower();

            // Resolve controller once
            if (!ServiceRegistry.TryGet<IPFFController>(out var lantatraController) || lantatraController is null) return;

            var rows = table;
            // This runs as a background task and nothing waits for it or cancels it. A second call
            // while one is still running starts another pass, and both write the same indicator
            // column.
            System.Threading.Tasks.Task.Run(() =>
            {
                foreach (DataRow row in rows.Rows)
                {
                    try
                    {
                        // Use strongly-typed Play helper
                        var play = Play.ToPlay(row);
                        if (play == null) continue;

                        if (!play.PlayFieldValues.TryGetValue(playIdColumn, out var pidRaw)) continue;
                        // Rows whose play id is missing or not an integer are skipped. Their
                        // indicator keeps whatever value Play.ToDataTable gave it.
                        if (!int.TryParse(pidRaw, out var pid)) continue;

                        bool exists = false;
                        // A failed library lookup counts as "not in the library" instead of ending
                        // the pass.
                        try { exists = lantatraController.IsDiagramInLibrary(pid, folder); }
                        catch { exists = false; }

                        // marshal column write back to UI thread (column name stored in indicator)
                        if (this.IsHandleCreated && !this.IsDisposed)
                        {
                            // Each result is posted to the UI thread, because the table is bound
                            // to the grid and its rows must not be written from the worker. The
                            // write is wrapped so that a row that can no longer take the value
                            // does not stop the loop.
                            this.BeginInvoke((Action<DataRow, bool>)((r, v) => { try { r[_lantatraIndicator.ColumnName] = v; } catch { } }), row, exists);
                        }
                    }
                    catch { /* swallow */ }
                }
            });
        }

        #region Event implementation

        /// <summary>
        /// Setup media to add with specific playbook
        /// </summary>
        private void barButtonItemMediaToAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
            {
                if (MediaToAddForm.Open(_integrationController, settings))
                {
                    barButtonItemMediaToAdd.Hint = settings.SelectedMediaTypesAsString;
                    barStaticItemSelectedMedia.Caption = settings.SelectedMediaTypesAsString;
                }
            }
        }

        /// <summary>
        /// Manages column sets, showing a form for creating new ones, editing an existing one, or removing an undesired one.
        /// </summary>
        private void barButtonItemColumnSets_ItemClick(object sender, ItemClickEventArgs e)
        {
            ManageColumnSets();
        }

        /// <summary>
        /// Manages column sets, showing a form for creating new ones, editing an existing one, or removing an undesired one.
        /// </summary>
        private void ManageColumnSets()
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
            {
                //If column set was edited/created, reload column sets, otherwise, leave things as they were
                if (IntegrationColumnSetsForm.ManageColumnSets(_integrationController, _selectedColumnSet, settings))
                {
                    LoadColumnSets();
                }
            }
        }

        /// <summary>
        /// Refreshes grid data. Called after column set change.
        /// </summary>
        private void RefreshGridData()
        {
            // This reloads the last loaded playlist. When none has been loaded yet, LoadGridData
            // returns without doing anything.
            LoadGridData(_currentPlaylist, _currentPlaylistNode);
        }

        /// <summary>
        /// Open Catapult settings form.
        /// </summary>
        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IntegrationSettingsForm.OpenForm(_integrationController.PartnerName))
            {
                // Refresh the FreqSortOnColumnClick from settings since the form was opened
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
                {
                    freqGridControl.FreqSortOnColumnClick = settings.FreqSortOnColumnClick;
                }
            }
        }

        /// <summary>
        /// Close current window. 
        /// </summary>
        private void barButtonItemClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IIntegrationUIController>(out var uiManager))
            {
                uiManager.Hide(ExtensionTypes.JALRITEC_CORE);
            }
        }

        /// <summary>
        /// Change column set, and stores the current selected column set in the current controller settings.
        /// </summary>
        private void barEditItemColumnSets_EditValueChanged(object sender, EventArgs e)
        {
            // Store the selected column set in the current controller settings
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
            {
                // The name is null when the edit value is cleared. Each change is saved straight
                // away.
                settings.SelectedColumnSet = (barEditItemColumnSets.EditValue as JALRITECColumnSet)?.Name;
                settings.Save();
            }

            // The columns are applied before the data is reloaded, so the new table is built
            // against the column set that was just selected.
            LoadGridColumns();
            RefreshGridData();
        }

        /// <summary>
        /// Adds the media of the selected plays when double clicked.
        /// </summary>
        private void freqGridControl_DoubleClick(object sender, EventArgs e)
        {
            AddPlayMediaTypes(freqGridControl.GetSelectedRows());
        }

        private void AddPlayMediaTypes(DataRow[] rows)
        {
            // Both are needed, because the angles come from the column set and the folder options
            // use the playlist name.
            if (_currentPlaylist is null || _selectedColumnSet is null)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "Please select a playlist with play data loaded before adding media.",
                    "No Playlist Selected");
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                var angles = _selectedColumnSet.Angles.ToList();
                var folderOptions = new FolderOptions(_currentFolderPath, _currentPlaylist.Name);
                _integrationController.AddMedia(_currentPlaylist?.Name, rows, angles, folderOptions);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Export to excel.
        /// </summary>
        private void barButtonItemExportToExcel_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (_currentPlaylist is null)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "Please select a playlist to export.",
                        "No Playlist Selected");
                    return;
                }

                if (!ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName,
                                                                                          out var settings))
                {
                    return;
                }

                // show export options dialog
                if (!ExportGridDataForm.ShowExportForm(settings, _currentPlaylist.Name, out var filepath))
                {
                    return; // user cancelled
                }

                // get the rows to export
                DataRow[] rows = null;
                // The grid decides the rows: either all of them or only the current selection.
                if (settings.ExportPlayDataSettings.ExportAllRecords)
                {
                    // if exporting all records, we need to get all rows from the grid
                    rows = freqGridControl.GetAllRows();
                }
                else
                {
                    // if not exporting all rows, we need to get only the selected rows
                    rows = freqGridControl.GetSelectedRows();
                }

                // (re)hydrate the play data from the dataRows
                var plays = Play.ToPlays(rows);

                // get the columns to export
                List<JALRITECColumnSet.JALRITECColumn> columns = null;
                if (settings.ExportPlayDataSettings.ExportAllColumns)
                {
                    // Exporting all columns uses every column the controller knows, not just those
                    // in the selected set.
                    columns = _integrationController.Columns.Select(x => x.ToJALRITECColumn()).ToList();
                }
                else
                {
                    columns = _selectedColumnSet.Columns.ToList();
                }

                // write the data with linked files to the specified filepath
                var exportTable = Play.ToDataTable(plays, columns, rows, settings.ExportPlayDataSettings.ExportFieldName);
                // Without a registered export service, nothing is written and no message is shown.
                if (ServiceRegistry.TryGet<IExportDataTableService>(out var exportService))
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;

                        exportService.WriteDataTable(filepath, Path.GetFileNameWithoutExtension(filepath), exportTable);

                        ServiceRegistry.AlertService.ShowSuccess($"Play data exported successfully to {filepath}.", "Export Successful");
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Exporting Play Data", ex);
            }
        }

        /// <summary>
        /// Prepares the playbook for presenting.
        /// </summary>
        private void barButtonItemPrepareAndPresent_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out var playbookController))
            {
                playbookController.PrepareToPresent();
            }
        }

        private void barButtonItemPrepareForOffline_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (InvokeRequired)
            {
                // Calls from another thread re-enter this method on the UI thread and wait for it
                // to finish.
                Invoke(new Action(() => barButtonItemPrepareForOffline_ItemClick(sender, e)));
                return;
            }

            if (ServiceRegistry.TryGet<IPlaybookController>(out var playbookController))
            {
                playbookController.PrepareForOffline();
            }
        }

        /// <summary>
        /// Adds the selected rows, this means the one that the user has manually selected, useful
        /// since more that one row can be selected if they are in the range.
        /// </summary>
        private void barButtonItemAddSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            var rows = freqGridControl.GetSelectedRows();

            if (rows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "Please select at least one play to add.",
                    "No Plays Selected");
                return;
            }

            AddPlayMediaTypes(rows);
        }

        /// <summary>
        /// Adds all grid records to the application UI integration manager
        /// </summary>
        private void barButtonItemAddAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            var rows = freqGridControl.GetAllRows();
            if (rows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "There are no plays to add.",
                    "No Plays Available");
                return;
            }

            AddPlayMediaTypes(rows);
        }
        #endregion

        private void catapultFolderTypeControl_FolderTypeDataChanged(object sender, EventArgs e)
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Loading folders...", "Integration");
                // Changing the folder type reloads the tree from its root.
                catapultTreeListControl.LoadRoot();
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        private void catapultTreeListControl_FolderSelected(object sender, CatapultTreeListControl.FolderSelectedEventArgs e)
        {
            LoadGridData(e.Folder, e.Node);
        }

        private void popupMenuTreeList_BeforePopup(object sender, CancelEventArgs e)
        {
            if (catapultTreeListControl.SelectedNode is not null && catapultTreeListControl.SelectedFolder is not null)
            {
                //Set access level visibility

                barButtonItemAddMyJALRITECFolder.Visibility = _partnerController.SelectedFolderType == Structs.CatapultFolderTypes.MyJALRITECFolders ? BarItemVisibility.Never : BarItemVisibility.Always;

                // Remove is offered only for folder type 1 and only at tree level 1. Add is hidden
                // for folder type 1.
                barButtonItemRemoveMyJALRITECFolder.Visibility =
                    _partnerController.SelectedFolderType == Structs.CatapultFolderTypes.MyJALRITECFolders &&
                    catapultTreeListControl.SelectedNode.Level == 1 ? BarItemVisibility.Always : BarItemVisibility.Never;
                // Import needs the selected node to hold plays and some playlist to have been
                // loaded. The import itself works on the loaded grid and _currentPlaylist.
                barButtonItemImportLANTATRAPlayDiagrams.Visibility =
                    catapultTreeListControl.SelectedFolder.HasPlays && _currentPlaylist is not null
                    ? BarItemVisibility.Always : BarItemVisibility.Never;

                // Add debug menu item for copying folder details
                if (!popupMenuTreeList.ItemLinks.Cast<BarItemLink>().Any(l => l.Item == _copyFolderDetailsItem))
                {
                    // The debug item is added once, on the first popup. The check keeps later
                    // popups from adding it again.
                    popupMenuTreeList.AddItem(_copyFolderDetailsItem).BeginGroup = true;
                }
                _copyFolderDetailsItem.Visibility = ServiceRegistry.TryGet<IAddInLoggingService>(out var logger) && logger.IsDebugEnabled
                    ? BarItemVisibility.Always
                    : BarItemVisibility.Never;
            }
            else
            {
                // Cancelling here means the menu handlers always run with a selected node and
                // folder.
                e.Cancel = true; //cancel operation if no item is selected
            }
        }

        private void barButtonItemAddMyJALRITECFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            catapultTreeListControl.AddSelectedFolderToMyJALRITECLibrary();
        }

        private void barButtonItemRemoveMyJALRITECFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            catapultTreeListControl.RemoveSelectedFolderFromMyJALRITECLibrary();
        }

        private void barButtonItemRefreshPlaylist_ItemClick(object sender, ItemClickEventArgs e)
        {
            var folder = catapultTreeListControl.SelectedFolder;
            // This handler is reached only through the tree popup, which is cancelled unless a
            // folder is selected, so folder is not null here.
            if (folder.HasPlays)
            {
                LoadGridData(folder, catapultTreeListControl.SelectedNode);
            }
            else
            {
                catapultTreeListControl.RefreshSelectedFolder();
            }
        }

        private void barButtonItemLantatra_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditImportConfigurations();
        }

        private void barButtonItemImportProfiles_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditImportConfigurations();
        }


        private void EditImportConfigurations()
        {
            //edit the LANTATRA configurations
            if (ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var configManager) &&
                configManager.TryGetDiagramConfigurations("LANTATRA", out var configurations))
            {
                if (ImportDiagramConfigurationsForm.TryUpdateDiagramConfigurations(configurations, _selectedConfiguration, out var _))
                {
                    LoadColumnLANTATRAConfigurations();
                }
            }
        }

        private void barButtonItemLantatraDiagramSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            //edit the LANTATRA settings
            if (CatapultLANTATRASettingsForm.TryUpdateSettings())
            {
            }
        }

        private void barEditItemLANTATRAImportConfigurations_EditValueChanged(object sender, EventArgs e)
        {
            // Store the selected play diagram setting in the current controller settings
            _partnerController.SelectedPlayDiagramSetting = _selectedConfiguration?.Name;
        }

        private void barButtonItemLantatraViewPlayDiagram_ItemClick(object sender, ItemClickEventArgs e)
        {
            var rows = freqGridControl.GetSelectedRows();
            if (rows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "Please select at least one play to view.",
                    "No Plays Selected");
                return;
            }

            if (ServiceRegistry.TryGet<IPFFController>(out var lantatraController))
            {
                lantatraController.ViewLantatraPlayDiagrams(Play.ToPlays(rows));
            }
        }

        private void barButtonItemImportLANTATRAPlayDiagrams_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_currentPlaylist is null)
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "Please select a playlist with play data loaded before importing LANTATRA play diagrams.",
                    "No Playlist Selected");
                return;
            }

            if (ImportLANTATRAPlayDiagramsForm.TryGetImportOptions(out bool addToEditor, out bool saveToLibrary))
            {
                //check the editor option
                if (ServiceRegistry.TryGet<IPFFController>(out var lantatraController))
                {
                    // When the user wants the plays added to the editor but has no document,
                    // declining or a failed create cancels the whole import. That includes the
                    // save to the library.
                    if (addToEditor)
                    {
                        if (ServiceRegistry.TryGet<IDrawingController>(out var drawingController))
                        {
                            if (!drawingController.HasActiveDocument)
                            {
                                //prompt user that there is no active document, ask to create one
                                if (XtraMessageBox.Show(
                                "There is no open document to add the plays to.  Would you like to create a new one?",
                                "Import LANTATRA Play Diagrams",
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    if (!drawingController.TryCreateActiveDocument())
                                    {
                                        ServiceRegistry.AlertService.ShowWarning(
                                            "A new document could not be created.",
                                            "Operation Failed");
                                        return;
                                    }
                                }
                                else return;
                            }
                        }
                    }

                    //check the library option
                    var folderOptions = new FolderOptions(_currentFolderPath, _currentPlaylist.Name)
                    {
                        AddToPlayEditor = addToEditor,
                        SaveToLibrary = saveToLibrary
                    };
                    // Every row in the grid is sent to the import, not just the selected ones.
                    var allRows = freqGridControl.GetAllRows();

                    lantatraController.GetLANTATRAPlayDiagramsToPath(Play.ToPlays(allRows), folderOptions);

                    //after save completes update indicators
                    UpdateLantatraIndicatorsInBackground(freqGridControl.GetDataTable());
                }
                else
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "LANTATRA Controller is not available.",
                        "Operation Failed");
                    return;
                }

            }
        }

        private void barButtonItemExportLANTATRAPlayDiagrams_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPFFDiagramExportController>(out var exportController))
            {
                // The active document is exported. The column set may be null when none is
                // selected.
                exportController.ExportActiveDocument(_selectedColumnSet);
            }
            else
            {
                ServiceRegistry.AlertService.ShowWarning(
                    "LANTATRA Play Diagram export is not available.",
                    "Operation Failed");
                return;
            }
        }

        #region Playbook Packaging

        /// <summary>
        /// Logs out of Catapult and hides the integration pane
        /// </summary>
        private void barButtonItemLogout_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show("Are you sure you want to log out of Catapult?",
                                        "Confirm Logout",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (ServiceRegistry.TryGet<IIntegrationUIController>(out var uiManager))
                {
                    // Logout runs only when the UI controller resolves, and the pane is hidden
                    // after it.
                    _partnerController.Logout();
                    uiManager.Hide(ExtensionTypes.JALRITEC_CORE);
                }
            }
        }

        /// <summary>
        /// Kicks off playbook packaging
        /// </summary>
        private void barButtonItemPackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out var controller))
            {
                // The column set passed here may be null when none is selected.
                controller.PlaybookToPlayerPackage(_integrationController.PartnerName, _selectedColumnSet);
            }
        }

        /// <summary>
        /// Opens the package group UI generic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItemPackageGroups_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out var controller))
            {
                controller.ManagePackageGroups(_integrationController.PartnerName);
            }
        }

        /// <summary>
        /// Opens the Package User UI
        /// </summary>
        private void barButtonItemPackageUsers_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet<IPlaybookController>(out var controller))
            {
                controller.ManagePackageUsers(_integrationController.PartnerName);
            }
        }

        private void barButtonItemUploadPlaybookToHubPro_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // This is checked before any dialog or export work, so an unusable Hub Pro costs
                // the user nothing.
                if (!HubProIsReady())
                {
                    return;
                }

                if (!ServiceRegistry.TryGet<IPlaybookController>(out var playbookController))
                {
                    return;
                }

                var playbookCount = playbookController.Count;
                // A null count is treated the same as zero plays.
                if (!playbookCount.HasValue || playbookCount.Value == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "There are no plays to upload from the current playbook.",
                        "No Plays Available");
                    return;
                }

                //The default list name is the loaded file's name
                string defaultListName = Path.GetFileNameWithoutExtension(playbookController.ActiveFilename);

                if (!CatapultUploadPlaybookToHubProForm.TryGetUploadInfo(
                        _currentFolder,
                        defaultListName,
                        playbookCount.Value,
                        CountVideoRows(playbookController),
                        out HubProUploadOptions options))
                {
                    return;
                }

                UploadPlaybookToHubPro(playbookController, options);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    "An error occurred sending the playbook to Hub Pro.", ex);
            }
        }

        /// <summary>
        /// Turns the playbook into Hub Pro's per-row form and hands it to Hub Pro as one media list.
        /// </summary>
        /// <remarks>
        /// When the playbook is transformed first, the transformed copy is deleted once the handoff is done.
        /// </remarks>
        private void UploadPlaybookToHubPro(IPlaybookController playbookController, HubProUploadOptions options)
        {
            // This is declared outside the try so the finally block can delete the transformed
            // copy, including after an early return or an exception.
            string transformedPath = null;

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Preparing playbook for Hub Pro...");

                string tempFolder = HubProUploadFolder.Prepare();

                //Page names are only read when the user asked for them
                IReadOnlyList<string> pageNames = options.UsePageNames ? PageNamesForRange(playbookController, options.ExportRange) : (IReadOnlyList<string>)Array.Empty<string>();

                //Either a transformed copy of the playbook is exported and that copy is then removed,
                //or the playbook itself is exported
                List<PlayBookPlayList> playLists;
                if (options.TransformTemplate)
                {
                    transformedPath = playbookController.TransformActivePlaybook(
                        options.TransformTemplateFilepath,
                        options.ExportRange,
                        options.FlipDrawing);

                    // Null is passed where the other overload takes the export range, because the
                    // range has already been given to TransformActivePlaybook. The page names
                    // still come from the original range.
                    playLists = playbookController.PlaybookToPlayList(transformedPath, options.EditName, null, tempFolder, pageNames);
                }
                else
                {
                    playLists = playbookController.PlaybookToPlayList(options.EditName, options.ExportRange, tempFolder, pageNames);
                }

                IReadOnlyList<HubProRow> rows = HubProUploadFolder.ToRows(
                    playLists, tempFolder, options.PrefixNumber,
                    out int playRows, out int droppedRows);
                // The wait panel is hidden before the alert so that it does not sit over it. The
                // finally block hides it again.
                if (rows.Count == 0)
                {
                    ServiceRegistry.WaitingService.Hide();
                    ServiceRegistry.AlertService.ShowWarning(
                        "There is nothing to send from this playbook.",
                        "Nothing to Send");
                    return;
                }

                //The manifest names every detail, so Hub Pro opens with no questions asked
                HubProTarget target = HubProTarget.NewSavedList(options.ListName, options.FolderId);
                if (!TryHandOffToHubPro(target, rows, tempFolder, "Handing the playbook to Hub Pro..."))
                {
                    return;
                }

                // The URL count is 1 here, so the "sent in parts" sentence is never added for this
                // path.
                ReportHubProHandoff(options, rows.Count, playRows, droppedRows, 1);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
                if (!string.IsNullOrEmpty(transformedPath))
                {
                    FileHelper.SafeDeleteFile(transformedPath);
                }
            }
        }

        /// <summary>
        /// Checks the Hub Pro install once, before any export work begins.
        /// </summary>
        /// <returns>True when it is safe to run the handoff; otherwise, false.</returns>
        /// <remarks>
        /// A version that could not be read is never treated as a refusal: an unfamiliar but newer Hub Pro keeps
        /// accepting manifests, while refusing on an unreadable version would strand a working installation.
        /// </remarks>
        private static bool HubProIsReady()
        {
            // The version can be null even when this check passes. Only a failed check stops the
            // upload.
            if (!HubProInstallation.IsSupported(out Version version, out string message))
            {
                ServiceRegistry.MessageService.HandleWarning(message, "Hub Pro");
                return false;
            }

            // The unreadable-version case is only logged, and only when debug logging is on.
            if (version is null && ServiceRegistry.TryGet<IAddInLoggingService>(out var logger) && logger.IsDebugEnabled)
            {
                logger.AddDebug("Hub Pro is registered but its version could not be read.");
            }

            return true;
        }
        /// <summary>
        /// Builds a manifest from the rows and hands it to Hub Pro.
        /// </summary>
        /// <returns>True when the manifest was handed off; otherwise, false.</returns>
        private static bool TryHandOffToHubPro(
            HubProTarget target,
            IReadOnlyList<HubProRow> rows,
            string tempFolder,
            string waitMessage)
        {
            //The source label records which tool the list came from
            string manifestPath = Path.Combine(tempFolder, $"manifest-{DateTime.Now:yyyyMMdd-HHmmss}.json");
            // The file name uses local time to the second, so two handoffs within the same second
            // in one folder share a name. WriteAllText then overwrites the earlier file.
            if (!HubProBatchBuilder.TryBuildManifestFile(target, rows, "MileNor", manifestPath,
                    out string json, out string url, out string message))
            {
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleWarning(message, "Cannot Send to Hub Pro");
                return false;
            }

            // The manifest is written as UTF-8 without a byte-order mark, and only after the
            // builder has succeeded.
            File.WriteAllText(manifestPath, json, new System.Text.UTF8Encoding(false));

            ServiceRegistry.WaitingService.UpdateMessage(waitMessage);
            if (!ServiceRegistry.WindowService.TryOpenUrl(url, out string failureReason))
            {
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleWarning(
                    $"Hub Pro could not be opened. {failureReason}", "Cannot Open Hub Pro");
                return false;
            }

            ServiceRegistry.WaitingService.Hide();
            return true;
        }

        /// <summary>
        /// Tells the user what was just handed to Hub Pro and that the rest is Hub Pro's to report.
        /// </summary>
        private void ReportHubProHandoff(
            HubProUploadOptions options,
            int rowCount,
            int playRows,
            int droppedRows,
            int urlCount,
            string orderWords = "playbook order",
            string droppedReason = "having neither a picture nor a play id")
        {
            // For example, 3 rows with 2 play rows and 1 dropped reads "3 plays sent…, 2 of them
            // bring their video…, 1 play could not be sent, …".
            string plays = rowCount == 1 ? "1 play" : $"{rowCount} plays";
            string message = $"{plays} sent to a new list, \"{options.ListName}\", in \"{options.FolderName}\", in {orderWords}.";

            if (playRows > 0)
            {
                string bringing = playRows == 1 ? "1 of them brings its video" : $"{playRows} of them bring their video";
                message += $" {bringing} across from Catapult.";
            }

            message += " Hub Pro will show you the result; MileNor is not told whether the import worked.";

            if (urlCount > 1)
            {
                message += $" The playbook was too large for one request, so it was sent in {urlCount} parts.";
            }

            if (droppedRows > 0)
            {
                string dropped = droppedRows == 1 ? "1 play" : $"{droppedRows} plays";
                message += $" {dropped} could not be sent, {droppedReason}.";
            }

            ServiceRegistry.MessageService.HandleInformation(message, "Sent to Hub Pro");
        }

        /// <summary>
        /// Counts the pages in the active document that carry Catapult video, for the upload dialog.
        /// </summary>
        /// <returns>The page count, or zero when the visible pages cannot be read.</returns>
        private int CountVideoRows(IPlaybookController playbookController)
        {
            try
            {
                // Only slots that carry VideoInfo are counted.
                return playbookController.TryGetDocumentSlots(out var slots)
                    ? slots.Count(slot => slot.VideoInfo is not null)
                    : 0;
            }
            catch (Exception ex)
            {
                //This only sets the page count default in the upload dialog, so a failure
                //should silently fall back to zero
                ServiceRegistry.MessageService.HandleException(
                    "Could not count the video plays in the playbook.", ex, null, true);
                return 0;
            }
        }

        /// <summary>
        /// Sends the plays in the play grid to Hub Pro as one media list.
        /// </summary>
        /// <remarks>
        /// A play with no play id has nothing for Hub Pro to find, and is left out rather than sent
        /// as an empty row.
        /// </remarks>
        private void barButtonItemUploadPlayDataToHubPro_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!HubProIsReady())
                {
                    return;
                }

                var allRows = freqGridControl.GetAllRows();
                if (allRows.Length == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "There are no plays to upload.",
                        "No Plays Available");
                    return;
                }

                var selectedRows = freqGridControl.GetSelectedRows();
                if (!CatapultUploadPlayDataToHubProForm.TryGetUploadInfo(
                        _currentFolder,
                        _currentPlaylist?.Name,
                        allRows.Length,
                        selectedRows.Length,
                        out HubProUploadOptions options))
                {
                    return;
                }

                // Only the exact value "all" sends every row. Any other value sends the selection,
                // which may be empty, and then the no-id warning above is shown.
                DataRow[] rowsToUpload = options.PlaysToUpload == "all" ? allRows : selectedRows;
                UploadPlayDataToHubPro(rowsToUpload, options);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    "An error occurred sending the plays to Hub Pro.", ex);
            }
        }

        /// <summary>
        /// Turns the given grid rows into Hub Pro's per-row form and hands them to Hub Pro as one media list.
        /// </summary>
        private void UploadPlayDataToHubPro(DataRow[] rowsToUpload, HubProUploadOptions options)
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Preparing plays for Hub Pro...");

                //A play with no play id has nothing for Hub Pro to find, and is left out rather than sent as an empty row
                var allPlays = Play.ToPlays(rowsToUpload);
                var rows = allPlays
                    .Where(play => !string.IsNullOrWhiteSpace(play.Id))
                    .Select(play => HubProRow.Play(play.Id))
                    .ToList();

                // Dropped rows are the grid rows without a play id. For example, 10 rows of which
                // 7 have ids gives 7 rows to send and 3 dropped.
                int droppedRows = rowsToUpload.Length - rows.Count;
                if (rows.Count == 0)
                {
                    ServiceRegistry.WaitingService.Hide();
                    ServiceRegistry.AlertService.ShowWarning(
                        "None of these plays carry a Catapult play id, so there is nothing Hub Pro can find.",
                        "Nothing to Send");
                    return;
                }

                string tempFolder = HubProUploadFolder.Prepare();
                HubProTarget target = HubProTarget.NewSavedList(options.ListName, options.FolderId);
                if (!TryHandOffToHubPro(target, rows, tempFolder, "Handing the plays to Hub Pro..."))
                {
                    return;
                }

                // Every row built here is a play row, so the row count is also passed as the
                // video-bearing count.
                ReportHubProHandoff(options, rows.Count, rows.Count, droppedRows, 1, "grid order", "having no Catapult play id");
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Reads the page names for the export range, in export order, when the user asked for them.
        /// </summary>
        /// <returns>The page names, or all listed names when no export range is given.</returns>
        /// <remarks>
        /// A page outside the listed names gets a null entry, so that Hub Pro falls back to its
        /// own play labels for that row rather than the export failing outright.
        /// </remarks>
        private static IReadOnlyList<string> PageNamesForRange(IPlaybookController playbookController, int[] exportRange)
        {
            // A null list from GetFileNames is treated as empty, so every page in a range maps to
            // null.
            List<string> names = playbookController.GetFileNames() ?? new List<string>();
            if (exportRange is null)
            {
                return names;
            }

            // Pages are 1-based, and an out-of-range page gives null. For names A, B, C and range
            // 3, 1, 5, the result is C, A, null.
            return exportRange
                .Select(page => page >= 1 && page <= names.Count ? names[page - 1] : null)
                .ToList();
        }

        #endregion
    }
}
