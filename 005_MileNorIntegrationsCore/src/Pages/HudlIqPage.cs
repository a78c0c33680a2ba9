/*
 * Hosts a page where the user picks a team and games, browses their plays in a frequency grid, and
 * sends those plays to the media library, a drawing document or an export file. The tree raises
 * GameSelected, which sets _currentGame and _currentIsRoot. It then loads the grid through the
 * partner controller's GetPlays and Play.ToDataTable, using the selected column set. Refresh, add
 * and export all reuse that pair of fields as their scope. ViewActivated runs on every activation:
 * it binds the bar manager to the hosting form, reloads column sets and import configurations, and
 * rebuilds the tree only when the persisted pick has changed. After a load, add or import, a
 * background task reads the library's play ids and marshals back to the UI thread to stamp the
 * indicator column.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using File = System.IO.File;
using Path = System.IO.Path;

namespace MileNor.Integrations.Core.Pages
{
    /// <summary>
    /// Handlers depend on the designer controls that InitializeComponent creates and wires; the
    /// constructor runs it first.
    /// </summary>
    public class HudlIqPage : MultiViewPage
    {
        private readonly MultiViewControl _multiViewControl;
        /// <summary>
        /// Both controller fields hold the same object, resolved once in the constructor.
        /// _integrationController gives the generic members (PartnerName, AddMedia, Columns) and
        /// _partnerController the partner-specific ones (Pick, GetPlays, ClearPlays, diagrams).
        /// </summary>
        private readonly IHudlIqController _partnerController;
        private readonly IIntegrationController _integrationController;
        /// <summary>
        /// Name of the boolean grid column that marks plays already in the library. The same
        /// constant creates the column through _gridIndicators and is the column
        /// UpdateLibraryIndicatorsInBackground writes, so both uses stay in step.
        /// </summary>
        private const string LibraryIndicatorColumn = "HudlIQ";
        /// <summary>
        /// Read live from the combo on every access. It is null whenever the combo's value is not a
        /// column-set object, for example the designer's placeholder strings before LoadColumnSets
        /// runs.
        /// </summary>
        private JALRITECColumnSet _selectedColumnSet => barEditItemColumnSets.EditValue as JALRITECColumnSet;
        /// <summary>
        /// Read live from the import-configuration combo; null when nothing of that type is
        /// selected.
        /// </summary>
        private PlayDiagramSettings _selectedConfiguration => barEditItemHudlIqImportConfigurations.EditValue as PlayDiagramSettings;

        // The selected tree node, which drives the grid.
        private HudlIqGame _currentGame;
        /// <summary>
        /// Together with _currentGame this is the grid's scope. Root true means the whole pick
        /// (passed to the controller as a null game), and a non-null game means that game alone.
        /// Root false with a null game means nothing is selected, so refresh and export do nothing.
        /// </summary>
        private bool _currentIsRoot;
        /// <summary>
        /// Limits the automatic game-selection prompt in ViewActivated to the first activation of
        /// this page instance.
        /// </summary>
        private bool _firstOpenHandled = false;
        /// <summary>
        /// PickKey of the pick the tree was last built from. It stays null until the first
        /// LoadTree, which guarantees the first activation builds the tree.
        /// </summary>
        private string _loadedPickKey;

        /// <summary>
        /// Passed to both ApplyColumnSet and Play.ToDataTable, so the grid layout and each data
        /// table carry the same extra indicator column.
        /// </summary>
        private readonly List<GridIndicator> _gridIndicators = new List<GridIndicator>
        {
            new GridIndicator
            {
                ColumnName = LibraryIndicatorColumn,
                Caption = "Hudl IQ",
                Width = 35,
                DataType = typeof(bool),
                Image = HudlIqImages.GridIcon
            }
        };

        // Right-click actions on the games tree. Built and attached in the ctor (after InitializeComponent).
        private readonly PopupMenu _popupMenuTreeList;
        private readonly BarButtonItem _refreshItem;
        private readonly BarButtonItem _importDiagramsItem;

        /// <summary>
        /// Order matters here. InitializeComponent must create barManager and the tree before the
        /// popup menu is attached to them, and the controller must be resolved before its
        /// PartnerName is used to look up settings. With no saved settings, the sort option and
        /// media captions keep their designer defaults.
        /// </summary>
        public HudlIqPage(MultiViewControl multiViewControl)
        {
            InitializeComponent();
            _multiViewControl = multiViewControl;
            _partnerController = ServiceRegistry.Get<IHudlIqController>();
            // IHudlIqController converts to IIntegrationController here, so no second lookup is
            // needed.
            _integrationController = _partnerController;

            // initialize settings
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
            {
                freqGridControl.FreqSortOnColumnClick = settings.FreqSortOnColumnClick;
                barButtonItemMediaToAdd.Hint = settings.SelectedMediaTypesAsString;
                barStaticItemSelectedMedia.Caption = settings.SelectedMediaTypesAsString;
            }

            // Right-click actions on the games tree.
            _refreshItem = new BarButtonItem(barManager, "Refresh");
            _refreshItem.ItemClick += barButtonItemRefresh_ItemClick;
            // Passing barManager to the constructor registers these code-built items with the same
            // manager as the designer items.
            _importDiagramsItem = new BarButtonItem(barManager, "Import Hudl IQ Play Diagrams");
            _importDiagramsItem.ItemClick += barButtonItemImportHudlIqPlayDiagrams_ItemClick;

            _popupMenuTreeList = new PopupMenu(barManager);
            _popupMenuTreeList.AddItem(_refreshItem);
            // BeginGroup draws a separator between Refresh and the import item.
            _popupMenuTreeList.AddItem(_importDiagramsItem).BeginGroup = true;
            _popupMenuTreeList.BeforePopup += popupMenuTreeList_BeforePopup;
            // Binding the menu through the bar manager makes a right-click on the tree raise
            // BeforePopup before anything is shown.
            barManager.SetPopupContextMenu(hudlIqTreeListControl, _popupMenuTreeList);
        }

        /// <summary>
        /// Runs before every right-click menu. Cancelling suppresses the whole menu. The import
        /// item's visibility is recomputed each time from the grid: zero rows hides it, three rows
        /// shows it.
        /// </summary>
        private void popupMenuTreeList_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only show the menu once the team or a game is selected.
            if (!hudlIqTreeListControl.HasSelection)
            {
                e.Cancel = true;
                return;
            }

            // Show diagram import only if the data grid has information.
            _importDiagramsItem.Visibility = freqGridControl.GetAllRows().Length > 0
                ? BarItemVisibility.Always
                : BarItemVisibility.Never;
        }

        private void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Clears what the controller holds for the current scope (null at the root), so
                // the reload reflects the next GetPlays result rather than the earlier one.
                _partnerController.ClearPlays(_currentIsRoot ? null : _currentGame);
                RefreshGridData();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Refreshing Hudl IQ Plays", ex);
            }

        }

        /// <summary>
        /// Three gates must pass before importing: "HudlIq" settings must exist, they must be
        /// HudlIqSettings, and the options form must return true. Failing any of them returns
        /// silently. The plays sent come from every grid row, not just the selected ones.
        /// </summary>
        private void barButtonItemImportHudlIqPlayDiagrams_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Ask for the Hudl IQ import options, then hand off.
                if (!ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("HudlIq", out var settings)
                    || !(settings is HudlIqSettings hudlIqSettings)
                    || !ImportLANTATRAPlayDiagramsForm.TryGetHudlIqImportOptions(hudlIqSettings, _partnerController.DocumentName, out var selectInPresentation, out var preserveFormatting))
                {
                    return;
                }

                // If the import needs an open document and none is active, the user may have closed it.
                // Offer to create a new one.
                if (selectInPresentation && ServiceRegistry.TryGet<IDrawingController>(out var dc) && !dc.HasActiveDocument)
                {
                    // Declining the prompt cancels the whole import, not only the new-document
                    // step.
                    if (XtraMessageBox.Show(
                            $"There is no open {_partnerController.DocumentName} to add the plays to.  Would you like to create a new one?",
                            "Import Hudl IQ Play Diagrams", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }

                    // If no document can be created, the user is warned and nothing is imported.
                    if (!dc.TryCreateActiveDocument())
                    {
                        ServiceRegistry.AlertService.ShowWarning($"A new {_partnerController.DocumentName} could not be created.", "Operation Failed");
                        return;
                    }
                }

                // The cursor is reset in the finally block, so an exception from ImportDiagrams
                // still restores it before the outer catch reports the error.
                Cursor = Cursors.WaitCursor;
                try
                {
                    _partnerController.ImportDiagrams(Play.ToPlays(freqGridControl.GetAllRows()), selectInPresentation, preserveFormatting);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }

                // Imported plays are now in the shared media library — refresh the indicator paint.
                UpdateLibraryIndicatorsInBackground(freqGridControl.GetDataTable());
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Importing Hudl IQ Play Diagrams", ex);
            }
        }

        /// <summary>
        /// Called by the multi-view host each time the page is shown. barManager.Form is re-pointed
        /// first so bar popups and shortcuts belong to the form that hosts the page now. Column
        /// sets load before the first-open check because the prompt depends on a column set being
        /// selected.
        /// </summary>
        public override void ViewActivated()
        {
            barManager.Form = this.FindForm();
            LoadColumnSets();
            LoadImportConfigurations();
            LoadTreeIfPickChanged();

            // First open only: if no team/games are selected, go straight to game
            // selection. Later switches just show the current tree; Select Games...
            // is always available for changing selection.
            if (!_firstOpenHandled)
            {
                // Set before the check, so a pick that still has no games does not re-prompt on
                // later activations.
                _firstOpenHandled = true;
                // Prompts only when a column set exists and the pick is missing or has no games. A
                // saved pick with games just shows its tree.
                if (_selectedColumnSet != null && (_partnerController.Pick == null || !_partnerController.Pick.HasGames))
                {
                    PostSelectGames();
                }
            }
        }

        /// <summary>
        /// Either branch runs SelectGamesSafe later from the message loop, never synchronously
        /// inside ViewActivated.
        /// </summary>
        private void PostSelectGames()
        {
            // SelectGames opens a modal form; defer it until our handle exists so the
            // dialog gets a valid owner and the tab is visibly active first.
            if (IsHandleCreated)
                BeginInvoke(new Action(SelectGamesSafe));
            else
                HandleCreated += OnHandleCreatedSelectGames;
        }

        private void OnHandleCreatedSelectGames(object sender, EventArgs e)
        {
            // Detaches itself first, so the prompt is posted only once even if the handle is
            // recreated later.
            HandleCreated -= OnHandleCreatedSelectGames;
            BeginInvoke(new Action(SelectGamesSafe));
        }

        /// <summary>
        /// Entry point for both the posted prompt and the button. Exceptions from the dialog are
        /// reported instead of escaping to the message loop.
        /// </summary>
        private void SelectGamesSafe()
        {
            try { SelectGames(); }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting Hudl IQ Games", ex);
            }
        }

        /// <summary>Identity of the persisted pick, captured when the tree was last built.</summary>
        private static string PickKey(HudlIqPick pick)
        {
            // A null pick maps to the empty string. That still differs from the initial null
            // _loadedPickKey, so a null pick builds the tree once.
            if (pick == null) return string.Empty;
            // Game ids are joined in list order, so the same games in a different order produce a
            // different key and trigger a rebuild.
            var gameIds = pick.Games == null ? string.Empty : string.Join(",", pick.Games.Select(g => g.GameId));
            // Example: team 12, side Offense, season 5, games 7 and 9 gives "12|Offense|5|7,9".
            return $"{pick.TeamId}|{pick.SideOfBall}|{pick.SeasonId}|{gameIds}";
        }

        /// <summary>
        /// Rebuild the tree only when the saved pick has changed since it was built, so
        /// switching back to the Hudl IQ tab shows the tree as-is.
        /// </summary>
        private void LoadTreeIfPickChanged()
        {
            var pick = _partnerController.Pick;
            var key = PickKey(pick);
            // Skips the rebuild only when a tree was built before and the keys match. A change to
            // team, side, season or game list rebuilds.
            if (_loadedPickKey != null && _loadedPickKey == key) return;
            LoadTree(pick);
        }

        private void LoadTree(HudlIqPick pick)
        {
            // The key is recorded after LoadPick returns, so if LoadPick throws, the next
            // activation tries again.
            hudlIqTreeListControl.LoadPick(pick);
            _loadedPickKey = PickKey(pick);
        }

        /// <summary>
        /// With no saved column sets it opens the column-set manager instead of filling the combo.
        /// That manager calls back into LoadColumnSets after a successful change.
        /// </summary>
        private void LoadColumnSets()
        {
            try
            {
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
                {
                    if (!settings.ColumnSets.Any())
                    {
                        ManageColumnSets();
                    }
                    else
                    {
                        // Captured before the items are cleared, so the user's current choice
                        // survives the reload.
                        var currentSelection = barEditItemColumnSets.EditValue as JALRITECColumnSet;
                        repositoryItemComboBoxColumnSets.Items.Clear();
                        repositoryItemComboBoxColumnSets.Items.AddRange(settings.ColumnSets.ToArray());

                        // Matched by name, and the object from the settings list becomes the
                        // value, so the combo's value is always one of its items.
                        if (currentSelection != null && settings.ColumnSets.Any(x => x.Name == currentSelection.Name))
                            barEditItemColumnSets.EditValue = settings.ColumnSets.First(x => x.Name == currentSelection.Name);
                        else
                        {
                            // Falls back to the saved name, compared case-insensitively, and then
                            // to the first set. Example: saved "Base" matches a set named "BASE".
                            var savedColumnSet = settings.ColumnSets.FirstOrDefault(x => x.Name.Equals(settings.SelectedColumnSet, StringComparison.InvariantCultureIgnoreCase));
                            // Assigning a different EditValue raises EditValueChanged, which saves
                            // the name and rebuilds the grid's columns and data.
                            barEditItemColumnSets.EditValue = savedColumnSet ?? settings.ColumnSets.First();
                        }

                        // ForceInitialize creates the bar links so the combo's first link exists
                        // before Focus is called on it.
                        barManager.ForceInitialize();
                        barEditItemColumnSets.Links.FirstOrDefault()?.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Column Sets", ex);
            }
        }

        /// <summary>
        /// Leaves the grid untouched with no column set. Otherwise the grid's columns, including
        /// the indicator column, are rebuilt from the set.
        /// </summary>
        private void LoadGridColumns()
        {
            if (_selectedColumnSet == null) return;

            try
            {
                Cursor = Cursors.WaitCursor;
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

        /// <summary>
        /// Does nothing until the tree has raised a selection. At the root it passes null, so every
        /// game of the pick is loaded.
        /// </summary>
        private void RefreshGridData()
        {
            if (_currentIsRoot || _currentGame != null)
                LoadGridData(_currentIsRoot ? null : _currentGame);
        }

        /// <summary>
        /// Takes the column set straight from the combo, so with no set the grid keeps its old
        /// data. The header shows the game's name, or the pick's root name when game is null.
        /// </summary>
        private void LoadGridData(HudlIqGame game)
        {
            var selectedColumnSet = barEditItemColumnSets.EditValue as JALRITECColumnSet;
            if (selectedColumnSet == null) return;

            Cursor = Cursors.WaitCursor;

            try
            {
                barHeaderItemCutupName.Caption = game?.Name ?? _partnerController.Pick?.RootName;
                var plays = _partnerController.GetPlays(game);
                // Rows get the set's columns plus the indicator column, which the background
                // update then fills.
                var dataTable = Play.ToDataTable(plays, selectedColumnSet, _gridIndicators);

                freqGridControl.SetData(dataTable);
                // Stamping starts after SetData, so the plays appear without waiting for the
                // library query.
                UpdateLibraryIndicatorsInBackground(dataTable);               
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Hudl IQ Plays", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void SelectGames()
        {
            // Only a confirmed selection changes state. On cancel the tree, grid and scope stay as
            // they were.
            if (_partnerController.SelectGames())
            {
                // The pick changed — rebuild the tree and show a fresh empty grid until
                // the user picks a node.
                _currentGame = null;
                _currentIsRoot = false;
                // An empty DataTable with no columns clears the grid until a node is chosen.
                freqGridControl.SetData(new DataTable());
                // LoadTree also records the pick key, so the next ViewActivated does not rebuild
                // the same pick again.
                LoadTree(_partnerController.Pick);
            }
        }

        // Safe wrapper for the Select Games button — opens the same selection dialog.
        private void btnSelectGames_Click(object sender, EventArgs e) => SelectGamesSafe();

        // Tree selection drives the grid: the root loads without a game, a game node
        // loads that game alone.
        private void hudlIqTreeListControl_GameSelected(object sender, HudlIqTreeListControl.GameSelectedEventArgs e)
        {
            // Stored before loading, so later refresh, add and export calls use the same scope as
            // the grid.
            _currentGame = e.Game;
            _currentIsRoot = e.IsRoot;
            LoadGridData(e.IsRoot ? null : e.Game);
        }

        /// <summary>
        /// Captions are re-read from the same settings object after the form returns true, so they
        /// show the media types it now holds.
        /// </summary>
        private void barButtonItemMediaToAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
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
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting Media to Add", ex);
            }
        }

        private void barButtonItemColumnSets_ItemClick(object sender, ItemClickEventArgs e)
        {
            ManageColumnSets();
        }

        /// <summary>
        /// Reloads the combo and the grid only when the manager form reports a change.
        /// LoadColumnSets runs first, so the refresh uses the reloaded selection.
        /// </summary>
        private void ManageColumnSets()
        {
            try
            {
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
                {
                    if (IntegrationColumnSetsForm.ManageColumnSets(_integrationController, _selectedColumnSet, settings))
                    {
                        LoadColumnSets();
                        RefreshGridData();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Managing Column Sets", ex);
            }
        }

        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // After the generic settings form confirms, only the frequency-sort option is
                // applied back to the grid here.
                if (IntegrationSettingsForm.OpenForm(_integrationController.PartnerName))
                {
                    // Update settings
                    if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
                    {
                        freqGridControl.FreqSortOnColumnClick = settings.FreqSortOnColumnClick;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Opening Hudl IQ Settings", ex);
            }
        }

        private void barButtonItemClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Hides the page through the integration UI controller using
                // ExtensionTypes.PartnerId. Nothing happens if that controller is not registered.
                if (ServiceRegistry.TryGet<IIntegrationUIController>(out var multiViewController))
                {
                    multiViewController.Hide(ExtensionTypes.PartnerId);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Closing Hudl IQ", ex);
            }
        }

        /// <summary>
        /// Fires on every value change, including assignments from LoadColumnSets. It saves the
        /// selected name (null when cleared), then rebuilds columns before reloading data so the
        /// new table matches the new layout.
        /// </summary>
        private void barEditItemColumnSets_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Update persisted settings
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
                {
                    settings.SelectedColumnSet = _selectedColumnSet?.Name;
                    settings.Save();
                }

                LoadGridColumns();
                RefreshGridData();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Changing Column Set", ex);
            }
        }

        private void freqGridControl_DoubleClick(object sender, EventArgs e)
        {
            // Sends the grid's current selection through the same path the Add Selected button
            // uses.
            AddPlayMediaTypes(freqGridControl.GetSelectedRows());
        }

        /// <summary>
        /// The source name is the selected game's name, or the pick's root name when no game is
        /// set. An empty angle list and a null last argument are passed to AddMedia. On failure it
        /// returns from the catch, so the library is re-read only after a successful add.
        /// </summary>
        private void AddPlayMediaTypes(DataRow[] rows)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Selected node name, or the team name when the root is selected.
                _integrationController.AddMedia(_currentGame?.Name ?? _partnerController.Pick?.RootName, rows, new List<JALRITECColumnSet.JALRITECAngle>(), null);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Adding Hudl IQ Media", ex);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Added plays are now in the shared media library — refresh the indicator paint.
            UpdateLibraryIndicatorsInBackground(freqGridControl.GetDataTable());
        }

        /// <summary>
        /// Stamps the 'Hudl IQ' column of every row with whether its play id is in the shared media
        /// library. The library query runs on a background thread; the per-row stamping and cell
        /// paint then happen on the UI thread.
        /// </summary>
        private void UpdateLibraryIndicatorsInBackground(DataTable table)
        {
            // Returns when the table is null or has no indicator column, for example the
            // column-less table SelectGames sets.
            if (table == null || !table.Columns.Contains(LibraryIndicatorColumn)) return;

            // The library query runs on a thread-pool thread, so the UI stays responsive while it
            // runs.
            Task.Run(() =>
            {
                ISet<string> ids;
                try
                {
                    // A single snapshot of the library's ids; every row is matched against this
                    // set rather than queried on its own.
                    ids = _partnerController.GetLibraryPlayIds();
                }
                catch (Exception ex)
                {
                    // Informational only — an unreadable library leaves the column as it is rather than erroring.
                    ServiceRegistry.AddInLogService.AddWarning("Hudl IQ: could not read the library for the grid check column: " + ex.Message);
                    return;
                }

                // Checked on the worker because BeginInvoke needs a live handle. If the page was
                // closed meanwhile, the result is dropped.
                if (!IsHandleCreated || IsDisposed) return;
                // Row writes are marshalled to the UI thread because the table is bound to the
                // grid.
                BeginInvoke(new Action(() =>
                {
                    foreach (DataRow row in table.Rows)
                    {
                        try
                        {
                            var play = Play.ToPlay(row);
                            // Example: a row whose play id is in the set gets true. A row with an
                            // empty id, or an id not in the set, gets false.
                            row[LibraryIndicatorColumn] = play != null && !string.IsNullOrEmpty(play.Id) && ids.Contains(play.Id);
                        }
                        catch
                        {
                            // Skip unparseable rows; nothing to indicate for them.
                        }
                    }
                }));
            });
        }

        private void barButtonItemAddSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedRows = freqGridControl.GetSelectedRows();
            // Warns instead of calling AddMedia with nothing to add.
            if (selectedRows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Please select at least one play to add.", "No Plays Selected");
                return;
            }

            AddPlayMediaTypes(selectedRows);
        }

        private void barButtonItemAddAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            var allRows = freqGridControl.GetAllRows();
            // An empty grid, for example before any node is chosen, only shows a warning.
            if (allRows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("There are no plays to add.", "No Plays Available");
                return;
            }

            AddPlayMediaTypes(allRows);
        }

        /// <summary>
        /// Requires a chosen scope. The dialog supplies the file path, and the export settings
        /// decide between all rows or only the selected ones, and between every integration column
        /// or only the selected set's columns. The file is written only when an export service is
        /// registered.
        /// </summary>
        private void barButtonItemExportToExcel_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Need a node selected — otherwise the export would write an empty table.
                if (!_currentIsRoot && _currentGame == null)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select the team or a game to export.", "Nothing Selected");
                    return;
                }

                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out var settings))
                {
                    // Default file-name prefix: the game's name, or the pick's root name at the
                    // root.
                    var fileNamePrefix = _currentGame?.Name ?? _partnerController.Pick?.RootName;

                    if (ExportGridDataForm.ShowExportForm(settings, fileNamePrefix, out var filePath))
                    {
                        var rows = settings.ExportPlayDataSettings.ExportAllRecords ? freqGridControl.GetAllRows() : freqGridControl.GetSelectedRows();
                        var plays = Play.ToPlays(rows);
                        // Every integration column is converted with ToJALRITECColumn so both
                        // branches produce the same column type.
                        var columns = settings.ExportPlayDataSettings.ExportAllColumns ? _integrationController.Columns.Select(x => x.ToJALRITECColumn()).ToList() : _selectedColumnSet.Columns.ToList();
                        var dataTable = Play.ToDataTable(plays, columns, rows, settings.ExportPlayDataSettings.ExportFieldName);

                        if (ServiceRegistry.TryGet<IExportDataTableService>(out var service))
                        {
                            try
                            {
                                Cursor = Cursors.WaitCursor;
                                // The table name is the file name without its extension; for
                                // example, plays.xlsx gives plays.
                                service.WriteDataTable(filePath, Path.GetFileNameWithoutExtension(filePath), dataTable);
                                ServiceRegistry.AlertService.ShowSuccess($"Play data exported successfully to {filePath}.", "Export Successful");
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
            try
            {
                // Runs only when a playbook controller is registered; otherwise the click does
                // nothing.
                if (ServiceRegistry.TryGet<Playbook.Interfaces.IPlaybookController>(out var playbookController))
                {
                    playbookController.PrepareToPresent();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Preparing to Present", ex);
            }
        }

        private void barButtonItemPrepareForOffline_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Same pattern as Prepare and Present: it delegates to the playbook controller
                // only when one is registered.
                if (ServiceRegistry.TryGet<Playbook.Interfaces.IPlaybookController>(out var playbookController))
                {
                    playbookController.PrepareForOffline();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Preparing for Offline", ex);
            }
        }

        /// <summary>
        /// Fills the configuration combo from the manager's "HudlIq" entry and selects the
        /// controller's current configuration. If the manager or entry is missing, the combo keeps
        /// its items.
        /// </summary>
        private void LoadImportConfigurations()
        {
            try
            {
                if (ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var diagramConfigurationManager)
                    && diagramConfigurationManager.TryGetDiagramConfigurations("HudlIq", out var diagramConfigurations))
                {
                    repositoryItemComboBoxHudlIqSettings.Items.Clear();
                    repositoryItemComboBoxHudlIqSettings.Items.AddRange(diagramConfigurations.PlayDiagramSettings);
                    // Assigning EditValue can raise EditValueChanged, which writes this
                    // configuration's name back to settings.
                    barEditItemHudlIqImportConfigurations.EditValue = _partnerController.SelectedConfiguration;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Hudl IQ Import Configurations", ex);
            }
        }

        /// <summary>
        /// Saves the selected configuration name, or null when cleared, into HudlIqSettings.
        /// Settings of any other type are left unchanged.
        /// </summary>
        private void barEditItemHudlIqImportConfigurations_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Update persisted settings
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("HudlIq", out var settings) && settings is HudlIqSettings hudlIqSettings)
                {
                    hudlIqSettings.SelectedPlayDiagramSetting = _selectedConfiguration?.Name;
                    hudlIqSettings.Save();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Saving the Hudl IQ Import Configuration", ex);
            }
        }

        private void EditImportConfigurations()
        {
            try
            {
                if (ServiceRegistry.TryGet<IDiagramConfigurationManager>(out var diagramConfigurationManager)
                    && diagramConfigurationManager.TryGetDiagramConfigurations("HudlIq", out var configs))
                {
                    // Reloads the combo from the manager only when the edit form reports a change.
                    if (ImportDiagramConfigurationsForm.TryUpdateDiagramConfigurations(configs, _selectedConfiguration, "Hudl IQ", true, out var updatedConfigurations))
                    {
                        LoadImportConfigurations();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Editing Hudl IQ Import Configurations", ex);
            }
        }

        private void barButtonItemHudlIq_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The drop-down button's own click opens the same configuration editor as its menu
            // item.
            EditImportConfigurations();
        }

        private void barButtonItemHudlIqImportProfiles_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditImportConfigurations();
        }

        private void barButtonItemHudlIqSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                HudlIqSettingsForm.TryUpdateSettings();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Opening Hudl IQ Settings", ex);
            }
        }

        /// <summary>
        /// Shows only diagrams that have SVG text, each titled with its name and play id. A null
        /// result from the controller counts as no diagrams and produces the warning.
        /// </summary>
        private void barButtonItemHudlIqViewPlayDiagram_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var selectedRows = freqGridControl.GetSelectedRows();
                if (selectedRows.Length == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select at least one play to view.", "No Plays Selected");
                    return;
                }

                var diagrams = _partnerController.GetDiagrams(Play.ToPlays(selectedRows)) ?? new List<HudlIqDiagram>();
                var diagramsWithSvg = diagrams.Where(d => !string.IsNullOrEmpty(d.Svg)).ToList();
                if (diagramsWithSvg.Count == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning("Hudl IQ has no diagram for the selected plays.", "No Diagrams");
                    return;
                }

                SVGViewerForm.ShowSVG(
                    diagramsWithSvg.Select(d => new KeyValuePair<string, string>($"{d.Name} {d.PlayId}", d.Svg)),
                    "Hudl IQ");
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Viewing Hudl IQ Play Diagrams", ex);
            }
        }

        private void barButtonItemExportHudlIqPlayDiagrams_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!ServiceRegistry.TryGet<IPFFDiagramExportController>(out var exportController)
                    || !ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("HudlIq", out var settings)
                    || !(settings is HudlIqSettings hudlIq))
                {
                    ServiceRegistry.AlertService.ShowWarning("Hudl IQ play diagram export is not available.", "Operation Failed");
                    return;
                }

                // Export settings are created on first use; the context's SaveSettings delegate
                // (hudlIq.Save) persists them.
                if (hudlIq.DiagramExport == null) hudlIq.DiagramExport = new LANTATRADiagramExportSettings();

                // The grid's selected column set, falling back to the integration's matching set.
                var columnSet = _selectedColumnSet
                    ?? hudlIq.ColumnSets?.FirstOrDefault(x => string.Equals(x.Name, hudlIq.SelectedColumnSet, StringComparison.InvariantCultureIgnoreCase))
                    ?? hudlIq.ColumnSets?.FirstOrDefault();

                // The column set is the combo's selection, then the set whose name matches the
                // saved one case-insensitively, then the first set, else null. A blank PlayIdKey
                // falls back to a fixed default key.
                exportController.ExportActiveDocument(new DiagramExportContext
                {
                    PartnerDisplayName = "Hudl IQ",
                    ColumnSetPartnerName = "Hudl IQ",
                    Settings = hudlIq.DiagramExport,
                    SaveSettings = hudlIq.Save,
                    PlayIdKey = string.IsNullOrWhiteSpace(hudlIq.PlayIdKey) ? "jalritec.scout.play_id" : hudlIq.PlayIdKey,
                    ColumnSet = columnSet
                });
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Exporting Hudl IQ Play Diagrams", ex);
            }

        }

        /// <summary>
        /// Designer container; Dispose releases it together with the page.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container only when disposing is true, then lets the base class
        /// release the rest.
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
        /// Designer-built layout. The left panel stacks the logo, the Select Games button and the
        /// tree, with the tree filling the rest. The right panel holds the grid, with the tools bar
        /// docked above and a vertical add bar on its right. Every designer event handler is wired
        /// here, so the handlers above are live once the constructor returns.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HudlIqPage));
            pictureEdit1 = new PictureEdit();
            splitContainerControl = new SplitContainerControl();
            hudlIqTreeListControl = new HudlIqTreeListControl();
            btnSelectGames = new SimpleButton();
            freqGridControl = new FrequencyGridControl();
            barManager = new BarManager();
            bar = new Bar();
            barHeaderItemCutupName = new BarHeaderItem();
            barButtonItemMediaToAdd = new BarButtonItem();
            barStaticItemSelectedMedia = new BarStaticItem();
            barButtonItemExportPlaybook = new BarButtonItem();
            popupMenuExport = new PopupMenu();
            barButtonItemExportToExcel = new BarButtonItem();
            barButtonItemPrepareAndPresent = new BarButtonItem();
            barButtonItemPrepareForOffline = new BarButtonItem();
            barEditItemColumnSets = new BarEditItem();
            repositoryItemComboBoxColumnSets = new RepositoryItemComboBox();
            barButtonItemColumnSets = new BarButtonItem();
            barButtonItemSettings = new BarButtonItem();
            barButtonItemClose = new BarButtonItem();
            barEditItemHudlIqImportConfigurations = new BarEditItem();
            repositoryItemComboBoxHudlIqSettings = new RepositoryItemComboBox();
            barButtonItemHudlIq = new BarButtonItem();
            popupMenuHudlIq = new PopupMenu();
            barButtonItemHudlIqImportProfiles = new BarButtonItem();
            barButtonItemHudlIqSettings = new BarButtonItem();
            barButtonItemHudlIqViewPlayDiagram = new BarButtonItem();
            barButtonItemExportHudlIqPlayDiagrams = new BarButtonItem();
            standaloneBarDockControl = new StandaloneBarDockControl();
            barAdd = new Bar();
            barButtonItemAddSelected = new BarButtonItem();
            barButtonItemAddAll = new BarButtonItem();
            standaloneBarDockControlAdd = new StandaloneBarDockControl();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection();
            ((ISupportInitialize)pictureEdit1.Properties).BeginInit();
            ((ISupportInitialize)splitContainerControl).BeginInit();
            ((ISupportInitialize)splitContainerControl.Panel1).BeginInit();
            splitContainerControl.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl.Panel2).BeginInit();
            splitContainerControl.Panel2.SuspendLayout();
            splitContainerControl.SuspendLayout();
            ((ISupportInitialize)freqGridControl).BeginInit();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)popupMenuExport).BeginInit();
            ((ISupportInitialize)repositoryItemComboBoxColumnSets).BeginInit();
            ((ISupportInitialize)repositoryItemComboBoxHudlIqSettings).BeginInit();
            ((ISupportInitialize)popupMenuHudlIq).BeginInit();
            ((ISupportInitialize)svgImageCollection).BeginInit();
            SuspendLayout();
            // 
            // pictureEdit1
            // 
            pictureEdit1.Dock = DockStyle.Top;
            pictureEdit1.EditValue = resources.GetObject("pictureEdit1.EditValue");
            pictureEdit1.Location = new Point(0, 0);
            pictureEdit1.Name = "pictureEdit1";
            pictureEdit1.Properties.AllowFocused = false;
            pictureEdit1.Properties.Appearance.BackColor = Color.Transparent;
            pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            pictureEdit1.Properties.BorderStyle = BorderStyles.NoBorder;
            pictureEdit1.Properties.PictureAlignment = ContentAlignment.MiddleLeft;
            pictureEdit1.Properties.ShowCameraMenuItem = CameraMenuItemVisibility.Auto;
            pictureEdit1.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.ShowMenu = false;
            pictureEdit1.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.SizeMode = PictureSizeMode.Zoom;
            pictureEdit1.Size = new Size(300, 35);
            pictureEdit1.TabIndex = 0;
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = DockStyle.Fill;
            splitContainerControl.Location = new Point(0, 0);
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Panel1.Controls.Add(hudlIqTreeListControl);
            splitContainerControl.Panel1.Controls.Add(btnSelectGames);
            splitContainerControl.Panel1.Controls.Add(pictureEdit1);
            splitContainerControl.Panel1.Text = "Panel1";
            splitContainerControl.Panel2.Controls.Add(freqGridControl);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControlAdd);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControl);
            splitContainerControl.Panel2.Text = "Panel2";
            splitContainerControl.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            splitContainerControl.Size = new Size(980, 279);
            splitContainerControl.SplitterPosition = 300;
            splitContainerControl.TabIndex = 1;
            // 
            // hudlIqTreeListControl
            // 
            hudlIqTreeListControl.Dock = DockStyle.Fill;
            hudlIqTreeListControl.Location = new Point(0, 71);
            hudlIqTreeListControl.Name = "hudlIqTreeListControl";
            hudlIqTreeListControl.Size = new Size(300, 208);
            hudlIqTreeListControl.TabIndex = 3;
            hudlIqTreeListControl.GameSelected += hudlIqTreeListControl_GameSelected;
            // 
            // btnSelectGames
            // 
            btnSelectGames.Dock = DockStyle.Top;
            btnSelectGames.Location = new Point(0, 35);
            btnSelectGames.Name = "btnSelectGames";
            btnSelectGames.Size = new Size(300, 36);
            btnSelectGames.TabIndex = 1;
            btnSelectGames.Text = "Select Games...";
            btnSelectGames.Click += btnSelectGames_Click;
            // 
            // freqGridControl
            // 
            freqGridControl.Dock = DockStyle.Fill;
            freqGridControl.FreqSortOnColumnClick = false;
            freqGridControl.Location = new Point(0, 32);
            freqGridControl.MenuManager = barManager;
            freqGridControl.Name = "freqGridControl";
            freqGridControl.Size = new Size(636, 247);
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
            barManager.Items.AddRange(new BarItem[]
            {
                barButtonItemSettings,
                barButtonItemColumnSets,
                barButtonItemMediaToAdd,
                barEditItemColumnSets,
                barButtonItemClose,
                barHeaderItemCutupName,
                barStaticItemSelectedMedia,
                barButtonItemExportPlaybook,
                barButtonItemPrepareAndPresent,
                barButtonItemPrepareForOffline,
                barButtonItemExportToExcel,
                barButtonItemAddSelected,
                barButtonItemAddAll,
                barEditItemHudlIqImportConfigurations,
                barButtonItemHudlIq,
                barButtonItemHudlIqImportProfiles,
                barButtonItemHudlIqSettings,
                barButtonItemHudlIqViewPlayDiagram,
                barButtonItemExportHudlIqPlayDiagrams
            });
            barManager.MaxItemId = 29;
            barManager.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemComboBoxColumnSets, repositoryItemComboBoxHudlIqSettings });
            // 
            // bar
            // 
            bar.BarName = "Tools";
            bar.CanDockStyle = BarCanDockStyle.Standalone;
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = BarDockStyle.Standalone;
            bar.FloatLocation = new Point(618, 141);
            bar.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(barHeaderItemCutupName),
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, barButtonItemMediaToAdd, "", false, true, true, 0, (System.Drawing.Image)null, BarItemPaintStyle.Standard, "", ""),
                new LinkPersistInfo(barStaticItemSelectedMedia, true),
                new LinkPersistInfo(barEditItemHudlIqImportConfigurations),
                new LinkPersistInfo(barButtonItemHudlIq),
                new LinkPersistInfo(barButtonItemExportPlaybook, true),
                new LinkPersistInfo(barEditItemColumnSets, true),
                new LinkPersistInfo(barButtonItemColumnSets),
                new LinkPersistInfo(barButtonItemSettings),
                new LinkPersistInfo(barButtonItemClose)
            });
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
            barButtonItemMediaToAdd.Description = "Select media to add to playbook";
            barButtonItemMediaToAdd.Hint = "Select media to add to playbook";
            barButtonItemMediaToAdd.Id = 2;
            barButtonItemMediaToAdd.Name = "barButtonItemMediaToAdd";
            barButtonItemMediaToAdd.ItemClick += barButtonItemMediaToAdd_ItemClick;
            // 
            // barStaticItemSelectedMedia
            // 
            barStaticItemSelectedMedia.Id = 7;
            barStaticItemSelectedMedia.Name = "barStaticItemSelectedMedia";
            // 
            // barEditItemHudlIqImportConfigurations
            // 
            barEditItemHudlIqImportConfigurations.Alignment = BarItemLinkAlignment.Right;
            barEditItemHudlIqImportConfigurations.Description = "Select the setting to use for Hudl IQ play drawings";
            barEditItemHudlIqImportConfigurations.Edit = repositoryItemComboBoxHudlIqSettings;
            barEditItemHudlIqImportConfigurations.Hint = "Select the setting to use for Hudl IQ play drawings";
            barEditItemHudlIqImportConfigurations.Id = 23;
            barEditItemHudlIqImportConfigurations.Name = "barEditItemHudlIqImportConfigurations";
            barEditItemHudlIqImportConfigurations.Size = new Size(200, 0);
            barEditItemHudlIqImportConfigurations.EditValueChanged += barEditItemHudlIqImportConfigurations_EditValueChanged;
            // 
            // repositoryItemComboBoxHudlIqSettings
            // 
            repositoryItemComboBoxHudlIqSettings.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemComboBoxHudlIqSettings.Name = "repositoryItemComboBoxHudlIqSettings";
            repositoryItemComboBoxHudlIqSettings.TextEditStyle = TextEditStyles.DisableTextEditor;
            // 
            // barButtonItemHudlIq
            // 
            barButtonItemHudlIq.Alignment = BarItemLinkAlignment.Right;
            barButtonItemHudlIq.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItemHudlIq.Caption = "Hudl IQ Settings";
            barButtonItemHudlIq.Description = "Hudl IQ Import Settings";
            barButtonItemHudlIq.DropDownControl = popupMenuHudlIq;
            barButtonItemHudlIq.Hint = "Hudl IQ Import Settings";
            barButtonItemHudlIq.Id = 24;
            barButtonItemHudlIq.ImageOptions.ImageIndex = 20;
            barButtonItemHudlIq.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemHudlIq.Name = "barButtonItemHudlIq";
            barButtonItemHudlIq.ItemClick += barButtonItemHudlIq_ItemClick;
            // 
            // popupMenuHudlIq
            // 
            popupMenuHudlIq.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(barButtonItemHudlIqImportProfiles),
                new LinkPersistInfo(barButtonItemHudlIqSettings),
                new LinkPersistInfo(barButtonItemHudlIqViewPlayDiagram),
                new LinkPersistInfo(barButtonItemExportHudlIqPlayDiagrams, true)
            });
            popupMenuHudlIq.Manager = barManager;
            popupMenuHudlIq.Name = "popupMenuHudlIq";
            // 
            // barButtonItemHudlIqImportProfiles
            // 
            barButtonItemHudlIqImportProfiles.Caption = "Manage Import Configurations";
            barButtonItemHudlIqImportProfiles.Id = 25;
            barButtonItemHudlIqImportProfiles.ImageOptions.ImageIndex = 19;
            barButtonItemHudlIqImportProfiles.Name = "barButtonItemHudlIqImportProfiles";
            barButtonItemHudlIqImportProfiles.ItemClick += barButtonItemHudlIqImportProfiles_ItemClick;
            // 
            // barButtonItemHudlIqSettings
            // 
            barButtonItemHudlIqSettings.Caption = "Hudl IQ Settings";
            barButtonItemHudlIqSettings.Id = 26;
            barButtonItemHudlIqSettings.ImageOptions.ImageIndex = 20;
            barButtonItemHudlIqSettings.Name = "barButtonItemHudlIqSettings";
            barButtonItemHudlIqSettings.ItemClick += barButtonItemHudlIqSettings_ItemClick;
            // 
            // barButtonItemHudlIqViewPlayDiagram
            // 
            barButtonItemHudlIqViewPlayDiagram.Caption = "View Hudl IQ Play Diagram";
            barButtonItemHudlIqViewPlayDiagram.Id = 27;
            barButtonItemHudlIqViewPlayDiagram.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemHudlIqViewPlayDiagram.ImageOptions.SvgImage");
            barButtonItemHudlIqViewPlayDiagram.ImageOptions.SvgImageSize = new Size(16, 16);
            barButtonItemHudlIqViewPlayDiagram.Name = "barButtonItemHudlIqViewPlayDiagram";
            barButtonItemHudlIqViewPlayDiagram.ItemClick += barButtonItemHudlIqViewPlayDiagram_ItemClick;
            // 
            // barButtonItemExportHudlIqPlayDiagrams
            // 
            barButtonItemExportHudlIqPlayDiagrams.Caption = "Export Hudl IQ Play Diagrams";
            barButtonItemExportHudlIqPlayDiagrams.Id = 28;
            barButtonItemExportHudlIqPlayDiagrams.ImageOptions.ImageIndex = 16;
            barButtonItemExportHudlIqPlayDiagrams.ImageOptions.SvgImageSize = new Size(16, 16);
            barButtonItemExportHudlIqPlayDiagrams.Name = "barButtonItemExportHudlIqPlayDiagrams";
            barButtonItemExportHudlIqPlayDiagrams.ItemClick += barButtonItemExportHudlIqPlayDiagrams_ItemClick;
            // 
            // barButtonItemExportPlaybook
            // 
            barButtonItemExportPlaybook.ActAsDropDown = true;
            barButtonItemExportPlaybook.Alignment = BarItemLinkAlignment.Right;
            barButtonItemExportPlaybook.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItemExportPlaybook.Caption = "Export";
            barButtonItemExportPlaybook.Description = "Export";
            barButtonItemExportPlaybook.DropDownControl = popupMenuExport;
            barButtonItemExportPlaybook.Hint = "Export";
            barButtonItemExportPlaybook.Id = 11;
            barButtonItemExportPlaybook.ImageOptions.ImageIndex = 9;
            barButtonItemExportPlaybook.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemExportPlaybook.Name = "barButtonItemExportPlaybook";
            // 
            // popupMenuExport
            // 
            popupMenuExport.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(barButtonItemExportToExcel),
                new LinkPersistInfo(barButtonItemPrepareAndPresent, true),
                new LinkPersistInfo(barButtonItemPrepareForOffline)
            });
            popupMenuExport.Manager = barManager;
            popupMenuExport.Name = "popupMenuExport";
            // 
            // barButtonItemExportToExcel
            // 
            barButtonItemExportToExcel.Caption = "Export Play Data";
            barButtonItemExportToExcel.Id = 15;
            barButtonItemExportToExcel.ImageOptions.ImageIndex = 13;
            barButtonItemExportToExcel.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemExportToExcel.Name = "barButtonItemExportToExcel";
            barButtonItemExportToExcel.ItemClick += barButtonItemExportToExcel_ItemClick;
            // 
            // barButtonItemPrepareAndPresent
            // 
            barButtonItemPrepareAndPresent.Caption = "Prepare and Present";
            barButtonItemPrepareAndPresent.Id = 12;
            barButtonItemPrepareAndPresent.ImageOptions.ImageIndex = 7;
            barButtonItemPrepareAndPresent.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemPrepareAndPresent.Name = "barButtonItemPrepareAndPresent";
            barButtonItemPrepareAndPresent.ItemClick += barButtonItemPrepareAndPresent_ItemClick;
            // 
            // barButtonItemPrepareForOffline
            // 
            barButtonItemPrepareForOffline.Caption = "Prepare for Offline";
            barButtonItemPrepareForOffline.Id = 13;
            barButtonItemPrepareForOffline.ImageOptions.ImageIndex = 6;
            barButtonItemPrepareForOffline.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemPrepareForOffline.Name = "barButtonItemPrepareForOffline";
            barButtonItemPrepareForOffline.ItemClick += barButtonItemPrepareForOffline_ItemClick;
            // 
            // barEditItemColumnSets
            // 
            barEditItemColumnSets.Alignment = BarItemLinkAlignment.Right;
            barEditItemColumnSets.Description = "Select column set";
            barEditItemColumnSets.Edit = repositoryItemComboBoxColumnSets;
            barEditItemColumnSets.Hint = "Select column set";
            barEditItemColumnSets.Id = 3;
            barEditItemColumnSets.Name = "barEditItemColumnSets";
            barEditItemColumnSets.Size = new Size(200, 0);
            barEditItemColumnSets.EditValueChanged += barEditItemColumnSets_EditValueChanged;
            // 
            // repositoryItemComboBoxColumnSets
            // 
            repositoryItemComboBoxColumnSets.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemComboBoxColumnSets.Items.AddRange(new object[] { "First", "Second", "Thrid" });
            repositoryItemComboBoxColumnSets.Name = "repositoryItemComboBoxColumnSets";
            repositoryItemComboBoxColumnSets.TextEditStyle = TextEditStyles.DisableTextEditor;
            // 
            // barButtonItemColumnSets
            // 
            barButtonItemColumnSets.Alignment = BarItemLinkAlignment.Right;
            barButtonItemColumnSets.Description = "Open column set manager";
            barButtonItemColumnSets.Hint = "Open column set manager";
            barButtonItemColumnSets.Id = 1;
            barButtonItemColumnSets.ImageOptions.ImageIndex = 4;
            barButtonItemColumnSets.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemColumnSets.Name = "barButtonItemColumnSets";
            barButtonItemColumnSets.ItemClick += barButtonItemColumnSets_ItemClick;
            // 
            // barButtonItemSettings
            // 
            barButtonItemSettings.Alignment = BarItemLinkAlignment.Right;
            barButtonItemSettings.Description = "Open settings";
            barButtonItemSettings.Hint = "Open settings";
            barButtonItemSettings.Id = 0;
            barButtonItemSettings.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemSettings.ImageOptions.SvgImage");
            barButtonItemSettings.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemSettings.Name = "barButtonItemSettings";
            barButtonItemSettings.ItemClick += barButtonItemSettings_ItemClick;
            // 
            // barButtonItemClose
            // 
            barButtonItemClose.Alignment = BarItemLinkAlignment.Right;
            barButtonItemClose.Description = "Close task pane";
            barButtonItemClose.Hint = "Close task pane";
            barButtonItemClose.Id = 4;
            barButtonItemClose.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItemClose.ImageOptions.SvgImage");
            barButtonItemClose.ImageOptions.SvgImageSize = new Size(16, 16);
            barButtonItemClose.Name = "barButtonItemClose";
            barButtonItemClose.ItemClick += barButtonItemClose_ItemClick;
            // 
            // standaloneBarDockControl
            // 
            standaloneBarDockControl.AutoSize = true;
            standaloneBarDockControl.CausesValidation = false;
            standaloneBarDockControl.Dock = DockStyle.Top;
            standaloneBarDockControl.Location = new Point(0, 0);
            standaloneBarDockControl.Manager = barManager;
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControl.Size = new Size(670, 32);
            standaloneBarDockControl.Text = "standaloneBarDockControl1";
            // 
            // barAdd
            // 
            barAdd.BarName = "Add Play Data";
            barAdd.DockCol = 0;
            barAdd.DockRow = 0;
            barAdd.DockStyle = BarDockStyle.Standalone;
            barAdd.FloatLocation = new Point(1240, 246);
            barAdd.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(barButtonItemAddSelected),
                new LinkPersistInfo(barButtonItemAddAll)
            });
            barAdd.OptionsBar.AllowQuickCustomization = false;
            barAdd.OptionsBar.DisableClose = true;
            barAdd.OptionsBar.DisableCustomization = true;
            barAdd.OptionsBar.DrawBorder = false;
            barAdd.OptionsBar.DrawDragBorder = false;
            barAdd.OptionsBar.UseWholeRow = true;
            barAdd.StandaloneBarDockControl = standaloneBarDockControlAdd;
            barAdd.Text = "Add Play Data";
            // 
            // barButtonItemAddSelected
            // 
            barButtonItemAddSelected.Caption = "Add Selected";
            barButtonItemAddSelected.Hint = "Add selected plays";
            barButtonItemAddSelected.Id = 16;
            barButtonItemAddSelected.ImageOptions.ImageIndex = 11;
            barButtonItemAddSelected.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemAddSelected.Name = "barButtonItemAddSelected";
            barButtonItemAddSelected.ItemClick += barButtonItemAddSelected_ItemClick;
            // 
            // barButtonItemAddAll
            // 
            barButtonItemAddAll.Caption = "Add All";
            barButtonItemAddAll.Hint = "Add all plays";
            barButtonItemAddAll.Id = 17;
            barButtonItemAddAll.ImageOptions.ImageIndex = 10;
            barButtonItemAddAll.ImageOptions.SvgImageSize = new Size(24, 24);
            barButtonItemAddAll.Name = "barButtonItemAddAll";
            barButtonItemAddAll.ItemClick += barButtonItemAddAll_ItemClick;
            // 
            // standaloneBarDockControlAdd
            // 
            standaloneBarDockControlAdd.AutoSize = true;
            standaloneBarDockControlAdd.CausesValidation = false;
            standaloneBarDockControlAdd.Dock = DockStyle.Right;
            standaloneBarDockControlAdd.IsVertical = true;
            standaloneBarDockControlAdd.Location = new Point(636, 32);
            standaloneBarDockControlAdd.Manager = barManager;
            standaloneBarDockControlAdd.Name = "standaloneBarDockControlAdd";
            standaloneBarDockControlAdd.Size = new Size(34, 247);
            standaloneBarDockControlAdd.Text = "standaloneBarDockControl1";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new Size(980, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 279);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new Size(980, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new Size(0, 279);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(980, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new Size(0, 279);
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("QwikCut-64", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.QwikCut-64"));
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
            svgImageCollection.Add("cloud-presentation-50", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.cloud-presentation-50"));
            svgImageCollection.Add("milenor-logo", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.milenor-logo"));
            svgImageCollection.Add("group", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.group"));
            svgImageCollection.Add("user", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.user"));
            svgImageCollection.Add("form", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.form"));
            svgImageCollection.Add("HudlIQ-64", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.HudlIQ-64"));
            // 
            // HudlIqPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "HudlIqPage";
            Size = new Size(980, 279);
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
            ((ISupportInitialize)popupMenuExport).EndInit();
            ((ISupportInitialize)repositoryItemComboBoxColumnSets).EndInit();
            ((ISupportInitialize)repositoryItemComboBoxHudlIqSettings).EndInit();
            ((ISupportInitialize)popupMenuHudlIq).EndInit();
            ((ISupportInitialize)svgImageCollection).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Designer fields. barManager owns all bar items and both popup menus, and each bar lists
        /// its items in its LinksPersistInfo order.
        /// </summary>
        private PictureEdit pictureEdit1;
        private SplitContainerControl splitContainerControl;
        private SimpleButton btnSelectGames;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private BarManager barManager;
        private Bar bar;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private StandaloneBarDockControl standaloneBarDockControl;
        private BarButtonItem barButtonItemSettings;
        private BarButtonItem barButtonItemColumnSets;
        private BarButtonItem barButtonItemMediaToAdd;
        private BarEditItem barEditItemColumnSets;
        private RepositoryItemComboBox repositoryItemComboBoxColumnSets;
        private BarButtonItem barButtonItemClose;
        /// <summary>
        /// The grid that every load, add, import and export in this page reads from or writes to.
        /// </summary>
        private FrequencyGridControl freqGridControl;
        private BarHeaderItem barHeaderItemCutupName;
        private BarStaticItem barStaticItemSelectedMedia;
        private BarButtonItem barButtonItemExportPlaybook;
        private PopupMenu popupMenuExport;
        private BarButtonItem barButtonItemPrepareAndPresent;
        private BarButtonItem barButtonItemPrepareForOffline;
        private StandaloneBarDockControl standaloneBarDockControlAdd;
        private Bar barAdd;
        private BarButtonItem barButtonItemExportToExcel;
        private BarButtonItem barButtonItemAddSelected;
        private BarButtonItem barButtonItemAddAll;
        /// <summary>
        /// Raises GameSelected, the only event that sets the grid's scope; the only other place
        /// that sets it is the reset in SelectGames.
        /// </summary>
        private HudlIqTreeListControl hudlIqTreeListControl;
        private BarEditItem barEditItemHudlIqImportConfigurations;
        private RepositoryItemComboBox repositoryItemComboBoxHudlIqSettings;
        private BarButtonItem barButtonItemHudlIq;
        private PopupMenu popupMenuHudlIq;
        private BarButtonItem barButtonItemHudlIqImportProfiles;
        private BarButtonItem barButtonItemHudlIqSettings;
        private BarButtonItem barButtonItemHudlIqViewPlayDiagram;
        private BarButtonItem barButtonItemExportHudlIqPlayDiagrams;

    }
}
