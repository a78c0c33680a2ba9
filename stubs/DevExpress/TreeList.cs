// Stands in for DevExpress.XtraTreeList (TreeList, TreeListNode, TreeListNodes, TreeListColumn, hit info,
// options and event args). The TreeList is a WinForms TreeView: each TreeListNode wraps a TreeNode
// whose text is the node's first column value; expand, collapse, focus and check go through the
// TreeView's events and are raised as the DevExpress events (BeforeExpand, AfterFocusNode,
// FocusedNodeChanged, BeforeCheckNode, AfterCheckNode, NodeCellStyle, PopupMenuShowing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowFocus { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>
    /// Only FieldName, Name, Visible and VisibleIndex have an effect here, where they pick the
    /// column whose value becomes a node's text; width, caption, editor, cell appearance and column
    /// options are kept but shown nowhere, whereas DevExpress draws each visible column as a cell.
    /// </summary>
    public class TreeListColumn
    {
        private bool visible;
        private int visibleIndex = -1;
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 100;
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public Data.UnboundColumnType UnboundType { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public int AbsoluteIndex { get; internal set; } = -1;
        public TreeList TreeList { get; internal set; }
        public bool Visible { get => visible; set { visible = value; if (value && visibleIndex < 0) visibleIndex = 0; if (!value) visibleIndex = -1; } }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; visible = value >= 0; } }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> items = new List<TreeListColumn>();
        private readonly TreeList tree;
        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }
        public int Count => items.Count;
        public TreeListColumn this[int index] => items[index];
        public TreeListColumn this[string fieldName] => items.FirstOrDefault(c => c.FieldName == fieldName) ?? items.FirstOrDefault(c => c.Name == fieldName);
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public void Add(TreeListColumn column) { column.AbsoluteIndex = items.Count; column.TreeList = tree; items.Add(column); }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public TreeListColumn AddVisible(string fieldName) { var c = new TreeListColumn { FieldName = fieldName, Caption = fieldName, Visible = true }; Add(c); return c; }
        public void Clear() => items.Clear();
        public IEnumerator<TreeListColumn> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a TreeList: its column values, tag and images, shown as a TreeNode.</summary>
    public class TreeListNode
    {
        private static int nextId;
        private readonly Dictionary<int, object> values = new Dictionary<int, object>();
        private int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
        internal readonly TreeNode TreeNode;

        internal TreeListNode(TreeList tree)
        {
            TreeList = tree;
            Id = nextId++;
            TreeNode = new TreeNode { Tag = this };
            Nodes = new TreeListNodes(tree, this, TreeNode.Nodes);
        }

        public TreeList TreeList { get; }
        public int Id { get; }
        public object Tag { get; set; }
        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode => TreeNode.Parent?.Tag as TreeListNode;
        public TreeListNodes Owner => ParentNode?.Nodes ?? TreeList?.Nodes;
        public int Level => TreeNode.Level;
        public bool HasChildren { get => Nodes.Count > 0 || hasChildren; set { hasChildren = value; TreeList?.UpdatePlaceholder(this); } }
        private bool hasChildren;
        /// <summary>
        /// This value is only stored, so a hidden node stays shown in this stub, while DevExpress
        /// hides it.
        /// </summary>
        public bool Visible { get; set; } = true;
        public bool Selected { get => TreeList?.FocusedNode == this; set { if (value && TreeList != null) TreeList.FocusedNode = this; } }
        public int Index => TreeNode.Index;

        public bool Expanded
        {
            get => TreeNode.IsExpanded;
            set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); }
        }

        public bool Checked
        {
            get => TreeNode.Checked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        private CheckState checkState;
        /// <summary>
        /// The TreeView's check box has two states, so Indeterminate is kept here but shows as
        /// unchecked, and Checked reads the box; DevExpress draws a third, indeterminate state.
        /// </summary>
        public CheckState CheckState
        {
            get => checkState;
            set { checkState = value; TreeList?.SetNodeChecked(this, value == CheckState.Checked); }
        }
        internal void SetCheckStateOnly(CheckState state) => checkState = state;

        public int ImageIndex { get => imageIndex; set { imageIndex = value; TreeList?.UpdateImages(this); } }
        public int SelectImageIndex { get => selectImageIndex; set { selectImageIndex = value; TreeList?.UpdateImages(this); } }
        public int StateImageIndex { get => stateImageIndex; set { stateImageIndex = value; TreeList?.UpdateImages(this); } }

        public object this[object column] { get => GetValue(column); set => SetValue(column, value); }

        private int IndexOf(object column)
        {
            switch (column)
            {
                case int i: return i;
                case TreeListColumn c: return c.AbsoluteIndex >= 0 ? c.AbsoluteIndex : 0;
                case string name: return TreeList?.Columns[name]?.AbsoluteIndex ?? 0;
                default: return 0;
            }
        }

        public object GetValue(object column) => values.TryGetValue(IndexOf(column), out var v) ? v : null;
        public string GetDisplayText(object column) => GetValue(column)?.ToString() ?? string.Empty;

        public void SetValue(object column, object value)
        {
            int index = IndexOf(column);
            values[index] = value;
            if (index == (TreeList?.DisplayColumnIndex ?? 0)) TreeNode.Text = value?.ToString() ?? string.Empty;
        }

        internal void SetValues(object data)
        {
            if (data is object[] array) { for (int i = 0; i < array.Length; i++) values[i] = array[i]; }
            else if (data != null) values[0] = data;
            TreeNode.Text = GetDisplayText(TreeList?.DisplayColumnIndex ?? 0);
        }

        public void Remove() => TreeList?.DeleteNode(this);
        public void ExpandAll() => TreeNode.ExpandAll();
        public void Expand() => TreeNode.Expand();
        public override string ToString() => TreeNode.Text;
    }

    /// <summary>The child nodes of a node (or the tree's root nodes).</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList tree;
        private readonly TreeNodeCollection nodes;
        internal TreeListNodes(TreeList tree, TreeListNode parent, TreeNodeCollection nodes) { this.tree = tree; ParentNode = parent; this.nodes = nodes; }

        public TreeListNode ParentNode { get; }
        public TreeList TreeList => tree;
        public int Count => nodes.Cast<TreeNode>().Count(n => n.Tag is TreeListNode);
        public TreeListNode this[int index] => List[index];
        public int IndexOf(TreeListNode node) => List.IndexOf(node);
        public bool Contains(TreeListNode node) => node != null && List.Contains(node);
        public void RemoveAt(int index) => tree.DeleteNode(this[index]);
        public void Remove(TreeListNode node) => tree.DeleteNode(node);
        public void Clear() { foreach (var n in List) tree.DeleteNode(n); nodes.Clear(); }
        public TreeListNode Add(object nodeData) => tree.AppendNode(nodeData, ParentNode);
        internal TreeNodeCollection Inner => nodes;

        private List<TreeListNode> List => nodes.Cast<TreeNode>().Select(n => n.Tag).OfType<TreeListNode>().ToList();
        public IEnumerator<TreeListNode> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class RowInfo
    {
        public TreeListNode Node { get; internal set; }
        public Rectangle Bounds { get; internal set; }
    }

    public class TreeListViewInfo
    {
        private readonly TreeList tree;
        internal TreeListViewInfo(TreeList tree) { this.tree = tree; }

        /// <summary>The rows shown now, with their bounds.</summary>
        public List<RowInfo> RowsInfo
        {
            get
            {
                var rows = new List<RowInfo>();
                foreach (var node in tree.GetNodeList())
                {
                    if (!node.TreeNode.IsVisible) continue;
                    var b = node.TreeNode.Bounds;
                    rows.Add(new RowInfo { Node = node, Bounds = new Rectangle(0, b.Top, tree.ClientSize.Width, b.Height) });
                }
                return rows;
            }
        }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Cell, Button, StateImage, SelectImage, Column, Row, RowIndent, NodeCheckBox }
    public enum DragNodesMode { None, Single, Multiple }
    public enum TreeListMenuType { User, Column, Node, Summary }
    public enum RowImagesShowMode { Default, InCell }
    public enum DefaultNodeCheckBoxStyle { Default, Check, Radio }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        internal HitInfoType HitInfoType { get; set; }
        internal Point MousePoint { get; set; }
        public bool InRow => Node != null;
        internal bool InRowCell => HitInfoType == HitInfoType.Cell;
    }

    public class TreeListOptionsBehavior
    {
        public bool AllowIndeterminateCheckState { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListOptionsDragAndDrop { public DragNodesMode DragNodesMode { get; set; } }
    public class TreeListOptionsMenu { public bool EnableNodeMenu { get; set; } = true; public bool EnableColumnMenu { get; set; } = true; }
    /// <summary>
    /// MultiSelect is only stored, because the TreeView selects one node at a time, while
    /// DevExpress lets several nodes be selected.
    /// </summary>
    public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; public bool MultiSelect { get; set; } public bool EnableAppearanceFocusedRow { get; set; } = true; }

    /// <summary>
    /// Only ShowCheckBoxes, CheckBoxStyle and ShowRoot reach the TreeView; the column header,
    /// indicator, grid line, focus rectangle and image mode options are stored and ignored, where
    /// DevExpress applies them.
    /// </summary>
    public class TreeListOptionsView
    {
        internal Action Changed;
        private bool showCheckBoxes, showRoot = true, showHorzLines = true;
        private DefaultNodeCheckBoxStyle checkBoxStyle;
        public DefaultNodeCheckBoxStyle CheckBoxStyle { get => checkBoxStyle; set { checkBoxStyle = value; Changed?.Invoke(); } }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public RowImagesShowMode RowImagesShowMode { get; set; }
        public bool ShowCheckBoxes { get => showCheckBoxes; set { showCheckBoxes = value; Changed?.Invoke(); } }
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get => showHorzLines; set { showHorzLines = value; Changed?.Invoke(); } }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get => showRoot; set { showRoot = value; Changed?.Invoke(); } }
        public bool ShowVertLines { get; set; } = true;
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        internal TreeListNode OldNode { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode node) : base(node) { }
        public bool CanCollapse { get; set; } = true;
    }

    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state) : base(node) { PrevState = prevState; State = state; }
        internal CheckState PrevState { get; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; } = true;
    }

    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CustomDrawNodeButtonEventArgs : NodeEventArgs
    {
        public CustomDrawNodeButtonEventArgs(TreeListNode node) : base(node) { }
        public bool Expanded => Node.Expanded;
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);

    public class TreeListMenu : DXPopupMenu
    {
        public TreeListMenu(TreeList treeList) { TreeList = treeList; }
        public TreeList TreeList { get; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListMenu menu, TreeListHitInfo hitInfo, Point point, TreeListMenuType menuType) { Menu = menu; HitInfo = hitInfo; Point = point; MenuType = menuType; }
        public TreeListMenu Menu { get; set; }
        public TreeListHitInfo HitInfo { get; }
        public Point Point { get; }
        public TreeListMenuType MenuType { get; }
        public bool Allow { get; set; } = true;
        internal XtraBars.PopupMenu CustomMenu;

        /// <summary>Shows a bar pop-up menu in place of the tree's own menu.</summary>
        public void ShowCustomMenu(XtraBars.PopupMenu menu) => CustomMenu = menu;
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>A tree on a WinForms TreeView.</summary>
    public class TreeList : UserControl, ISupportInitialize
    {
        private readonly TreeView view;
        private object stateImageList, selectImageList;
        private TreeListNode focusedNode;
        private ToolTipController toolTipController;
        private bool syncing;
        private int updating;
        private const string PlaceholderKey = "__placeholder";

        public TreeList()
        {
            view = new TreeView { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = System.Windows.Forms.BorderStyle.None, FullRowSelect = true, ShowLines = false };
            Controls.Add(view);
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null, view.Nodes);
            ViewInfo = new TreeListViewInfo(this);
            OptionsView.Changed = ApplyOptions;
            ApplyOptions();

            view.BeforeExpand += OnBeforeExpand;
            view.BeforeCollapse += OnBeforeCollapse;
            view.AfterSelect += OnAfterSelect;
            view.BeforeCheck += OnBeforeCheck;
            view.AfterCheck += OnAfterCheck;
            view.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) view.SelectedNode = e.Node; };
            view.MouseUp += OnViewMouseUp;
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseMove += (s, e) => OnMouseMove(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseLeave += (s, e) => OnMouseLeave(e);
            view.Click += (s, e) => OnClick(e);
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.DragDrop += (s, e) => OnDragDrop(e);
            view.DragOver += (s, e) => OnDragOver(e);
            view.DragEnter += (s, e) => OnDragEnter(e);
            view.DragLeave += (s, e) => OnDragLeave(e);
            // DragNodesMode Multiple drags only the one dragged node here, as Single does, while
            // DevExpress drags every selected node.
            view.ItemDrag += (s, e) => { if (OptionsDragAndDrop.DragNodesMode != DragNodesMode.None && e.Item is TreeNode n && n.Tag is TreeListNode tn) DoDragDrop(tn, DragDropEffects.Move | DragDropEffects.Copy); };
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListViewInfo ViewInfo { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        /// <summary>
        /// This value is only stored, and the inner TreeView always has no border, while DevExpress
        /// draws the chosen border.
        /// </summary>
        public XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public int TreeLevelWidth { get => view.Indent; set => view.Indent = Math.Max(1, value); }
        public int RowHeight { get => view.ItemHeight; set { if (value > 0) view.ItemHeight = value; } }
        public object MenuManager { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }
        /// <summary>
        /// These settings are kept as values only, so the TreeView keeps the WinForms look, whereas
        /// DevExpress paints the tree with the chosen skin.
        /// </summary>
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public override bool AllowDrop { get => base.AllowDrop; set { base.AllowDrop = value; view.AllowDrop = value; } }

        /// <summary>The column whose value is a node's text.</summary>
        internal int DisplayColumnIndex => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault()?.AbsoluteIndex ?? 0;

        public event BeforeExpandEventHandler BeforeExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event NodeEventHandler AfterFocusNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        /// <summary>The TreeView draws its own expand buttons; kept for the handlers that hide them.</summary>
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set { toolTipController = value; value?.Attach(view); }
        }

        public object StateImageList { get => stateImageList; set { stateImageList = value; ApplyImageLists(); } }
        public object SelectImageList { get => selectImageList; set { selectImageList = value; ApplyImageLists(); } }

        /// <summary>The select images show as the TreeView's images; the state images do when no select images are set.</summary>
        private void ApplyImageLists()
        {
            view.ImageList = ImageListHelper.ToImageList(selectImageList ?? stateImageList);
            foreach (var n in GetNodeList()) UpdateImages(n);
        }

        internal void UpdateImages(TreeListNode node)
        {
            var list = view.ImageList;
            if (list != null && view.ItemHeight < list.ImageSize.Height + 2) view.ItemHeight = list.ImageSize.Height + 2;
            // Only one image list is shown at a time, and the select list wins; DevExpress shows a
            // node's state image and select image side by side.
            if (selectImageList != null)
            {
                node.TreeNode.ImageIndex = node.ImageIndex < 0 ? int.MaxValue : node.ImageIndex;
                node.TreeNode.SelectedImageIndex = node.SelectImageIndex < 0 ? node.TreeNode.ImageIndex : node.SelectImageIndex;
            }
            else if (stateImageList != null)
            {
                node.TreeNode.ImageIndex = node.StateImageIndex < 0 ? int.MaxValue : node.StateImageIndex;
                node.TreeNode.SelectedImageIndex = node.TreeNode.ImageIndex;
            }
        }

        private void ApplyOptions()
        {
            // A Radio check-box style still shows square check boxes here, since the TreeView has
            // no radio buttons; DevExpress draws radio buttons.
            view.CheckBoxes = OptionsView.ShowCheckBoxes || OptionsView.CheckBoxStyle != DefaultNodeCheckBoxStyle.Default;
            view.ShowRootLines = OptionsView.ShowRoot;
            view.ShowPlusMinus = true;
        }

        // ---- nodes -------------------------------------------------------------------------

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = new TreeListNode(this) { Tag = tag };
            node.SetValues(nodeData);
            var target = parentNode?.TreeNode.Nodes ?? view.Nodes;
            if (parentNode != null) RemovePlaceholder(parentNode);
            target.Add(node.TreeNode);
            UpdateImages(node);
            ScheduleStyles();
            // As the TreeList does, the first node of an empty list takes the focus.
            if (focusedNode == null && parentNode == null) FocusedNode = node;
            return node;
        }

        /// <summary>A node flagged HasChildren with no children gets a hidden child so the TreeView shows its expand button.</summary>
        internal void UpdatePlaceholder(TreeListNode node)
        {
            var inner = node.TreeNode.Nodes;
            bool has = inner.ContainsKey(PlaceholderKey);
            bool need = node.HasChildren && node.Nodes.Count == 0;
            if (need && !has) inner.Add(PlaceholderKey, string.Empty);
            if (!need && has) inner.RemoveByKey(PlaceholderKey);
        }

        private void RemovePlaceholder(TreeListNode node)
        {
            if (node.TreeNode.Nodes.ContainsKey(PlaceholderKey)) node.TreeNode.Nodes.RemoveByKey(PlaceholderKey);
        }

        public void DeleteNode(TreeListNode node)
        {
            if (node == null) return;
            bool wasFocused = focusedNode != null && (focusedNode == node || IsDescendant(focusedNode, node));
            node.TreeNode.Remove();
            if (wasFocused) SetFocused(view.SelectedNode?.Tag as TreeListNode);
        }

        private static bool IsDescendant(TreeListNode node, TreeListNode ancestor)
        {
            for (var p = node.ParentNode; p != null; p = p.ParentNode) if (p == ancestor) return true;
            return false;
        }

        public void ClearNodes() { view.Nodes.Clear(); SetFocused(null); }

        /// <summary>Moves a node under another node (the root when null), as its last child.</summary>
        public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode) => MoveNode(sourceNode, destinationNode, false);

        public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource)
        {
            if (sourceNode == null || sourceNode == destinationNode || (destinationNode != null && IsDescendant(destinationNode, sourceNode))) return false;
            bool focused = focusedNode == sourceNode;
            syncing = true;
            try
            {
                sourceNode.TreeNode.Remove();
                if (destinationNode != null) RemovePlaceholder(destinationNode);
                (destinationNode?.TreeNode.Nodes ?? view.Nodes).Add(sourceNode.TreeNode);
                if (focused) view.SelectedNode = sourceNode.TreeNode;
            }
            finally { syncing = false; }
            return true;
        }

        /// <summary>Moves a node to another place among its siblings.</summary>
        public void SetNodeIndex(TreeListNode node, int index)
        {
            if (node == null) return;
            var siblings = node.TreeNode.Parent?.Nodes ?? view.Nodes;
            index = Math.Max(0, Math.Min(index, siblings.Count - 1));
            if (node.TreeNode.Index == index) return;
            bool focused = focusedNode == node;
            syncing = true;
            try
            {
                node.TreeNode.Remove();
                siblings.Insert(index, node.TreeNode);
                if (focused) view.SelectedNode = node.TreeNode;
            }
            finally { syncing = false; }
        }

        /// <summary>Every node, depth first.</summary>
        public List<TreeListNode> GetNodeList()
        {
            var list = new List<TreeListNode>();
            void Walk(TreeNodeCollection nodes) { foreach (TreeNode n in nodes) if (n.Tag is TreeListNode tn) { list.Add(tn); Walk(n.Nodes); } }
            Walk(view.Nodes);
            return list;
        }

        public TreeListNode FocusedNode
        {
            get => focusedNode;
            set
            {
                if (value == focusedNode) return;
                selecting = true;
                try { view.SelectedNode = value?.TreeNode; }
                finally { selecting = false; }
                SetFocused(value);
            }
        }

        /// <summary>
        /// Selection is just the focused node in this stub, while DevExpress returns a collection
        /// of every selected node.
        /// </summary>
        public TreeListNode Selection => focusedNode;

        private void SetFocused(TreeListNode node)
        {
            if (node == focusedNode) return;
            var old = focusedNode;
            focusedNode = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
            AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
        }

        public void ExpandAll() => view.ExpandAll();
        public void MakeNodeVisible(TreeListNode node) => node?.TreeNode.EnsureVisible();
        public void InvalidateNode(TreeListNode node) { if (node != null) ApplyStyle(node); view.Invalidate(); }
        public void CheckAll() { foreach (var n in GetNodeList()) n.Checked = true; }

        public void BeginUnboundLoad() { updating++; view.BeginUpdate(); }
        public void EndUnboundLoad() { if (updating > 0) { updating--; view.EndUpdate(); } RefreshStyles(); }
        public void BeginUpdate() { updating++; view.BeginUpdate(); }
        public void EndUpdate() { if (updating > 0) { updating--; view.EndUpdate(); } }
        /// <summary>
        /// BestFitColumns does nothing here, as no columns are drawn; DevExpress sizes each column
        /// to its content.
        /// </summary>
        public void BestFitColumns() { }
        public void ForceInitialize() { }
        public void BeginInit() { }
        public void EndInit() { }

        public TreeListNode GetNodeAt(Point point) => view.GetNodeAt(view.PointToClient(PointToScreen(point)))?.Tag as TreeListNode;
        public TreeListNode GetNodeAt(int x, int y) => GetNodeAt(new Point(x, y));

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var p = view.PointToClient(PointToScreen(point));
            var hit = view.HitTest(p);
            var info = new TreeListHitInfo { MousePoint = point, Node = hit.Node?.Tag as TreeListNode };
            switch (hit.Location)
            {
                case TreeViewHitTestLocations.Label: info.HitInfoType = HitInfoType.Cell; break;
                case TreeViewHitTestLocations.PlusMinus: info.HitInfoType = HitInfoType.Button; break;
                case TreeViewHitTestLocations.Image: info.HitInfoType = HitInfoType.SelectImage; break;
                case TreeViewHitTestLocations.StateImage: info.HitInfoType = HitInfoType.NodeCheckBox; break;
                case TreeViewHitTestLocations.Indent: info.HitInfoType = HitInfoType.RowIndent; break;
                case TreeViewHitTestLocations.RightOfLabel: info.HitInfoType = HitInfoType.Row; break;
                default: info.HitInfoType = info.Node == null ? HitInfoType.Empty : HitInfoType.Row; break;
            }
            if (info.HitInfoType == HitInfoType.Cell) info.Column = Columns.Count > 0 ? Columns[DisplayColumnIndex < Columns.Count ? DisplayColumnIndex : 0] : null;
            return info;
        }

        private bool stylesScheduled;

        /// <summary>Node styles are worked out once the caller has set the new nodes' tags and values:
        /// after the current message, or when the tree is created.</summary>
        private void ScheduleStyles()
        {
            if (NodeCellStyle == null || stylesScheduled || !IsHandleCreated) return;
            stylesScheduled = true;
            BeginInvoke(RefreshStyles);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RefreshStyles();
        }

        private void RefreshStyles()
        {
            stylesScheduled = false;
            if (NodeCellStyle == null || IsDisposed) return;
            foreach (var n in GetNodeList()) ApplyStyle(n);
        }

        /// <summary>Applies NodeCellStyle's colours and font to a node.</summary>
        private void ApplyStyle(TreeListNode node)
        {
            if (NodeCellStyle == null) return;
            var appearance = new AppearanceObject();
            // NodeCellStyle is raised once per node, always with the text column, and only its
            // foreground, background and font are used; DevExpress raises it for each visible
            // cell.
            var column = Columns.Count > 0 ? Columns[Math.Min(DisplayColumnIndex, Columns.Count - 1)] : null;
            NodeCellStyle(this, new GetCustomNodeCellStyleEventArgs(node, column, appearance));
            node.TreeNode.ForeColor = appearance.Options.UseForeColor ? appearance.ForeColor : Color.Empty;
            node.TreeNode.BackColor = appearance.Options.UseBackColor ? appearance.BackColor : Color.Empty;
            node.TreeNode.NodeFont = appearance.Options.UseFont ? appearance.Font : null;
        }

        // ---- TreeView events ---------------------------------------------------------------

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing || !(e.Node.Tag is TreeListNode node)) return;
            var args = new BeforeExpandEventArgs(node);
            BeforeExpand?.Invoke(this, args);
            if (!args.CanExpand) { e.Cancel = true; return; }
            UpdatePlaceholder(node);
        }

        private void OnBeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing || !(e.Node.Tag is TreeListNode node)) return;
            var args = new BeforeCollapseEventArgs(node);
            BeforeCollapse?.Invoke(this, args);
            if (!args.CanCollapse) e.Cancel = true;
        }

        private bool selecting;

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (syncing || selecting) return;
            SetFocused(e.Node?.Tag as TreeListNode);
        }

        private bool checking;

        private void OnBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (checking || !(e.Node.Tag is TreeListNode node)) return;
            var prev = node.CheckState;
            var args = new CheckNodeEventArgs(node, prev, e.Node.Checked ? CheckState.Unchecked : CheckState.Checked);
            BeforeCheckNode?.Invoke(this, args);
            if (!args.CanCheck) e.Cancel = true;
        }

        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (checking || !(e.Node.Tag is TreeListNode node)) return;
            node.SetCheckStateOnly(e.Node.Checked ? CheckState.Checked : CheckState.Unchecked);
            if (OptionsBehavior.AllowRecursiveNodeChecking) CheckRecursive(node);
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        /// <summary>Checks a node from code: the TreeView box follows and children and parents follow when recursive checking is on.</summary>
        internal void SetNodeChecked(TreeListNode node, bool value)
        {
            checking = true;
            try { node.TreeNode.Checked = value; }
            finally { checking = false; }
            if (OptionsBehavior.AllowRecursiveNodeChecking) CheckRecursive(node);
        }

        private void CheckRecursive(TreeListNode node)
        {
            checking = true;
            try
            {
                void Down(TreeListNode n) { foreach (var c in n.Nodes) { c.SetCheckStateOnly(node.CheckState); c.TreeNode.Checked = node.Checked; Down(c); } }
                Down(node);
                for (var p = node.ParentNode; p != null; p = p.ParentNode)
                {
                    bool all = p.Nodes.All(c => c.Checked), none = p.Nodes.All(c => !c.Checked && c.CheckState != CheckState.Indeterminate);
                    p.SetCheckStateOnly(all ? CheckState.Checked : none ? CheckState.Unchecked : OptionsBehavior.AllowIndeterminateCheckState ? CheckState.Indeterminate : CheckState.Unchecked);
                    p.TreeNode.Checked = all;
                }
            }
            finally { checking = false; }
        }

        /// <summary>Right-click raises PopupMenuShowing with a node menu and shows what the handlers put in it.</summary>
        private void OnViewMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            var p = PointToClient(view.PointToScreen(e.Location));
            var hit = CalcHitInfo(p);
            if (hit.Node != null && !OptionsMenu.EnableNodeMenu) return;
            var menu = new TreeListMenu(this);
            // Only Node and User menus are raised here, because there are no column headers or
            // footers; DevExpress also raises Column and Summary menus.
            var args = new PopupMenuShowingEventArgs(menu, hit, p, hit.Node != null ? TreeListMenuType.Node : TreeListMenuType.User);
            PopupMenuShowing?.Invoke(this, args);
            if (args.CustomMenu != null) args.CustomMenu.ShowPopup(view.PointToScreen(e.Location));
            else if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.ShowPopup(view, e.Location);
        }
    }
}
