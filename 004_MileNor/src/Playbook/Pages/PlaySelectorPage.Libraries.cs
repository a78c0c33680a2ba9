/*
 * Builds and drives the library half of the play selector page: the library combo, the lazily
 * loaded folder tree, and the ribbon buttons that depend on installed extensions and licensing. A
 * library choice flows from LoadLibraryFolders through LibrarySelected into LoadRoot, which
 * rebuilds the tree with one root node. Expanding a node with no children shows a placeholder,
 * scans subfolders on a worker thread and appends them back on the UI thread through RunOnUiThread
 * and ApplyChildFolders. The shared _restoreState snapshot lets a reload reopen the same folders,
 * focus and item as each level arrives, and _loadingLibraries keeps combo rebuilds from counting
 * as user choices.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Playbook;
using MileNor.Playbook.Controls;
using MileNor.Playbook.Core;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MileNor.Playbook.Pages
{
    public partial class PlaySelectorPage : MultiViewPage
    {
        #region Library UI
        /// <summary>Repopulate the Library Folder combo from settings and select the requested row.</summary>
        /// <param name="selectLast">When true, select the most recently added library (used after install).</param>
        /// <param name="selectPath">When set, select the library with this path.</param>
        public void LoadLibraryFolders(bool selectLast = false, string selectPath = null)
        {
            // While this flag is set, cmbLibraries_SelectedIndexChanged returns at once, so
            // clearing and refilling the items and setting SelectedIndex raise no second load and
            // do not wipe a pending _restoreState. The finally block always resets it.
            _loadingLibraries = true;
            cmbLibraries.Properties.BeginUpdate();
            try
            {
                cmbLibraries.Properties.Items.Clear();
                // The combo items are the library objects from settings, so SelectedIndex lines up
                // with this list and with the index found below.
                var libraries = ServiceRegistry.SettingsService.Default.Libraries["Library"];
                cmbLibraries.Properties.Items.AddRange(libraries);
                int index = 0;
                // Worked example: with three libraries, selectLast gives index 2. A selectPath
                // that matches nothing makes FindIndex return -1, and Math.Max turns that into 0,
                // the first library. The same clamp keeps an empty list from giving -1 when
                // selectLast is set.
                if (selectLast) index = Math.Max(0, libraries.Count - 1);
                else if (!string.IsNullOrEmpty(selectPath)) index = Math.Max(0, libraries.FindIndex(l => l.Path == selectPath));
                cmbLibraries.SelectedIndex = index;
            }
            finally
            {
                cmbLibraries.Properties.EndUpdate();
                _loadingLibraries = false;
            }
            // Called once, outside the suppressed block, so the tree is built exactly one time for
            // the final selection.
            LibrarySelected();
        }

        /// <summary>Reload the library tree while preserving the user's expanded folders, focused folder,
        /// and last-selected design.</summary>
        private void ReloadLibraryFoldersKeepingState()
        {
            // The snapshot must be taken before the combo and tree are rebuilt, because rebuilding
            // clears the nodes it reads from.
            LibraryViewState state = CaptureLibraryViewState();
            _restoreState = state;
            // _restoreState is set before this call so that LoadRoot and the node expansions it
            // sets off can use it. If state is null, selectPath is null and the first library is
            // chosen.
            LoadLibraryFolders(selectPath: state?.LibraryPath);
            // If the previously-displayed library is gone (e.g. it was removed), drop the state so we
            // don't try to restore a tree that no longer contains it.
            if (state != null && SelectedLibraryFolder?.Path != state.LibraryPath) _restoreState = null;
        }

        /// <summary>
        /// Returns null when no library is selected, which makes ReloadLibraryFoldersKeepingState
        /// do a plain reload with nothing to restore.
        /// </summary>
        private LibraryViewState CaptureLibraryViewState()
        {
            var library = SelectedLibraryFolder;
            if (library == null) return null;
            var state = new LibraryViewState
            {
                LibraryPath = library.Path,
                FocusedFolder = SelectedFolder?.FullName
            };
            // A blank placeholder item is not remembered, so only a real library item is handed
            // back after the reload. The item is tied to the folder that was focused at capture
            // time.
            if (SelectedItem is ILibraryItem item && !(item is BlankItem))
            {
                state.SelectedItem = item;
                state.SelectedItemFolder = state.FocusedFolder;
            }
            // Walks from the top-level nodes, so the root folder is recorded too when it is
            // expanded.
            CollectOpenFolders(tlFolders.Nodes, state.OpenFolders);
            return state;
        }

        /// <summary>
        /// Recurses only into expanded nodes. An expanded folder inside a collapsed parent is not
        /// recorded, which matches what the user could see. Nodes whose Tag is not a folder, such
        /// as the loading placeholder, are skipped.
        /// </summary>
        private static void CollectOpenFolders(TreeListNodes nodes, HashSet<string> openFolders)
        {
            foreach (TreeListNode node in nodes)
            {
                // Only tagged folder nodes count, so keys are folder FullName values, the same key
                // RestoreChildFolderState looks up.
                if (node.Expanded && node.Tag is ILibraryFolder folder)
                {
                    openFolders.Add(folder.FullName);
                    CollectOpenFolders(node.Nodes, openFolders);
                }
            }
        }

        /// <summary>Reopen the folders in the View State captured before the tree was cleared and restore
        /// its focused folder. No-op when no state is pending or the node is no longer in the tree.</summary>
        private void RestoreChildFolderState(TreeListNode parentNode)
        {
            // Called after each batch of children is appended. Restoring therefore moves down one
            // tree level at a time: expanding a child here starts its own scan, whose
            // ApplyChildFolders calls back in for the next level.
            LibraryViewState state = _restoreState;
            if (state == null) return;
            // Skip nodes that are no longer attached to the tree.
            var root = parentNode;
            while (root.ParentNode != null) root = root.ParentNode;
            // A scan that finishes after the tree was cleared still holds its old parent node. The
            // walk up to the top node finds that it no longer belongs to tlFolders, and nothing is
            // changed.
            if (tlFolders.Nodes.IndexOf(root) < 0) return;
            TreeListNode focusedNode = null;
            foreach (TreeListNode child in parentNode.Nodes)
            {
                if (!(child.Tag is ILibraryFolder folder)) continue;
                // Removing the name as it is used means each saved folder is expanded at most
                // once, even if this level is applied again.
                if (state.OpenFolders.Remove(folder.FullName)) child.Expanded = true;
                // The focus match ignores case, while the OpenFolders lookup above uses the
                // comparer the set was built with.
                if (string.Equals(folder.FullName, state.FocusedFolder, StringComparison.OrdinalIgnoreCase)) focusedNode = child;
            }
            // FocusedFolder is cleared once it is applied, so later levels and later loads do not
            // move the focus again.
            if (focusedNode != null)
            {
                state.FocusedFolder = null;
                tlFolders.FocusedNode = focusedNode;
            }
        }

        /// <summary>Returns the remembered item exactly once, for the folder that owned it; otherwise null.</summary>
        private ILibraryItem TakeRestoredItem(ILibraryFolder folder)
        {
            // Returns null when there is no pending state, the item was already taken, or this
            // folder is not the one that was focused at capture. Folder names are compared without
            // regard to case.
            LibraryViewState state = _restoreState;
            if (state?.SelectedItem == null ||
                !string.Equals(folder.FullName, state.SelectedItemFolder, StringComparison.OrdinalIgnoreCase))
                return null;
            ILibraryItem item = state.SelectedItem;
            // Clearing the field is what makes the item a one-time result: a second load of the
            // same folder gets null.
            state.SelectedItem = null;
            return item;
        }
        #endregion

        #region Installed-extension UI
        /// <summary>Show/hide the integration / export-partner buttons on the Library ribbon to match
        /// whichever extensions are currently installed.</summary>
        private void UpdateUI()
        {
            // The per-extension install item is retired; packages are installed from the Packages page.
            barButtonItemPackages.Visibility = BarItemVisibility.Never;

            // The LicensingService settings decide everything below. Integrations maps each
            // extension type to whether it is enabled, and the Count and First calls look only at
            // entries whose value is true.
            if (ServiceRegistry.LicensingService.HasIntegrationExtension)
            {
                var installedIntegrations = ServiceRegistry.LicensingService.Integrations;
                // A single dedicated button is used only when exactly one integration is enabled
                // and it is not LANTATRA import. LANTATRA import, or two or more integrations, go through
                // the ddnbtnIntegrations menu instead.
                if (installedIntegrations.Count(x => x.Value) == 1
                    && installedIntegrations.First(x => x.Value).Key != ExtensionTypes.LANTATRAImport)
                {
                    ddnbtnIntegration.Visible = false;
                    ddnbtnExportPartner.Visible = false;
                    ddnbtnIntegrations.Visible = false;
                    // The single enabled extension is remembered in _singleIntegration for the
                    // dedicated button. Worked example: if the only true entry is CreateCutups, no
                    // case below matches, the default branch resets the field to null, and all
                    // three integration buttons stay hidden.
                    _singleIntegration = installedIntegrations.First(x => x.Value).Key;
                    switch (_singleIntegration)
                    {
                        case ExtensionTypes.Hudl:
                            ddnbtnIntegration.ImageOptions.ImageIndex = 1;
                            ddnbtnIntegration.ToolTip = "Open Hudl";
                            ddnbtnIntegration.Visible = true;
                            break;
                        case ExtensionTypes.Catapult:
                            ddnbtnIntegration.ImageOptions.ImageIndex = 2;
                            ddnbtnIntegration.ToolTip = "Open Catapult";
                            ddnbtnIntegration.Visible = true;
                            break;
                        case ExtensionTypes.QwikCut:
                            ddnbtnIntegration.ImageOptions.ImageIndex = 3;
                            ddnbtnIntegration.ToolTip = "Open QwikCut";
                            ddnbtnIntegration.Visible = true;
                            break;
                        case ExtensionTypes.HudlIq:
                            ddnbtnIntegration.ImageOptions.ImageIndex = 8;
                            ddnbtnIntegration.ToolTip = "Open Hudl IQ";
                            ddnbtnIntegration.Visible = true;
                            break;
                        case ExtensionTypes.LTWExport:
                            ddnbtnExportPartner.ImageOptions.ImageIndex = 4;
                            ddnbtnExportPartner.ToolTip = "Open LearnToWin";
                            ddnbtnExportPartner.Visible = true;
                            // This is to prevent plays from opening in learn to win. the LearnToWin add-in will do this.
                            ddnbtnExportPartner.Click += new EventHandler(ddnbtnExportPartner_Click);
                            break;
                        case ExtensionTypes.GAEExport:
                            ddnbtnExportPartner.ImageOptions.ImageIndex = 6;
                            ddnbtnExportPartner.ToolTip = "Export to Go Army Edge";
                            ddnbtnExportPartner.DropDownControl = popupMenuGAE;
                            ddnbtnExportPartner.ActAsDropDown = true;
                            ddnbtnExportPartner.DropDownArrowStyle = DropDownArrowStyle.Hide;
                            ddnbtnExportPartner.Size = new System.Drawing.Size(56, ddnbtnExportPartner.Size.Height);
                            ddnbtnExportPartner.Visible = true;
                            break;
                        case ExtensionTypes.GoRoutExport:
                            ddnbtnExportPartner.ImageOptions.ImageIndex = 7;
                            ddnbtnExportPartner.ToolTip = "Open GoRout";
                            ddnbtnExportPartner.Visible = true;
                            // This is to prevent plays from opening in GoRout. the GoRout add-in will do this.
                            ddnbtnExportPartner.Click += new EventHandler(ddnbtnExportPartner_Click);
                            break;
                        // An extension type with no dedicated button ends up with no visible
                        // integration control and a null _singleIntegration.
                        default:
                            _singleIntegration = null;
                            break;
                    }
                }
                else
                {
                    ddnbtnIntegration.Visible = false;
                    ddnbtnExportPartner.Visible = false;
                    ddnbtnIntegrations.Visible = true;
                    // Menu branch. Each item's visibility is reset on every call, so an extension
                    // that was later disabled disappears from the menu.
                    barButtonItemIntegrationLANTATRA.Visibility = installedIntegrations[ExtensionTypes.LANTATRAImport] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    barButtonItemIntegrationCatapult.Visibility = BarItemVisibility.Never;
                    barButtonItemIntegrationCatapultMenu.Visibility = BarItemVisibility.Never;
                    // For three of the integrations, enabling CreateCutups swaps the plain button
                    // for its submenu variant. Worked example: Catapult and CreateCutups both true
                    // gives a hidden plain button and a visible menu item. Catapult alone gives
                    // the reverse.
                    if (installedIntegrations[ExtensionTypes.Catapult])
                    {
                        barButtonItemIntegrationCatapult.Visibility = installedIntegrations[ExtensionTypes.CreateCutups] ? BarItemVisibility.Never : BarItemVisibility.Always;
                        barButtonItemIntegrationCatapultMenu.Visibility = installedIntegrations[ExtensionTypes.CreateCutups] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    }
                    barButtonItemIntegrationHudl.Visibility = BarItemVisibility.Never;
                    barButtonItemIntegrationHudlMenu.Visibility = BarItemVisibility.Never;
                    if (installedIntegrations[ExtensionTypes.Hudl])
                    {
                        barButtonItemIntegrationHudl.Visibility = installedIntegrations[ExtensionTypes.CreateCutups] ? BarItemVisibility.Never : BarItemVisibility.Always;
                        barButtonItemIntegrationHudlMenu.Visibility = installedIntegrations[ExtensionTypes.CreateCutups] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    }
                    barButtonItemIntegrationQwikCut.Visibility = BarItemVisibility.Never;
                    barButtonItemIntegrationQwikCutMenu.Visibility = BarItemVisibility.Never;
                    if (installedIntegrations[ExtensionTypes.QwikCut])
                    {
                        barButtonItemIntegrationQwikCut.Visibility = installedIntegrations[ExtensionTypes.CreateCutups] ? BarItemVisibility.Never : BarItemVisibility.Always;
                        barButtonItemIntegrationQwikCutMenu.Visibility = installedIntegrations[ExtensionTypes.CreateCutups] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    }
                    barButtonItemIntegrationHudlIq.Visibility = installedIntegrations[ExtensionTypes.HudlIq] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    barButtonItemIntegrationLearnToWin.Visibility = installedIntegrations[ExtensionTypes.LTWExport] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    barButtonItemIntegrationGoArmyEdge.Visibility = installedIntegrations[ExtensionTypes.GAEExport] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    barButtonItemIntegrationGoRout.Visibility = installedIntegrations[ExtensionTypes.GoRoutExport] ? BarItemVisibility.Always : BarItemVisibility.Never;
                    _singleIntegration = null;
                    // Cutup generator items need both their integration and CreateCutups, so they
                    // match the submenu variants chosen above.
                    barButtonItemIntegrationCatapultCutupGenerator.Visibility = (installedIntegrations[ExtensionTypes.Catapult] && installedIntegrations[ExtensionTypes.CreateCutups]) ? BarItemVisibility.Always : BarItemVisibility.Never;
                    barButtonItemIntegrationHudlCutupGenerator.Visibility = (installedIntegrations[ExtensionTypes.Hudl] && installedIntegrations[ExtensionTypes.CreateCutups]) ? BarItemVisibility.Always : BarItemVisibility.Never;
                    barButtonItemIntegrationQwikCutCutupGenerator.Visibility = (installedIntegrations[ExtensionTypes.QwikCut] && installedIntegrations[ExtensionTypes.CreateCutups]) ? BarItemVisibility.Always : BarItemVisibility.Never;
                }
            }
            else
            {
                // With no integration extension, both integration buttons are hidden.
                // ddnbtnExportPartner is not changed in this branch.
                ddnbtnIntegration.Visible = ddnbtnIntegrations.Visible = false;
                _singleIntegration = null;
            }
            // The import-configuration installer is shown when either of these two extensions is
            // licensed, whether or not it appears as enabled in Integrations.
            if (ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.LANTATRAImport) || ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.Catapult))
            {
                barButtonItemInstallLANTATRAImportConfigurations.Visibility = BarItemVisibility.Always;
            }
            else
            {
                barButtonItemInstallLANTATRAImportConfigurations.Visibility = BarItemVisibility.Never;
            }
            barButtonItemInstallCutupDefinitions.Visibility = ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.CreateCutups) ? BarItemVisibility.Always : BarItemVisibility.Never;

            // This only ever turns the message button on. Once it is shown, a later call with no
            // expiring license does not hide it here.
            if (ServiceRegistry.LicensingService.ShowExpiringLicense)
            {
                ddnbtnMessage.Visible = true;
                barButtonItemLicenseExpiringSoon.Visibility = BarItemVisibility.Always;
            }

            // Check for a newer version in the background.
            StartNewVersionCheck();
        }

        /// <summary>
        /// Runs in the background. All failures are caught and passed to MessageService, so nothing
        /// escapes to the caller.
        /// </summary>
        private async Task StartNewVersionCheck()
        {
            try
            {
                // The running version comes from AddInEnvironment, and the install service
                // compares it against what is available.
                bool available = await ServiceRegistry.InstallService.NewVersionAvailable(ServiceRegistry.AddInEnvironment.AppVersion);
                // The page may have been closed while the check was waiting, so IsDisposed is
                // checked before touching any control.
                if (!available || IsDisposed) return;

                try
                {
                    // The continuation after await may not be on the UI thread. BeginInvoke posts
                    // the update without blocking this task.
                    if (InvokeRequired)
                        BeginInvoke((Action)HandleNewVersionAvailable);
                    else
                        HandleNewVersionAvailable();
                }
                catch (Exception innerEx)
                {
                    ServiceRegistry.MessageService.HandleException(
                        "Error updating UI for new version available.", innerEx, null, false, null);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error checking new version availability.", ex, null, true, null);
            }
        }

        /// <summary>
        /// Shows the new-version message item and, if the user's settings ask for it, starts
        /// InstallService.InstallNewVersion directly.
        /// </summary>
        private void HandleNewVersionAvailable()
        {
            if (IsDisposed) return;

            // Ensure the handle is created before checking IsDisposed again
            if (!IsHandleCreated)
            {
                // Reading Handle creates the window handle if it does not exist yet. The second
                // IsDisposed check covers the page being torn down during that step.
                var handle = Handle; // Force handle creation
            }

            if (IsDisposed) return;

            ddnbtnMessage.Visible = true;
            barButtonItemNewVersionAvailable.Visibility = BarItemVisibility.Always;

            if (ServiceRegistry.SettingsService.Default.ShowWhenNewVersionIsAvailable)
                ServiceRegistry.InstallService.InstallNewVersion();
        }
        #endregion

        #region Ribbon navigation
        /// <summary>
        /// Changes are applied only when the settings dialog returns OK. The header, colour palette
        /// and preview panel are then reloaded from the saved settings.
        /// </summary>
        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            // After OK, the palette is reloaded from _settings.PalletColor.
            if (ApplicationSettings.ShowSettingsDialog(ApplicationSettingsTab.Default) == DialogResult.OK)
            {
                pageHeader.Reload();
                ServiceRegistry.ConfigurationService.LoadPalette(_settings.PalletColor, null);
                ApplyPreviewPanelSetting();
            }
        }

        private void barButtonItemManagePlayLibraries_ItemClick(object sender, ItemClickEventArgs e)
        {
            _multiViewControl.SetActiveView("LibraryInstall");
        }

        private void barButtonItemManageTemplateLibraries_ItemClick(object sender, ItemClickEventArgs e)
        {
            _multiViewControl.SetActiveView("TemplateInstall");
        }

        private void InstallPackages_ItemClick(object sender, ItemClickEventArgs e)
        {
            _multiViewControl.SetActiveView("PackagesPage");
        }

        private void barButtonItemSubmitTicket_ItemClick(object sender, ItemClickEventArgs e)
        {
           ServiceRegistry.TicketService.CreateTicket(null);
        }

        private void barButtonItemHelpCenter_ItemClick(object sender, ItemClickEventArgs e)
        {
            ServiceRegistry.WindowService.OpenHelpBrowser();
        }

        private void barButtonItemLicenseDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            ServiceRegistry.LicensingService.DisplayUserAccount();
        }
        #endregion

        #region Deactivate
        /// <summary>Deactivate this machine's license seat (with confirmation), then drop back to the welcome/license flow.</summary>
        private void barButtonItemDeactivate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any answer other than Yes, including closing the box, leaves the license alone.
            if (XtraMessageBox.Show($"Are you sure you want to deactivate the license for this machine? {ServiceRegistry.AddInEnvironment.AppName} will be disabled after deactivation.",
                                    "Confirm Deactivation",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait($"Deactivating your {ServiceRegistry.AddInEnvironment.AppName} License");
                // Deactivate runs asynchronously. The continuation runs once the task ends,
                // whether it succeeded or not, and then hides the wait panel and restarts the
                // wizard.
                ServiceRegistry.LicensingService.Deactivate()
                    .ContinueWith(_ =>
                    {
                        // ContinueWith does not return to the UI thread on its own, so Invoke is
                        // used to marshal the panel and wizard calls back to it.
                        Invoke(new Action(() =>
                        {
                            ServiceRegistry.WaitingService.Hide();
                            _multiViewControl.StartWizard();
                        }));
                    });
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error during license deactivation.", ex, "Deactivate License", false, null);
            }
        }
        #endregion

        #region Library tree
        private void cmbLibraries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the change events raised while LoadLibraryFolders refills the combo.
            if (_loadingLibraries) return;
            // A choice made by the user throws away any pending restore, because that state
            // belonged to the library shown before.
            _restoreState = null;
            LibrarySelected();
        }

        /// <summary>
        /// Also remembers the chosen library path in settings. When no library is selected,
        /// LoadRoot just clears the tree and settings stay as they are.
        /// </summary>
        private void LibrarySelected()
        {
            LoadRoot(SelectedLibraryFolder);
            if (SelectedLibraryFolder != null)
            {
                _settings.CurrentPlayLibrary = SelectedLibraryFolder.Path;
                _settings.Save();
            }
        }

        private void tlFolders_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Top-level nodes keep their own image (LoadRoot sets index 2). Deeper folders switch
            // to image 1 while open and back to 0 in tlFolders_BeforeCollapse.
            if (e.Node.Level != 0)
                e.Node.StateImageIndex = 1;

            // Children are loaded only on the first expand, when the node has no nodes yet. After
            // that the placeholder or the real subfolders make Count non-zero, so a second expand
            // does not scan again.
            if (e.Node.Nodes.Count == 0 && e.Node.Tag is ILibraryFolder lf)
            {
                // Show a "Loading" placeholder while the subfolders are scanned off the UI thread, so
                // expanding a folder with many subfolders doesn't freeze the ribbon.
                AddLoadingPlaceholder(e.Node);
                // The task is not awaited so the event can return at once.
                // PopulateChildFoldersAsync handles its own errors.
                _ = PopulateChildFoldersAsync(e.Node, lf);
            }
        }

        /// <summary>Scan <paramref name="libraryFolder"/>'s subfolders off the UI thread, then append them as child
        /// nodes of <paramref name="parentNode"/> (replacing its "Loading" placeholder). Silently bows out if the
        /// panel was disposed while the scan was running.</summary>
        private async System.Threading.Tasks.Task PopulateChildFoldersAsync(TreeListNode parentNode, ILibraryFolder libraryFolder)
        {
            try
            {
                List<ILibraryFolder> subFolders;
                try
                {
                    // Only GetFolders and ToList run on the worker thread. Tree nodes are touched
                    // later, on the UI thread.
                    subFolders = await System.Threading.Tasks.Task.Run(() => libraryFolder.GetFolders().ToList());
                }
                catch (UnauthorizedAccessException)
                {
                    // A folder that cannot be read is shown as having no children, so its expand
                    // button goes away instead of reporting an error.
                    RunOnUiThread(() =>
                    {
                        if (IsDisposed || tlFolders.IsDisposed) return;
                        RemoveLoadingPlaceholder(parentNode);
                        parentNode.HasChildren = false;
                    });
                    return;
                }

                // The appending and the skipped-item warning both run on the UI thread, because
                // they touch controls and show messages.
                RunOnUiThread(() =>
                {
                    ApplyChildFolders(parentNode, subFolders);
                    // Warn about items that were skipped while scanning this folder.
                    libraryFolder.WarnAboutSkippedItems();
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() => ServiceRegistry.MessageService.HandleException(
                    "Error loading subfolders for the selected folder.", ex, null, false, null));
            }
        }

        /// <summary>Replace the "Loading" placeholder under <paramref name="parentNode"/> with the real child folders.</summary>
        private void ApplyChildFolders(TreeListNode parentNode, List<ILibraryFolder> subFolders)
        {
            // A scan can finish after the page or the tree was disposed, and then nothing is
            // applied.
            if (IsDisposed || tlFolders.IsDisposed) return;

            tlFolders.BeginUpdate();
            try
            {
                RemoveLoadingPlaceholder(parentNode);
                // An empty folder loses its expand button. The early return still runs EndUpdate
                // through the finally block but skips the restore step.
                if (subFolders.Count == 0)
                {
                    parentNode.HasChildren = false;
                    return;
                }

                foreach (var sub in subFolders)
                {
                    // Each child is tagged with its folder and marked HasChildren so that it shows
                    // an expand button before it has been scanned. Expanding it later goes back
                    // through tlFolders_BeforeExpand.
                    var child = tlFolders.AppendNode(new object[] { sub.Name }, parentNode);
                    child.Tag = sub;
                    child.StateImageIndex = 0;
                    child.HasChildren = true;
                }
            }
            finally
            {
                tlFolders.EndUpdate();
            }
            // A restore in progress may have wanted to expand some child folders. Redo the expansion
            // now that the folders actually exist.
            RestoreChildFolderState(parentNode);
        }

        /// <summary>Run <paramref name="action"/> on the UI thread, skipping if the panel was disposed meanwhile.</summary>
        private void RunOnUiThread(System.Action action)
        {
            // A null action or a disposed page makes this a no-op.
            if (action == null || IsDisposed) return;
            if (InvokeRequired)
            {
                // Invoke waits until the action has run on the UI thread. If the page is torn down
                // while the call is being marshalled, the ObjectDisposedException is swallowed.
                try { Invoke(action); }
                catch (ObjectDisposedException) { /* the panel was torn down while marshalling - ignore */ }
            }
            else
            {
                action();
            }
        }

        /// <summary>Add a non-interactive "Loading" placeholder node under <paramref name="parentNode"/>.</summary>
        private void AddLoadingPlaceholder(TreeListNode parentNode)
        {
            var placeholder = tlFolders.AppendNode(new object[] { "Loading…" }, parentNode);
            placeholder.Tag = LoadingPlaceholderTag;
        }

        /// <summary>Remove any "Loading" placeholder nodes from <paramref name="parentNode"/>.</summary>
        private void RemoveLoadingPlaceholder(TreeListNode parentNode)
        {
            // Walks backwards so that RemoveAt does not shift the indexes still to be checked.
            // Placeholders are matched by their shared tag object, not by their text.
            for (var i = parentNode.Nodes.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(parentNode.Nodes[i].Tag, LoadingPlaceholderTag))
                    parentNode.Nodes.RemoveAt(i);
            }
        }

        /// <summary>When the brief pre-show delay expires for a still-pending folder load, display the "Loading plays…" wait panel.</summary>
        private void LoadWaitTimer_Tick(object sender, EventArgs e)
        {
            // The timer fires only once for each pending load, so it is stopped first.
            _loadWaitTimer.Stop();
            if (IsDisposed) return;
            ServiceRegistry.WaitingService.ShowPanelWait("Loading plays…");
            // Records that the wait panel is on screen, so the code that ends the folder load
            // knows there is a panel to hide.
            _folderWaitShown = true;
        }

        private void tlFolders_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            if (e.Node.Level != 0)
                e.Node.StateImageIndex = 0;
        }

        /// <summary>
        /// Clears the tree and, for a library whose folder exists, adds one root node. A null
        /// library leaves the tree empty.
        /// </summary>
        private void LoadRoot(JALRITECLibrary library)
        {
            tlFolders.BeginUpdate();
            try
            {
                tlFolders.Nodes.Clear();

                if (library != null)
                {
                    string dir = library.Path;
                    // If the stored path is missing, the optional library file service can report
                    // that the folder was converted and give its new path. The new path is used
                    // only when conversion was reported and a non-empty path came back.
                    if (!System.IO.Directory.Exists(dir)
                        && ServiceRegistry.TryGet<ILibraryFileService>(out var fs)
                        && fs.TryFolderExists(dir, out var wasFileConverted, out var updatedPath)
                        && wasFileConverted && !string.IsNullOrEmpty(updatedPath))
                    {
                        dir = updatedPath;
                    }
                    // Existence is checked again on the path that may have been replaced, so a
                    // converted library opens from its new location.
                    if (System.IO.Directory.Exists(dir))
                    {
                        // The node text is the last part of the path actually used, but the folder
                        // tag is still built from the library object.
                        var tag = LibraryFactory.CreateFolder(library);
                        var rootNode = tlFolders.AppendNode(new object[] { System.IO.Path.GetFileName(dir) }, null);
                        rootNode.StateImageIndex = 2;
                        rootNode.Tag = tag;
                        rootNode.HasChildren = true;
                        // Load the root folder's own items.
                        LoadItemsAsync(null);
                        // The root has HasChildren set and no child nodes, so expanding it goes
                        // through tlFolders_BeforeExpand and starts the first subfolder scan.
                        rootNode.Expanded = true;
                    }
                    else
                    {
                        // The warning names the path stored in the library, not any converted
                        // path. The tree stays empty.
                        ServiceRegistry.MessageService.HandleWarning($"The directory {library.Path} does not exist.", null, false);
                        return;
                    }
                }
            }
            finally
            {
                tlFolders.EndUpdate();
            }
        }
        #endregion
    }
}
