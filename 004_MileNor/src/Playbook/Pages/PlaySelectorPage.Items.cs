/*
 * Shows a folder's items in a list box, keeps that list filtered and sorted, and routes list, menu
 * and toolbar commands to a controller and registered services. Changing the focused folder or the
 * search text updates a shared search filter and starts an asynchronous load. The load enumerates
 * the folder on a worker thread and then binds the results to the list box on the UI thread. A
 * generation counter shared by all loads discards superseded results and decides which load clears
 * the wait cursor and overlay. A suppression flag keeps programmatic search resets from starting
 * extra loads. Tooltip handlers build cached picture previews for items and a descriptive tooltip
 * for the library selector.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Indexing;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Forms;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using ItemClickEventArgs = DevExpress.XtraBars.ItemClickEventArgs;

namespace MileNor.Playbook.Pages;

public partial class PlaySelectorPage : MultiViewPage
{
    private void tlFolders_AfterFocusNode(object sender, NodeEventArgs e)
    {
        // The search is cleared before loading so the new folder is fetched unfiltered. The reset
        // suppresses the search handlers, so the next line starts the only load.
        ResetSearchForFolderChange();
        _ = LoadItemsAsync();
    }

    /// <summary>
    /// Clears a lingering search filter *without* triggering a refetch. The filter-TextChanged
    /// (riSearch_EditValueChanged / txtSearch_Properties_EditValueChanged) already runs during
    /// events (TreeList focus change, layout save) where calling LoadItemsAsync reentrantly
    /// destabilises the DevExpress TreeList/GridControl. Suppressing the handler while we reset
    /// the text and local filter state lets us reload exactly once, explicitly.
    /// </summary>
    private void ResetSearchForFolderChange()
    {
        // Both search EditValueChanged handlers return early while this flag is set.
        _suppressFolderReload = true;
        try
        {
            // Text is assigned only when non-empty, so an already empty box raises no change event
            // at all.
            if (!string.IsNullOrEmpty(txtSearch.Text))
                txtSearch.Text = string.Empty;
            // Set directly because the handler that normally updates the filter is suppressed.
            _searchFilter = null;
        }
        finally
        {
            // Resetting in finally matters: if assigning Text threw and the flag stayed set, later
            // typing would never reload the list.
            _suppressFolderReload = false;
        }
    }

    /// <summary>
    /// Loads the selected folder's items off the UI thread and then applies them on the UI
    /// thread (DevExpress does not like async continuations running on a background thread).
    /// A generation counter discards results from loads that are superseded by a newer
    /// request — e.g. rapid folder switches or a search change while the previous load is
    /// still running. Item enumeration happens inside the worker so the entire enumeration
    /// completes off-thread.
    /// While the load is in flight the mouse stays in a wait cursor and the shared waiting
    /// overlay is shown (after a short delay, so quick folder switches do not flash it);
    /// both are cleared again when the load settles, however it ends.
    /// </summary>
    private async Task LoadItemsAsync(ILibraryItem? itemToSelect = null)
    {
        // Folder, filter and sort order are read on the UI thread before the await. The worker
        // then uses the values of this request even if the user changes them while it runs.
        var folder = SelectedFolder;
        var filter = _searchFilter;
        var sortOrder = _settings.LocalFilesSortOrder;

        // Every call takes a new number, and only the load whose number is still current when it
        // finishes applies its items and clears the wait state. Example: load A takes 5 and load B
        // takes 6; when A finishes, 5 != 6, so its items are dropped and the cursor is left for B.
        var generation = ++_folderLoadGeneration;

        if (folder == null)
        {
            // The bump above keeps any in-flight load from clearing its wait state, so it is
            // cleared here.
            _loadWaitTimer?.Stop();
            // The overlay is hidden only if the flag says it is showing. The flag is then reset so
            // the next clearing step does not hide it a second time.
            if (_folderWaitShown)
            {
                ServiceRegistry.WaitingService.Hide();
                _folderWaitShown = false;
            }
            Cursor = Cursors.Default;
            return;
        }

        // Stop followed by Start restarts the delay, so the overlay delay is counted from this
        // request and not from an earlier one.
        _loadWaitTimer?.Stop();
        _loadWaitTimer?.Start();
        Cursor = Cursors.WaitCursor;

        try
        {
            // Existence is checked on the worker as well. A null result means the folder is
            // missing, which is kept apart from an empty but valid folder.
            var items = await Task.Run(() =>
                folder.Exists ? folder.GetItems(filter, sortOrder, true).ToList() : null);

            RunOnUiThread(() =>
            {
                // Checked on the UI thread, where the counter is only changed by this page's own
                // calls. This also skips the work if the page was closed during the load.
                if (generation != _folderLoadGeneration || IsDisposed)
                    return;
                if (items == null)
                    ServiceRegistry.MessageService.HandleWarning(
                        $"The folder {folder.Name} does not exist.");
                else
                {
                    // An explicit item to select takes priority; otherwise whatever
                    // TakeRestoredItem returns for this folder is used. Skipped-item warnings come
                    // after the list is shown.
                    ApplyItems(items, itemToSelect ?? TakeRestoredItem(folder));
                    folder.WarnAboutSkippedItems();
                }
            });
        }
        catch (Exception ex)
        {
            // An exception from the worker is rethrown by the await and reported here on the UI
            // thread.
            RunOnUiThread(() => ServiceRegistry.MessageService.HandleException(
                "Error loading items for the selected folder.", ex));
        }
        finally
        {
            // Only the current generation clears the cursor and overlay. A superseded load leaves
            // them in place for the newer load, which clears them itself when it settles.
            if (generation == _folderLoadGeneration)
                RunOnUiThread(() =>
                {
                    _loadWaitTimer?.Stop();
                    if (_folderWaitShown)
                    {
                        ServiceRegistry.WaitingService.Hide();
                        _folderWaitShown = false;
                    }
                    Cursor = Cursors.Default;
                });
        }
    }

    /// <summary>
    /// Binds the list and chooses the selection. It selects the item whose path matches the target,
    /// ignoring case; with no target it selects the first item. If a target is given but not found,
    /// no selection is set here.
    /// </summary>
    private void ApplyItems(List<ILibraryItem> items, ILibraryItem? itemToSelect)
    {
        // Needed because this runs from a deferred UI callback that can arrive after the page or
        // list has been disposed.
        if (IsDisposed || lbItems.IsDisposed)
            return;
        // EndUpdate sits in finally so the list is never left frozen if binding throws.
        lbItems.BeginUpdate();
        try
        {
            // The display and image members are set before DataSource, so the new binding uses the
            // Name and ImageIndex properties.
            lbItems.DisplayMember = "Name";
            lbItems.ImageIndexMember = "ImageIndex";
            lbItems.DataSource = items;
            if (itemToSelect != null)
            {
                // Matching is by path rather than by reference, because the target is often a
                // fresh instance built from a path after a rename or copy.
                var selectedItem =
                    items.FirstOrDefault(i =>
                        i.FilePath.Equals(itemToSelect.FilePath, StringComparison.OrdinalIgnoreCase));
                if (selectedItem != null)
                {
                    lbItems.SelectedItem = selectedItem;
                    lbItems.MakeItemVisible(lbItems.SelectedIndex);
                }
            }
            else if (items.Any())
                lbItems.SelectedIndex = 0;
        }
        finally
        {
            lbItems.EndUpdate();
        }

        // The preview is refreshed after EndUpdate, so it reflects the final selection.
        UpdatePreviewPanel();
    }

    private void toolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
    {
        if (e.SelectedObject is ILibraryItem libraryItem)
        {
            // When the preview panel is visible, hover previews are not built and no super tip is
            // set.
            if(_settings.ShowPreviewPanel)
                return;
            // Tooltips are cached per item. A miss, or a cached null, builds a new one.
            if (!_toolTipCacheManager.TryGet(libraryItem, out var cachedSuperTip) || cachedSuperTip == null)
            {
                cachedSuperTip = new SuperToolTip();
                var tti = new ToolTipItem();
                tti.Text = string.Empty;
                // The width starts at the new tooltip's default MaxWidth and is replaced by the
                // image width when there is a picture, so the tooltip is as wide as the preview.
                var maxToolTipWidth = cachedSuperTip.MaxWidth;
                try
                {
                    if (libraryItem.HasImage)
                    {
                        // A positive PreviewSize asks the item for an image of that size;
                        // otherwise the item's own Image is used. Either way it is then resized to
                        // PreviewSize.
                        var image = _settings.PreviewSize > 0
                            ? libraryItem.GetImage(_settings.PreviewSize)
                            : libraryItem.Image;
                        if (image != null)
                        {
                            tti.ImageOptions.Image =
                                ImageHelper.GetResizedImage(image, _settings.PreviewSize);
                            maxToolTipWidth = tti.ImageOptions.Image.Width;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure nothing is cached and no tooltip is shown, so the next hover
                    // tries again.
                    ServiceRegistry.AddInLogService.AddError(
                        $"Could not load the hover picture for {libraryItem.Name}.", ex);
                    return;
                }

                cachedSuperTip.Padding = new Padding(15, 3, 0, 0);
                cachedSuperTip.MaxWidth = maxToolTipWidth;
                cachedSuperTip.Items.Add(tti);
                e.SuperTip = cachedSuperTip;
                // Caching happens after the tooltip is assigned, so later hovers over the same
                // item reuse it.
                _toolTipCacheManager.Set(libraryItem, cachedSuperTip);
                ProcessResourceProbe.LogIfGrown(
                    $"after rendering the hover picture for {libraryItem.Name}", 25);
            }
            else
            {
                e.SuperTip = cachedSuperTip;
            }
        }
    }

    /// <summary>
    /// Tells the tooltip controller which object is under the mouse. For the list box, the id is
    /// the item name, so moving onto another item gives new info and BeforeShow runs for that item.
    /// </summary>
    private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
        if (e.SelectedControl == lbItems)
        {
            var point = e.ControlMousePosition;
            // IndexFromPoint is negative when the mouse is not over an item; then no info is set
            // and no tooltip appears.
            var index = lbItems.IndexFromPoint(point);
            if (index >= 0 && lbItems.GetItem(index) is ILibraryItem playbookItem)
            {
                var id = playbookItem.Name;
                e.Info = new ToolTipControlInfo(playbookItem, id);
            }
        }
        else if (e.SelectedControl == cmbLibraries)
        {
            var jalritecLibrary = SelectedLibraryFolder;
            if (jalritecLibrary != null)
            {
                var superTooltip = new SuperToolTip();
                var title = new ToolTipTitleItem { Text = $"Play Library: {jalritecLibrary.Name}" };
                superTooltip.Items.Add(title);
                var location = new ToolTipItem
                {
                    Text = $"Location: {jalritecLibrary.Path}",
                    ImageOptions =
                    {
                        SvgImage = this.books,
                        SvgImageSize = new Size(26, 26)
                    }
                };
                // Wrapping is turned off so a long folder path stays on one line.
                location.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
                superTooltip.Items.Add(location);

                var ttSep1 = new ToolTipSeparatorItem();
                superTooltip.Items.Add(ttSep1);
                superTooltip.Items.Add(this.toolTipPlayLibraryFooter);
                // The library path is the id, so the tooltip is rebuilt when a different library
                // is selected.
                var info = new ToolTipControlInfo(jalritecLibrary, jalritecLibrary.Path);
                info.ToolTipType = ToolTipType.SuperTip;
                info.SuperTip = superTooltip;
                e.Info = info;
            }
        }
    }

    private void toolTipController_HyperlinkClick(object? sender, HyperlinkClickEventArgs e)
    {
        // Links clicked inside any tooltip of this controller open through the window service.
        ServiceRegistry.WindowService.OpenBrowserWindow(e.Link);
    }

    private void riSearch_EditValueChanged(object sender, EventArgs e)
    {
        // Filter is only applied once a library is chosen, so typing without a
        // library selected is a no-op rather than an error.
        if (_suppressFolderReload) return;
        // A non-string or null value becomes a null filter, which loads the folder unfiltered.
        if (sender is BaseEdit edit)
            _searchFilter = edit.EditValue as string;
        _ = LoadItemsAsync();
    }

    private void riSearch_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        // Setting the value to null raises EditValueChanged, which reloads the list unfiltered.
        if (e.Button.Kind == ButtonPredefines.Delete)
            if (sender is BaseEdit edit)
                edit.EditValue = null;
    }

    private void barButtonItemViewInFolder_ItemClick(object sender, ItemClickEventArgs e)
    {
        SelectedItem?.ViewInFolder();
    }

    private void barButtonItemEditPlay_ItemClick(object sender, ItemClickEventArgs e)
    {
        SelectedItem?.Edit();
    }

    private void barButtonItemRename_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Each step can end the command silently. The list reloads only when TryRename succeeds,
        // and then selects the item built from the path it returned.
        if (SelectedItem == null) return;
        if (!Rename.TryGetName(SelectedItem.NameToEdit, out var newPath)) return;
        if (!SelectedItem.TryRename(newPath, out var outPath)) return;
        var item = LibraryFactory.CreateItem(outPath);
        _ = LoadItemsAsync(item);
    }
    
    private void barButtonItemSaveAs_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            if(SelectedItem == null) return;
            // The Blank item is refused with a warning rather than copied.
            if (SelectedItem is BlankItem)
            {
                ServiceRegistry.AlertService.ShowWarning("Blank", "Cannot Save As the Blank item.");
                return;
            }
            if (!Rename.TryGetName(SelectedItem.FilePath, out var outPath, true))
                return;
            // The copy overwrites an existing file at the chosen path. The following steps strip
            // cloud metadata, report the file change to the index and wait for the file before it
            // is used.
            File.Copy(SelectedItem.FilePath, outPath, true);
            OneDriveHelper.StripCloudMetadata(outPath);
            PlayIndexChanges.FileChanged(outPath);
            OneDriveHelper.WaitForFileReady(outPath, 10000, 500);
            var item = LibraryFactory.CreateItem(outPath);
            // The reload is not awaited, so the editor opens on the copy while the list is still
            // refreshing, and the list then selects the copy.
            _ = LoadItemsAsync(item);
            item.Edit();
        }
        catch (Exception exception)
        {
            ServiceRegistry.MessageService.HandleException("Error during Save As operation.", exception, "Save As");
        }
    }

    private void lbItems_SelectedValueChanged(object? sender, EventArgs e)
    {
        // Control.Update paints pending invalidated regions at once, before the possibly slower
        // preview refresh.
        this.Update();
        UpdatePreviewPanel();
    }

    private void tlFolders_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
        if (e.HitInfo.Node?.Tag is ILibraryFolder folder)
        {
            // The folder under the cursor is stored on the menu, so the Open Folder and Make
            // Library handlers act on the right-clicked node. Nodes without a folder tag get no
            // custom menu.
            popupMenuFolders.Tag = folder;
            e.ShowCustomMenu(popupMenuFolders);
        }
    }

    private void barButtonItemOpenFolder_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (popupMenuFolders.Tag is ILibraryFolder folder)
        {
            folder.ViewFolder();
        }
    }

    private void barButtonItemMakeLibrary_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (popupMenuFolders.Tag is ILibraryFolder folder)
        {
            const string Uname = "Library";
            // The folder is registered under the fixed name "Library", and then the library list
            // is reloaded.
            ServiceRegistry.SettingsService.Default.AddLibrary(Uname, new JALRITECLibrary(folder.FullName));
            LoadLibraryFolders(true);
        }
    }

    private void barListItemSortBy_ListItemClick(object sender, ListItemClickEventArgs e)
    {
        // The clicked list index picks from _sortOrders. The choice is saved at once and the
        // current folder reloads in the new order.
        _settings.LocalFilesSortOrder = _sortOrders[e.Index];
        _settings.Save();
        _ = LoadItemsAsync();
    }

    private void lbItems_MouseDown(object sender, MouseEventArgs e)
    {
        // A right-click selects the item under the cursor so context commands act on it. A click
        // outside the items keeps the current selection.
        if (e.Button == MouseButtons.Right)
        {
            var point = e.Location;
            var index = lbItems.IndexFromPoint(point);
            if (index >= 0)
            {
                lbItems.SelectedIndex = index;
            }
        }
    }

    private void bbtnAdd_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Shift flips horizontally and Control flips vertically; holding both applies both.
        var flipHorizontal = (ModifierKeys & Keys.Shift) == Keys.Shift;
        var flipVertical = (ModifierKeys & Keys.Control) == Keys.Control;
        AddItems(SelectedItems, flipHorizontal, flipVertical);
    }

    private void barButtonItemAddAll_ItemClick(object sender, ItemClickEventArgs e)
    {
        var flipHorizontal = (ModifierKeys & Keys.Shift) == Keys.Shift;
        var flipVertical = (ModifierKeys & Keys.Control) == Keys.Control;
        AddItems(AllItems, flipHorizontal, flipVertical);
    }

    private void lbItems_DoubleClick(object sender, EventArgs e)
    {
        var flipHorizontal = (ModifierKeys & Keys.Shift) == Keys.Shift;
        var flipVertical = (ModifierKeys & Keys.Control) == Keys.Control;
        AddItem(flipHorizontal, flipVertical);
    }

    private void AddItems(IEnumerable<ILibraryItem> items)
    {
        AddItems(items, false, false);
    }

    /// <summary>
    /// The wait cursor is restored in finally, so it does not stick if the controller throws.
    /// </summary>
    private void AddItems(IEnumerable<ILibraryItem> items, bool flipHorizontal, bool flipVertical)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            _controller.AddToDocument(items, flipHorizontal, flipVertical);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }
    
    private void AddItem()
    {
        AddItem(false, false);
    }

    private void AddItem(bool flipHorizontal, bool flipVertical)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            _controller.AddItem(SelectedItem, flipHorizontal, flipVertical);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void bbtnBlank_ItemClick(object sender, ItemClickEventArgs e)
    {
        // A new BlankItem replaces the current item through the controller.
        _controller.UpdateItem(new BlankItem());
    }

    private void bbtnUpdate_ItemClick(object sender, ItemClickEventArgs e)
    {
        _controller.UpdateItem(SelectedItem);
    }

    private void bbtnInsert_ItemClick(object sender, ItemClickEventArgs e)
    {
        _controller.InsertItem(SelectedItem);
    }

    private void barButtonItemClear_ItemClick(object sender, ItemClickEventArgs e)
    {
        // The three clear commands differ only in the ClearTypes value passed to the controller.
        _controller.Clear(ClearTypes.NoSlide);
    }

    private void barButtonItemSlideUpPage_ItemClick(object sender, ItemClickEventArgs e)
    {
        _controller.Clear(ClearTypes.SlideUpPage);
    }

    private void barButtonItemSlideUpBook_ItemClick(object sender, ItemClickEventArgs e)
    {
        _controller.Clear(ClearTypes.SlideUpBook);
    }

    private void barButtonItemEditAndAdd_ItemClick(object sender, ItemClickEventArgs e)
    {
        _controller.EditAndAddItem(SelectedItem);
    }

    private void barButtonItemCopyAndAdd_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            // Follows the same copy steps as Save As, but hands the copy to the controller's
            // edit-and-add instead of opening it directly.
            if (SelectedItem == null) return;
            if (SelectedItem is BlankItem)
            {
                ServiceRegistry.AlertService.ShowWarning("Blank", "Cannot Save As the Blank item.");
                return;
            }
            if (!Rename.TryGetName(SelectedItem.FilePath, out var outPath, true))
                return;
            File.Copy(SelectedItem.FilePath, outPath, true);
            OneDriveHelper.StripCloudMetadata(outPath);
            PlayIndexChanges.FileChanged(outPath);
            OneDriveHelper.WaitForFileReady(outPath, 10000, 500);
            var item = LibraryFactory.CreateItem(outPath);
            _ = LoadItemsAsync(item);
            _controller.EditAndAddItem(item);
        }
        catch (Exception exception)
        {
            ServiceRegistry.MessageService.HandleException("Error during Copy and Add operation.", exception, "Copy and Add");
        }
    }

    private void ddbtnSettings_Click(object? sender, EventArgs e)
    {
        DialogResult result = ApplicationSettings.ShowSettingsDialog(ApplicationSettingsTab.Default);
        // Header, palette and preview panel are refreshed only when the dialog returns OK.
        if (result == DialogResult.OK)
        {
            pageHeader.Reload();
            ServiceRegistry.ConfigurationService.LoadPalette(_settings.PalletColor);
            ApplyPreviewPanelSetting();
        }
    }

    private void ddnbtnEditTemplate_Click(object? sender, EventArgs e)
    {
        try
        {
            // With no playbook UI controller registered, or when the user picks no template or the
            // template fails to open, the command stops without a message. Only exceptions are
            // reported.
            if (ServiceRegistry.TryGet<IPlaybookUIController>(out var playbookUI))
            {
                if (SelectTemplateForm.TryGetTemplateToEdit(out var templateItem))
                {
                    var templateController = ServiceRegistry.Get<ITemplateEditorController>();
                    if (templateController.TryOpenTemplate(templateItem))
                    {
                        playbookUI.ShowTemplateEditor();
                    }
                }
            }
        }
        catch (Exception exception)
        {
            ServiceRegistry.MessageService.HandleException("Error occurred while trying to edit a template.", exception, "Edit Template");
        }
    }

    private void ddbtnAdvanced_Click(object sender, EventArgs e)
    {
        // Views are switched by name on the shared multi-view control.
        _multiViewControl.SetActiveView("PlaySelectorAdvanced");
    }

    private void ddbtnAI_Click(object sender, EventArgs e)
    {
        _multiViewControl.SetActiveView("PlaySelectorAI");
    }

    private void ddnbtnIntegration_Click(object? sender, EventArgs e)
    {
        // Acts only when _singleIntegration has a value and the controller is registered;
        // otherwise the click does nothing.
        if (_singleIntegration.HasValue && ServiceRegistry.TryGet<IIntegrationUIController>(out var integrationUIController))
        {
            integrationUIController.Show(_singleIntegration.Value);
        }
    }

    private void ddnbtnExportPartner_Click(object? sender, EventArgs e)
    {
        if (_singleIntegration.HasValue && ServiceRegistry.TryGet<IExportPartnerUIController>(out var exportPartnerUIController))
        {
            exportPartnerUIController.Show(_singleIntegration.Value);
        }
    }

    private void barButtonItemIntegrationHudl_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Each of these integration and export handlers opens one fixed type and does nothing if
        // the controller is not registered.
        if (ServiceRegistry.TryGet<IIntegrationUIController>(out var integrationUIController))
        {
            integrationUIController.Show(ExtensionTypes.HudlSportsCodeEditor);
        }
    }

    private void barButtonItemIntegrationCatapult_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IIntegrationUIController>(out var integrationUIController))
        {
            integrationUIController.Show(ExtensionTypes.CatapultSports);
        }
    }

    private void barButtonItemIntegrationQwikCut_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IIntegrationUIController>(out var integrationUIController))
        {
            integrationUIController.Show(ExtensionTypes.QwikCut);
        }
    }

    private void barButtonItemIntegrationHudlIq_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IIntegrationUIController>(out var integrationUIController))
        {
            integrationUIController.Show(ExtensionTypes.HudlIq);
        }
    }

    private void barButtonItemIntegrationLearnToWin_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IExportPartnerUIController>(out var exportPartnerUIController))
        {
            exportPartnerUIController.Show(ExtensionTypes.LearnToWin);
        }
    }

    private void barButtonItemGAEExport_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IExportPartnerUIController>(out var exportPartnerUIController))
        {
            exportPartnerUIController.Show(ExtensionTypes.GoArmyEdge);
        }
    }

    private void barButtonItemGAEImport_ItemClick(object sender, ItemClickEventArgs e)
    {
        ServiceRegistry.MessageService.HandleWarning("GAE Import is not yet implemented.");
    }

    private void barButtonItemGAESwapLineEnds_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<ILineService>(out var lineService) &&
            ServiceRegistry.TryGet<IGoArmyEdgeSettings>(out var settings))
        {
            // Null-conditional access passes null ignore-layers when the parser settings are
            // absent. A missing line service or settings service shows the same warning.
            var ignoreLayers = settings.GoArmyEdgeSettings?.ParserSettings?.IgnoreLayers;
            lineService.FlipLineEnds(ignoreLayers);
        }
        else
        {
            ServiceRegistry.MessageService.HandleWarning("Line Service is not available.");
        }
    }

    private void barButtonItemGAEShowHideLineEnds_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<ILineService>(out var lineService) &&
            ServiceRegistry.TryGet<IGoArmyEdgeSettings>(out var settings))
        {
            var ignoreLayers = settings.GoArmyEdgeSettings?.ParserSettings?.IgnoreLayers;
            lineService.ToggleLineEnds(ignoreLayers);
        }
        else
        {
            ServiceRegistry.MessageService.HandleWarning("Line Service is not available.");
        }
    }

    private void barButtonItemLANTATRAImport_ItemClick(object sender, ItemClickEventArgs e)
    {
        // Both of these handlers use the import partner controller, one to open the import and one
        // to open its settings, and warn when it is missing.
        if (ServiceRegistry.TryGet<IImportPartnerUIController>(out var importPartnerUIController))
        {
            importPartnerUIController.Show(ExtensionTypes.PlayersFastForward);
        }
        else
        {
            ServiceRegistry.MessageService.HandleWarning("LANTATRA Import Service is not available.");
        }
    }

    private void barButtonItemLANTATRADataFileSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IImportPartnerUIController>(out var importPartnerUIController))
        {
            importPartnerUIController.Settings(ExtensionTypes.PlayersFastForward);
        }
        else
        {
            ServiceRegistry.MessageService.HandleWarning("LANTATRA Import Service is not available.");
        }
    }

    private void barButtonItemIntegrationGoRout_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (ServiceRegistry.TryGet<IExportPartnerUIController>(out var exportPartnerUIController))
        {
            exportPartnerUIController.Show(ExtensionTypes.GoRout);
        }
    }

    private void txtSearch_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        // Clearing Text raises the EditValueChanged handler, which reloads the folder with an
        // empty filter.
        this.txtSearch.Text = null;
    }

    private void txtSearch_Properties_EditValueChanged(object? sender, EventArgs e)
    {
        // Same as riSearch_EditValueChanged: no folder selected → nothing to filter yet.
        if (_suppressFolderReload) return;
        // Unlike the other search handler, this one reads Text directly, so a cleared box gives an
        // empty string rather than null.
        _searchFilter = this.txtSearch.Text;
        _ = LoadItemsAsync();
    }
}
