/*
 * Shows QwikCut play data for the controller's selected team and lets the user add plays as media.
 * Each activation reloads the team picker, the column-set combo and the library tree. Schedule
 * folders fetch their children on first expand, and focusing a game or playlist stores it in
 * _currentPlaylist and fills the frequency grid through the selected column set. The set lives
 * only in the combo's EditValue; its change handler saves the name to the partner settings and
 * rebuilds the grid. The add commands and a grid double-click pass rows, the playlist name and the
 * set's Angles to AddMedia.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;

using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;

using MileNor.Playbook.Core.Models;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;


namespace MileNor.Integrations.Core.Pages
{
    /// <summary>
    /// QwikCut side panel: a team picker and a schedule tree on the left, and a play-data grid with
    /// add and job commands on the right.
    /// </summary>
    public class QwikCutPage : MultiViewPage
    {
        readonly MultiViewControl _multiViewControl;
        /// <summary>
        /// Both controller fields hold the same object: the QwikCut interface serves teams,
        /// folders, play data and logout, while the general interface serves the partner name,
        /// media adds, the forms and the job log.
        /// </summary>
        IQwikCutController _partnerController = null;
        IIntegrationController _integrationController = null;

        /// <summary>
        /// Null when nothing is chosen or the combo holds something other than a JALRITECColumnSet,
        /// so every user of this property checks for null.
        /// </summary>
        JALRITECColumnSet _selectedColumnSet
            => barEditItemColumnSets.EditValue as JALRITECColumnSet;

        /// <summary>
        /// Last game or playlist shown in the grid; its name is the playlist name for adds.
        /// </summary>
        FolderDataQwikCut _currentPlaylist = null;

        /// <summary>
        /// Owns the bar manager created with it, so Dispose releases the bar manager.
        /// </summary>
        IContainer components = null;

        SplitContainerControl splitContainerControl;
        DictionaryComboBox cmbTeams;
        TreeList treeList;
        DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        BarManager barManager;
        Bar bar;
        Bar barAdd;
        BarDockControl barDockControlTop;
        BarDockControl barDockControlBottom;
        BarDockControl barDockControlLeft;
        BarDockControl barDockControlRight;
        StandaloneBarDockControl standaloneBarDockControl;
        StandaloneBarDockControl standaloneBarDockControlAdd;
        BarHeaderItem barHeaderItemCutupName;
        BarButtonItem barButtonItemMediaToAdd;
        BarStaticItem barStaticItemSelectedMedia;
        BarButtonItem barButtonItemViewJobStatus;
        BarButtonItem barButtonItemLogout;
        BarEditItem barEditItemColumnSets;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxColumnSets;
        BarButtonItem barButtonItemColumnSets;
        BarButtonItem barButtonItemSettings;
        BarButtonItem barButtonItemClose;
        BarButtonItem barButtonItemAddSelected;
        BarButtonItem barButtonItemAddAll;
        /// <summary>
        /// Its selected rows, or all of its rows, are what the add commands send.
        /// </summary>
        FrequencyGridControl freqGridControl;

        #region Constructor & OnLoad

        /// <summary>
        /// The QwikCut controller must already be registered with ServiceRegistry when the page is
        /// built.
        /// </summary>
        public QwikCutPage(MultiViewControl multiViewControl)
        {
            InitializeComponent();

            _multiViewControl = multiViewControl;

            _partnerController = ServiceRegistry.Get<IQwikCutController>();
            _integrationController = _partnerController;
        }

        /// <summary>
        /// Applies the partner's saved sort option and media summary to the grid and toolbar; with
        /// no settings entry, the designer defaults stay (hint "None", sorting off).
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
            {
                freqGridControl.FreqSortOnColumnClick = integrationSettings.FreqSortOnColumnClick;
                barButtonItemMediaToAdd.Hint = integrationSettings.SelectedMediaTypesAsString;
                barStaticItemSelectedMedia.Caption = integrationSettings.SelectedMediaTypesAsString;
            }
        }

        #endregion Constructor & OnLoad

        #region Private Methods

        /// <summary>
        /// Column sets are loaded before the tree, because RefreshGridData needs a selected set and
        /// does nothing when a game is focused without one.
        /// </summary>
        public override void ViewActivated()
        {
            // The designer binds the bar manager to the page itself; FindForm returns the hosting
            // form only once the page sits inside one, so the binding is redone here.
            barManager.Form = FindForm();

            LoadTeams();
            LoadColumnSets();
            LoadRoot();
        }

        void LoadTeams()
        {
            // A null Teams map becomes an empty list rather than failing.
            cmbTeams.SetItems(_partnerController.Teams ?? new Dictionary<string, string>());
            // Showing the controller's own team does not reload the tree, because the change
            // handler acts only when the value differs from SelectedTeam.
            cmbTeams.SelectedValue = _partnerController.SelectedTeam;
        }

        /// <summary>
        /// Fills the column-set combo from this partner's settings and restores the saved
        /// selection, else the first set.
        /// </summary>
        void LoadColumnSets()
        {
            try
            {
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
                {
                    if (!integrationSettings.ColumnSets.Any())
                    {
                        // If the manager reports a change, ManageColumnSets calls this method
                        // again, which then fills the combo.
                        ManageColumnSets();
                    }
                    else
                    {
                        // The set on screen wins over the saved name, so a reload after editing
                        // sets keeps the current pick; on the first load the combo is empty and
                        // the saved name is used.
                        var currentName = _selectedColumnSet?.Name ?? integrationSettings.SelectedColumnSet;

                        repositoryItemComboBoxColumnSets.Items.Clear();
                        repositoryItemComboBoxColumnSets.Items.AddRange(integrationSettings.ColumnSets.ToArray());

                        // Case-insensitive: a shown "offense" matches a kept "Offense". A null or
                        // unknown name matches nothing, so the first set is taken. The change
                        // handler then saves and reloads the grid.
                        barEditItemColumnSets.EditValue = integrationSettings.ColumnSets.FirstOrDefault(x => x.Name.Equals(currentName, StringComparison.InvariantCultureIgnoreCase))
                            ?? integrationSettings.ColumnSets.First();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Column Sets", ex);
            }
        }

        /// <summary>
        /// One node per library of the selected team, with the subfolders that came with it.
        /// </summary>
        void LoadRoot()
        {
            // The update lock is released in finally, so the tree is unlocked even when loading
            // fails.
            treeList.BeginUpdate();
            try
            {
                treeList.ClearNodes();
                // A null parent node puts each library at the top level.
                LoadSubFolders(null, _partnerController.Libraries);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Folder Data", ex);
            }
            finally
            {
                treeList.EndUpdate();
            }
        }

        void LoadSubFolders(TreeListNode node, IEnumerable<FolderDataQwikCut> folders)
        {
            // A null folder list is treated as empty.
            foreach (var f in folders ?? Enumerable.Empty<FolderDataQwikCut>())
            {
                var child = treeList.AppendNode(f.Name, node);
                // The folder object is kept on the node so that expanding and focusing can read
                // its Id and type.
                child.Tag = f;
                // Games and playlists hold plays; other folders are schedules whose subfolders are
                // fetched when they are first expanded.
                child.HasChildren = !(f.IsGame || f.IsPlayList);
                // Builds any subfolders that arrived with this folder in the same pass.
                LoadSubFolders(child, f.SubFolders);
            }
        }

        private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Children are fetched only while the node has none. A fetch that returns nothing
            // leaves the node empty, so the next expand asks the controller again.
            if (e.Node.Nodes.Count == 0 && e.Node.Tag is FolderDataQwikCut folder)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    LoadSubFolders(e.Node, _partnerController.GetSubfolders(folder.Id));
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred loading folders", ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Only games and playlists change the grid; focusing a schedule folder keeps the
            // previous plays and _currentPlaylist.
            if (e.Node?.Tag is FolderDataQwikCut folder && (folder.IsGame || folder.IsPlayList))
            {
                _currentPlaylist = folder;
                RefreshGridData();
            }
        }

        void LoadGridColumns()
        {
            // Without a selected set, the grid keeps its current columns.
            if (_selectedColumnSet is JALRITECColumnSet currentColumnSet)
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
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Loads the current game or playlist's plays into the grid with the selected column set.
        /// </summary>
        void RefreshGridData()
        {
            // Both a focused game or playlist and a column set are needed; otherwise the grid
            // keeps its old data.
            if (_currentPlaylist is not null && _selectedColumnSet is JALRITECColumnSet currentColumnSet)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The header is set before the fetch, so it names the playlist even when
                    // loading its plays fails.
                    barHeaderItemCutupName.Caption = _currentPlaylist.Name;

                    var playData = _partnerController.GetPlayData(_currentPlaylist);
                    // The column set decides the table's columns, so the grid shows only fields of
                    // the chosen set.
                    freqGridControl.SetData(Play.ToDataTable(playData, currentColumnSet));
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
        }

        private void cmbTeams_SelectedItemChanged(object sender, string e)
        {
            // An empty value or the team already selected causes no reload.
            if (!string.IsNullOrEmpty(cmbTeams.SelectedValue) && _partnerController.SelectedTeam != cmbTeams.SelectedValue)
            {
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait("Loading Team Data...");
                    // The controller's team is switched before LoadRoot, so the tree is built from
                    // the new team's libraries.
                    _partnerController.SelectedTeam = cmbTeams.SelectedValue;
                    LoadRoot();
                }
                finally
                {
                    // The wait panel is hidden in finally even if switching teams throws.
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        private void barButtonItemMediaToAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // The toolbar is updated only when the form reports a change, using the same
                // settings object the form edited.
                if (MediaToAddForm.Open(_integrationController, settings))
                {
                    barButtonItemMediaToAdd.Hint = settings.SelectedMediaTypesAsString;
                    barStaticItemSelectedMedia.Caption = settings.SelectedMediaTypesAsString;
                }
            }
        }

        private void barButtonItemColumnSets_ItemClick(object sender, ItemClickEventArgs e)
        {
            ManageColumnSets();
            // Runs even if nothing changed, showing the current playlist with whatever set is now
            // selected.
            RefreshGridData();
        }

        private void ManageColumnSets()
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // A true result means the kept sets changed, so the combo is rebuilt from the
                // settings.
                if (IntegrationColumnSetsForm.ManageColumnSets(_integrationController, _selectedColumnSet, settings))
                {
                    LoadColumnSets();
                }
            }
        }

        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            // After the settings form reports a change, only the sort option is read back into the
            // grid.
            if (IntegrationSettingsForm.OpenForm(_integrationController.PartnerName))
            {
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings integrationSettings))
                {
                    freqGridControl.FreqSortOnColumnClick = integrationSettings.FreqSortOnColumnClick;
                }
            }
        }

        private void barButtonItemClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Without a registered UI controller, the click does nothing.
            if (ServiceRegistry.TryGet<IIntegrationUIController>(out IIntegrationUIController integrationUIController))
            {
                integrationUIController.Hide(ExtensionTypes.QwikCut);
            }
        }

        private void barEditItemColumnSets_EditValueChanged(object sender, EventArgs e)
        {
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(_integrationController.PartnerName, out IIntegrationDataSettings settings))
            {
                // The set's name is saved, or null when the combo is cleared, before the grid is
                // rebuilt.
                settings.SelectedColumnSet = _selectedColumnSet?.Name;
                settings.Save();
            }

            // Columns are applied before the data is loaded, so the new table matches the new set.
            LoadGridColumns();
            RefreshGridData();
        }

        private void freqGridControl_DoubleClick(object sender, EventArgs e)
        {
            // Sends whatever rows are selected, with no prompt when there are none.
            AddPlayMediaTypes(freqGridControl.GetSelectedRows());
        }

        /// <summary>
        /// Adds media for the given rows to the playbook, using the playlist name and the selected
        /// set's Angles.
        /// </summary>
        void AddPlayMediaTypes(DataRow[] rows)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // With no set selected, null reaches AddMedia in place of the angle list; before
                // any game is focused, the playlist name is null too.
                var fieldLinkSettings = _selectedColumnSet?.Angles?.ToList();
                _integrationController.AddMedia(_currentPlaylist?.Name, rows, fieldLinkSettings);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void barButtonItemViewJobStatus_ItemClick(object sender, ItemClickEventArgs e)
        {
            IntegrationJobLogForm.ShowJobLogForm(_integrationController);
        }

        private void barButtonItemAddSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedRows = freqGridControl.GetSelectedRows();
            // Warns and stops when no row is selected, so the controller is never asked to add
            // nothing.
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
            if (allRows.Length == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("There are no plays to add.", "No Plays Available");
                return;
            }

            AddPlayMediaTypes(allRows);
        }

        private void barButtonItemLogout_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The logout runs only after a Yes, and only when a UI controller is registered, so
            // the page can be hidden right after.
            if (XtraMessageBox.Show("Are you sure you want to log out of QwikCut?", "Confirm Logout", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (ServiceRegistry.TryGet<IIntegrationUIController>(out IIntegrationUIController integrationUIController))
                {
                    _partnerController.Logout();
                    integrationUIController.Hide(ExtensionTypes.QwikCut);
                }
            }
        }

        #endregion Private Methods

        #region Component Designer

        /// <summary>
        /// Disposes the container holding the bar manager, then the base control.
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
        /// Lays out the team picker and tree on the left, and the grid with a Tools bar on top and
        /// a vertical Add bar on the right; all handlers are wired here. Items carry Ids 0 to 10,
        /// so MaxItemId is 11.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            splitContainerControl = new SplitContainerControl();
            treeList = new TreeList();
            colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            cmbTeams = new DictionaryComboBox();
            freqGridControl = new FrequencyGridControl();
            barManager = new BarManager(components);
            bar = new Bar();
            barAdd = new Bar();
            barHeaderItemCutupName = new BarHeaderItem();
            barButtonItemMediaToAdd = new BarButtonItem();
            barStaticItemSelectedMedia = new BarStaticItem();
            barButtonItemViewJobStatus = new BarButtonItem();
            barButtonItemLogout = new BarButtonItem();
            barEditItemColumnSets = new BarEditItem();
            repositoryItemComboBoxColumnSets = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItemColumnSets = new BarButtonItem();
            barButtonItemSettings = new BarButtonItem();
            barButtonItemClose = new BarButtonItem();
            barButtonItemAddSelected = new BarButtonItem();
            barButtonItemAddAll = new BarButtonItem();
            standaloneBarDockControl = new StandaloneBarDockControl();
            standaloneBarDockControlAdd = new StandaloneBarDockControl();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            ((ISupportInitialize)splitContainerControl).BeginInit();
            splitContainerControl.SuspendLayout();
            ((ISupportInitialize)treeList).BeginInit();
            ((ISupportInitialize)freqGridControl).BeginInit();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)repositoryItemComboBoxColumnSets).BeginInit();
            SuspendLayout();
            // 
            // splitContainerControl
            // 
            splitContainerControl.Dock = DockStyle.Fill;
            splitContainerControl.Name = "splitContainerControl";
            splitContainerControl.Panel1.Controls.Add(treeList);
            splitContainerControl.Panel1.Controls.Add(cmbTeams);
            splitContainerControl.Panel2.Controls.Add(freqGridControl);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControlAdd);
            splitContainerControl.Panel2.Controls.Add(standaloneBarDockControl);
            splitContainerControl.Size = new System.Drawing.Size(980, 279);
            splitContainerControl.SplitterPosition = 300;
            // 
            // treeList
            // 
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.Visible = true;
            treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { colName });
            treeList.Dock = DockStyle.Fill;
            treeList.Name = "treeList";
            treeList.OptionsView.ShowColumns = false;
            treeList.BeforeExpand += treeList_BeforeExpand;
            treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
            // 
            // cmbTeams
            // 
            cmbTeams.Dock = DockStyle.Top;
            cmbTeams.Name = "cmbTeams";
            cmbTeams.SelectedValue = null;
            cmbTeams.Size = new System.Drawing.Size(300, 40);
            cmbTeams.SelectedItemChanged += cmbTeams_SelectedItemChanged;
            // 
            // freqGridControl
            // 
            freqGridControl.Dock = DockStyle.Fill;
            freqGridControl.FreqSortOnColumnClick = false;
            freqGridControl.MenuManager = barManager;
            freqGridControl.Name = "freqGridControl";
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
            barManager.Items.AddRange(new BarItem[] {
                barButtonItemSettings,
                barButtonItemColumnSets,
                barButtonItemMediaToAdd,
                barEditItemColumnSets,
                barButtonItemClose,
                barHeaderItemCutupName,
                barStaticItemSelectedMedia,
                barButtonItemViewJobStatus,
                barButtonItemLogout,
                barButtonItemAddSelected,
                barButtonItemAddAll });
            barManager.MaxItemId = 11;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemComboBoxColumnSets });
            // 
            // bar
            // 
            bar.BarName = "Tools";
            bar.DockStyle = BarDockStyle.Standalone;
            bar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barHeaderItemCutupName),
                new LinkPersistInfo(barButtonItemMediaToAdd),
                new LinkPersistInfo(barStaticItemSelectedMedia, true),
                new LinkPersistInfo(barButtonItemViewJobStatus, true),
                new LinkPersistInfo(barButtonItemLogout),
                new LinkPersistInfo(barEditItemColumnSets, true),
                new LinkPersistInfo(barButtonItemColumnSets),
                new LinkPersistInfo(barButtonItemSettings),
                new LinkPersistInfo(barButtonItemClose) });
            bar.OptionsBar.AllowQuickCustomization = false;
            bar.OptionsBar.DisableClose = true;
            bar.OptionsBar.UseWholeRow = true;
            bar.StandaloneBarDockControl = standaloneBarDockControl;
            bar.Text = "Tools";
            barHeaderItemCutupName.Caption = "None Selected";
            barHeaderItemCutupName.Id = 0;
            barHeaderItemCutupName.Name = "barHeaderItemCutupName";
            barButtonItemMediaToAdd.Caption = "Media To Add";
            barButtonItemMediaToAdd.Hint = "None";
            barButtonItemMediaToAdd.Id = 1;
            barButtonItemMediaToAdd.Name = "barButtonItemMediaToAdd";
            barButtonItemMediaToAdd.ItemClick += barButtonItemMediaToAdd_ItemClick;
            barStaticItemSelectedMedia.Id = 2;
            barStaticItemSelectedMedia.Name = "barStaticItemSelectedMedia";
            barButtonItemViewJobStatus.Alignment = BarItemLinkAlignment.Right;
            barButtonItemViewJobStatus.Caption = "View Job Status";
            barButtonItemViewJobStatus.Id = 3;
            barButtonItemViewJobStatus.Name = "barButtonItemViewJobStatus";
            barButtonItemViewJobStatus.ItemClick += barButtonItemViewJobStatus_ItemClick;
            barButtonItemLogout.Alignment = BarItemLinkAlignment.Right;
            barButtonItemLogout.Caption = "Logout";
            barButtonItemLogout.Id = 4;
            barButtonItemLogout.Name = "barButtonItemLogout";
            barButtonItemLogout.ItemClick += barButtonItemLogout_ItemClick;
            barEditItemColumnSets.Alignment = BarItemLinkAlignment.Right;
            barEditItemColumnSets.Edit = repositoryItemComboBoxColumnSets;
            barEditItemColumnSets.Hint = "Select column set";
            barEditItemColumnSets.Id = 5;
            barEditItemColumnSets.Name = "barEditItemColumnSets";
            barEditItemColumnSets.Size = new System.Drawing.Size(200, 0);
            barEditItemColumnSets.EditValueChanged += barEditItemColumnSets_EditValueChanged;
            repositoryItemComboBoxColumnSets.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemComboBoxColumnSets.Name = "repositoryItemComboBoxColumnSets";
            repositoryItemComboBoxColumnSets.TextEditStyle = TextEditStyles.HideTextEditor;
            barButtonItemColumnSets.Alignment = BarItemLinkAlignment.Right;
            barButtonItemColumnSets.Caption = "Column Sets";
            barButtonItemColumnSets.Hint = "Open column set manager";
            barButtonItemColumnSets.Id = 6;
            barButtonItemColumnSets.Name = "barButtonItemColumnSets";
            barButtonItemColumnSets.ItemClick += barButtonItemColumnSets_ItemClick;
            barButtonItemSettings.Alignment = BarItemLinkAlignment.Right;
            barButtonItemSettings.Caption = "Settings";
            barButtonItemSettings.Hint = "Open settings";
            barButtonItemSettings.Id = 7;
            barButtonItemSettings.Name = "barButtonItemSettings";
            barButtonItemSettings.ItemClick += barButtonItemSettings_ItemClick;
            barButtonItemClose.Alignment = BarItemLinkAlignment.Right;
            barButtonItemClose.Caption = "Close";
            barButtonItemClose.Hint = "Close task pane";
            barButtonItemClose.Id = 8;
            barButtonItemClose.Name = "barButtonItemClose";
            barButtonItemClose.ItemClick += barButtonItemClose_ItemClick;
            // 
            // barAdd
            // 
            barAdd.BarName = "Add Play Data";
            barAdd.DockStyle = BarDockStyle.Standalone;
            barAdd.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItemAddSelected),
                new LinkPersistInfo(barButtonItemAddAll) });
            barAdd.OptionsBar.AllowQuickCustomization = false;
            barAdd.OptionsBar.DisableClose = true;
            barAdd.OptionsBar.UseWholeRow = true;
            barAdd.StandaloneBarDockControl = standaloneBarDockControlAdd;
            barAdd.Text = "Add Play Data";
            barButtonItemAddSelected.Caption = "Add Selected";
            barButtonItemAddSelected.Id = 9;
            barButtonItemAddSelected.Name = "barButtonItemAddSelected";
            barButtonItemAddSelected.ItemClick += barButtonItemAddSelected_ItemClick;
            barButtonItemAddAll.Caption = "Add All";
            barButtonItemAddAll.Id = 10;
            barButtonItemAddAll.Name = "barButtonItemAddAll";
            barButtonItemAddAll.ItemClick += barButtonItemAddAll_ItemClick;
            // 
            // standalone and edge dock controls
            // 
            standaloneBarDockControl.AutoSize = true;
            standaloneBarDockControl.Dock = DockStyle.Top;
            standaloneBarDockControl.Manager = barManager;
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControlAdd.AutoSize = true;
            standaloneBarDockControlAdd.Dock = DockStyle.Right;
            standaloneBarDockControlAdd.IsVertical = true;
            standaloneBarDockControlAdd.Manager = barManager;
            standaloneBarDockControlAdd.Name = "standaloneBarDockControlAdd";
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Manager = barManager;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Manager = barManager;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Manager = barManager;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Manager = barManager;
            // 
            // QwikCutPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "QwikCutPage";
            Size = new System.Drawing.Size(980, 279);
            ((ISupportInitialize)splitContainerControl).EndInit();
            splitContainerControl.ResumeLayout(false);
            ((ISupportInitialize)treeList).EndInit();
            ((ISupportInitialize)freqGridControl).EndInit();
            ((ISupportInitialize)barManager).EndInit();
            ((ISupportInitialize)repositoryItemComboBoxColumnSets).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Component Designer
    }
}
