/*
 * Shows a playbook as a three-level unbound DevExpress tree (host document root, pages, slots) and
 * lets the user stage pending edits on it without touching the document. LoadPlaybook asks the
 * controller for pages and slots, builds PlaybookTreeNode models, appends one tree node per model,
 * and queues every page and slot node for thumbnail rendering. A 50 ms timer then renders one
 * queued node per tick, and caches each image under a key derived from its model so icons and
 * larger hover images are shared. Edit methods (insert, fill, clear, remove, drag-drop, template,
 * rename) change node Tags in place or move nodes, run RebalancePages to keep each page within
 * SlotCapacityResolver's limit, and raise LayoutChanged. Callers read the result back through
 * GetLayout, GetCheckedLayout and GetMissingFileModels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Structs;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Models;

namespace MileNor.Playbook.Controls
{
    /// <summary>
    /// A tree-list view of the active playbook hierarchy: the host document as
    /// root, each page beneath it, and each slot as a node carrying its
    /// rendered thumbnail image.
    /// </summary>
    public class PlaybookTreeListControl : XtraUserControl
    {
        private const int DefaultIconSize = 24;
        /// <summary>
        /// Upper bound for the larger image kept for tooltips, and also the ceiling IconSize is
        /// clamped to.
        /// </summary>
        private const int HoverImageSize = 256;

        private readonly TreeList _treeList;
        private readonly TreeListColumn _colName;
        private readonly ToolTipController _toolTipController;
        /// <summary>
        /// Holds the small icons shown in cells; nodes refer to entries by position, so indices
        /// stay valid only until ClearImageCache empties the list.
        /// </summary>
        private readonly ImageList _nodeImages;
        /// <summary>
        /// Renders queued thumbnails one per tick on the UI thread, so a large playbook fills in
        /// gradually instead of in one blocking pass.
        /// </summary>
        private readonly Timer _thumbnailTimer;
        /// <summary>
        /// Nodes waiting for a thumbnail; the same node may be queued more than once, and later
        /// passes are answered from the index cache.
        /// </summary>
        private readonly Queue<TreeListNode> _thumbnailQueue = new Queue<TreeListNode>();
        /// <summary>
        /// Maps a case-insensitive cache key ("placeholder:...", "page:...", "slot:...",
        /// "template:...", "library:...") to an index in _nodeImages, so nodes with the same key
        /// share one icon.
        /// </summary>
        private readonly Dictionary<string, int> _imageIndexCache =
            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Larger copies, up to HoverImageSize, of every non-placeholder image, keyed like
        /// _imageIndexCache; owned by this control and disposed in ClearImageCache.
        /// </summary>
        private readonly Dictionary<string, Image> _hoverImageCache =
            new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Set by LoadPlaybook; until then thumbnail rendering returns -1 and the root icon falls
        /// back without a file name.
        /// </summary>
        private IPlaybookController _controller;
        private bool _allowReorder;
        /// <summary>
        /// Node pressed with the left button that may become a drag once the pointer moves far
        /// enough; null when no drag is pending.
        /// </summary>
        private TreeListNode _dragNode;
        private Point _mouseDownLocation;
        private int _iconSize = DefaultIconSize;

        public PlaybookTreeListControl()
        {
            // The tree is read-only, with no indicator column, headers or grid lines, and it
            // highlights the whole focused row rather than one cell.
            _treeList = new TreeList { Dock = DockStyle.Fill, OptionsBehavior = { Editable = false }, BorderStyle = BorderStyles.NoBorder };
            _treeList.OptionsView.ShowIndicator = false;
            _treeList.OptionsView.ShowColumns = false;
            _treeList.OptionsView.ShowHorzLines = false;
            _treeList.OptionsView.ShowVertLines = false;
            _treeList.OptionsView.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
            _treeList.OptionsSelection.EnableAppearanceFocusedCell = false;

            // A single unbound string column holds each node's caption; values are written through
            // SetValue and never come from a data source.
            _colName = _treeList.Columns.Add();
            _colName.Caption = "Name";
            _colName.FieldName = "Name";
            _colName.UnboundType = UnboundColumnType.String;
            _colName.Visible = true;

            // Images are drawn inside the cell from the SelectImageList, which is why every node
            // sets both ImageIndex and SelectImageIndex to the same value.
            _nodeImages = new ImageList { ImageSize = new Size(_iconSize, _iconSize), ColorDepth = ColorDepth.Depth32Bit };
            _treeList.SelectImageList = _nodeImages;
            _treeList.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;

            // Tooltips are built on demand per hovered node in
            // ToolTipController_GetActiveObjectInfo rather than stored on nodes.
            _toolTipController = new ToolTipController();
            _toolTipController.GetActiveObjectInfo += ToolTipController_GetActiveObjectInfo;
            _treeList.ToolTipController = _toolTipController;

            // 50 ms between renders; each tick handles exactly one queued node.
            _thumbnailTimer = new Timer { Interval = 50 };
            _thumbnailTimer.Tick += ThumbnailTimer_Tick;

            // Forwards every checkbox change, including those cascaded by recursive checking, as a
            // plain event without saying which node changed.
            _treeList.AfterCheckNode += (s, e) => CheckStateChanged?.Invoke(this, EventArgs.Empty);
            _treeList.NodeCellStyle += TreeList_NodeCellStyle;
            // The handler adds its menu item only when AllowFileLocationUpdates is set and the
            // clicked node's file is missing.
            _treeList.PopupMenuShowing += TreeList_PopupMenuShowingLocateFile;

            Controls.Add(_treeList);
            // Cleanup runs from the Disposed event, stopping the timer and disposing cached images
            // and the image list.
            Disposed += PlaybookTreeListControl_Disposed;
        }

        /// <summary>The underlying XtraTreeList, for designer-time column/UI customization.</summary>
        public TreeList TreeList => _treeList;

        /// <summary>
        /// When set, image nodes whose file could not be located get a right-click
        /// "Update File Location..." command that lets the user point at the file's
        /// new location and immediately refresh the thumbnail and file path.
        /// </summary>
        public bool AllowFileLocationUpdates { get; set; }

        public List<PlaybookTreeNode> GetMissingFileModels()
        {
            var missing = new List<PlaybookTreeNode>();
            if (_treeList.Nodes.Count == 0) return missing;

            // Only slots two levels below the root are scanned; the root and page nodes themselves
            // are never reported.
            foreach (TreeListNode pageNode in _treeList.Nodes[0].Nodes)
            {
                foreach (TreeListNode slotNode in pageNode.Nodes)
                {
                    if (slotNode.Tag is PlaybookTreeNode model && model.IsFileMissing)
                        missing.Add(model);
                }
            }
            return missing;
        }

        /// <summary>
        /// Pixel size (width = height) of the icon shown for each node. The underlying
        /// image list is rebuilt - which also drops every cached image so thumbnails
        /// re-render at the new size - when this changes. Clamped to 16-256.
        /// </summary>
        public int IconSize
        {
            get => _iconSize;
            set
            {
                // The equality test runs before clamping, so setting 300 when the size is already
                // 256 still clears and rebuilds the cache.
                if (_iconSize == value) return;
                // Clamped to 16-256: for example 8 becomes 16 and 300 becomes 256.
                _iconSize = Math.Max(16, Math.Min(HoverImageSize, value));
                // Drops cached indices and images, so later AddNodeImage and
                // GetBlankSlotImageIndex calls redraw at the new size.
                ClearImageCache();
                _nodeImages.ImageSize = new Size(_iconSize, _iconSize);
            }
        }

        /// <summary>
        /// Shows/hides checkboxes on the tree's nodes. Checking a page checks
        /// its slots as well.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get => _treeList.OptionsView.CheckBoxStyle == DefaultNodeCheckBoxStyle.Check;
            set
            {
                _treeList.OptionsView.CheckBoxStyle = value
                    ? DefaultNodeCheckBoxStyle.Check
                    : DefaultNodeCheckBoxStyle.Default;

                // Indeterminate state is turned off, so a page shows only checked or unchecked no
                // matter how many of its slots are checked.
                _treeList.OptionsBehavior.AllowIndeterminateCheckState = false;
                // Recursive checking is on only while checkboxes are visible, so checking a page
                // cascades to its slots.
                _treeList.OptionsBehavior.AllowRecursiveNodeChecking = value;
            }
        }

        /// <summary>Raised when any node's checked state changes.</summary>
        public event EventHandler CheckStateChanged;

        /// <summary>
        /// Pages that are checked or hold at least one checked slot, paired with
        /// their checked, non-placeholder slots in layout order.
        /// </summary>
        public List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> GetCheckedLayout()
        {
            List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> checkedLayout =
                new List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>>();
            if (_treeList.Nodes.Count == 0) return checkedLayout;
            PlaybookTreeNode model;


            foreach (TreeListNode pageNode in _treeList.Nodes[0].Nodes)
            {
                PlaybookTreeNode pageModel = pageNode.Tag as PlaybookTreeNode;
                if (pageModel?.NodeType != PlaybookTreeNodeType.Page)
                    continue;

                List<PlaybookTreeNode> checkedSlots = new List<PlaybookTreeNode>();
                foreach (TreeListNode slotNode in pageNode.Nodes)
                {
                    // Placeholder slots are left out even when checked, because they carry no
                    // content to apply.
                    if (slotNode.CheckState == CheckState.Checked &&
                        (model = slotNode.Tag as PlaybookTreeNode)?.NodeType == PlaybookTreeNodeType.Slot &&
                        !model.IsPlaceholderSlot)
                    {
                        checkedSlots.Add(model);
                    }
                }

                // A page is reported when it is checked itself or when any of its slots is; an
                // unchecked page with checked slots is returned with just those slots.
                if (pageNode.CheckState == CheckState.Checked || checkedSlots.Count > 0)
                    checkedLayout.Add(new KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>(pageModel, checkedSlots));
            }

            return checkedLayout;
        }


        /// <summary>
        /// True when the given page's node is checked. False when unchecked or the
        /// page isn't in the tree the control is currently displaying.
        /// </summary>
        public bool IsPageChecked(PlaybookTreeNode pageModel)
        {
            if (_treeList.Nodes.Count == 0) return false;

            foreach (TreeListNode pageNode in _treeList.Nodes[0].Nodes)
            {
                // Matches by reference to the node's current Tag, so a page model that
                // StageTemplateOnPage has since replaced with a new instance is not found and the
                // method returns false.
                if (ReferenceEquals(pageNode.Tag, pageModel))
                    return pageNode.CheckState == CheckState.Checked;
            }

            return false;
        }


        /// <summary>Optional icon for the root/host node; falls back to the host file's icon.</summary>
        public Image RootImage { get; set; }

        /// <summary>Optional icon for page nodes shown until their thumbnail is rendered.</summary>
        public Image PageImage { get; set; }

        /// <summary>Optional icon for slot nodes; falls back to a blank image.</summary>
        public Image SlotImage { get; set; }

        /// <summary>Raised when a playbook model has finished loading into the tree.</summary>
        public event EventHandler PlaybookLoaded;

        /// <summary>
        /// Raised after any local structural change (insert, remove, reorder,
        /// clear, template or rename); not for mere selection changes.
        /// </summary>
        public event EventHandler LayoutChanged;

        /// <summary>
        /// Computes how many slots a given page model may hold, or a negative
        /// number to leave its slot count alone. When set, RebalancePages moves
        /// a page's excess slots onto the next page, creating one via
        /// OverflowPageFactory when none exists.
        /// </summary>
        public Func<PlaybookTreeNode, int> SlotCapacityResolver { get; set; }

        /// <summary>
        /// Creates a fresh page node model to receive overflow slots, or null to
        /// stop adding overflow pages.
        /// </summary>
        public Func<PlaybookTreeNode> OverflowPageFactory { get; set; }

        /// <summary>
        /// Brings every page's slot count back in line with
        /// <see cref="SlotCapacityResolver"/>: empty slots beyond capacity are
        /// dropped first, remaining excess slots move to the start of the next
        /// page (created through OverflowPageFactory when needed), and pending
        /// template pages are topped up with empty slots to their slot count.
        /// </summary>
        public void RebalancePages()
        {
            // Without a capacity resolver every page is treated as unlimited, so the method does
            // nothing.
            if (SlotCapacityResolver == null || _treeList.Nodes.Count == 0)
                return;

            TreeListNode rootNode = _treeList.Nodes[0];
            // Groups all deletes, moves and appends into one unbound-load batch so the tree
            // redraws once at EndUnboundLoad.
            _treeList.BeginUnboundLoad();
            try
            {
                // Pending pages drop their placeholder slots; they are re-added
                // once the slots have been redistributed.
                foreach (TreeListNode pageNode in rootNode.Nodes)
                {
                    PlaybookTreeNode pageModel = pageNode.Tag as PlaybookTreeNode;
                    if (pageModel?.IsPendingPage != true)
                        continue;

                    // Walks backwards so deleting a node does not shift the indices still to be
                    // visited.
                    for (int i = pageNode.Nodes.Count - 1; i >= 0; i--)
                    {
                        if ((pageNode.Nodes[i].Tag as PlaybookTreeNode)?.IsPlaceholderSlot == true)
                            _treeList.DeleteNode(pageNode.Nodes[i]);
                    }
                }

                // The page count may grow during this loop when an overflow page is appended, and
                // the new page is then visited in its turn, so excess cascades page by page to the
                // end.
                for (int p = 0; p < rootNode.Nodes.Count; p++)
                {
                    TreeListNode pageNode = rootNode.Nodes[p];
                    if ((pageNode.Tag as PlaybookTreeNode)?.NodeType != PlaybookTreeNodeType.Page) continue;

                    // Only pages reach here, so the cast cannot fail.
                    int capacity = SlotCapacityResolver((PlaybookTreeNode)pageNode.Tag);

                    if (capacity < 0) continue; // unlimited capacity

                    // First trims empty or placeholder slots from the end while over capacity.
                    // Example: capacity 4 with 6 slots where slot 5 is empty: slot 5 is deleted,
                    // leaving 5, and the loop keeps scanning earlier slots until none is over
                    // capacity or no index is left.
                    for (int i = pageNode.Nodes.Count - 1; i >= 0 && pageNode.Nodes.Count > capacity; i--)
                    {
                        if (IsEmptySlotNode(pageNode.Nodes[i].Tag as PlaybookTreeNode))
                            _treeList.DeleteNode(pageNode.Nodes[i]);
                    }

                    // Filled slots are never deleted, so whatever still exceeds capacity has to
                    // move to the next page.
                    if (pageNode.Nodes.Count <= capacity) continue;

                    // No following page exists, so one is requested from OverflowPageFactory and
                    // appended after the current last page.
                    if (p + 1 >= rootNode.Nodes.Count)
                    {
                        PlaybookTreeNode overflowPageModel = OverflowPageFactory?.Invoke();
                        // A null factory or null model ends rebalancing; this page and any after
                        // it keep their excess slots.
                        if (overflowPageModel == null)
                            break;
                        TreeListNode newPage = AppendModelNode(overflowPageModel, rootNode, PageImage);
                        _thumbnailQueue.Enqueue(newPage);
                    }

                    // Either an existing next page or the one just appended, which is now at index
                    // p + 1.
                    TreeListNode nextPage = rootNode.Nodes[p + 1];
                    int overflow = pageNode.Nodes.Count - capacity;
                    // Each pass takes the slot at index capacity (the first excess slot) and
                    // places it at index i of the next page. Example: capacity 4, 6 slots A-F: E
                    // goes to index 0 and F to index 1, ahead of the next page's own slots and in
                    // their original order.
                    for (int i = 0; i < overflow; i++)
                    {
                        TreeListNode overflowNode = pageNode.Nodes[capacity];
                        _treeList.MoveNode(overflowNode, nextPage);
                        _treeList.SetNodeIndex(overflowNode, i);
                    }
                    // Expands the receiving page so the moved slots stay visible.
                    nextPage.Expanded = true;
                }

                // Final pass gives pending template pages back their placeholder slots after
                // redistribution, so placeholders only fill the room real slots do not use.
                foreach (TreeListNode pageNode in rootNode.Nodes)
                {
                    PlaybookTreeNode pageModel = pageNode.Tag as PlaybookTreeNode;
                    if (pageModel?.IsPendingPage != true || pageModel.SlotCount <= 0)
                        continue;

                    // Adds numbered placeholders from the current count up to SlotCount; a page
                    // already at or above SlotCount gets none.
                    for (int i = pageNode.Nodes.Count; i < pageModel.SlotCount; i++)
                        AppendModelNode(PlaybookTreeNode.ForEmptySlot(i + 1), pageNode, SlotImage);
                }
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            // New overflow pages were queued above, so rendering restarts only when something is
            // waiting.
            if (_thumbnailQueue.Count > 0) _thumbnailTimer.Start();
        }


        // --- Manual rearranging ----------------------------------------------

        /// <summary>Enables drag-and-drop rearranging once a playbook is loaded.</summary>
        public bool AllowReorder
        {
            get => _allowReorder;
            set
            {
                // The equality guard keeps handlers from being attached twice, which would start
                // two drags for one gesture.
                if (_allowReorder == value) return;
                _allowReorder = value;
                // AllowDrop on the tree covers both internal node moves and external
                // LibraryItemDragData drops.
                _treeList.AllowDrop = value;
                if (value)
                {
                    _treeList.MouseDown += TreeList_MouseDown;
                    _treeList.MouseMove += TreeList_MouseMove;
                    _treeList.DragOver += TreeList_DragOver;
                    _treeList.DragDrop += TreeList_DragDrop;
                }
                else
                {
                    _treeList.MouseDown -= TreeList_MouseDown;
                    _treeList.MouseMove -= TreeList_MouseMove;
                    _treeList.DragOver -= TreeList_DragOver;
                    _treeList.DragDrop -= TreeList_DragDrop;
                }
            }
        }

        /// <summary>
        /// The displayed layout as (page, its slots) pairs in order.
        /// </summary>
        public List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> GetLayout()
        {
            List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>> layout = new List<KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>>();
            if (_treeList.Nodes.Count == 0) return layout;

            TreeListNode rootNode = _treeList.Nodes[0];
            foreach (TreeListNode pageNode in rootNode.Nodes)
            {
                PlaybookTreeNode pageModel = pageNode.Tag as PlaybookTreeNode;
                if (pageModel?.NodeType != PlaybookTreeNodeType.Page) continue;

                List<PlaybookTreeNode> slotModels = new List<PlaybookTreeNode>();
                foreach (TreeListNode slotNode in pageNode.Nodes)
                {
                    // Unlike GetCheckedLayout, placeholder slots are included here, so every
                    // visible slot position appears in the result.
                    if (slotNode.Tag is PlaybookTreeNode model && model.NodeType == PlaybookTreeNodeType.Slot)
                        slotModels.Add(model);
                }
                layout.Add(new KeyValuePair<PlaybookTreeNode, List<PlaybookTreeNode>>(pageModel, slotModels));
            }
            return layout;
        }

        // --- Adding library shapes -------------------------------------------

        /// <summary>
        /// Inserts the given library items as pending slots after the focused
        /// slot, at the end of the focused page, or at the end of the last page,
        /// ahead of any trailing placeholder slots. Returns the number added.
        /// </summary>
        public int AddLibraryItems(IEnumerable<ILibraryItem> items)
        {
            // An unloaded tree has no page to insert into, so nothing is added.
            if (items == null || _treeList.Nodes.Count == 0) return 0;

            TreeListNode pageNode = null;
            int insertIndex = -1;
            TreeListNode focused = _treeList.FocusedNode;
            PlaybookTreeNode focusedModel = focused?.Tag as PlaybookTreeNode;
            // A focused slot means insert right after it within its page.
            if (focusedModel?.NodeType == PlaybookTreeNodeType.Slot)
            {
                pageNode = focused.ParentNode;
                insertIndex = pageNode.Nodes.IndexOf(focused) + 1;
            }
            else if (focusedModel?.NodeType == PlaybookTreeNodeType.Page)
            {
                pageNode = focused;
            }
            else
            {
                // With no focused page or slot, items go to the last page; a root with no pages
                // yields null and returns 0.
                TreeListNode rootNode = _treeList.Nodes[0];
                pageNode = rootNode.Nodes.Count > 0 ? rootNode.Nodes[rootNode.Nodes.Count - 1] : null;
            }

            if (pageNode == null) return 0;

            // Insert index -1 means "not chosen yet", so the end of the page is used.
            if (insertIndex < 0) insertIndex = pageNode.Nodes.Count;
            // Walks back over placeholders just before the insert point so new items land ahead of
            // trailing empty positions. Example: page [A, placeholder, placeholder] with the page
            // focused: index 3 becomes 1.
            while (insertIndex > 0 &&
                   (pageNode.Nodes[insertIndex - 1].Tag as PlaybookTreeNode)?.IsPlaceholderSlot == true)
                insertIndex--;

            int added = 0;
            _treeList.BeginUnboundLoad();
            try
            {
                // Null items and items whose CanFill is false are skipped and not counted.
                foreach (ILibraryItem item in items.Where(i => i != null && i.CanFill))
                {
                    PlaybookTreeNode model = PlaybookTreeNode.ForLibraryItem(item);
                    TreeListNode newNode = AppendModelNode(model, pageNode, SlotImage);
                    // AppendNode always adds at the end, so the node is moved to the target
                    // position unless it already landed there.
                    if (pageNode.Nodes.IndexOf(newNode) != insertIndex)
                        _treeList.SetNodeIndex(newNode, insertIndex);
                    insertIndex++;
                    added++;
                    // The thumbnail is rendered later from the library item's own image, not
                    // exported from the document.
                    _thumbnailQueue.Enqueue(newNode);
                }
                pageNode.Expanded = true;
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            // Rebalancing, rendering and the event happen only when at least one item was added;
            // RebalancePages may push the new items or later slots onto following pages.
            if (added > 0)
            {
                RebalancePages();
                if (_thumbnailQueue.Count > 0) _thumbnailTimer.Start();
                LayoutChanged?.Invoke(this, EventArgs.Empty);
            }
            return added;
        }

        /// <summary>Removes the focused node when it is a pending (not yet applied) item.</summary>
        public bool RemoveFocusedPendingItem()
        {
            TreeListNode focused = _treeList.FocusedNode;
            // Only pending nodes (staged, not yet applied) may be removed this way; existing
            // document items return false.
            if ((focused?.Tag as PlaybookTreeNode)?.IsPending != true) return false;

            // Unlike RemoveFocusedNode, no rebalance follows, so later pages keep their slots
            // where they are.
            _treeList.DeleteNode(focused);
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The model behind the focused node, if any.</summary>
        public PlaybookTreeNode FocusedModel => _treeList.FocusedNode?.Tag as PlaybookTreeNode;

        /// <summary>Removes the focused page or slot and returns its model.</summary>
        public PlaybookTreeNode RemoveFocusedNode()
        {
            TreeListNode focused = _treeList.FocusedNode;
            PlaybookTreeNode model = focused?.Tag as PlaybookTreeNode;
            // The root can never be removed; null focus or a node without a model also returns
            // null.
            if (model == null || model.NodeType == PlaybookTreeNodeType.Root) return null;

            _treeList.DeleteNode(focused);
            // Rebalancing afterwards lets pending template pages regain their placeholders and
            // applies capacity limits to the rest.
            RebalancePages();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return model;
        }

        /// <summary>
        /// Replaces the focused slot with an empty placeholder slot and returns
        /// the model it held.
        /// </summary>
        public PlaybookTreeNode ClearFocusedSlot()
        {
            TreeListNode focused = _treeList.FocusedNode;
            PlaybookTreeNode model = focused?.Tag as PlaybookTreeNode;
            // Already-empty placeholders are left alone and return null, so the caller receives
            // only models that held content.
            if (model?.NodeType != PlaybookTreeNodeType.Slot || model.IsPlaceholderSlot) return null;

            // The placeholder is numbered by its one-based position in the page, for example the
            // third slot gets 3.
            PlaybookTreeNode emptySlot = PlaybookTreeNode.ForEmptySlot(focused.ParentNode.Nodes.IndexOf(focused) + 1);
            focused.Tag = emptySlot;
            focused.SetValue(_colName, emptySlot.Caption);
            // Uses the shared "placeholder:" icon for SlotImage, otherwise the cached blank
            // bitmap; no thumbnail is queued because placeholder slots have no cache key.
            int imageIndex = SlotImage != null
                ? AddNodeImage(string.Format("placeholder:{0}", emptySlot.NodeType), SlotImage)
                : GetBlankSlotImageIndex();
            focused.ImageIndex = imageIndex;
            focused.SelectImageIndex = imageIndex;
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return model;
        }

        /// <summary>
        /// Replaces the focused slot's content with the given library item and
        /// returns the model it held.
        /// </summary>
        public PlaybookTreeNode UpdateFocusedSlot(ILibraryItem item)
        {
            TreeListNode focused = _treeList.FocusedNode;
            PlaybookTreeNode model = focused?.Tag as PlaybookTreeNode;
            // Any slot may be replaced, including a placeholder, in which case the returned model
            // is that placeholder.
            if (item == null || model == null || model.NodeType != PlaybookTreeNodeType.Slot) return null;

            PlaybookTreeNode newModel = PlaybookTreeNode.ForLibraryItem(item);
            focused.Tag = newModel;
            focused.SetValue(_colName, newModel.Caption);
            int imageIndex = SlotImage != null
                ? AddNodeImage(string.Format("placeholder:{0}", newModel.NodeType), SlotImage)
                : GetBlankSlotImageIndex();
            focused.ImageIndex = imageIndex;
            focused.SelectImageIndex = imageIndex;
            // Shows the placeholder icon first, then queues the node so the library item's image
            // replaces it on a later tick.
            _thumbnailQueue.Enqueue(focused);
            _thumbnailTimer.Start();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return model;
        }

        /// <summary>
        /// Removes the focused slot and pulls the first slot of each following
        /// page up onto the page before it while that page is below capacity.
        /// </summary>
        public PlaybookTreeNode RemoveFocusedSlotSlideUpBook()
        {
            TreeListNode focused = _treeList.FocusedNode;
            PlaybookTreeNode model = focused?.Tag as PlaybookTreeNode;
            // Only slots can be removed this way; pages and the root return null.
            if (model == null || model.NodeType != PlaybookTreeNodeType.Slot) return null;

            TreeListNode rootNode = _treeList.Nodes[0];
            // Remembered before the delete because the slot's parent link is needed to find where
            // sliding starts.
            int pageIndex = rootNode.Nodes.IndexOf(focused.ParentNode);
            _treeList.BeginUnboundLoad();
            try
            {
                _treeList.DeleteNode(focused);
                // Walks from the deleted slot's page onward, pulling at most one slot per page
                // from the page after it. Example: capacity 3, pages [A,B,C],[D,E,F],[G]: removing
                // B gives [A,C,D],[E,F,G],[] and the last page is left empty.
                for (int p = pageIndex; p + 1 < rootNode.Nodes.Count; p++)
                {
                    TreeListNode pageNode = rootNode.Nodes[p];
                    int capacity = SlotCapacityResolver?.Invoke(pageNode.Tag as PlaybookTreeNode) ?? -1;
                    // Unlimited pages and pages already at capacity are skipped, and sliding
                    // continues with the next pair.
                    if (capacity < 0 || pageNode.Nodes.Count >= capacity) continue;

                    TreeListNode sourcePage = rootNode.Nodes[p + 1];
                    TreeListNode firstSlot = sourcePage.Nodes.Count > 0 ? sourcePage.Nodes[0] : null;
                    // Sliding stops completely at a next page that is empty or starts with a
                    // placeholder, so placeholders are never pulled forward.
                    if (firstSlot == null || (firstSlot.Tag as PlaybookTreeNode)?.IsPlaceholderSlot == true)
                        break;

                    // MoveNode reparents the slot; SetNodeIndex then puts it last on the receiving
                    // page.
                    _treeList.MoveNode(firstSlot, pageNode);
                    _treeList.SetNodeIndex(firstSlot, pageNode.Nodes.Count - 1);
                }
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            // A final rebalance applies capacity limits and placeholder top-ups over the whole
            // book.
            RebalancePages();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return model;
        }

        // --- Template pages --------------------------------------------------

        /// <summary>
        /// Adds a pending template page with the given number of empty slots,
        /// at the end or before the focused page. An empty target page is
        /// restaged with the template instead of adding a new page.
        /// </summary>
        public bool AddTemplatePage(ITemplateItem template, int slotCount = -1, bool insertAtFocused = false)
        {
            if (template == null || _treeList.Nodes.Count == 0) return false;

            TreeListNode rootNode = _treeList.Nodes[0];
            // By default the new page is appended after the last page, and the last page is the
            // one checked for emptiness.
            int insertIndex = rootNode.Nodes.Count;
            TreeListNode targetPage = rootNode.Nodes.Count > 0 ? rootNode.Nodes[rootNode.Nodes.Count - 1] : null;
            if (insertAtFocused)
            {
                TreeListNode focused = _treeList.FocusedNode;
                PlaybookTreeNode focusedModel = focused?.Tag as PlaybookTreeNode;
                // A focused slot stands for its page.
                if (focusedModel?.NodeType == PlaybookTreeNodeType.Slot)
                {
                    focused = focused.ParentNode;
                    focusedModel = focused?.Tag as PlaybookTreeNode;
                }
                if (focusedModel?.NodeType == PlaybookTreeNodeType.Page)
                {
                    // The new page takes the focused page's index, so it is inserted before the
                    // focused page, which then moves down one place.
                    insertIndex = rootNode.Nodes.IndexOf(focused);
                    targetPage = focused;
                }
            }

            // When the target page's PageInfo reports it empty, the page is restaged with the
            // template instead of adding another page.
            if ((targetPage?.Tag as PlaybookTreeNode)?.PageInfo?.IsEmpty == true)
            {
                StageTemplateOnPage(targetPage, template, slotCount);
                _treeList.FocusedNode = targetPage;
                LayoutChanged?.Invoke(this, EventArgs.Empty);
                return true;
            }

            _treeList.BeginUnboundLoad();
            try
            {
                // The default slotCount of -1 makes the loop below add no placeholder slots.
                PlaybookTreeNode pageModel = PlaybookTreeNode.ForTemplatePage(template, slotCount);
                TreeListNode newPage = AppendModelNode(pageModel, rootNode, PageImage);
                // AppendNode always adds at the end, so the page is moved unless the target index
                // is already the end.
                if (rootNode.Nodes.IndexOf(newPage) != insertIndex)
                    _treeList.SetNodeIndex(newPage, insertIndex);
                for (int i = 0; i < slotCount; i++)
                    AppendModelNode(PlaybookTreeNode.ForEmptySlot(i + 1), newPage, SlotImage);
                newPage.Expanded = true;
                _treeList.FocusedNode = newPage;
                // Only the page is queued; its placeholder slots have no cache key and keep their
                // placeholder icon.
                _thumbnailQueue.Enqueue(newPage);
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            if (_thumbnailQueue.Count > 0) _thumbnailTimer.Start();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Restages the focused page (or the focused slot's page) with the given
        /// template and returns the page model it replaced.
        /// </summary>
        public PlaybookTreeNode UpdateFocusedPageTemplate(ITemplateItem template, int slotCount)
        {
            // Focus on the root or on nothing returns null after the page check below.
            if (template == null) return null;

            TreeListNode pageNode = _treeList.FocusedNode;
            PlaybookTreeNode pageModel = pageNode?.Tag as PlaybookTreeNode;
            // A focused slot is redirected to its page.
            if (pageModel?.NodeType == PlaybookTreeNodeType.Slot)
            {
                pageNode = pageNode.ParentNode;
                pageModel = pageNode?.Tag as PlaybookTreeNode;
            }
            if (pageModel?.NodeType != PlaybookTreeNodeType.Page) return null;

            StageTemplateOnPage(pageNode, template, slotCount);
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return pageModel;
        }

        /// <summary>
        /// Swaps in a new template-page model on an existing page node, remembering the document
        /// page it replaces, and lets RebalancePages fit the existing slots and placeholders to the
        /// template. Slot nodes already under the page are kept and are not cleared here.
        /// </summary>
        private void StageTemplateOnPage(TreeListNode pageNode, ITemplateItem template, int slotCount)
        {
            PlaybookTreeNode pageModel = PlaybookTreeNode.ForTemplatePage(template, slotCount);
            // Records the document page being replaced, or null when the old model had none.
            pageModel.ReplacesPage = (pageNode.Tag as PlaybookTreeNode)?.DocumentPage;
            pageNode.Tag = pageModel;
            pageNode.SetValue(_colName, pageModel.Caption);
            // Clears the old icon until the queued render supplies the template's thumbnail.
            pageNode.ImageIndex = -1;
            pageNode.SelectImageIndex = -1;
            _thumbnailQueue.Enqueue(pageNode);
            _thumbnailTimer.Start();
            // Rebalancing sets the slot count against the template's capacity, moving excess slots
            // to the next page, and, when the new model is a pending page, adds placeholders up to
            // its SlotCount.
            RebalancePages();
            pageNode.Expanded = true;
        }

        /// <summary>Sets a pending new name on the focused page.</summary>
        public bool RenameFocusedPage(string newName)
        {
            // Whitespace is trimmed first, so a name of only spaces counts as empty and is
            // refused.
            newName = newName?.Trim();
            if (string.IsNullOrEmpty(newName)) return false;

            TreeListNode pageNode = _treeList.FocusedNode;
            PlaybookTreeNode pageModel = pageNode?.Tag as PlaybookTreeNode;
            if (pageModel?.NodeType != PlaybookTreeNodeType.Page) return false;

            pageModel.PendingRename = newName;
            // Pending template pages show a caption built from the name and slot count; existing
            // pages show the bare name.
            pageModel.Caption = pageModel.IsPendingPage
                ? PlaybookTreeNode.BuildTemplatePageCaption(newName, pageModel.SlotCount)
                : newName;
            pageNode.SetValue(_colName, pageModel.Caption);
            _treeList.InvalidateNode(pageNode);
            LayoutChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        // --- Drag and drop ---------------------------------------------------

        private void TreeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Any press clears a previous candidate, so a right click never starts a drag.
            _dragNode = null;
            if (e.Button != MouseButtons.Left) return;

            TreeListHitInfo hitInfo = _treeList.CalcHitInfo(e.Location);
            PlaybookTreeNode model = hitInfo?.Node?.Tag as PlaybookTreeNode;
            // Root nodes and placeholder slots cannot be dragged, so only real pages and filled or
            // pending slots become candidates.
            if (model != null && model.NodeType != PlaybookTreeNodeType.Root && !model.IsPlaceholderSlot)
            {
                _dragNode = hitInfo.Node;
                _mouseDownLocation = e.Location;
            }
        }

        private void TreeList_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragNode == null || e.Button != MouseButtons.Left) return;

            // A drag begins only after the pointer leaves the system drag rectangle in either
            // direction, so an ordinary click does not start one.
            if (Math.Abs(e.X - _mouseDownLocation.X) > SystemInformation.DragSize.Width ||
                Math.Abs(e.Y - _mouseDownLocation.Y) > SystemInformation.DragSize.Height)
            {
                TreeListNode dragged = _dragNode;
                // Cleared before DoDragDrop so later mouse moves during or after the drag cannot
                // start a second drag.
                _dragNode = null;
                _treeList.DoDragDrop(dragged, DragDropEffects.Move);
            }
        }

        private void TreeList_DragOver(object sender, DragEventArgs e)
        {
            // Library items dropped from outside copy into the tree; internal nodes move. The
            // effect decides whether a drop is allowed.
            if (e.Data.GetDataPresent(typeof(LibraryItemDragData)))
                e.Effect = GetExternalDropTarget(e, out _, out _) ? DragDropEffects.Copy : DragDropEffects.None;
            else
                e.Effect = GetDropTarget(e, out _, out _) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void TreeList_DragDrop(object sender, DragEventArgs e)
        {
            // External library drops are handled fully here and never fall through to the
            // node-move path.
            if (e.Data.GetData(typeof(LibraryItemDragData)) is LibraryItemDragData libraryData)
            {
                if (GetExternalDropTarget(e, out TreeListNode pageNode, out int externalIndex))
                    InsertLibraryItems(pageNode, externalIndex, libraryData.Items);
                return;
            }

            if (!GetDropTarget(e, out TreeListNode targetParent, out int insertIndex)) return;
            TreeListNode dragged = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (dragged == null) return;

            _treeList.BeginUnboundLoad();
            try
            {
                TreeListNode oldParent = dragged.ParentNode;
                // When moving within the same parent, removing the node first shifts later
                // siblings up one. Example: slots A,B,C,D with A dragged to the lower half of C:
                // insertIndex 3 becomes 2, giving B,C,A,D.
                int oldIndex = oldParent.Nodes.IndexOf(dragged);
                if (oldParent == targetParent && oldIndex < insertIndex)
                    insertIndex--;
                // Dropping a node onto its own position returns without change; the finally block
                // still closes the load batch, and no rebalance or event follows.
                if (oldParent == targetParent && oldIndex == insertIndex) return;

                // MoveNode appends under the new parent; SetNodeIndex then places it at the
                // computed position.
                _treeList.MoveNode(dragged, targetParent);
                if (targetParent.Nodes.IndexOf(dragged) != insertIndex)
                    _treeList.SetNodeIndex(dragged, insertIndex);
                targetParent.Expanded = true;
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            // Capacity is not checked during the drop, so rebalancing afterwards pushes any excess
            // onto following pages.
            RebalancePages();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Decides where an internal node may land: pages only among pages, slots onto a page
        /// (appended) or beside another slot. Returns false for every other pairing, including
        /// dropping on the root or on the dragged node itself.
        /// </summary>
        private bool GetDropTarget(DragEventArgs e, out TreeListNode targetParent, out int insertIndex)
        {
            targetParent = null;
            insertIndex = -1;

            TreeListNode dragged = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            PlaybookTreeNode draggedModel = dragged?.Tag as PlaybookTreeNode;
            if (draggedModel == null) return false;

            Point point = _treeList.PointToClient(new Point(e.X, e.Y));
            TreeListNode target = _treeList.CalcHitInfo(point)?.Node;
            PlaybookTreeNode targetModel = target?.Tag as PlaybookTreeNode;
            if (targetModel == null || target == dragged) return false;

            // A page dropped on a page goes before it in the upper half of the row or after it in
            // the lower half.
            if (draggedModel.NodeType == PlaybookTreeNodeType.Page)
            {
                if (targetModel.NodeType != PlaybookTreeNodeType.Page) return false;
                targetParent = target.ParentNode;
                insertIndex = targetParent.Nodes.IndexOf(target) + (IsInLowerHalf(target, point) ? 1 : 0);
                return true;
            }

            if (draggedModel.NodeType == PlaybookTreeNodeType.Slot)
            {
                if (targetModel.NodeType == PlaybookTreeNodeType.Page)
                {
                    // A slot dropped onto a page row goes to the end of that page.
                    targetParent = target;
                    insertIndex = target.Nodes.Count;
                    return true;
                }
                if (targetModel.NodeType == PlaybookTreeNodeType.Slot)
                {
                    targetParent = target.ParentNode;
                    // A slot dropped onto a slot goes before or after it depending on which half
                    // of the row the pointer is over, possibly on another page.
                    insertIndex = targetParent.Nodes.IndexOf(target) + (IsInLowerHalf(target, point) ? 1 : 0);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the page and index where external library items should go; unlike internal moves,
        /// a hit on an empty slot targets that slot itself so it is filled in place.
        /// </summary>
        private bool GetExternalDropTarget(DragEventArgs e, out TreeListNode pageNode, out int insertIndex)
        {
            pageNode = null;
            insertIndex = -1;
            if (_treeList.Nodes.Count == 0) return false;

            Point point = _treeList.PointToClient(new Point(e.X, e.Y));
            TreeListNode target = _treeList.CalcHitInfo(point)?.Node;
            PlaybookTreeNode targetModel = target?.Tag as PlaybookTreeNode;

            if (targetModel?.NodeType == PlaybookTreeNodeType.Slot)
            {
                pageNode = target.ParentNode;
                insertIndex = pageNode.Nodes.IndexOf(target);
                // Filled slots take the insert after them in the lower half; empty slots keep
                // their own index however the pointer sits.
                if (!IsEmptySlotNode(targetModel) && IsInLowerHalf(target, point))
                    insertIndex++;
                return true;
            }
            if (targetModel?.NodeType == PlaybookTreeNodeType.Page)
            {
                pageNode = target;
                // Dropping on a page aims at its first empty slot, or its end when every slot is
                // filled.
                insertIndex = FirstEmptySlotIndex(target);
                return true;
            }
            // Dropping on the root targets the last page, in the same way as dropping on that
            // page.
            if (targetModel?.NodeType == PlaybookTreeNodeType.Root)
            {
                TreeListNode rootNode = _treeList.Nodes[0];
                if (rootNode.Nodes.Count == 0) return false;
                pageNode = rootNode.Nodes[rootNode.Nodes.Count - 1];
                insertIndex = FirstEmptySlotIndex(pageNode);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first empty or placeholder slot, or the slot count when none
        /// exists (for example 3 for three filled slots).
        /// </summary>
        private int FirstEmptySlotIndex(TreeListNode pageNode)
        {
            for (int i = 0; i < pageNode.Nodes.Count; i++)
            {
                if (IsEmptySlotNode(pageNode.Nodes[i].Tag as PlaybookTreeNode)) return i;
            }
            return pageNode.Nodes.Count;
        }

        private static bool IsEmptySlotNode(PlaybookTreeNode model)
        {
            if (model == null || model.NodeType != PlaybookTreeNodeType.Slot) return false;
            if (model.IsPlaceholderSlot) return true;
            // Besides placeholders, a document slot counts as empty when it is not filled or is
            // blank; a slot with no Slot data, such as a pending library item, is not empty.
            return model.Slot != null && (!model.Slot.IsFilled || model.Slot.IsBlank);
        }

        /// <summary>
        /// Places library items on the given page from the given index: empty
        /// slots are filled in place, otherwise new pending slots are inserted.
        /// Returns the number of items placed.
        /// </summary>
        public int InsertLibraryItems(TreeListNode pageNode, int insertIndex, IEnumerable<ILibraryItem> items)
        {
            // Public as well as used by external drops: a null page or item list adds nothing.
            if (pageNode == null || items == null) return 0;

            int added = 0;
            _treeList.BeginUnboundLoad();
            try
            {
                foreach (ILibraryItem item in items.Where(i => i != null && i.CanFill))
                {
                    // Consecutive items fill consecutive positions; an empty slot at the current
                    // index is reused, otherwise a new node is inserted. Example: [X, empty,
                    // empty] from index 1 with two items fills both empties and creates no nodes.
                    if (insertIndex < pageNode.Nodes.Count &&
                        IsEmptySlotNode(pageNode.Nodes[insertIndex].Tag as PlaybookTreeNode))
                    {
                        FillNodeWithLibraryItem(pageNode.Nodes[insertIndex], item);
                    }
                    else
                    {
                        // New nodes are added at the end and then moved to insertIndex, pushing
                        // later slots down; RebalancePages afterwards handles any overflow.
                        TreeListNode newNode = AppendModelNode(PlaybookTreeNode.ForLibraryItem(item), pageNode, SlotImage);
                        if (pageNode.Nodes.IndexOf(newNode) != insertIndex)
                            _treeList.SetNodeIndex(newNode, insertIndex);
                        _thumbnailQueue.Enqueue(newNode);
                    }
                    // Advances for both filled and inserted items, so the next item goes right
                    // after this one.
                    insertIndex++;
                    added++;
                }
                pageNode.Expanded = true;
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            if (added > 0)
            {
                RebalancePages();
                if (_thumbnailQueue.Count > 0) _thumbnailTimer.Start();
                LayoutChanged?.Invoke(this, EventArgs.Empty);
            }
            return added;
        }

        /// <summary>
        /// Fills empty slots with the given library items, starting at the
        /// focused slot (or the focused page's first slot) and wrapping around.
        /// Returns the number of slots filled.
        /// </summary>
        public int AddLibraryItemsToEmptySlots(IEnumerable<ILibraryItem> items)
        {
            // Only existing empty slots are filled here; no nodes are created, and items beyond
            // the number of empty slots are ignored.
            if (items == null || _treeList.Nodes.Count == 0) return 0;

            TreeListNode rootNode = _treeList.Nodes[0];
            // Flattens every slot on every page into one list in display order, so filling can run
            // across page boundaries.
            List<TreeListNode> slotNodes = new List<TreeListNode>();
            foreach (TreeListNode pageNode in rootNode.Nodes)
            {
                foreach (TreeListNode slotNode in pageNode.Nodes)
                    slotNodes.Add(slotNode);
            }

            TreeListNode focused = _treeList.FocusedNode;
            // A focused slot starts the scan at itself; a focused page starts at its first slot,
            // and a page without slots starts at the beginning.
            int start = focused == null ? -1 : slotNodes.IndexOf(focused);
            if (start < 0 && (focused?.Tag as PlaybookTreeNode)?.NodeType == PlaybookTreeNodeType.Page)
                start = focused.Nodes.Count > 0 ? slotNodes.IndexOf(focused.Nodes[0]) : -1;

            // Rotates the list so the scan wraps. Example: 5 slots with start 3 gives order
            // 3,4,0,1,2; a start of 0 or -1 keeps the original order.
            List<TreeListNode> ordered = start > 0
                ? slotNodes.Skip(start).Concat(slotNodes.Take(start)).ToList()
                : slotNodes;

            int filled = 0;
            // Materialised once so items can be taken by index as slots are filled.
            List<ILibraryItem> fillItems = items.Where(i => i != null && i.CanFill).ToList();
            _treeList.BeginUnboundLoad();
            try
            {
                foreach (TreeListNode slotNode in ordered)
                {
                    // Stops as soon as every usable item has been placed.
                    if (filled >= fillItems.Count) break;
                    if (!IsEmptySlotNode(slotNode.Tag as PlaybookTreeNode)) continue;

                    FillNodeWithLibraryItem(slotNode, fillItems[filled]);
                    slotNode.ParentNode.Expanded = true;
                    filled++;
                }
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }

            // No rebalance here, because filling slots in place never changes a page's slot count.
            if (filled > 0)
            {
                if (_thumbnailQueue.Count > 0) _thumbnailTimer.Start();
                LayoutChanged?.Invoke(this, EventArgs.Empty);
            }
            return filled;
        }

        /// <summary>
        /// Reuses the existing node and its position: the Tag and caption are swapped, a blank icon
        /// is shown, and the node is queued so the library item's image arrives on a later tick.
        /// </summary>
        private void FillNodeWithLibraryItem(TreeListNode node, ILibraryItem item)
        {
            PlaybookTreeNode model = PlaybookTreeNode.ForLibraryItem(item);
            node.Tag = model;
            node.SetValue(_colName, model.Caption);
            int imageIndex = GetBlankSlotImageIndex();
            node.ImageIndex = imageIndex;
            node.SelectImageIndex = imageIndex;
            _thumbnailQueue.Enqueue(node);
        }

        private bool IsInLowerHalf(TreeListNode node, Point point)
        {
            // Looks up the row among those currently laid out; an off-screen or unknown node
            // returns false, which means insert before it.
            RowInfo row = _treeList.ViewInfo?.RowsInfo?.FirstOrDefault(r => r.Node == node);
            if (row == null) return false;
            // The row's midpoint splits before from after. Example: top 100 and height 20 give
            // midpoint 110, so y = 110 counts as lower.
            return point.Y >= row.Bounds.Top + row.Bounds.Height / 2;
        }

        // --- Loading ---------------------------------------------------------

        /// <summary>Loads the controller's playbook pages and slots into the tree.</summary>
        public void LoadPlaybook(IPlaybookController controller)
        {
            // A null controller throws before any state is changed; otherwise all pending renders
            // and cached images from the previous playbook are discarded first.
            _controller = controller ?? throw new ArgumentNullException(nameof(controller));
            _thumbnailTimer.Stop();
            _thumbnailQueue.Clear();
            ClearImageCache();

            _treeList.BeginUnboundLoad();
            try
            {
                // Clearing within the unbound-load batch keeps old and new nodes from being drawn
                // together.
                _treeList.Nodes.Clear();
                PlaybookTreeNode rootModel = BuildModel();
                if (rootModel == null)
                {
                    // When no pages can be read, a single untagged message node is shown; the
                    // early return skips the thumbnail timer and the PlaybookLoaded event.
                    _treeList.AppendNode(new object[] { "(no playbook found)" }, (TreeListNode)null);
                    return;
                }

                // The root gets RootImage or the host file's icon, and it is never queued for a
                // thumbnail.
                TreeListNode rootNode = AppendModelNode(rootModel, null, RootImage);
                foreach (PlaybookTreeNode pageModel in rootModel.Children)
                {
                    TreeListNode pageNode = AppendModelNode(pageModel, rootNode, PageImage);
                    // Pages and slots are queued in display order, so thumbnails appear top-down.
                    _thumbnailQueue.Enqueue(pageNode);
                    foreach (PlaybookTreeNode slotModel in pageModel.Children)
                    {
                        TreeListNode slotNode = AppendModelNode(slotModel, pageNode, SlotImage);
                        _thumbnailQueue.Enqueue(slotNode);
                    }
                    pageNode.Expanded = true;
                }
                rootNode.Expanded = true;
            }
            finally
            {
                _treeList.EndUnboundLoad();
                // Column width is fitted after the load ends, including on the early-return path.
                _treeList.BestFitColumns();
            }

            if (_thumbnailQueue.Count > 0)
                _thumbnailTimer.Start();
            PlaybookLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the model tree from the controller: null when pages cannot be read or there are
        /// none; missing slot data still gives pages with no slots.
        /// </summary>
        private PlaybookTreeNode BuildModel()
        {
            if (!_controller.TryGetPlaybookPages(out List<PlaybookPageInfo> pages) || pages == null || pages.Count == 0)
                return null;

            // Slots are grouped by their Parent value, which is matched against each page's
            // PageId; the empty fallback lets the loop below run unchanged.
            ILookup<long, ITemplateSlot> slotsByPage =
                _controller.TryGetDocumentSlots(out IEnumerable<ITemplateSlot> slots) && slots != null
                    ? slots.ToLookup(s => s.Parent)
                    : Enumerable.Empty<ITemplateSlot>().ToLookup(s => s.Parent);

            PlaybookTreeNode rootModel = PlaybookTreeNode.ForRoot(_controller.ActiveFilename);
            foreach (PlaybookPageInfo page in pages)
            {
                PlaybookTreeNode pageModel = PlaybookTreeNode.ForPage(page);
                // A lookup returns an empty sequence for a page with no slots, and slots are
                // listed in ascending Index order.
                foreach (ITemplateSlot slot in slotsByPage[page.PageId].OrderBy(s => s.Index))
                {
                    PlaybookTreeNode slotModel = PlaybookTreeNode.ForSlot(slot);
                    ResolveSlotFileStatus(slotModel);
                    pageModel.Children.Add(slotModel);
                }
                rootModel.Children.Add(pageModel);
            }
            return rootModel;
        }

        /// <summary>
        /// Checks a slot's file through the library file service: a found file whose path was
        /// resolved elsewhere gets the new path, and a file that is not found is flagged missing
        /// with a right-click hint in its tooltip.
        /// </summary>
        private void ResolveSlotFileStatus(PlaybookTreeNode model)
        {
            string filePath = model?.FilePath;
            if (string.IsNullOrEmpty(filePath)) return;

            try
            {
                ILibraryFileService fileService = ServiceRegistry.Get<ILibraryFileService>();
                // A true result means the file was found; resolved and resolvedPath report whether
                // it was found at a different path.
                if (fileService.TryFileExists(filePath, out bool resolved, out string resolvedPath))
                {
                    if (resolved && !string.IsNullOrEmpty(resolvedPath))
                        model.ApplyResolvedFilePath(resolvedPath);
                }
                else
                {
                    // The missing flag later changes the cache key, red text colour, warning badge
                    // and context menu for this slot.
                    model.IsFileMissing = true;
                    model.ToolTip = "File not found: " + filePath + Environment.NewLine +
                                    "Right-click to update the file location.";
                }
            }
            catch
            {
            }
        }

        // --- Images ----------------------------------------------------------

        private TreeListNode AppendModelNode(PlaybookTreeNode model, TreeListNode parent, Image placeholder)
        {
            // The caption is the only cell value, and the model is carried in Tag for every later
            // lookup.
            TreeListNode node = _treeList.AppendNode(new object[] { model.Caption }, parent);
            node.Tag = model;

            // With no RootImage, the root falls back to the host file icon, which may itself be
            // null.
            if (placeholder == null && model.NodeType == PlaybookTreeNodeType.Root)
                placeholder = GetHostFileIcon();

            if (placeholder != null)
            {
                // Placeholder icons are cached per node type, so every page or slot sharing a
                // placeholder uses one image entry.
                int imageIndex = AddNodeImage(string.Format("placeholder:{0}", model.NodeType), placeholder);
                node.ImageIndex = imageIndex;
                node.SelectImageIndex = imageIndex;
            }
            else if (model.NodeType == PlaybookTreeNodeType.Slot)
            {
                // Slots with no SlotImage still get a blank icon so their rows align with rows
                // that have thumbnails.
                int imageIndex = GetBlankSlotImageIndex();
                node.ImageIndex = imageIndex;
                node.SelectImageIndex = imageIndex;
            }
            else
            {
                // Pages without PageImage (and a root without an icon) show no image until a
                // thumbnail replaces it.
                node.ImageIndex = -1;
                node.SelectImageIndex = -1;
            }
            return node;
        }

        /// <summary>
        /// Returns the shared transparent icon, creating it once per cache generation.
        /// </summary>
        private int GetBlankSlotImageIndex()
        {
            if (_imageIndexCache.TryGetValue("placeholder:blank", out int imageIndex)) return imageIndex;

            // The temporary bitmap can be disposed right away because AddNodeImage draws it into a
            // new icon bitmap, and its placeholder key keeps it out of the hover cache.
            using (Bitmap blank = new Bitmap(_iconSize, _iconSize))
                return AddNodeImage("placeholder:blank", blank);
        }

        /// <summary>
        /// Picks an embedded SVG icon by the configured office type and renders it at icon size;
        /// falls back to the shell icon associated with the host file, and finally to null.
        /// </summary>
        private Image GetHostFileIcon()
        {
            string hostFile = _controller?.ActiveFilename;
            try
            {
                // The office type setting chooses between two icons stored in the diagnostics
                // form's resources.
                bool isVisio = AddInSettings.OfficeType == "vis";
                ComponentResourceManager resources = new ComponentResourceManager(typeof(PlaybookDiagnosticsForm));
                SvgImage svg = (SvgImage)resources.GetObject(isVisio
                    ? "svgImageCollection.microsoft-visio"
                    : "svgImageCollection.microsoft-powerpoint");
                if (svg != null)
                {
                    // Scales so the larger SVG side matches the icon size. Example: a 48x32 SVG at
                    // icon size 24 renders at 0.5 scale, 24x16.
                    double scale = _iconSize / Math.Max(svg.Width, svg.Height);
                    return new SvgBitmap(svg).Render((ISvgPaletteProvider)null, scale, DefaultBoolean.Default, DefaultBoolean.Default);
                }
            }
            catch
            {
            }

            // Second attempt, reached when the SVG is missing or its lookup throws: the icon
            // registered for the host file's type, which requires the file to exist on disk.
            try
            {
                if (!string.IsNullOrEmpty(hostFile) && File.Exists(hostFile))
                {
                    using (Icon icon = Icon.ExtractAssociatedIcon(hostFile))
                        return icon?.ToBitmap();
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Adds an image once per key and returns its index; every later call with the same key
        /// returns the cached index and ignores the image passed in.
        /// </summary>
        private int AddNodeImage(string cacheKey, Image image)
        {
            if (_imageIndexCache.TryGetValue(cacheKey, out int cached)) return cached;

            // Placeholder images never get a hover copy, so hovering a placeholder shows at most
            // the text tooltip.
            if (!cacheKey.StartsWith("placeholder:", StringComparison.OrdinalIgnoreCase))
                _hoverImageCache[cacheKey] = FitToSize(image, Math.Min(HoverImageSize, Math.Max(image.Width, image.Height)));

            // The image list stores a fresh, fitted bitmap, so callers stay free to dispose the
            // image they passed.
            _nodeImages.Images.Add(FitToIcon(image));
            int imageIndex = _nodeImages.Images.Count - 1;
            _imageIndexCache[cacheKey] = imageIndex;
            return imageIndex;
        }

        /// <summary>
        /// Draws the source centred in a transparent square of the current icon size, shrinking it
        /// to fit but never enlarging it.
        /// </summary>
        private Image FitToIcon(Image source)
        {
            Bitmap icon = new Bitmap(_iconSize, _iconSize);
            using (Graphics g = Graphics.FromImage(icon))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // Example at size 24: a 48x32 source scales by 0.5 to 24x16 and is drawn at (0,4);
                // a 10x10 source keeps scale 1 and is drawn at (7,7).
                float scale = Math.Min((float)_iconSize / source.Width, (float)_iconSize / source.Height);
                if (scale > 1f) scale = 1f;
                // At least 1 pixel each way, so a very thin source still draws.
                int width = Math.Max(1, (int)(source.Width * scale));
                int height = Math.Max(1, (int)(source.Height * scale));
                g.DrawImage(source, (_iconSize - width) / 2, (_iconSize - height) / 2, width, height);
            }
            return icon;
        }

        /// <summary>
        /// Returns a new bitmap no larger than maxSize on either side, keeping the aspect ratio;
        /// the caller owns the result.
        /// </summary>
        private static Image FitToSize(Image source, int maxSize)
        {
            float scale = Math.Min((float)maxSize / source.Width, (float)maxSize / source.Height);
            // AddNodeImage passes the smaller of 256 and the larger side, so an image up to 256
            // pixels gives scale exactly 1 and is copied unchanged.
            if (scale >= 1f) return new Bitmap(source);

            // Example: 1024x512 with maxSize 256 scales by 0.25 to 256x128.
            int width = Math.Max(1, (int)(source.Width * scale));
            int height = Math.Max(1, (int)(source.Height * scale));
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, width, height);
            }
            return result;
        }

        /// <summary>
        /// Handles one queued node per tick and stops the timer once the queue is empty; the timer
        /// is restarted when new nodes are queued.
        /// </summary>
        private void ThumbnailTimer_Tick(object sender, EventArgs e)
        {
            if (_thumbnailQueue.Count == 0)
            {
                _thumbnailTimer.Stop();
                return;
            }

            // Dequeued before rendering, so a node whose render throws is dropped rather than
            // retried forever.
            TreeListNode node = _thumbnailQueue.Dequeue();
            try
            {
                int imageIndex = GetOrRenderThumbnail(node.Tag as PlaybookTreeNode);
                // A result of -1 (no key, no image, export failed) leaves the node's current
                // placeholder icon in place.
                if (imageIndex >= 0)
                {
                    node.ImageIndex = imageIndex;
                    node.SelectImageIndex = imageIndex;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level only, and the loop carries on with the next
                // tick.
                ServiceRegistry.AddInLogService.AddDebug("Playbook tree thumbnail failed: " + ex.Message, null);
            }
        }

        /// <summary>
        /// Builds the key that identifies an image across renders: pending items by source file
        /// path, pages by id, document slots by file, page, index and missing state; placeholders
        /// and other types get null, meaning no thumbnail.
        /// </summary>
        private static string GetModelCacheKey(PlaybookTreeNode model)
        {
            if (model == null) return null;

            switch (model.NodeType)
            {
                case PlaybookTreeNodeType.Page:
                    if (model.IsPendingPage)
                        return "template:" + model.TemplateItem.FilePath;
                    return string.Format("page:{0}", model.PageInfo.PageId);
                case PlaybookTreeNodeType.Slot:
                    if (model.IsPending)
                        return "library:" + model.LibraryItem.FilePath;
                    if (model.IsPlaceholderSlot)
                        return null;
                    // Including the missing flag keeps the badged and plain renders of a slot
                    // apart, so a slot whose flag changes is looked up under a fresh key.
                    return string.Format("slot:{0}:{1}:{2}:{3}",
                        model.Slot.FileId, model.Slot.Parent, model.Slot.Index,
                        model.IsFileMissing ? "missing" : "ok");
            }
            return null;
        }

        /// <summary>
        /// Returns an image index for the model, reusing the cache, or -1 when nothing can be
        /// rendered. Pending items use their own in-memory images; document pages and slots are
        /// exported by the controller to a temporary PNG.
        /// </summary>
        private int GetOrRenderThumbnail(PlaybookTreeNode model)
        {
            if (model == null || _controller == null) return -1;

            string cacheKey = GetModelCacheKey(model);
            if (cacheKey == null) return -1;
            // A cache hit skips any export, so nodes sharing a key are rendered only once per
            // cache generation.
            if (_imageIndexCache.TryGetValue(cacheKey, out int cached)) return cached;

            if (model.IsPendingPage)
            {
                Image thumbnail = model.TemplateItem.Thumbnail;
                return thumbnail != null ? AddNodeImage(cacheKey, thumbnail) : -1;
            }
            if (model.IsPending)
            {
                Image image = model.LibraryItem.HasImage ? model.LibraryItem.Image : null;
                return image != null ? AddNodeImage(cacheKey, image) : -1;
            }

            // A unique file name per render keeps overlapping exports from overwriting each other.
            string tempFile = Path.Combine(FileHelper.GetTemporaryFolderPath("JALRITECPlaybookTree"),
                string.Format("{0}.png", Guid.NewGuid()));
            bool exported = model.NodeType == PlaybookTreeNodeType.Page
                ? _controller.TryExportPageImage(model.PageInfo.PageId, tempFile)
                : _controller.TryExportSlotImage(model.Slot, tempFile);
            if (!exported) return -1;

            try
            {
                // The using block releases the bitmap's file lock before the finally block deletes
                // the file.
                using (Bitmap bitmap = new Bitmap(tempFile))
                {
                    if (model.IsFileMissing)
                    {
                        // AddNodeImage copies the badged image, so disposing it here does not
                        // affect the cached icon or hover image.
                        using (Image badged = OverlayWarningBadge(bitmap))
                            return AddNodeImage(cacheKey, badged);
                    }
                    return AddNodeImage(cacheKey, bitmap);
                }
            }
            finally
            {
                // The temporary file is removed whether the image loads, throws or is added.
                FileHelper.SafeDeleteFile(tempFile);
            }
        }

        /// <summary>
        /// Returns a copy of the source with the system warning icon drawn in its bottom-right
        /// corner; the caller owns the copy.
        /// </summary>
        private Image OverlayWarningBadge(Image source)
        {
            Bitmap result = new Bitmap(source);
            using (Graphics g = Graphics.FromImage(result))
            {
                // The badge is a third of the image width but at least 16 pixels. Example: a
                // 90-pixel-wide image gets a 30-pixel badge.
                int badgeSize = Math.Max(16, result.Width / 3);
                using (Icon warning = new Icon(SystemIcons.Warning, badgeSize, badgeSize))
                    g.DrawIcon(warning, new Rectangle(result.Width - badgeSize, result.Height - badgeSize, badgeSize, badgeSize));
            }
            return result;
        }

        // --- Missing files ---------------------------------------------------

        private void TreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // Slots whose file could not be found are drawn in red text.
            if ((e.Node?.Tag as PlaybookTreeNode)?.IsFileMissing == true)
                e.Appearance.ForeColor = Color.Firebrick;
        }

        private void TreeList_PopupMenuShowingLocateFile(object sender, PopupMenuShowingEventArgs e)
        {
            if (!AllowFileLocationUpdates) return;

            // A right click on empty space falls back to the focused node.
            TreeListNode node = e.HitInfo?.Node ?? _treeList.FocusedNode;
            if ((node?.Tag as PlaybookTreeNode)?.IsFileMissing != true) return;

            // The lambda captures this node, so the command acts on the node that was clicked even
            // if focus changes before it runs.
            e.Menu.Items.Add(new DXMenuItem("Update File Location...", (s, args) => LocateMissingFile(node)) { BeginGroup = true });
        }

        /// <summary>
        /// Asks the user for the new location of a missing file, registers the old-to-new path
        /// mapping with the library file service, updates this node, then rechecks every other
        /// missing slot.
        /// </summary>
        private void LocateMissingFile(TreeListNode node)
        {
            PlaybookTreeNode model = node?.Tag as PlaybookTreeNode;
            string filePath = model?.FilePath;
            if (string.IsNullOrEmpty(filePath)) return;

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Locate " + Path.GetFileName(filePath);
                dialog.DefaultExt = FileHelper.GetExtensionNoDot(filePath);
                try
                {
                    // The filter comes from the file's extension; if that lookup throws, the
                    // dialog accepts all files.
                    dialog.Filter = OfficeSettingTypes.GetFilterByExtension(dialog.DefaultExt);
                }
                catch
                {
                    dialog.Filter = "All files (*.*)|*.*";
                }
                dialog.FileName = Path.GetFileName(filePath);

                // Cancelling, an empty name or a path that does not exist leaves everything
                // unchanged and skips the rescan.
                if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.FileName) ||
                    !File.Exists(dialog.FileName))
                    return;

                ILibraryFileService fileService = ServiceRegistry.Get<ILibraryFileService>();
                // The mapping is stored in the service, so later TryFileExists calls for the old
                // path can resolve to the new one.
                fileService.AddPathMapping(filePath, dialog.FileName);
                model.ApplyResolvedFilePath(dialog.FileName);
                RefreshNodeAfterResolve(node, model);
            }

            // Runs after the dialog is disposed and rechecks the remaining missing slots against
            // the service's updated mappings.
            RescanMissingFiles();
        }

        /// <summary>
        /// Rechecks each slot still flagged missing; any slot now found gets its resolved path, or
        /// keeps its own path when none was resolved, and is queued for a fresh thumbnail.
        /// </summary>
        private void RescanMissingFiles()
        {
            if (_treeList.Nodes.Count == 0) return;

            ILibraryFileService fileService = ServiceRegistry.Get<ILibraryFileService>();
            foreach (TreeListNode pageNode in _treeList.Nodes[0].Nodes)
            {
                foreach (TreeListNode slotNode in pageNode.Nodes)
                {
                    PlaybookTreeNode model = slotNode.Tag as PlaybookTreeNode;
                    if (model?.IsFileMissing != true || string.IsNullOrEmpty(model.FilePath)) continue;

                    if (fileService.TryFileExists(model.FilePath, out bool resolved, out string resolvedPath))
                    {
                        // A found file that was not redirected keeps its original path but still
                        // goes through ApplyResolvedFilePath.
                        model.ApplyResolvedFilePath(resolved && !string.IsNullOrEmpty(resolvedPath) ? resolvedPath : model.FilePath);
                        RefreshNodeAfterResolve(slotNode, model);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the caption and queues a new thumbnail for a node whose file path changed.
        /// </summary>
        private void RefreshNodeAfterResolve(TreeListNode node, PlaybookTreeNode model)
        {
            node.SetValue(_colName, model.Caption);
            _thumbnailQueue.Enqueue(node);
            // The Enabled check avoids restarting a timer that is already running.
            if (!_thumbnailTimer.Enabled) _thumbnailTimer.Start();
            _treeList.InvalidateNode(node);
        }

        // --- Tooltips and cleanup --------------------------------------------

        private void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only requests coming from the tree are answered; other controls sharing the
            // controller are ignored.
            if (e.SelectedControl != _treeList) return;

            TreeListHitInfo hitInfo = _treeList.CalcHitInfo(e.ControlMousePosition);
            PlaybookTreeNode model = hitInfo?.Node?.Tag as PlaybookTreeNode;
            if (model == null) return;

            // Hover images are offered for the root, pages, pending slots, and filled non-blank
            // document slots; empty slots are left out even when an image is cached for their key.
            string cacheKey = model.NodeType != PlaybookTreeNodeType.Slot || model.IsPending ||
                              (model.Slot != null && model.Slot.IsFilled && !model.Slot.IsBlank)
                ? GetModelCacheKey(model)
                : null;
            // Only images already rendered are shown; a node whose thumbnail has not been
            // processed yet gets the text tooltip or none.
            Image hoverImage = cacheKey != null && _hoverImageCache.TryGetValue(cacheKey, out Image cached) ? cached : null;

            // The key joins node type and node id, so moving the pointer to another node makes the
            // controller replace the tooltip.
            string objectKey = string.Format("{0}:{1}", model.NodeType, hitInfo.Node.Id);
            if (hoverImage != null)
            {
                SuperToolTip superTip = new SuperToolTip();
                superTip.Items.Add(new ToolTipItem { Image = hoverImage });
                // The file path is preferred as the caption text under the image; the model's
                // tooltip text is used only when there is no path.
                string text = model.FilePath ?? model.ToolTip;
                if (!string.IsNullOrEmpty(text))
                    superTip.Items.Add(new ToolTipItem { Text = text });
                e.Info = new ToolTipControlInfo(objectKey, string.Empty) { SuperTip = superTip, ToolTipType = ToolTipType.SuperTip };
            }
            else if (!string.IsNullOrEmpty(model.ToolTip))
            {
                // Without an image, the plain tooltip (for example the missing-file hint) is shown
                // when present; otherwise no tooltip appears.
                e.Info = new ToolTipControlInfo(objectKey, model.ToolTip);
            }
        }

        /// <summary>
        /// Resets both caches and empties the icon list; hover images are disposed because each is
        /// a copy the control made in FitToSize.
        /// </summary>
        private void ClearImageCache()
        {
            _imageIndexCache.Clear();
            _nodeImages.Images.Clear();
            // Disposed before the dictionary is cleared, while the references are still reachable.
            foreach (Image image in _hoverImageCache.Values)
                image.Dispose();
            _hoverImageCache.Clear();
        }

        private void PlaybookTreeListControl_Disposed(object sender, EventArgs e)
        {
            // Stopping the timer first keeps a pending tick from rendering into image lists that
            // are about to be cleared and disposed.
            _thumbnailTimer.Stop();
            _thumbnailTimer.Dispose();
            _thumbnailQueue.Clear();
            ClearImageCache();
            _nodeImages.Dispose();
        }
    }
}
