using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Playbook.Controls
{
    public class PlayLibraryControl : XtraUserControl
    {
        #region  Components

        private readonly ComboBoxEdit _cmbLibraries;
        private readonly TreeList _tlFolders;
        private readonly ButtonEdit _txtSearch;
        private readonly ImageListBoxControl _lbItems;
        private readonly DropDownButton _btnAdd;
        private readonly SimpleButton _btnUpdate;
        private readonly SimpleButton _btnInsert;
        private readonly DropDownButton _btnClear;
        private readonly SplitContainerControl _split;

        // Drag state for the items listbox.
        private Point _mouseDownLocation;
        private bool _dragPending;
        private List<ILibraryItem> _dragItems;

        #endregion
        #region  Functions

        // User settings; used for the local files sort order.
        private readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();

        // Persists the selected items from the items listbox.
        private List<ILibraryItem> _currentSelection = new List<ILibraryItem>();
        private List<ILibraryItem> _previousSelection = new List<ILibraryItem>();

        // Suppresses SelectedIndexChanged events on the items listbox (e.g., when
        // restoring a multi-item selection).
        private bool _suppressSelectionTracking;

        // Persists the current search string.
        private string _searchFilter;

        #endregion
        #region  Other Methods

        ///  The library selected in the libraries combobox.
        private JALRITECLibrary SelectedLibraryFolder => _cmbLibraries.SelectedItem as JALRITECLibrary;

        /// The selected library folder.
        private ILibraryFolder SelectedFolder => _tlFolders.FocusedNode?.Tag as ILibraryFolder;

        /// The selected items.
        public IEnumerable<ILibraryItem> SelectedItems =>
            _lbItems.SelectedItems.Cast<ILibraryItem>();

        /// All of the items in a selected library folder matching the search filter.
        public IEnumerable<ILibraryItem> AllItems =>
            _lbItems.DataSource as IEnumerable<ILibraryItem>;

        #endregion
        #region  Events

        /// Raised when an item is selected.
        public event EventHandler<IEnumerable<ILibraryItem>> ItemsSelected;

        /// Raised when the user selects items and requests an update.
        public event EventHandler<IEnumerable<ILibraryItem>> UpdateRequested;

        /// Raised when the user selects items and requests an insert.
        public event EventHandler<IEnumerable<ILibraryItem>> InsertRequested;

        /// Raised when a cleanup request is made.
        public event EventHandler<ClearTypes> ClearRequested;

        #endregion
        #region  Initializer

        #region  PlayLibraryControl
        public PlayLibraryControl()
        {
            #region  Components

            // Setup the Libraries combobox.
            _cmbLibraries = new ComboBoxEdit { Dock = DockStyle.Top };
            _cmbLibraries.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cmbLibraries.SelectedIndexChanged += (s, e) => LoadRoot(SelectedLibraryFolder);

            // Setup the Folders directory tree.
            _tlFolders = new TreeList { Dock = DockStyle.Fill };
            _tlFolders.OptionsBehavior.Editable = false;
            _tlFolders.BorderStyle = BorderStyles.NoBorder;
            _tlFolders.OptionsView.ShowIndicator = false;
            _tlFolders.OptionsView.ShowColumns = false;
            _tlFolders.OptionsView.ShowHorzLines = false;
            _tlFolders.OptionsView.ShowVertLines = false;
            _tlFolders.OptionsView.ShowRoot = false;
            _tlFolders.OptionsView.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
            _tlFolders.OptionsSelection.EnableAppearanceFocusedCell = false;
            _tlFolders.RowHeight = 20;
            _tlFolders.TreeLevelWidth = 12;
            var treeListColumn = _tlFolders.Columns.Add();
            treeListColumn.Caption = "Folder";
            treeListColumn.FieldName = "Folder";
            treeListColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            treeListColumn.Visible = true;
            _tlFolders.AfterFocusNode += (s, e) => LoadItems();
            _tlFolders.BeforeExpand += TlFolders_BeforeExpand;
            _tlFolders.BeforeCollapse += (s, e) =>
            {
                // The root node cannot be collapsed, and its expand button is hidden below, so the
                // tree always shows at least the library's first level.
                if (e.Node.Level == 0) { e.CanCollapse = false; }
                else { e.Node.StateImageIndex = 0; }
            };
            _tlFolders.CustomDrawNodeButton += (s, e) =>
            {
                if (e.Node.Level == 0) { e.Handled = true; }
            };

            // Setup the node images.
            var resources = new ComponentResourceManager(typeof(PlayLibrarySelectionForm));
            var svgFolderCollection = new SvgImageCollection();
            svgFolderCollection.Add("folder", (SvgImage)resources.GetObject("svgImageCollectionState.folder"));
            svgFolderCollection.Add("folder-open", (SvgImage)resources.GetObject("svgImageCollectionState.folder-open"));
            svgFolderCollection.Add("document-in-folder", (SvgImage)resources.GetObject("svgImageCollectionState.document-in-folder"));
            _tlFolders.StateImageList = svgFolderCollection;

            // Setup the file icons.
            var svgImageCollection = new SvgImageCollection();
            svgImageCollection.Add("image", (SvgImage)resources.GetObject("svgImageCollection.image"));
            svgImageCollection.Add("microsoft-excel", (SvgImage)resources.GetObject("svgImageCollection.microsoft-excel"));
            svgImageCollection.Add("microsoft-powerpoint", (SvgImage)resources.GetObject("svgImageCollection.microsoft-powerpoint"));
            svgImageCollection.Add("microsoft-visio", (SvgImage)resources.GetObject("svgImageCollection.microsoft-visio"));
            svgImageCollection.Add("microsoft-word", (SvgImage)resources.GetObject("svgImageCollection.microsoft-word"));
            svgImageCollection.Add("blank", (SvgImage)resources.GetObject("svgImageCollection.blank"));


            // Setup the search ButtonEdit.
            _txtSearch = new ButtonEdit { Dock = DockStyle.Top };
            _txtSearch.Properties.NullValuePrompt = "Search...";
            _txtSearch.Properties.Buttons.Clear();
            _txtSearch.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            _txtSearch.Properties.ButtonClick += (s, e) =>
            {
                if (e.Button.Kind == ButtonPredefines.Delete)
                {
                    _txtSearch.Text = string.Empty;
                }
            };
            _txtSearch.EditValueChanged += (s, e) =>
            {
                // The raw text is kept as the filter. Clearing the box via the delete button sets
                // it to an empty string, not null.
                _searchFilter = _txtSearch.Text;
                LoadItems();
            };

            // Setup the Items list box.
            _lbItems = new ImageListBoxControl { Dock = DockStyle.Fill };
            _lbItems.SelectionMode = SelectionMode.MultiExtended;
            _lbItems.BorderStyle = BorderStyles.NoBorder;
            // ImageIndexMember "ImageIndex" indexes this collection in the order added, with image
            // at 0 and blank at 5.
            _lbItems.ImageList = svgImageCollection;
            _lbItems.DoubleClick += (s, e) => RaiseItemsSelected(SelectedItems);
            _lbItems.SelectedIndexChanged += LbItems_SelectedIndexChanged;
            _lbItems.MouseDown += LbItems_MouseDown;
            _lbItems.MouseMove += LbItems_MouseMove;
            _lbItems.MouseUp += LbItems_MouseUp;

            // Add the Add button and its context menu.
            var addMenu = new DXPopupMenu();
            addMenu.Items.Add(new DXMenuItem("Add All", (s, e) => RaiseItemsSelected(AllItems)));
            _btnAdd = new DropDownButton
            {
                Text = "Add",
                Width = 74,
                DropDownControl = addMenu,
                DropDownArrowStyle = DropDownArrowStyle.Show
            };
            _btnAdd.Click += (s, e) => RaiseItemsSelected(SelectedItems);

            // Add the Update button.
            _btnUpdate = new SimpleButton
            {
                Text = "Update",
                Width = 64
            };
            // Unlike Add, Update and Insert fire even with an empty list. Handlers must cope with
            // zero items.
            _btnUpdate.Click += (s, e) =>
                UpdateRequested?.Invoke(this, SelectedItems.Where(i => i != null).ToList());

            // Add the Insert button.
            _btnInsert = new SimpleButton
            {
                Text = "Insert",
                Width = 60
            };
            _btnInsert.Click += (s, e) =>
                InsertRequested?.Invoke(this, SelectedItems.Where(i => i != null).ToList());

            // Add the Clear button and its context menu.
            var clearMenu = new DXPopupMenu();
            clearMenu.Items.Add(new DXMenuItem("Slide Up Book", (s, e) =>
                ClearRequested?.Invoke(this, ClearTypes.SlideUpBook)));
            clearMenu.Items.Add(new DXMenuItem("Slide Up Page", (s, e) =>
                ClearRequested?.Invoke(this, ClearTypes.SlideUpPage)));
            _btnClear = new DropDownButton
            {
                Text = "Clear",
                Width = 76,
                DropDownControl = clearMenu,
                DropDownArrowStyle = DropDownArrowStyle.Show
            };
            // A plain click clears the current item. The menu entries clear the page or the book.
            _btnClear.Click += (s, e) => ClearRequested?.Invoke(this, ClearTypes.NoSlide);

            // Add the button panel.
            var buttonPanel = new PanelControl { Dock = DockStyle.Bottom, BorderStyle = BorderStyles.NoBorder };
            buttonPanel.Controls.Add(_btnAdd);
            buttonPanel.Controls.Add(_btnUpdate);
            buttonPanel.Controls.Add(_btnInsert);
            buttonPanel.Controls.Add(_btnClear);
            // Height is the button height plus 6. The offset above therefore places the buttons
            // 6px below the panel top.
            buttonPanel.Height = _btnAdd.Height + 6;
            buttonPanel.Resize += (s, e) =>
            {
                // Buttons are laid out right to left from the panel edge with 6px gaps. With the
                // widths set above, the row is 76+60+64+74+18 = 292 px wide.
                int offset = buttonPanel.Height - _btnAdd.Height;
                _btnClear.Location = new Point(buttonPanel.Width - _btnClear.Width, offset);
                _btnInsert.Location = new Point(_btnClear.Left - _btnInsert.Width - 6, offset);
                _btnUpdate.Location = new Point(_btnInsert.Left - _btnUpdate.Width - 6, offset);
                _btnAdd.Location = new Point(_btnUpdate.Left - _btnAdd.Width - 6, offset);
            };

            // Anchor the buttons to the bottom right.
            _btnClear.Anchor = _btnInsert.Anchor = _btnUpdate.Anchor = _btnAdd.Anchor =
                AnchorStyles.Bottom | AnchorStyles.Right;

            // Wrap the Folder Tree in a panel.
            var treeListHolder = new PanelControl { Dock = DockStyle.Fill };
            treeListHolder.Controls.Add(_tlFolders);

            // Combine the searchbox and the items list.
            var searchHolder = new PanelControl { Dock = DockStyle.Fill };
            searchHolder.Controls.Add(_lbItems);
            var searchHolder2 = new PanelControl { Dock = DockStyle.Fill, BorderStyle = BorderStyles.NoBorder };
            searchHolder2.Controls.Add(searchHolder);
            // Controls added later dock first, so this order stacks the search box, then a 6px
            // gap, then the list filling the rest. The button panel takes the bottom.
            searchHolder2.Controls.Add(new PanelControl { Dock = DockStyle.Top, Height = 6, BorderStyle = BorderStyles.NoBorder });
            searchHolder2.Controls.Add(_txtSearch);
            searchHolder2.Controls.Add(buttonPanel);

            // Add the folder and item panels to a split container.
            _split = new SplitContainerControl
            {
                Dock = DockStyle.Fill,
                Horizontal = false,
                ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True,
                Panel1 = { Controls = { treeListHolder } },
                Panel2 = { Controls = { searchHolder2 } }
            };

            #endregion

            #region  Set Component Properties

            // Set additional component properties.
            _split.SplitterPosition = 160;

            #endregion

            #region  Add Controls

            // Add controls to the hosting control.
            Controls.Add(_split);
            // Reverse docking order puts the combobox at the top, then a 6px spacer, with the
            // split container filling what remains.
            Controls.Add(new PanelControl { Dock = DockStyle.Top, Height = 6, BorderStyle = BorderStyles.NoBorder });
            Controls.Add(_cmbLibraries);

            #endregion
        }
        #endregion

        #endregion
        #region  Public Methods

        #region  LoadLibraries
        /// Loads the libraries.
        public void LoadLibraries()
        {
            _cmbLibraries.Properties.BeginUpdate();

            try
            {
                _cmbLibraries.Properties.Items.Clear();
                var libraries = ServiceRegistry.SettingsService.Default.Libraries["Library"];
                _cmbLibraries.Properties.Items.AddRange(libraries);
                if (libraries.Count > 0)
                {
                    // Selecting the first library raises SelectedIndexChanged, which loads its
                    // tree. An empty library list leaves the tree untouched.
                    _cmbLibraries.SelectedIndex = 0;
                }
            }
            finally
            {
                _cmbLibraries.Properties.EndUpdate();
            }
        }
        #endregion

        #endregion

        #region  Private Methods

        #region  RaiseItemsSelected
        /// Raises the <see cref="ItemsSelected"/> event.
        private void RaiseItemsSelected(IEnumerable<ILibraryItem> items)
        {
            // A null sequence, or one holding only nulls, raises no event. Handlers therefore
            // always receive a non-empty list.
            var validItems = items?.Where(i => i != null).ToList();
            if (validItems == null || validItems.Count == 0) return;
            ItemsSelected?.Invoke(this, validItems);
        }
        #endregion
        #region  LoadRoot
        /// <summary>
        /// Loads the root library folder.
        /// </summary>
        /// <param name="library">The root library folder to load.</param>
        private void LoadRoot(JALRITECLibrary library)
        {
            _tlFolders.BeginUpdate();

            try
            {
                _tlFolders.Nodes.Clear();
                // A null library, for example when the combobox is emptied, leaves an empty tree.
                // EndUpdate still runs in finally.
                if (library == null) return;
                if (!Directory.Exists(library.Path))
                {
                    ServiceRegistry.MessageService.HandleWarning(
                        "The directory " + library.Path + " does not exist.", null, false);
                    return;
                }

                var root = LibraryFactory.CreateFolder(library);
                // Shows only the last path segment. If the path ends with a separator, GetFileName
                // returns an empty caption.
                var node = _tlFolders.AppendNode(new object[] { Path.GetFileName(library.Path) }, null);
                node.Tag = root;
                node.StateImageIndex = 2;
                node.HasChildren = root.HasFolders;
                // Expanding here raises BeforeExpand and loads the first folder level inside the
                // BeginUpdate block.
                node.Expanded = true;
                // Reloads the item list explicitly because AfterFocusNode may not fire for the new
                // root.
                LoadItems();
            }
            finally
            {
                _tlFolders.EndUpdate();
            }
        }
        #endregion
        #region  TlFolders_BeforeExpand
        /// <summary>
        /// Called when the folder tree is expanded.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void TlFolders_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // The root keeps its "document-in-folder" image (index 2). Other nodes switch to
            // "folder-open" (1), and collapse sets them back to "folder" (0).
            if (e.Node.Level != 0)
            {
                e.Node.StateImageIndex = 1;
            }
            // Children are fetched only once, on the first expand. After that, an existing node
            // list means the folder was already loaded, so a folder emptied on disk is not
            // reloaded.
            if (e.Node.Nodes.Count > 0 || !(e.Node.Tag is ILibraryFolder folder)) return;
            try
            {
                foreach (ILibraryFolder libraryFolder in folder.GetFolders())
                {
                    var folderNode = _tlFolders.AppendNode(
                        new object[] { libraryFolder.Name }, e.Node);
                    folderNode.Tag = libraryFolder;
                    folderNode.StateImageIndex = 0;
                    folderNode.HasChildren = libraryFolder.HasFolders;
                }

                // Called after enumerating, so the warning covers entries GetFolders skipped.
                folder.WarnAboutSkippedItems();
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        #endregion
        #region  LoadItems
        /// <summary>
        /// Load the item list for the selected library folder.
        /// </summary>
        private void LoadItems()
        {
            _lbItems.BeginUpdate();

            try
            {
                // The cursor is reset in finally, so it never stays a wait cursor after a failing
                // load.
                Cursor = Cursors.WaitCursor;

                // Set the display properties.
                _lbItems.DisplayMember = "Name";
                _lbItems.ImageIndexMember = "ImageIndex";

                // Get the list of files in the selected folder.
                if (SelectedFolder != null && SelectedFolder.Exists)
                {
                    // The search string is null until the user types, and the sort order comes
                    // from user settings. The result is materialised once so Any and DataSource
                    // use the same snapshot.
                    var filteredFiles = SelectedFolder.GetItems(_searchFilter, _settings.LocalFilesSortOrder, false).ToList();

                    // Warn the user of any skipped items.
                    SelectedFolder.WarnAboutSkippedItems();

                    _lbItems.DataSource = filteredFiles;

                    //Select the first item in the list.
                    if (filteredFiles.Any())
                    {
                        // Selecting index 0 raises SelectedIndexChanged, which replaces the
                        // tracked selection with the first item.
                        _lbItems.SelectedIndex = 0;
                    }
                }
                else
                {
                    // Also reached when the focused folder has been deleted on disk, which empties
                    // the list.
                    _lbItems.DataSource = null;
                }
            }
            finally
            {
                _lbItems.EndUpdate();
                Cursor = Cursors.Default;
            }
        }
        #endregion
        #region  LbItems_SelectedIndexChanged
        /// <summary>
        /// Called when an Item is selected in the Items listbox.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void LbItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Don't track selection changes while programmatically restoring a selection.
            if (_suppressSelectionTracking) return;

            // Keeps one step of history. MouseDown needs the selection from before the listbox
            // reacted to the press.
            _previousSelection = _currentSelection;
            _currentSelection = SelectedItems.Where(i => i != null).ToList();
        }
        #endregion
        #region  LbItems_MouseDown
        /// <summary>
        /// Called when the mouse is pressed down on the items listbox.
        /// Records the item the press occurred on and defers a plain click.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The mouse event data.</param>
        private void LbItems_MouseDown(object sender, MouseEventArgs e)
        {
            // Reset on every press so a right click or a press on empty space never continues a
            // drag from an earlier press.
            _dragPending = false;
            _dragItems = null;
            if (e.Button != MouseButtons.Left) return;

            int index = _lbItems.IndexFromPoint(e.Location);
            if (index < 0) return;

            _mouseDownLocation = e.Location;
            _dragPending = true;

            // The press occurred on an item of a multi-selection:
            // offer that selection for drag and defer deselecting until mouse-up.
            var item = _lbItems.GetItem(index) as ILibraryItem;
            if (item == null) return;
            var selected = SelectedItems.Where(i => i != null).ToList();
            // Pressing inside an existing multi-selection keeps it whole for a possible drag. If
            // no drag follows, mouse-up narrows it to the pressed item.
            if (selected.Count > 1 && selected.Contains(item))
            {
                _dragItems = selected;
            }
            else if (ModifierKeys == Keys.None && _previousSelection.Count > 1 &&
                     _previousSelection.Contains(item))
            {
                // The listbox deselected the other items, but a live drag should
                // carry the entire selection the user still has highlighted.
                _dragItems = _previousSelection;
                // SetSelected raises SelectedIndexChanged for each row. Tracking is suppressed so
                // the restore does not overwrite _previousSelection and _currentSelection
                // mid-loop.
                _suppressSelectionTracking = true;
                try
                {
                    for (int i = 0; i < _lbItems.ItemCount; i++)
                    {
                        // Rows are matched by ILibraryItem equality against the saved list. Items
                        // no longer in the data source are simply not reselected.
                        if (_previousSelection.Contains(_lbItems.GetItem(i) as ILibraryItem))
                        {
                            _lbItems.SetSelected(i, true);
                        }
                    }
                }
                finally
                {
                    _suppressSelectionTracking = false;
                    // Set in finally so the tracked selection matches what was reselected, even if
                    // the loop throws.
                    _currentSelection = _previousSelection;
                }
            }
        }
        #endregion
        #region  LbItems_MouseUp
        /// <summary>
        /// Called when the mouse button is released over the items listbox.
        /// If a press on an already-selected item was not turned into a drag,
        /// the single item that was pressed becomes the selection.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The mouse event data.</param>
        private void LbItems_MouseUp(object sender, MouseEventArgs e)
        {
            // _dragItems is only set when the press fell on a multi-selection. A release with no
            // drag narrows the selection to the item under the cursor, which gives normal click
            // behaviour.
            if (_dragPending && _dragItems != null)
            {
                int index = _lbItems.IndexFromPoint(e.Location);
                if (index >= 0)
                {
                    _lbItems.SelectedIndex = index;
                    // The narrowed selection replaces the history so a later press does not bring
                    // back the earlier multi-selection.
                    _currentSelection = SelectedItems.Where(i => i != null).ToList();
                    _previousSelection = _currentSelection;
                }
            }
            _dragPending = false;
            _dragItems = null;
        }
        #endregion
        #region  LbItems_MouseMove
        /// <summary>
        /// Called when the mouse moves over the items listbox.
        /// Starts a drag if the mouse has moved past the drag threshold.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The mouse event data.</param>
        private void LbItems_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button press that landed on an item arms a drag. Movement must exceed
            // the system drag rectangle before DoDragDrop starts, so a small jitter during a click
            // stays a click.
            if (!_dragPending || e.Button != MouseButtons.Left) return;
            if (Math.Abs(e.X - _mouseDownLocation.X) > SystemInformation.DragSize.Width ||
                Math.Abs(e.Y - _mouseDownLocation.Y) > SystemInformation.DragSize.Height)
            {
                _dragPending = false;

                // Uses the multi-selection captured at mouse-down when there is one, otherwise the
                // current selection. Null entries are dropped, and an empty result starts no drag.
                var draggedItems = (_dragItems ?? SelectedItems.ToList())
                    .Where(i => i != null).ToList();
                // Cleared before DoDragDrop so the mouse-up that ends the drag does not reselect a
                // single item.
                _dragItems = null;
                if (draggedItems.Count == 0) return;

                _lbItems.DoDragDrop(new LibraryItemDragData(draggedItems), DragDropEffects.Copy);
            }
        }
        #endregion

        #endregion
    }
}
