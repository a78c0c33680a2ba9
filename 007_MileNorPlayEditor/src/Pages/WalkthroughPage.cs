/*
 * Lets the user pick a library folder, loads that folder's libraries through the registered
 * controller into the upper grid, shows the focused library's items in the lower grid, and adds an
 * item to the document with optional horizontal or vertical flipping. Showing must run first: it
 * creates the hover timers that the mouse handlers use, resolves the controller, and fills the
 * folder combo, whose selection change triggers LoadLibraries. The loaded set is kept in
 * SelectedLibraries. It is unloaded before every reload, when the page is disposed, and when the
 * UI controller raises ShuttingDown. Flip choices and the icon layout are read from and saved to
 * the editor settings.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.WinExplorer;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.PlayEditor.Forms;
using MileNor.PlayEditor.Interfaces;
using IPlayEditorItem = MileNor.PlayEditor.Interfaces.IPlayEditorItem;
using IPlayEditorLibrary = MileNor.PlayEditor.Interfaces.IPlayEditorLibrary;
using IPlayEditorController = MileNor.PlayEditor.Interfaces.IPlayEditorController;
using ItemStyling = MileNor.PlayEditor.Models.ItemStyling;
using MileNor.PlayEditor.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;

#nullable enable
namespace MileNor.PlayEditor.Pages
{
    public partial class WalkthroughPage : DevExpress.XtraEditors.XtraUserControl
    {
        #region Instance Variables

        /// <summary>
        /// Stays null until Showing resolves it from the registry; every load and menu action
        /// checks it for null first.
        /// </summary>
        IPlayEditorController? _controller = null;
        /// <summary>
        /// Backing field for the lazily resolved _settings property.
        /// </summary>
        IPlayEditorSettings? __settings = null;
        /// <summary>
        /// Restarted on every mouse move over the items grid, so it only ticks after the pointer
        /// has rested for one full interval.
        /// </summary>
        System.Windows.Forms.Timer? _hoverTimer;
        System.Drawing.Point _lastMousePos;
        /// <summary>
        /// Item whose tooltip is currently shown, so that a resting pointer does not show the same
        /// hint again.
        /// </summary>
        object? _currentHoverObject;
        /// <summary>
        /// Library-grid counterparts of the three item hover fields above.
        /// </summary>
        System.Windows.Forms.Timer? _libraryHoverTimer;
        System.Drawing.Point _lastLibraryMousePos;
        object? _currentLibraryHoverObject;
        /// <summary>
        /// Kept so the handler is added only once and can be removed again when the page is
        /// disposed.
        /// </summary>
        EventHandler? _shuttingDownHandler;
        /// <summary>
        /// System hover delay. Both timers use at least 100 ms: a value of 400 gives 400, and 50
        /// gives 100.
        /// </summary>
        readonly int _hoverDelayMs = SystemInformation.MouseHoverTime;

        #endregion

        #region Constructors

        public WalkthroughPage()
        {
            InitializeComponent();
            // The page detaches from ShuttingDown and releases its loaded libraries when it is
            // disposed.
            Disposed += (s, e) =>
            {
                // Unsubscribes only if a handler was attached and the UI controller can still be
                // resolved.
                if (_shuttingDownHandler is not null &&
                    ServiceRegistry.TryGet<IPlayEditorUIController>(out var c))
                {
                    c.ShuttingDown -= _shuttingDownHandler;
                    _shuttingDownHandler = null;
                }
                UnloadLibraries();
            };
        }

        /// <summary>
        /// Clears SelectedLibraries before calling the controller. Because of this, a second call
        /// (for example, dispose after shutdown) finds null and unloads nothing twice. Failures are
        /// reported through the message service, not thrown.
        /// </summary>
        void UnloadLibraries()
        {
            var libraries = SelectedLibraries;
            SelectedLibraries = null;
            if (libraries is null || _controller is null) return;
            try
            {
                _controller.UnLoadPlayEditorLibraries(libraries);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    $"An error occurred unloading the {LibraryName} libraries.",
                    ex, null, true);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Key passed to the settings library map, the controller and the settings event filter.
        /// LibraryName only appears in user-facing text.
        /// </summary>
        string LibraryType { get; set; } = "WalkThroughLibrary";
        string LibraryName { get; set; } = "Walkthrough";

        /// <summary>
        /// On first access, resolves the settings service and subscribes to EditorLibrarySet. The
        /// null check makes that subscription happen once.
        /// </summary>
        IPlayEditorSettings _settings
        {
            get
            {
                if (__settings is null)
                {
                    __settings = ServiceRegistry.Get<IPlayEditorSettings>();
                    __settings.EditorLibrarySet += _settings_EditorLibrarySet;
                }
                return __settings;
            }
        }

        /// <summary>
        /// Ignores events for other library types. For this one it refreshes the folder list and
        /// then reloads the libraries.
        /// </summary>
        private void _settings_EditorLibrarySet(object? sender, string e)
        {
            if (e == LibraryType)
            {
                LoadLibraryFolders();
                LoadLibraries();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refills the combo from the settings entry for LibraryType and selects the first folder.
        /// </summary>
        public void LoadLibraryFolders()
        {
            cmbLibraries.Properties.Items.Clear();
            cmbLibraries.Properties.Items.AddRange(ServiceRegistry.SettingsService.Default.Libraries[LibraryType]);
            // When this changes the index, cmbLibraries_SelectedIndexChanged runs LoadLibraries
            // for the newly selected folder.
            cmbLibraries.SelectedIndex = 0;
            UpdateUI();
            // The null check keeps repeated calls from attaching more than one ShuttingDown
            // handler.
            if (_shuttingDownHandler is null &&
                ServiceRegistry.TryGet<IPlayEditorUIController>(out var c))
            {
                _shuttingDownHandler = (s, e) => UnloadLibraries();
                c.ShuttingDown += _shuttingDownHandler;
            }
        }

        public void FocusLibraries()
        {
            winExplorerViewLibraries.Focus();
        }

        public void FocusItems()
        {
            winExplorerViewItems.Focus();
        }

        /// <summary>
        /// Libraries currently loaded from the selected folder, and also the library grid's data
        /// source; null when nothing is loaded.
        /// </summary>
        IEnumerable<IPlayEditorLibrary>? SelectedLibraries { get; set; } = null!;
        /// <summary>
        /// Null when no folder is selected or the selected entry is not a JALRITECLibrary.
        /// </summary>
        JALRITECLibrary? SelectedLibraryFolder => cmbLibraries.SelectedItem as JALRITECLibrary;

        /// <summary>
        /// Row handles below zero mean no ordinary row is focused, so the result is null.
        /// </summary>
        IPlayEditorLibrary? SelectedLibrary
        {
            get
            {
                IPlayEditorLibrary? library = null;
                if (winExplorerViewLibraries.FocusedRowHandle >= 0)
                {
                    library = winExplorerViewLibraries.GetRow(winExplorerViewLibraries.FocusedRowHandle) as IPlayEditorLibrary;
                }

                return library;
            }
        }

        /// <summary>
        /// Same rule as SelectedLibrary, applied to the items grid.
        /// </summary>
        IPlayEditorItem? SelectedItem
        {
            get
            {
                IPlayEditorItem? image = null;
                if (winExplorerViewItems.FocusedRowHandle >= 0)
                {
                    image = winExplorerViewItems.GetRow(winExplorerViewItems.FocusedRowHandle) as IPlayEditorItem;
                }

                return image;
            }
        }

        /// <summary>
        /// Creates each timer only once. Each mouse handler is removed before it is added, so
        /// calling Showing again does not subscribe twice.
        /// </summary>
        public void Showing()
        {
            if (_hoverTimer is null)
            {
                _hoverTimer = new System.Windows.Forms.Timer { Interval = Math.Max(100, _hoverDelayMs) };
                _hoverTimer.Tick += HoverTimer_Tick;
            }

            gridControlItems.MouseMove -= GridControlItems_MouseMove;
            gridControlItems.MouseMove += GridControlItems_MouseMove;
            gridControlItems.MouseLeave -= GridControlItems_MouseLeave;
            gridControlItems.MouseLeave += GridControlItems_MouseLeave;
            if (_libraryHoverTimer is null)
            {
                _libraryHoverTimer = new System.Windows.Forms.Timer() { Interval = Math.Max(100, _hoverDelayMs) };
                _libraryHoverTimer.Tick += LibraryHoverTimer_Tick;
            }

            gridControlLibraries.MouseMove -= GridControlLibraries_MouseMove;
            gridControlLibraries.MouseMove += GridControlLibraries_MouseMove;
            gridControlLibraries.MouseLeave -= GridControlLibraries_MouseLeave;
            gridControlLibraries.MouseLeave += GridControlLibraries_MouseLeave;
            // Resolved before LoadLibraryFolders, because LoadLibraries does nothing without a
            // controller.
            ServiceRegistry.TryGet<IPlayEditorController>(out _controller);
            LoadLibraryFolders();
            InitializeSettings();
            // All four lock buttons are cleared so that exactly one ends up down, matching the
            // saved flags.
            barButtonItemAddLockNormal.Down = false;
            barButtonItemAddLockFlipH.Down = false;
            barButtonItemAddLockFlipV.Down = false;
            barButtonItemAddLockFlipBoth.Down = false;
            // Both flags map to Flip Both, one flag maps to its own button, and no flags map to
            // Normal.
            if (_settings.FlipHorizontal && _settings.FlipVertical)
            {
                barButtonItemAddLockFlipBoth.Down = true;
            }
            else if (_settings.FlipHorizontal)
            {
                barButtonItemAddLockFlipH.Down = true;
            }
            else if (_settings.FlipVertical)
            {
                barButtonItemAddLockFlipV.Down = true;
            }
            else
            {
                barButtonItemAddLockNormal.Down = true;
            }

            UpdateUI();
        }

        /// <summary>
        /// Remembers where the pointer is and restarts the delay; HoverTimer_Tick hit-tests this
        /// stored position.
        /// </summary>
        void GridControlItems_MouseMove(object? sender, MouseEventArgs e)
        {
            _lastMousePos = e.Location;
            _hoverTimer!.Stop();
            _hoverTimer.Start();
        }

        /// <summary>
        /// Leaving the grid cancels a pending tick and hides any hint, so the next hover starts
        /// fresh.
        /// </summary>
        void GridControlItems_MouseLeave(object? sender, EventArgs e)
        {
            _hoverTimer?.Stop();
            _currentHoverObject = null;
            toolTipController?.HideHint();
        }

        /// <summary>
        /// Stops the timer first so each rest produces a single tick.
        /// </summary>
        void HoverTimer_Tick(object? sender, EventArgs e)
        {
            try
            {
                _hoverTimer!.Stop();
                if (toolTipController is null) return;
                var view = winExplorerViewItems;
                if (view is null) return;
                var mousePosition = _lastMousePos;
                var hit = view.CalcHitInfo(mousePosition);
                // A hint is shown only over an item, and only when that item differs from the one
                // already hinted. Otherwise the hint is hidden and the hover state is reset.
                if (hit.InItem)
                {
                    var row = view.GetRow(hit.RowHandle) as IPlayEditorItem;
                    if (row != null)
                    {
                        if (!object.Equals(_currentHoverObject, row))
                        {
                            _currentHoverObject = row;
                            var info = new ToolTipControlInfo(row, row.Name);
                            toolTipController.ShowHint(info);
                        }

                        return;
                    }
                }
                _currentHoverObject = null;
                toolTipController.HideHint();
            }
            catch { }
        }

        void GridControlLibraries_MouseMove(object? sender, MouseEventArgs e)
        {
            _lastLibraryMousePos = e.Location;
            _libraryHoverTimer!.Stop();
            _libraryHoverTimer.Start();
        }

        void GridControlLibraries_MouseLeave(object? sender, EventArgs e)
        {
            _libraryHoverTimer?.Stop();
            _currentLibraryHoverObject = null;
            toolTipController?.HideHint();
        }

        /// <summary>
        /// Same flow as HoverTimer_Tick for the library grid. The hint shows the library's
        /// filename, titled with its name.
        /// </summary>
        void LibraryHoverTimer_Tick(object? sender, EventArgs e)
        {
            try
            {
                _libraryHoverTimer!.Stop();
                if (toolTipController is null) return;
                var view = winExplorerViewLibraries;
                if (view is null) return;
                var mousePosition = _lastLibraryMousePos;
                var hit = view.CalcHitInfo(mousePosition);
                if (hit.InItem)
                {
                    var row = view.GetRow(hit.RowHandle) as IPlayEditorLibrary;
                    if (row != null)
                    {
                        if (!object.Equals(_currentLibraryHoverObject, row))
                        {
                            _currentLibraryHoverObject = row;
                            var info = new ToolTipControlInfo(row, row.Filename);
                            info.Title = row.Name;
                            toolTipController.ShowHint(info);
                        }

                        return;
                    }
                }
                _currentLibraryHoverObject = null;
                toolTipController.HideHint();
            }
            catch { }
        }

        /// <summary>
        /// Maps the stored LibraryView text to a view style: "Detail" gives Small, "Large" gives
        /// Large, and any other value gives Medium. barButtonItemIcons_ItemClick writes these same
        /// strings.
        /// </summary>
        private void InitializeSettings()
        {
            switch (_settings.LibraryView)
            {
                case "Detail":
                    winExplorerViewItems.OptionsView.Style = DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewStyle.Small;
                    break;
                case "Large":
                    winExplorerViewItems.OptionsView.Style = DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewStyle.Large;
                    break;
                default:
                    winExplorerViewItems.OptionsView.Style = DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewStyle.Medium;
                    break;
            }

        }

        private void cmbLibraries_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadLibraries();
        }

        /// <summary>
        /// Clears the items grid and unloads the previous set behind a wait panel, then loads the
        /// selected folder's libraries. Without a controller, only the items grid is cleared.
        /// </summary>
        private void LoadLibraries()
        {
            // Clear items
            gridControlItems.DataSource = null;
            // Clear libraries
            if (_controller is not null)
            {
                if (SelectedLibraries is not null)
                {
                    try
                    {
                        // The count is read before UnloadLibraries sets SelectedLibraries to null.
                        ServiceRegistry.WaitingService.ShowPanelWait($"Unloading {SelectedLibraries.Count()} libraries", "PlayEditor");
                        UnloadLibraries();
                    }
                    finally
                    {
                        ServiceRegistry.WaitingService.Hide();
                    }
                }

                // Detached first; if loading throws, the grid stays empty and does not show
                // libraries that were just unloaded.
                gridControlLibraries.DataSource = null;
                try
                {
                    SelectedLibraries = _controller.LoadPlayEditorLibraries(LibraryType, SelectedLibraryFolder);
                    gridControlLibraries.DataSource = SelectedLibraries;
                    UpdateUI();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Binds the focused library's items; if no library is focused, the items grid is left
        /// empty.
        /// </summary>
        private void LoadItems()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                gridControlItems.DataSource = SelectedLibrary?.Items;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            UpdateUI();
        }

        /// <summary>
        /// The library type is used as a key into imageCollection, whose keys "ShapeLibrary" and
        /// "DrawingLibrary" are set in InitializeComponent.
        /// </summary>
        private void winExplorerViewLibraries_GetThumbnailImage(object sender, ThumbnailImageEventArgs e)
        {
            if (e.DataSourceIndex < 0) return;
            var library = winExplorerViewLibraries.GetRow(e.DataSourceIndex) as IPlayEditorLibrary;
            if (library != null)
            {
                e.ThumbnailImage = imageCollection.Images[library.LibraryType];
            }
        }

        /// <summary>
        /// Each change of library focus rebinds the items grid.
        /// </summary>
        private void winExplorerViewLibraries_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            LoadItems();
        }

        private void winExplorerViewItems_GetThumbnailImage(object sender, ThumbnailImageEventArgs e)
        {
            var item = winExplorerViewItems.GetRow(e.DataSourceIndex) as IPlayEditorItem;
            if (item != null)
            {
                e.ThumbnailImage = item.Image;
            }
        }

        private void winExplorerViewItems_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Shift requests a horizontal flip and Ctrl a vertical one. With both held, AddItem gets
        /// (true, true). With neither, the add-lock menu choice applies.
        /// </summary>
        private void winExplorerViewItems_ItemDoubleClick(object sender, WinExplorerViewItemDoubleClickEventArgs e)
        {
            try
            {
                var horizontal = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                var vertical = (Control.ModifierKeys & Keys.Control) == Keys.Control;
                if (horizontal | vertical)
                {
                    AddItem(SelectedItem, horizontal, vertical);
                }
                else
                {
                    AddItem(SelectedItem);
                }
            }
            catch (System.Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex, null, false);
            }
        }

        /// <summary>
        /// Derives the flip flags from the add-lock menu; Flip Both sets both flags.
        /// </summary>
        void AddItem(IPlayEditorItem? item)
        {
            var horizontal = barButtonItemAddLockFlipH.Down || barButtonItemAddLockFlipBoth.Down;
            var vertical = barButtonItemAddLockFlipV.Down || barButtonItemAddLockFlipBoth.Down;
            AddItem(item, horizontal, vertical);
        }

        /// <summary>
        /// Needs a selected item, a controller and a focused library. All callers pass
        /// SelectedItem, so the check on SelectedItem covers item. If the controller returns no
        /// settings for the library, nothing is added.
        /// </summary>
        void AddItem(IPlayEditorItem? item, bool horizontal, bool vertical)
        {
            if (SelectedItem is not null &&
                _controller is not null &&
                SelectedLibrary is not null)
            {
                var settings = _controller.GetLibrarySettings(LibraryType, SelectedLibraryFolder, SelectedLibrary);
                if (settings is null) return;
                ItemStyling styling = new ItemStyling(_settings, item.Name,
                    settings,
                    horizontal, vertical);
                item.Add(styling);
                // After adding from a drawing library, focus moves to the next library, so
                // repeated adds step through the libraries in order.
                if (item.Library.LibraryType == "DrawingLibrary")
                {
                    LoadNextLibrary();
                }
            }
            UpdateUI();
        }

        /// <summary>
        /// Wraps around. With 3 rows, focus 0 moves to 1, and focus 2 moves to 0; a negative handle
        /// also moves to 0. LoadItems is called directly because with a single row the focus does
        /// not change, so FocusedRowChanged would not refresh the items.
        /// </summary>
        public void LoadNextLibrary()
        {
            // Move selection to the libraries and select the next one in the list
            var handle = winExplorerViewLibraries.FocusedRowHandle;

            // Check if there are more items after the current handle
            if (handle >= 0 && handle < winExplorerViewLibraries.RowCount - 1)
            {
                // Select the next item in the list
                winExplorerViewLibraries.FocusedRowHandle = handle + 1;
                LoadItems();
                winExplorerViewItems.Focus();
            }
            else
            {
                // Wrap around to the first item
                winExplorerViewLibraries.FocusedRowHandle = 0;
                LoadItems();
                winExplorerViewItems.Focus();
            }
        }

        /// <summary>
        /// Wraps the other way: with 3 rows, focus 0 moves to row 2. LoadItems is called directly
        /// for the same reason as in LoadNextLibrary.
        /// </summary>
        public void LoadPreviousLibrary()
        {
            // Move selection to the libraries and select the previous one in the list
            var handle = winExplorerViewLibraries.FocusedRowHandle;

            // Check if there are previous items before the current handle
            if (handle > 0)
            {
                // Select the previous item in the list
                winExplorerViewLibraries.FocusedRowHandle = handle - 1;
                LoadItems();
                winExplorerViewItems.Focus();
            }
            else
            {
                // Wrap around to the last item
                winExplorerViewLibraries.FocusedRowHandle = winExplorerViewLibraries.RowCount - 1;
                LoadItems();
                winExplorerViewItems.Focus();
            }
        }

        /// <summary>
        /// Only the folder settings button depends on state, and it is enabled once a folder is
        /// selected.
        /// </summary>
        private void UpdateUI()
        {
            ddbtnSettings.Enabled = SelectedLibraryFolder is not null;
        }

        /// <summary>
        /// Focuses the right-clicked library before showing the menu, because the menu commands act
        /// on SelectedLibrary.
        /// </summary>
        private void winExplorerViewLibraries_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender is not WinExplorerView view) return;
            if (e.Button == MouseButtons.Right)
            {
                var hit = view.CalcHitInfo(e.Location);
                if (hit.InItem)
                {
                    view.FocusedRowHandle = hit.RowHandle;
                    popupMenuLibrary.ShowPopup(Control.MousePosition);
                }
            }
        }

        /// <summary>
        /// Focuses the right-clicked item so Edit acts on it; the item Settings entry is hidden
        /// each time before the popup opens.
        /// </summary>
        private void winExplorerViewItems_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender is not WinExplorerView view) return;
            if (e.Button == MouseButtons.Right)
            {
                var hit = view.CalcHitInfo(e.Location);
                if (hit.InItem)
                {
                    view.FocusedRowHandle = hit.RowHandle;
                    barButtonItemSettingsItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    popupMenuItem.ShowPopup(Control.MousePosition);
                }
            }
        }

        /// <summary>
        /// After the controller reloads the library, LoadItems rebinds the items grid to the
        /// library's Items.
        /// </summary>
        private void barButtonItemReloadLibrary_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_controller is null || SelectedLibrary is null) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                _controller.ReloadLibrary(LibraryType, SelectedLibraryFolder, SelectedLibrary);
                LoadItems();
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            UpdateUI();
        }

        /// <summary>
        /// Unlike Edit on an item, this passes SelectedItem even when it is null.
        /// </summary>
        private void barButtonItemEditLibrary_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_controller is null || SelectedLibrary is null) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                _controller.EditLibrary(LibraryType, SelectedLibrary, SelectedItem);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Requires both a focused library and a focused item.
        /// </summary>
        private void barButtonItemEditItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_controller is null || SelectedLibrary is null || SelectedItem is null) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                _controller.EditLibrary(LibraryType, SelectedLibrary, SelectedItem);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Any item other than Small or Large, meaning Medium Icons, falls to Medium. The choice is
        /// saved at once, and InitializeSettings restores it the next time the page is shown.
        /// </summary>
        private void barButtonItemIcons_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item == barButtonItemSmallIcons)
            {
                winExplorerViewItems.OptionsView.Style = WinExplorerViewStyle.Small;
                _settings.LibraryView = "Detail";
            }
            else if (e.Item == barButtonItemLargeIcons)
            {
                winExplorerViewItems.OptionsView.Style = WinExplorerViewStyle.Large;
                _settings.LibraryView = "Large";
            }
            else
            {
                winExplorerViewItems.OptionsView.Style = WinExplorerViewStyle.Medium;
                _settings.LibraryView = "Medium";
            }

            _settings.Save();
        }

        /// <summary>
        /// Opens the settings dialog that matches settings.LibraryType. On OK the library gets the
        /// edited ZOrder; other library types get no dialog.
        /// </summary>
        private void barButtonItemSettingsDrawing_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_controller is null || SelectedLibrary is null) return;
            var settings = _controller.GetLibrarySettings(LibraryType, SelectedLibraryFolder, SelectedLibrary);
            if (settings is null) return;
            switch (settings.LibraryType)
            {
                case "ShapeLibrary":
                    if (ShapeLibrarySettings.Show(settings, _controller.OfficeType) == DialogResult.OK)
                    {
                        SelectedLibrary.SetZOrder(settings.ZOrder);
                    }
                    break;
                case "DrawingLibrary":
                    if (DrawingLibrarySettings.Show(settings, _controller.OfficeType) == DialogResult.OK)
                    {
                        SelectedLibrary.SetZOrder(settings.ZOrder);
                    }
                    break;
            }

        }

        private void barButtonItemSettingsItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// On OK, unloads the current set and loads the folder again. Setting DataSource to null
        /// first makes the grid bind the new collection.
        /// </summary>
        private void ddbtnSettings_Click(object sender, EventArgs e)
        {
            if (SelectedLibraryFolder is not null && _controller is not null)
            {
                using (ManageLibraries form = new ManageLibraries(LibraryName, LibraryType, SelectedLibraryFolder, _controller.SupportedExtensions))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        UnloadLibraries();
                        SelectedLibraries = _controller.LoadPlayEditorLibraries(LibraryType, SelectedLibraryFolder);
                        gridControlLibraries.DataSource = null;
                        gridControlLibraries.DataSource = SelectedLibraries;
                    }
                }
            }
            UpdateUI();
        }

        /// <summary>
        /// Uses the add-lock menu choice; the three buttons below pass fixed flip flags instead.
        /// </summary>
        private void ddnbtnAdd_Click(object sender, EventArgs e)
        {
            AddItem(SelectedItem);
        }

        private void btnAddFlipH_Click(object sender, EventArgs e)
        {
            AddItem(SelectedItem, true, false);
        }

        private void btnAddFlipV_Click(object sender, EventArgs e)
        {
            AddItem(SelectedItem, false, true);
        }

        private void btnAddFlipB_Click(object sender, EventArgs e)
        {
            AddItem(SelectedItem, true, true);
        }

        /// <summary>
        /// Acts like a radio group: clears all four lock buttons, sets down only the clicked one,
        /// saves the derived flip flags, and then reloads the focused library.
        /// </summary>
        private void barButtonItemAddLock_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            barButtonItemAddLockNormal.Down = false;
            barButtonItemAddLockFlipH.Down = false;
            barButtonItemAddLockFlipV.Down = false;
            barButtonItemAddLockFlipBoth.Down = false;
            if (e.Item is DevExpress.XtraBars.BarButtonItem bbi)
            {
                bbi.Down = true;
            }
            _settings.FlipHorizontal = barButtonItemAddLockFlipH.Down || barButtonItemAddLockFlipBoth.Down;
            _settings.FlipVertical = barButtonItemAddLockFlipV.Down || barButtonItemAddLockFlipBoth.Down;
            _settings.Save();
            // The reload handler returns early when no library is focused or no controller is
            // available.
            barButtonItemReloadLibrary_ItemClick(this, e);
        }
        #endregion

        /// <summary>
        /// Enter adds the focused item using the add-lock flags; errors are reported, not thrown.
        /// </summary>
        private void winExplorerViewItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    AddItem(SelectedItem);
                }
                catch (System.Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex, null, false);
                }
            }
        }

        /// <summary>
        /// Enter in the library grid moves focus to its items.
        /// </summary>
        private void winExplorerViewLibraries_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                winExplorerViewItems.Focus();
            }
        }
    }
}
