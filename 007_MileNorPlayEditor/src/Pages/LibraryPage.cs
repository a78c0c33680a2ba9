/*
 * A user control that lets the user pick a library folder, browse that folder's libraries and
 * their items in two explorer grids, and insert an item into the host document with optional
 * horizontal and vertical flips. Choosing a folder in the combo runs LoadLibraries, which unloads
 * the previous set through the controller and loads the new one. Focusing a library row runs
 * LoadItems, which fills the item grid, optionally filtered by a multi-word search over one
 * library or all of them. Line styling choices and the sticky flip lock live in the shared
 * settings object; each change is saved at once and mirrored into checked menu buttons. Showing
 * must run before the page is used, because it obtains the controller, wires the hover tooltips
 * and applies saved settings. Loaded libraries are released when the control is disposed or when
 * the UI controller raises ShuttingDown.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.WinExplorer;
using MileNor.Core.Forms;
using MileNor.Core.Models;
using MileNor.PlayEditor.Forms;
using MileNor.PlayEditor.Interfaces;
using IPlayEditorItem = MileNor.PlayEditor.Interfaces.IPlayEditorItem;
using IPlayEditorLibrary = MileNor.PlayEditor.Interfaces.IPlayEditorLibrary;
using IPlayEditorController = MileNor.PlayEditor.Interfaces.IPlayEditorController;
using ItemStyling = MileNor.PlayEditor.Models.ItemStyling;
using MileNor.PlayEditor.Properties;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using MileNor.Core;


namespace MileNor.PlayEditor.Pages
{
    public partial class LibraryPage : XtraUserControl
    {
        /// <summary>
        /// Obtained in Showing from the service registry. It stays null when no controller is
        /// registered, and the load and add paths then skip their work.
        /// </summary>
        private IPlayEditorController _controller = null;
        /// <summary>
        /// Set in Showing when the host Office application reports "Visio"; it hides Set as Default
        /// Shape in the item context menu.
        /// </summary>
        private bool _isVisio = false;
        /// <summary>
        /// Backing field for the lazily resolved _settings property; read and write settings
        /// through that property instead.
        /// </summary>
        private IPlayEditorSettings __settings = null;
        /// <summary>
        /// Current search text, written when the search box's value changes. Null or empty means
        /// LoadItems shows every item of the focused library unfiltered.
        /// </summary>
        private string _searchFilter = null;

        // Hover tooltip state for item grids
        private readonly int _hoverDelayMs = SystemInformation.MouseHoverTime;
        /// <summary>
        /// Restarted on every mouse move, so it only ticks once the pointer has rested for the
        /// hover interval. It is created once, in Showing.
        /// </summary>
        private Timer _hoverTimer;
        /// <summary>
        /// Last pointer position in grid client coordinates; the tick handler hit-tests this point
        /// rather than the live cursor.
        /// </summary>
        private Point _lastMousePos;
        /// <summary>
        /// Item whose tooltip is showing now, so later ticks over the same item do not show the
        /// hint again.
        /// </summary>
        private object _currentHoverObject;

        // Hover tooltip state for library grid
        private Timer _libraryHoverTimer;
        /// <summary>
        /// Library-grid counterpart of _lastMousePos, read by LibraryHoverTimer_Tick.
        /// </summary>
        private Point _lastLibraryMousePos;
        /// <summary>
        /// Library whose tooltip is showing now, so the hint is not shown again while the pointer
        /// stays on the same row.
        /// </summary>
        private object _currentLibraryHoverObject;

        /// <summary>
        /// The same delegate instance must be kept so it can be unsubscribed on disposal. It also
        /// serves as a flag, so LoadLibraryFolders subscribes only once however often it runs.
        /// </summary>
        private EventHandler _shuttingDownHandler;

        /// <summary>
        /// Key into the configured libraries map and into the image collection. Showing compares it
        /// with "ShapeLibrary" and "DrawingLibrary" to decide which buttons appear.
        /// </summary>
        [Category("Behavior")]
        public string LibraryType { get; set; } = "ShapeLibrary";

        /// <summary>
        /// Display word used in error messages and passed to the library management dialog.
        /// </summary>
        [Category("Behavior")]
        public string LibraryName { get; set; } = "Shape";

        /// <summary>
        /// Libraries loaded from the selected folder. They are bound to the library grid and
        /// searched when Search All Libraries is checked. The value is null before the first load
        /// and after every unload.
        /// </summary>
        private IEnumerable<IPlayEditorLibrary> SelectedLibraries { get; set; } = null;

        /// <summary>
        /// Carries the item focused at the time Hand Draw was clicked to handlers of
        /// HandDrawSelected.
        /// </summary>
        public class HandDrawSelectedEventArgs : System.EventArgs
        {
            public MileNor.PlayEditor.Interfaces.IPlayEditorItem Item { get; }
            public HandDrawSelectedEventArgs(MileNor.PlayEditor.Interfaces.IPlayEditorItem item)
            {
                Item = item;
            }
        }

        /// <summary>
        /// Raised by the Hand Draw button. The page does nothing more with the request; subscribers
        /// act on it.
        /// </summary>
        public event EventHandler<HandDrawSelectedEventArgs> HandDrawSelected;

        private void ddbtnHandDraw_Click(object sender, EventArgs e)
        {
            // Raise the event with the currently focused item (may be null)
            HandDrawSelected?.Invoke(this, new HandDrawSelectedEventArgs(SelectedItem));
        }

        /// <summary>
        /// Shared by all four Add lock menu entries, so that they behave as a radio group.
        /// </summary>
        private void barButtonItemAddLock_ItemClick(object sender, ItemClickEventArgs e)
        {
            // uncheck all, then check the clicked one
            barButtonItemAddLockNormal.Down              = false;
            barButtonItemAddLockFlipH.Down               = false;
            barButtonItemAddLockFlipV.Down               = false;
            barButtonItemAddLockFlipBoth.Down            = false;

            // All four entries are BarButtonItems, so exactly one of them ends up checked after
            // the reset above.
            if (e.Item is BarButtonItem b)
                b.Down = true;

            // persist settings
            _settings.FlipHorizontal = barButtonItemAddLockFlipH.Down || barButtonItemAddLockFlipBoth.Down;
            _settings.FlipVertical   = barButtonItemAddLockFlipV.Down || barButtonItemAddLockFlipBoth.Down;
            _settings.Save();

            // Reloads the focused library and refreshes the item grid after the lock changes.
            barButtonItemReloadLibrary_ItemClick(this, e);
        }

        /// <summary>
        /// Disposes the designer-created components. Library cleanup runs in the Disposed handler
        /// registered by the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public LibraryPage()
        {
            InitializeComponent();

            // On disposal, detach from the UI controller's shutdown event, if this page
            // subscribed, and release the loaded libraries.
            this.Disposed += (s, e) =>
            {
                if (_shuttingDownHandler != null && ServiceRegistry.TryGet<IPlayEditorUIController>(out var ui))
                {
                    ui.ShuttingDown -= _shuttingDownHandler;
                    _shuttingDownHandler = null;
                }
                UnloadLibraries();
            };
        }

        /// <summary>
        /// SelectedLibraries is cleared before the controller is called, so a second call (for
        /// example shutdown followed by dispose) finds null and returns without unloading twice. A
        /// controller exception is reported through the message service and not rethrown.
        /// </summary>
        private void UnloadLibraries()
        {
            var retval = SelectedLibraries;
            SelectedLibraries = null;

            // Nothing to release when nothing is loaded or no controller was found;
            // SelectedLibraries is still left null.
            if (retval == null || _controller == null)
            {
                return;
            }

            try
            {
                if (_controller != null)
                {
                    _controller.UnLoadPlayEditorLibraries(retval);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An error occurred unloading the {LibraryName} libraries.", ex, null, true);
            }
        }

        /// <summary>
        /// Resolved from the service registry on first access and cached. Every settings read and
        /// write in this control goes through this property.
        /// </summary>
        private IPlayEditorSettings _settings
        {
            get
            {
                if (__settings == null)
                {
                    __settings = ServiceRegistry.Get<IPlayEditorSettings>();
                }
                return __settings;
            }
        }

        /// <summary>
        /// Fills the folder combo from the configured libraries for LibraryType and selects the
        /// first entry. That change raises SelectedIndexChanged, which loads the folder's
        /// libraries.
        /// </summary>
        public void LoadLibraryFolders()
        {
            cmbLibraries.Properties.Items.Clear();
            cmbLibraries.Properties.Items.AddRange(ServiceRegistry.SettingsService.Default.Libraries[LibraryType]);
            cmbLibraries.SelectedIndex = 0;
            UpdateUI();
            // Subscribes to ShuttingDown once, so the loaded libraries are also released when the
            // UI shuts down, not only on disposal.
            if (_shuttingDownHandler == null && ServiceRegistry.TryGet<IPlayEditorUIController>(out var ui))
            {
                _shuttingDownHandler = (s, e) => UnloadLibraries();
                ui.ShuttingDown += _shuttingDownHandler;
            }
        }

        /// <summary>
        /// Lets the host move keyboard focus to the library grid.
        /// </summary>
        public void FocusLibraries()
        {
            winExplorerViewLibraries.Focus();
        }

        /// <summary>
        /// Lets the host move keyboard focus to the item grid.
        /// </summary>
        public void FocusItems()
        {
            winExplorerViewItems.Focus();
        }

        /// <summary>
        /// Folder entry chosen in the combo, or null when nothing is selected or the entry is of
        /// another type.
        /// </summary>
        private JALRITECLibrary SelectedLibraryFolder => cmbLibraries.SelectedItem as JALRITECLibrary;

        /// <summary>
        /// Library in the focused row of the library grid. It is null when no data row is focused,
        /// because the row handle is then negative.
        /// </summary>
        private IPlayEditorLibrary SelectedLibrary
        {
            get
            {
                IPlayEditorLibrary retval = null;

                if (winExplorerViewLibraries.FocusedRowHandle >= 0)
                {
                    retval = winExplorerViewLibraries.GetRow(winExplorerViewLibraries.FocusedRowHandle) as IPlayEditorLibrary;
                }

                return retval;
            }
        }

        /// <summary>
        /// Currently focused item, or null
        /// </summary>
        private IPlayEditorItem SelectedItem
        {
            get
            {
                IPlayEditorItem retval = null;

                // A negative handle means no data row has focus, so the property returns null.
                if (winExplorerViewItems.FocusedRowHandle >= 0)
                {
                    retval = winExplorerViewItems.GetRow(winExplorerViewItems.FocusedRowHandle) as IPlayEditorItem;
                }

                return retval;
            }
        }

        /// <summary>
        /// Called by the host each time the page is displayed, and safe to call again. Timers are
        /// created only once, and mouse handlers are removed before they are added so they never
        /// attach twice.
        /// </summary>
        public void Showing()
        {
            // Initialize hover timers
            if (_hoverTimer == null)
            {
                // Interval is at least 100 ms: a system hover time of 400 ms gives 400, while 50
                // ms would give 100.
                _hoverTimer = new Timer { Interval = Math.Max(100, _hoverDelayMs) };
                _hoverTimer.Tick += HoverTimer_Tick;
            }
            gridControlItems.MouseMove -= GridControlItems_MouseMove;
            gridControlItems.MouseMove += GridControlItems_MouseMove;
            gridControlItems.MouseLeave -= GridControlItems_MouseLeave;
            gridControlItems.MouseLeave += GridControlItems_MouseLeave;

            // Initialize library hover timers
            if (_libraryHoverTimer == null)
            {
                _libraryHoverTimer = new Timer { Interval = Math.Max(100, _hoverDelayMs) };
                _libraryHoverTimer.Tick += LibraryHoverTimer_Tick;
            }
            gridControlLibraries.MouseMove -= GridControlLibraries_MouseMove;
            gridControlLibraries.MouseMove += GridControlLibraries_MouseMove;
            gridControlLibraries.MouseLeave -= GridControlLibraries_MouseLeave;
            gridControlLibraries.MouseLeave += GridControlLibraries_MouseLeave;

            // TryGet leaves _controller null when no controller is registered. LoadLibraryFolders
            // then fills the combo but loads no libraries.
            ServiceRegistry.TryGet<IPlayEditorController>(out _controller);
            LoadLibraryFolders();
            _isVisio = ServiceRegistry.AddInEnvironment.OfficeApplication == "Visio";

            // Lines and Drawings menus are meaningful only for shape libraries, so they are hidden
            // for every other LibraryType.
            barButtonItemLines.Visibility = barButtonItemDrawings.Visibility = LibraryType == "ShapeLibrary" ? BarItemVisibility.Always : BarItemVisibility.Never;
            ddbtnLines.Visible = ddbtnDrawings.Visible = LibraryType == "ShapeLibrary";
            // Hand Draw appears only for drawing libraries, and only when licensing reports the
            // extension.
            ddbtnHandDraw.Visible = (LibraryType == "DrawingLibrary") && ServiceRegistry.LicensingService.HasAccelExtension;
            InitializeSettings();

            // ensure sticky-flip state is applied when “Add” dropdown is shown
            barButtonItemAddLockNormal.Down     = false;
            barButtonItemAddLockFlipH.Down      = false;
            barButtonItemAddLockFlipV.Down      = false;
            barButtonItemAddLockFlipBoth.Down   = false;

            if (_settings.FlipHorizontal && _settings.FlipVertical)
                barButtonItemAddLockFlipBoth.Down = true;
            else if (_settings.FlipHorizontal)
                barButtonItemAddLockFlipH.Down = true;
            else if (_settings.FlipVertical)
                barButtonItemAddLockFlipV.Down = true;
            else
                barButtonItemAddLockNormal.Down = true;

            UpdateUI();
        }

            /// <summary>
            /// Each move restarts the timer, so the tick waits until the pointer rests.
            /// </summary>
            private void GridControlItems_MouseMove(object sender, MouseEventArgs e)
        {
            _lastMousePos = e.Location;
            _hoverTimer.Stop();
            _hoverTimer.Start();
        }

        /// <summary>
        /// Leaving the grid cancels a pending hint and hides any hint already shown.
        /// </summary>
        private void GridControlItems_MouseLeave(object sender, EventArgs e)
        {
            _hoverTimer.Stop();
            _currentHoverObject = null;
            toolTipController?.HideHint();
        }

        /// <summary>
        /// The timer is used one-shot, so it is stopped first. The name of the item under the
        /// pointer becomes the tooltip, shown only when the item changes. Empty space or a row that
        /// is not an item hides the hint. Exceptions are swallowed.
        /// </summary>
        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _hoverTimer.Stop();
                if (toolTipController == null) return;

                var view = winExplorerViewItems;
                if (view == null) return;

                var mousePos = _lastMousePos;
                var hit = view.CalcHitInfo(mousePos);
                if (hit.InItem)
                {
                    var item = view.GetRow(hit.RowHandle) as IPlayEditorItem;
                    if (item != null)
                    {
                        // Same item as the last tick: the hint is already up, so it is left as is.
                        if (!object.Equals(_currentHoverObject, item))
                        {
                            _currentHoverObject = item;
                            var info = new ToolTipControlInfo(item, item.Name);
                            toolTipController.ShowHint(info);
                        }
                        return;
                    }
                }

                // The pointer is over empty space or a non-item row, so the hint is cleared.
                _currentHoverObject = null;
                toolTipController.HideHint();
            }
            catch
            {
                // swallow to avoid UI noise
            }
        }

        // Mouse move on the library grid control
        private void GridControlLibraries_MouseMove(object sender, MouseEventArgs e)
        {
            // Each move restarts the library timer, so the tick waits until the pointer rests.
            _lastLibraryMousePos = e.Location;
            _libraryHoverTimer.Stop();
            _libraryHoverTimer.Start();
        }

        private void GridControlLibraries_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the library grid cancels a pending hint and hides any hint already shown.
            _libraryHoverTimer.Stop();
            _currentLibraryHoverObject = null;
            toolTipController?.HideHint();
        }

        /// <summary>
        /// Same one-shot pattern as HoverTimer_Tick, but the tooltip text is the library's file
        /// name, with the library name as its title.
        /// </summary>
        private void LibraryHoverTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _libraryHoverTimer.Stop();
                if (toolTipController == null) return;

                var view = winExplorerViewLibraries;
                if (view == null) return;

                var mousePos = _lastLibraryMousePos;
                var hit = view.CalcHitInfo(mousePos);
                if (hit.InItem)
                {
                    var lib = view.GetRow(hit.RowHandle) as IPlayEditorLibrary;
                    if (lib != null)
                    {
                        if (!object.Equals(_currentLibraryHoverObject, lib))
                        {
                            _currentLibraryHoverObject = lib;
                            var info = new ToolTipControlInfo(lib, lib.Filename);
                            info.Title = lib.Name;
                            toolTipController.ShowHint(info);
                        }
                        return;
                    }
                }

                _currentLibraryHoverObject = null;
                toolTipController.HideHint();
            }
            catch
            {
                // swallow to avoid UI noise
            }
        }

        private void InitializeSettings()
        {
            // Maps the saved LibraryView to a grid style: "Detail" gives Small, "Large" gives
            // Large, and any other value, null included, gives Medium. These are the strings
            // barButtonItemIcons_ItemClick writes.
            switch(_settings.LibraryView)
            {
                case "Detail":
                    winExplorerViewItems.OptionsView.Style = WinExplorerViewStyle.Small;
                    break;
                case "Large":
                    winExplorerViewItems.OptionsView.Style = WinExplorerViewStyle.Large;
                    break;
                default:
                    winExplorerViewItems.OptionsView.Style = WinExplorerViewStyle.Medium;
                    break;
            }

            // Syncs every line-styling submenu with the saved settings; the color and thickness
            // steps can also reset invalid saved values.
            SetColorChecks();
            SetThicknessChecks();
            SetDashTypeChecks();
            SetEndChecks();
            SetEndSizeChecks();

    

            // These three are check buttons whose Down state simply reflects the saved boolean.
            barButtonItemLineGroup.Down = _settings.GroupLine;
            barButtonItemSendLineToBack.Down = _settings.SendLineToBack;
            barButtonItemShapeGroup.Down = _settings.GroupShape;
        }

        /// <summary>
        /// Every folder change reloads the library set from scratch.
        /// </summary>
        private void cmbLibraries_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadLibraries();
        }

        /// <summary>
        /// Clears the item grid first, so it never shows items from libraries that are about to be
        /// unloaded. Without a controller nothing else happens.
        /// </summary>
        private void LoadLibraries()
        {
            gridControlItems.DataSource = null;

            if (_controller != null)
            {
                if (SelectedLibraries != null)
                {
                    try
                    {
                        // Count() enumerates the current set for the message before
                        // UnloadLibraries nulls it.
                        ServiceRegistry.WaitingService.ShowPanelWait($"Unloading {SelectedLibraries.Count()} libraries", "PlayEditor");
                        UnloadLibraries();
                    }
                    finally
                    {
                        ServiceRegistry.WaitingService.Hide();
                    }
                }

                // The grid is unbound before loading, so it never displays released libraries
                // while the new set loads.
                gridControlLibraries.DataSource = null;
                try
                {
                    // Loads the libraries of the selected folder (possibly null) and binds them;
                    // focusing a row then runs LoadItems.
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
        /// Words in a search filter are separated by spaces or tabs.
        /// </summary>
        private static readonly char[] SearchWordSplit = new[] { ' ', '\t' };

        // helper – case-insensitive, any-order search  
        internal static bool MatchesSearch(string name, string searchFilter)
        {
            // blank filter → everything passes  
            if (string.IsNullOrWhiteSpace(searchFilter)) return true;

            // guard against null on the item name (rare but possible)  
            if (string.IsNullOrEmpty(name)) return false;

            // Every word must occur somewhere in the name, ignoring case and in any order. The
            // filter "red line" matches "Line - Red" but not "Red Arrow". Repeated separators
            // produce no empty words.
            var tokens = searchFilter
                         .Split(SearchWordSplit,
                                StringSplitOptions.RemoveEmptyEntries);

            // A word counts as found at any position, including the start of the name (IndexOf
            // returns 0 there).
            return tokens.All(t =>
                   name.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    

        /// <summary>
        /// Chooses the item source. With a filter and Search All checked, it takes matching items
        /// from every loaded library. With a filter and Search All unchecked, it takes matching
        /// items from the focused library. Without a filter, it takes all items of the focused
        /// library, or null. A failure clears the grid and is reported.
        /// </summary>
        private void LoadItems()
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // UpdateUI enables Search All only when a filter exists, so the checkbox is
                // consulted only in this branch.
                if(!string.IsNullOrEmpty(_searchFilter))
                {
                    if(chkAllItems.Checked)
                    {
                        if(SelectedLibraries != null)
                        {                            
                            // SelectMany concatenates items in library order, and ToList takes a
                            // snapshot, so the grid binds to a fixed list.
                            var searchResults = SelectedLibraries.SelectMany(x => x.Items).Where(i => MatchesSearch(i.Name, _searchFilter)).ToList();
                            gridControlItems.DataSource = searchResults;
                        }
                    }
                    else
                    {
                        var searchResults = SelectedLibrary.Items.Where(i => MatchesSearch(i.Name, _searchFilter)).ToList();
                        gridControlItems.DataSource = searchResults;
                    }                    
                }
                else
                {
                    // Unfiltered mode binds the library's own Items collection directly instead of
                    // a copy.
                    gridControlItems.DataSource = SelectedLibrary?.Items;
                }
            }
            catch(Exception ex)
            {
                gridControlItems.DataSource = null;
                ServiceRegistry.MessageService.HandleException($"Could not load the library '{SelectedLibrary?.Name}'.", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            UpdateUI();
        }

        private void winExplorerViewLibraries_GetThumbnailImage(object sender, DevExpress.Utils.ThumbnailImageEventArgs e)
        {
            // Every library row gets the same thumbnail, looked up in the image collection under
            // LibraryType ("ShapeLibrary" and "DrawingLibrary" are keyed there). An unknown key
            // leaves the default image.
            var img = imageCollection.Images[LibraryType] as Image;
            if (img != null)
            {
                e.ThumbnailImage = img;
            }
        }

        private void winExplorerViewLibraries_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Moving focus to another library reloads the item grid, honouring the current search
            // filter.
            LoadItems();
        }
        private void winExplorerViewItems_GetThumbnailImage(object sender, DevExpress.Utils.ThumbnailImageEventArgs e)
        {
            // Each row shows its item's own image; rows that do not hold an item keep the default.
            var item = winExplorerViewItems.GetRow(e.DataSourceIndex) as IPlayEditorItem;
            if (item != null)
            {
                e.ThumbnailImage = item.Image;
            }
        }

        private void winExplorerViewItems_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Refreshes button states whenever the focused item changes.
            UpdateUI();
        }

        private void winExplorerViewItems_ItemDoubleClick(object sender, DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewItemDoubleClickEventArgs e)
        {
            try
            {
                // Shift asks for a horizontal flip and Ctrl for a vertical flip; holding both asks
                // for both.
                bool horizontal = (ModifierKeys & Keys.Shift) == Keys.Shift;
                bool vertical = (ModifierKeys & Keys.Control) == Keys.Control;

                // Modifier requests go in with applyStickyFlips true, so an active lock then
                // toggles them. A plain double-click uses the lock alone.
                if (horizontal || vertical)
                {
                    // single invocation that preserves both flip booleans
                    AddItem(SelectedItem, horizontal, vertical, true);
                }
                else
                {
                    // instant-add for the plain double-click, respecting sticky settings
                    AddItem(SelectedItem);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Applies the lock as absolute flips, so a Flip H lock gives horizontal true and vertical
        /// false. It passes false so the lock is not applied a second time as a toggle.
        /// </summary>
        private void AddItem(IPlayEditorItem item)
        {
            bool horizontal = barButtonItemAddLockFlipH.Down || barButtonItemAddLockFlipBoth.Down;
            bool vertical   = barButtonItemAddLockFlipV.Down || barButtonItemAddLockFlipBoth.Down;
            AddItem(item, horizontal, vertical, false);
        }

        /// <summary>
        /// The final flip is the requested flip toggled by the lock. With Flip Both locked, a Shift
        /// request (horizontal true, vertical false) becomes horizontal false, vertical true. With
        /// Flip H locked, a Flip H request cancels out and the item is added unflipped.
        /// </summary>
        private void AddItem(IPlayEditorItem item, bool horizontal, bool vertical,
                     bool applyStickyFlips = true)
        {
            // An item, a controller and a focused library are all required; otherwise nothing is
            // inserted, but the UI is still refreshed.
            if (item != null && _controller != null && SelectedLibrary != null)
            {
                // toggle flips when a sticky flip lock is active
                if (applyStickyFlips)
                {
                    bool hFlag = barButtonItemAddLockFlipH.Down || barButtonItemAddLockFlipBoth.Down;
                    bool vFlag = barButtonItemAddLockFlipV.Down || barButtonItemAddLockFlipBoth.Down;
                    if (hFlag) horizontal = !horizontal;
                    if (vFlag) vertical   = !vertical;
                }

                // Per-library settings come from the controller; when it returns null, nothing is
                // inserted.
                var settings = _controller.GetLibrarySettings(LibraryType, SelectedLibraryFolder, SelectedLibrary);
                if (settings != null)
                {
                    // The styling combines the global line settings, the item name, the library
                    // settings and the final flips. item.Add performs the insertion with it.
                    var styling = new ItemStyling(_settings, item.Name, settings,
                                                  horizontal, vertical);
                    item.Add(styling);
                }
            }
            UpdateUI();
        }




        private void UpdateUI()
        {
            // Search All is meaningful only while a filter exists, and folder settings need a
            // selected folder.
            chkAllItems.Enabled = !string.IsNullOrEmpty(_searchFilter);
            ddbtnSettings.Enabled = SelectedLibraryFolder != null;
        }

        /// <summary>
        /// A right-click on a library row focuses that row first, so the menu's commands act on it.
        /// Either open menu is hidden before the library menu is shown at the cursor.
        /// </summary>
        private void winExplorerViewLibraries_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender is WinExplorerView winExplorerView)
            {
                if (e.Button == MouseButtons.Right)
                {
                    var hitInfo = winExplorerView.CalcHitInfo(e.Location);
                    if (hitInfo.InItem)
                    {
                        winExplorerView.FocusedRowHandle = hitInfo.RowHandle;
                        popupMenuLibrary.HidePopup();
                        popupMenuItem.HidePopup();
                        popupMenuLibrary.ShowPopup(MousePosition);
                    }
                }
            }
        }

        /// <summary>
        /// The item Settings entry is always hidden. Set as Default Shape appears only for shape
        /// libraries outside Visio. The clicked row is focused first, so commands act on it.
        /// </summary>
        private void winExplorerViewItems_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender is WinExplorerView winExplorerView)
            {
                if (e.Button == MouseButtons.Right)
                {
                    var hitInfo = winExplorerView.CalcHitInfo(e.Location);
                    if (hitInfo.InItem)
                    {
                        winExplorerView.FocusedRowHandle = hitInfo.RowHandle;
                        barButtonItemSettingsItem.Visibility = BarItemVisibility.Never;
                        barButtonItemSetAsDefaultShape.Visibility = !_isVisio && LibraryType == "ShapeLibrary" ? BarItemVisibility.Always : BarItemVisibility.Never;
                        popupMenuLibrary.HidePopup();
                        popupMenuItem.HidePopup();
                        popupMenuItem.ShowPopup(MousePosition);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the controller to reload the focused library of the selected folder, then rebinds
        /// the item grid. The add-lock handler calls this as well.
        /// </summary>
        private void barButtonItemReloadLibrary_ItemClick(object sender, ItemClickEventArgs e)
        {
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
        /// Opens the library editor with the focused library and focused item, the same call as the
        /// item Edit command.
        /// </summary>
        private void barButtonItemEditLibrary_ItemClick(object sender, ItemClickEventArgs e)
        {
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
        /// Same controller call as Edit Library: the focused library together with the focused
        /// item.
        /// </summary>
        private void barButtonItemEditItem_ItemClick(object sender, ItemClickEventArgs e)
        {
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
        /// One handler serves all three layout entries. It writes the LibraryView strings
        /// InitializeSettings reads back, with "Detail" standing for small icons. The Medium entry
        /// falls into the else branch.
        /// </summary>
        private void barButtonItemIcons_ItemClick(object sender, ItemClickEventArgs e)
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
        /// Opens the settings dialog that matches LibraryType and, on OK, applies the dialog's
        /// ZOrder to the focused library. Any other LibraryType does nothing.
        /// </summary>
        private void barButtonItemSettingsDrawing_ItemClick(object sender, ItemClickEventArgs e)
        {
            var mySettings = _controller.GetLibrarySettings(LibraryType, SelectedLibraryFolder, SelectedLibrary);
            switch (LibraryType)
            {
                case "ShapeLibrary":
                    if (ShapeLibrarySettings.Show(mySettings, _controller.OfficeType) == DialogResult.OK)
                    {
                        SelectedLibrary.SetZOrder(mySettings.ZOrder);
                    }
                    break;

                case "DrawingLibrary":
                    if (DrawingLibrarySettings.Show(mySettings, _controller.OfficeType) == DialogResult.OK)
                    {
                        SelectedLibrary.SetZOrder(mySettings.ZOrder);
                    }
                    break;
            }
        }

        private void barButtonItemSettingsItem_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// The two hidden check items supply the requested flips, which the lock then toggles.
        /// </summary>
        private void barButtonItemAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                AddItem(SelectedItem, barCheckItemHorz.Checked, barCheckItemVert.Checked, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Requests a horizontal flip; an active horizontal lock cancels it.
        /// </summary>
        private void barButtonItemAddFlipH_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                AddItem(SelectedItem, true, false, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Requests a vertical flip; an active vertical lock cancels it.
        /// </summary>
        private void barButtonItemAddFlipV_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                AddItem(SelectedItem, false, true, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Requests both flips; each active lock direction cancels its own flip.
        /// </summary>
        private void barButtonItemAddFlipB_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                AddItem(SelectedItem, true, true, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        private void repositoryItemButtonEditSearch_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if(e.Button.Kind == ButtonPredefines.Delete)
            {
                var edit = sender as BaseEdit;
                if(edit != null)
                {
                    chkAllItems.Checked = false;
                    edit.EditValue = null;
                }
            }
        }

        private void repositoryItemButtonEditSearch_EditValueChanged(object sender, EventArgs e)
        {
            var edit = sender as BaseEdit;
            if(edit != null)
            {
                _searchFilter = edit.EditValue as string;
            }

            LoadItems();
        }

        /// <summary>
        /// Check buttons toggle their own Down state before ItemClick, so the new state is read and
        /// saved at once.
        /// </summary>
        private void barButtonItemLineGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            var button = e.Item as BarButtonItem;
            if (button != null)
            {
                _settings.GroupLine = button.Down; 
                _settings.Save();
            }

        }

        /// <summary>
        /// Stores the toggled Send Line to Back state and saves it immediately.
        /// </summary>
        private void barButtonItemSendLineToBack_ItemClick(object sender, ItemClickEventArgs e)
        {
            var button = e.Item as BarButtonItem;
            if (button != null)
            {
                _settings.SendLineToBack = button.Down;
                _settings.Save();
            }
        }

        /// <summary>
        /// Stores the toggled shape grouping state and saves it immediately.
        /// </summary>
        private void barButtonItemShapeGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            var button = e.Item as BarButtonItem;
            if (button != null)
            {
                _settings.GroupShape = button.Down;
                _settings.Save();
            }
        }

        /// <summary>
        /// A missing color is treated as "Default". Any value other than "Default" or "Match" is a
        /// custom color string in "A,R,G,B" form. A custom string that parses gets a swatch on the
        /// Custom entry; one that does not split into four parts resets to Default and is saved.
        /// </summary>
        private void SetColorChecks()
        {
            if (_settings.LineColor == null)
            {
                _settings.LineColor = "Default";
            }

            barButtonItemColorDefault.Down = _settings.LineColor == "Default";
            barButtonItemColorMatch.Down = _settings.LineColor == "Match";

            var isCustom = _settings.LineColor != "Default" && _settings.LineColor != "Match";
            barButtonItemColorCustom.Down = isCustom;
            if (isCustom)
            {
                System.Drawing.Color c;
                if (TryParseColor(_settings.LineColor, out c))
                {
                    barButtonItemColorCustom.ImageOptions.Image = CreateColorSwatch(c);
                }
                else
                {
                    // Custom is left checked above, but Default is forced on here and the stored
                    // value is corrected.
                    barButtonItemColorDefault.Down = true;
                    _settings.LineColor = "Default";
                    _settings.Save();
                }
            }
        }

        private void SetThicknessChecks()
        {
            // Any value other than "Default", null included, is treated as custom. "1.5" shows the
            // caption "1.50". A value that does not parse resets to Default and is saved.
            barButtonItemThicknessDefault.Down = _settings.LineThickness == "Default";

            var isCustom = _settings.LineThickness != "Default";
            barButtonItemThicknessCustom.Down = isCustom;
            if (isCustom)
            {
                float thickness;
                if (float.TryParse(_settings.LineThickness, out thickness))
                {
                    barButtonItemThicknessCustom.Caption = string.Format("{0:0.00}", thickness);
                    barButtonItemThicknessCustom.Down = true;
                    barButtonItemThicknessDefault.Down = false;

                }
                else
                {
                    barButtonItemThicknessDefault.Down = true;
                    barButtonItemThicknessCustom.Down = false;
                    _settings.LineThickness = "Default";
                    _settings.Save();
                }
            }
        }

        private void SetDashTypeChecks()
        {
            // Exactly one entry is checked when the stored value is one of these five names; an
            // unknown value leaves none checked.
            barButtonItemDashTypeDefault.Down = _settings.LineDashType == "Default";
            barButtonItemDashTypeSolid.Down = _settings.LineDashType == "Solid";
            barButtonItemDashTypeSquareDot.Down = _settings.LineDashType == "SquareDot";
            barButtonItemDashTypeRoundDot.Down = _settings.LineDashType == "RoundDot";
            barButtonItemDashTypeDash.Down = _settings.LineDashType == "Dash";
        }

        private void SetEndChecks()
        {
            // Same one-of-many mapping for line ends; the strings here must match the ones the
            // click handlers below write.
            barButtonItemEndDefault.Down = _settings.LineEnd == "Default";
            barButtonItemEndNone.Down = _settings.LineEnd == "None";
            barButtonItemEndArrow.Down = _settings.LineEnd == "Arrow";
            barButtonItemEndOpenArrow.Down = _settings.LineEnd == "OpenArrow";
            barButtonItemEndStealthArrow.Down = _settings.LineEnd == "StealthArrow";
            barButtonItemEndOval.Down = _settings.LineEnd == "Oval";
            barButtonItemEndDiamond.Down = _settings.LineEnd == "Diamond";
        }

        private void SetEndSizeChecks()
        {
            // The end-size strings run from "Size1" to "Size6", and each matches its own click
            // handler.
            barButtonItemEndSizeDefault.Down = _settings.LineEndSize == "Default";
            barButtonItemEndSize1.Down = _settings.LineEndSize == "Size1";
            barButtonItemEndSize2.Down = _settings.LineEndSize == "Size2";
            barButtonItemEndSize3.Down = _settings.LineEndSize == "Size3";
            barButtonItemEndSize4.Down = _settings.LineEndSize == "Size4";
            barButtonItemEndSize5.Down = _settings.LineEndSize == "Size5";
            barButtonItemEndSize6.Down = _settings.LineEndSize == "Size6";
        }

        /// <summary>
        /// Every option handler follows the same pattern: store the string, save, then resync the
        /// checks so the previous choice is cleared.
        /// </summary>
        private void barButtonItemColorDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineColor = "Default";
            _settings.Save();
            SetColorChecks();
        }

        private void barButtonItemColorMatch_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineColor = "Match";
            _settings.Save();
            SetColorChecks();
        }

        /// <summary>
        /// The dialog starts from the current custom color when it parses. On OK the color is
        /// stored as "A,R,G,B" (opaque red is "255,255,0,0") and the swatch is refreshed.
        /// </summary>
        private void barButtonItemColorCustom_ItemClick(object sender, ItemClickEventArgs e)
        {
            var str = _settings.LineColor;
            using (var dlg = new ColorDialog())
            {
                dlg.FullOpen = true;
                System.Drawing.Color color;
                if (TryParseColor(str, out color))
                {
                    dlg.Color = color;
                }
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    var selectedColor = dlg.Color;
                    _settings.LineColor = ColorToString(selectedColor);
                    _settings.Save();

                    barButtonItemColorCustom.ImageOptions.Image = CreateColorSwatch(selectedColor);
                    SetColorChecks();
                }
            }
        }

        /// <summary>
        /// Builds a 16×16 bitmap filled with the color and a one-pixel gray border. DrawRectangle
        /// takes width 15 because it paints the right and bottom edges inclusively. The caller owns
        /// the bitmap.
        /// </summary>
        private System.Drawing.Image CreateColorSwatch(System.Drawing.Color color)
        {
            var bmp = new System.Drawing.Bitmap(16, 16);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                using (var brush = new System.Drawing.SolidBrush(color))
                {
                    g.FillRectangle(brush, 0, 0, 16, 16);
                }
                g.DrawRectangle(System.Drawing.Pens.Gray, 0, 0, 15, 15);
            }
            return bmp;
        }

        /// <summary>
        /// Expects four comma-separated integers in A,R,G,B order, the format ColorToString writes.
        /// Any other part count returns false, with the color set to Transparent.
        /// </summary>
        private bool TryParseColor(string strColor, out System.Drawing.Color color)
        {
            bool success = false;
            color = System.Drawing.Color.Transparent;

            if (!string.IsNullOrEmpty(strColor))
            {
                var parts = strColor.Split(',');
                if (parts.Length == 4)
                {
                    color = System.Drawing.Color.FromArgb(
                        int.Parse(parts[0]),
                        int.Parse(parts[1]),
                        int.Parse(parts[2]),
                        int.Parse(parts[3]));
                    success = true;
                }
            }

            return success;
        }

        private string ColorToString(System.Drawing.Color color)
        {
            // The component order must match TryParseColor so a saved value round-trips.
            return string.Format("{0},{1},{2},{3}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// The caption is reset here because SetThicknessChecks rewrites it only for custom values.
        /// </summary>
        private void barButtonItemThicknessDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineThickness = "Default";
            barButtonItemThicknessCustom.Caption = "Custom";
            _settings.Save();
            SetThicknessChecks();
        }

        /// <summary>
        /// Offers the current custom thickness, or null when Default or unparseable, as the
        /// spinner's start value. On confirmation it stores the number as text. A null result is
        /// treated as custom by SetThicknessChecks, fails parsing and is reset to "Default".
        /// </summary>
        private void barButtonItemThicknessCustom_ItemClick(object sender, ItemClickEventArgs e)
        {
            double? currentThickness = null;
            if (_settings.LineThickness != "Default")
            {
                float savedThickness;
                if (float.TryParse(_settings.LineThickness, out savedThickness))
                {
                    currentThickness = savedThickness;
                }
            }
            double? newThickness;
            if (MileNor.Core.Forms.Spinner.TryGetName(currentThickness, out newThickness))
            {
                _settings.LineThickness = newThickness.HasValue ? newThickness.GetValueOrDefault().ToString() : null;
                _settings.Save();
                SetThicknessChecks();
            }
        }

        private void repositoryItemSpinEdit_EditValueChanged(object sender, EventArgs e)
        {
            var spinner = sender as BaseEdit;
            if (spinner != null)
            {
                _settings.LineThickness = spinner.EditValue?.ToString();
                _settings.Save();
                SetThicknessChecks();
            }
        }

        private void barButtonItemDashTypeDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Dash-type handlers store the name that SetDashTypeChecks compares against.
            _settings.LineDashType = "Default";
            _settings.Save();
            SetDashTypeChecks();
        }

        private void barButtonItemDashTypeSolid_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineDashType = "Solid";
            _settings.Save();
            SetDashTypeChecks();
        }

        private void barButtonItemDashTypeSquareDot_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineDashType = "SquareDot";
            _settings.Save();
            SetDashTypeChecks();
        }

        private void barButtonItemDashTypeRoundDot_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineDashType = "RoundDot";
            _settings.Save();
            SetDashTypeChecks();
        }

        private void barButtonItemDashTypeDash_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineDashType = "Dash";
            _settings.Save();
            SetDashTypeChecks();
        }

        private void barButtonItemEndDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            // End handlers store the name that SetEndChecks compares against.
            _settings.LineEnd = "Default";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndNone_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEnd = "None";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndArrow_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEnd = "Arrow";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndOpenArrow_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEnd = "OpenArrow";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndStealthArrow_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEnd = "StealthArrow";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndOval_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEnd = "Oval";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndDiamond_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEnd = "Diamond";
            _settings.Save();
            SetEndChecks();
        }

        private void barButtonItemEndSizeDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            // End-size handlers store "Default" or "Size1" through "Size6", the values
            // SetEndSizeChecks checks.
            _settings.LineEndSize = "Default";
            _settings.Save();
            SetEndSizeChecks();
        }

        private void barButtonItemEndSize1_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEndSize = "Size1";
            _settings.Save();
            SetEndSizeChecks();
        }

        private void barButtonItemEndSize2_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEndSize = "Size2";
            _settings.Save();
            SetEndSizeChecks();
        }

        private void barButtonItemEndSize3_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEndSize = "Size3";
            _settings.Save();
            SetEndSizeChecks();
        }

        private void barButtonItemEndSize4_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEndSize = "Size4";
            _settings.Save();
            SetEndSizeChecks();
        }

        private void barButtonItemEndSize5_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEndSize = "Size5";
            _settings.Save();
            SetEndSizeChecks();
        }

        private void barButtonItemEndSize6_ItemClick(object sender, ItemClickEventArgs e)
        {
            _settings.LineEndSize = "Size6";
            _settings.Save();
            SetEndSizeChecks();
        }

        /// <summary>
        /// Opens library management for the selected folder. On OK it unloads the current set and
        /// reloads the folder's libraries. The grid is set to null before rebinding, so the new
        /// enumerable is picked up.
        /// </summary>
        private void ddbtnSettings_Click(object sender, EventArgs e)
        {
            if (SelectedLibraryFolder != null && _controller != null)
            {
                using (var frm = new ManageLibraries(LibraryName, LibraryType, SelectedLibraryFolder, _controller.SupportedExtensions))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            UnloadLibraries();
                            SelectedLibraries = _controller.LoadPlayEditorLibraries(LibraryType, SelectedLibraryFolder);
                            gridControlLibraries.DataSource = null;
                            gridControlLibraries.DataSource = SelectedLibraries;
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Nothing happens without a focused item. A warning appears when the item reports it
        /// cannot become the default shape.
        /// </summary>
        private void barButtonItemSetAsDefaultShape_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if(SelectedItem == null)
                {
                    return;
                }

                if(!SelectedItem.SetAsDefaultShape())
                {
                    ServiceRegistry.AlertService.ShowWarning("The selected shape does no support Set as Default Shape");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while setting the default shape.", ex);
            }
        }

        /// <summary>
        /// Same behaviour as a plain double-click: the lock decides the flips.
        /// </summary>
        private void ddnbtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Direct Add → no flip modifiers; preserve sticky states
                AddItem(SelectedItem);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    "An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Horizontal flip request, toggled by the lock in AddItem.
        /// </summary>
        private void btnAddFlipH_Click(object sender, EventArgs e)
        {
            try
            {
                AddItem(SelectedItem, true, false, true);   // leave sticky toggles intact
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Vertical flip request, toggled by the lock in AddItem.
        /// </summary>
        private void btnAddFlipV_Click(object sender, EventArgs e)
        {
            try
            {
                AddItem(SelectedItem, false, true, true);   // leave sticky toggles intact
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }


        /// <summary>
        /// Request for both flips, toggled by the lock in AddItem.
        /// </summary>
        private void btnAddFlipB_Click(object sender, EventArgs e)
        {
            try
            {
                AddItem(SelectedItem, true, true, true);   // leave sticky toggles intact
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
            }
        }

        /// <summary>
        /// Toggling Search All reruns LoadItems, switching between one library and all of them.
        /// </summary>
        private void chkAllItems_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                LoadItems();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred attempting to search all libraries.", ex);
            }
        }

        /// <summary>
        /// The clear button also unchecks Search All. Setting EditValue to null raises
        /// EditValueChanged, which clears the filter and reloads the items.
        /// </summary>
        private void txtSearch_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                var edit = sender as DevExpress.XtraEditors.BaseEdit;
                if (edit != null)
                {
                    chkAllItems.Checked = false;
                    edit.EditValue = null;
                }
            }
        }

        /// <summary>
        /// The designer sets Buffered firing with a 500 ms delay, so this runs once per pause in
        /// typing, not once per keystroke. A value that is not a string becomes null, meaning no
        /// filter.
        /// </summary>
        private void txtSearch_Properties_EditValueChanged(object sender, EventArgs e)
        {
            var edit = sender as DevExpress.XtraEditors.BaseEdit;
            if (edit != null)
            {
                _searchFilter = edit.EditValue as string;
            }

            LoadItems();
        }

        private void winExplorerViewItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter adds the focused item, with the lock deciding the flips.
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    AddItem(SelectedItem);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while processing the item.", ex);
                }
            }
        }

        private void winExplorerViewLibraries_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the library grid moves focus to its items, so a second Enter adds one.
            if (e.KeyCode == Keys.Return)
            {
                winExplorerViewItems.Focus();
            }
        }

        /// <summary>
        /// Asks for a name (prefilled "Default"), then registers a new walkthrough library folder
        /// under the default install path. The focused library's file is appended as its next
        /// entry. A cancelled or empty name does nothing.
        /// </summary>
        private void barButtonItemNewWalkthrough_ItemClick(object sender, ItemClickEventArgs e)
        {
            var name = DevExpress.XtraEditors.XtraInputBox.Show("Enter Walkthrough Name", "New Walkthrough", "Default");
            if(!string.IsNullOrEmpty(name))
            {
                var folder = System.IO.Path.Combine(ServiceRegistry.AddInEnvironment.DefaultInstallPath("WalkThroughLibrary"), name);
                var library = new JALRITECLibrary(folder)
                {
                    Name = name,
                    LibraryType = "WalkThroughLibrary"
                };
                ServiceRegistry.SettingsService.Default.AddLibrary("WalkThroughLibrary", library);
                var librarySettings = _settings.GetPlayEditorSettingsForJALRITECLibrary("WalkThroughLibrary", library, _controller.SupportedExtensions).ToList();
                // Order is one more than the current highest, or 0 for an empty list: existing
                // orders 0, 1 and 4 give 5.
                librarySettings.Add(new PlayEditorLibrarySettings()
                {
                    Name = System.IO.Path.GetFileNameWithoutExtension(SelectedLibrary.Filename),
                    FileName = SelectedLibrary.Filename,
                    LibraryType = LibraryType,
                    Order = librarySettings.Count > 0 ? librarySettings.Max(x => x.Order) + 1 : 0
                });
                _settings.SetPlayEditorSettingsForJALRITECLibrary("WalkThroughLibrary", library, librarySettings);
            }
        }

        /// <summary>
        /// Dynamic entries of the walkthrough submenu, kept in the same order as the configured
        /// list and compared with it to avoid needless rebuilds.
        /// </summary>
        private readonly List<BarButtonItem> _walkthroughMenuItems = new List<BarButtonItem>();

        /// <summary>
        /// Rebuilds the Add to Walkthrough submenu just before the library menu opens. New
        /// Walkthrough stays first, followed by one entry per configured walkthrough library.
        /// </summary>
        private void popupMenuLibrary_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var libraries = ServiceRegistry.SettingsService.Default.Libraries["WalkThroughLibrary"];

            // If the menu already matches the library list, don't rebuild it
            if (WalkthroughMenuMatches(libraries))
                return;

            // Remove the old cloned menu items
            foreach (BarItemLink item in barButtonItemAddToWalkthrough.ItemLinks.ToList())
            {
                // The static New Walkthrough link is kept; only dynamic links are detached and
                // removed.
                if (item.Item != barButtonItemNewWalkthrough)
                {
                    item.Item.ItemClick -= NewItem_ItemClick;
                    barButtonItemAddToWalkthrough.ItemLinks.Remove(item);
                }
            }

            // Dynamic items are also removed from the bar manager and disposed, so repeated
            // rebuilds do not pile up items.
            foreach (var item in _walkthroughMenuItems)
            {
                barManager.Items.Remove(item);
                item.Dispose();
            }

            _walkthroughMenuItems.Clear();

            // Create a submenu entry for each walkthrough library
            foreach (var library in libraries)
            {
                // Each entry's Tag holds its library, which NewItem_ItemClick reads and
                // WalkthroughMenuMatches compares.
                var item = new BarButtonItem(barManager, library.Name)
                {
                    Tag = library
                };

                item.ItemClick += NewItem_ItemClick;

                var link = barButtonItemAddToWalkthrough.AddItem(item);

                // After the first library is added the link count is 2 (New Walkthrough plus it),
                // so a separator appears only above the first library entry.
                if (barButtonItemAddToWalkthrough.ItemLinks.Count == 2)
                {
                    link.BeginGroup = true;
                }

                _walkthroughMenuItems.Add(item);
            }
        }

        /// <summary>
        /// Matches only when the counts are equal and each position holds the same library instance
        /// with the same caption. A rename, reorder, addition or removal forces a rebuild.
        /// </summary>
        private bool WalkthroughMenuMatches(List<JALRITECLibrary> libraries)
        {
            if (libraries.Count != _walkthroughMenuItems.Count)
                return false;

            for (int i = 0; i < libraries.Count; i++)
            {
                var item = _walkthroughMenuItems[i];

                if (!ReferenceEquals(item.Tag, libraries[i]) ||
                    item.Caption != libraries[i].Name)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Appends the focused library's file to the chosen walkthrough's settings with the next
        /// Order, the same way New Walkthrough does.
        /// </summary>
        private void NewItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item.Tag is JALRITECLibrary library)
            {
                var librarySettings = _settings.GetPlayEditorSettingsForJALRITECLibrary("WalkThroughLibrary",library,_controller.SupportedExtensions).ToList();

                librarySettings.Add(new PlayEditorLibrarySettings()
                {
                    Name = System.IO.Path.GetFileNameWithoutExtension(SelectedLibrary.Filename),
                    FileName = SelectedLibrary.Filename,
                    LibraryType = LibraryType,
                    Order = librarySettings.Count > 0 ? librarySettings.Max(x => x.Order) + 1 : 0
                });

                _settings.SetPlayEditorSettingsForJALRITECLibrary("WalkThroughLibrary", library,librarySettings);
            }
        }
    }
}
