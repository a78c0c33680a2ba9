// Stands in for DevExpress.XtraGrid (GridControl, GridView, GridColumn, their options,
// hit info, menus and event args) and DevExpress.Data (sort order, unbound types, selection
// events). The GridControl hosts a WinForms DataGridView in virtual mode; the view reads its rows
// from the DataSource (DataTable, DataView, BindingSource, IListSource or IList), filters them by
// ActiveFilterString, sorts them by SortInfo (raising CustomColumnSort for custom columns) and
// raises the DevExpress events (FocusedRowChanged, CellValueChanged, SelectionChanged,
// CustomColumnDisplayText, RowStyle, RowCellStyle, CustomDrawCell, PopupMenuShowing...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() : this(CollectionChangeAction.Refresh, -1) { }
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public CollectionChangeAction Action { get; }
        internal int ControllerRow { get; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.Data.Filtering
{
    /// <summary>A filter criterion kept as its text.</summary>
    public class CriteriaOperator
    {
        private readonly string text;
        private CriteriaOperator(string text) { this.text = text; }
        /// <summary>
        /// Unlike DevExpress, which parses the text into an operator tree and throws on a syntax
        /// error, this stub keeps the text as given, so any non-empty string is accepted here and
        /// is checked only later, when a view filters with it.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters) => string.IsNullOrEmpty(criteria) ? null : new CriteriaOperator(criteria);
        public static string ToString(CriteriaOperator op) => op?.text ?? string.Empty;
        public override string ToString() => text;
    }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    /// <summary>The sort order of a view; a change resorts the view.</summary>
    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        private readonly List<GridColumnSortInfo> items = new List<GridColumnSortInfo>();
        private readonly ColumnView view;
        internal GridColumnSortInfoCollection(ColumnView view) { this.view = view; }

        public int Count => items.Count;
        public GridColumnSortInfo this[int index] => items[index];
        internal GridColumnSortInfo this[GridColumn column] => items.FirstOrDefault(i => i.Column == column);
        public void Add(GridColumnSortInfo info) { Put(info); view.OnSortChanged(); }
        public void Add(GridColumn column, ColumnSortOrder order) => Add(new GridColumnSortInfo(column, order));
        public void AddRange(GridColumnSortInfo[] infos) { foreach (var i in infos) Put(i); view.OnSortChanged(); }
        public void Clear() { items.Clear(); view.OnSortChanged(); }
        public void RemoveAt(int index) { items.RemoveAt(index); view.OnSortChanged(); }
        public void Remove(GridColumn column) { items.RemoveAll(i => i.Column == column); view.OnSortChanged(); }
        public GridColumnSortInfo[] ToArray() => items.ToArray();
        public IEnumerator<GridColumnSortInfo> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        private void Put(GridColumnSortInfo info)
        {
            items.RemoveAll(i => i.Column == info.Column);
            if (info.SortOrder != ColumnSortOrder.None) items.Add(info);
        }

        /// <summary>Sets one column's order without touching the others' places.</summary>
        internal void Set(GridColumn column, ColumnSortOrder order)
        {
            int at = items.FindIndex(i => i.Column == column);
            if (order == ColumnSortOrder.None) { if (at >= 0) items.RemoveAt(at); }
            else if (at >= 0) items[at] = new GridColumnSortInfo(column, order);
            else items.Add(new GridColumnSortInfo(column, order));
            view.OnSortChanged();
        }
    }

    public class NavigatorButton
    {
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public int ImageIndex { get; set; } = -1;
        public string Hint { get; set; }
        internal NavigatorButtonType Type;
        public NavigatorButtonType ButtonType => Type;
    }

    public class NavigatorButtons
    {
        public NavigatorButtons()
        {
            foreach (var p in GetType().GetProperties().Where(p => p.PropertyType == typeof(NavigatorButton)))
                ((NavigatorButton)p.GetValue(this)).Type = (NavigatorButtonType)Enum.Parse(typeof(NavigatorButtonType), p.Name);
        }
        public NavigatorButton First { get; } = new NavigatorButton();
        public NavigatorButton PrevPage { get; } = new NavigatorButton();
        public NavigatorButton Prev { get; } = new NavigatorButton();
        public NavigatorButton Next { get; } = new NavigatorButton();
        public NavigatorButton NextPage { get; } = new NavigatorButton();
        public NavigatorButton Last { get; } = new NavigatorButton();
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        internal NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
        internal IEnumerable<NavigatorButton> All => new[] { First, PrevPage, Prev, Next, NextPage, Last, Append, Remove, Edit, EndEdit, CancelEdit };
    }

    /// <summary>The record navigator under a grid: a strip of buttons that move the focus and add or remove rows.</summary>
    public class ControlNavigator : FlowLayoutPanel
    {
        private readonly GridControl grid;
        internal ControlNavigator(GridControl grid) { this.grid = grid; Dock = DockStyle.Bottom; Height = 26; Visible = false; }
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
        public NavigatorButtonsTextLocation TextLocation { get; set; }
        public event NavigatorButtonClickEventHandler ButtonClick;

        internal void Build()
        {
            Controls.Clear();
            foreach (var b in Buttons.All.Where(x => x.Visible))
            {
                var btn = new Button { Text = Glyph(b.Type), Width = 28, Height = 22, Enabled = b.Enabled, Margin = new Padding(1) };
                var captured = b;
                btn.Click += (s, e) => OnClick(captured);
                Controls.Add(btn);
            }
        }

        private static string Glyph(NavigatorButtonType t)
        {
            switch (t)
            {
                case NavigatorButtonType.First: return "|<";
                case NavigatorButtonType.PrevPage: return "<<";
                case NavigatorButtonType.Prev: return "<";
                case NavigatorButtonType.Next: return ">";
                case NavigatorButtonType.NextPage: return ">>";
                case NavigatorButtonType.Last: return ">|";
                case NavigatorButtonType.Append: return "+";
                case NavigatorButtonType.Remove: return "-";
                case NavigatorButtonType.Edit: return "E";
                case NavigatorButtonType.EndEdit: return "✓";
                default: return "x";
            }
        }

        private void OnClick(NavigatorButton b)
        {
            var e = new NavigatorButtonClickEventArgs(b);
            ButtonClick?.Invoke(this, e);
            if (e.Handled || !(grid.MainView is ColumnView view)) return;
            int h = view.FocusedRowHandle;
            switch (b.Type)
            {
                case NavigatorButtonType.First: view.FocusedRowHandle = 0; break;
                case NavigatorButtonType.Prev: view.FocusedRowHandle = Math.Max(0, h - 1); break;
                case NavigatorButtonType.Next: view.FocusedRowHandle = Math.Min(view.RowCount - 1, h + 1); break;
                case NavigatorButtonType.Last: view.FocusedRowHandle = view.RowCount - 1; break;
                case NavigatorButtonType.Remove: view.DeleteRow(h); break;
                case NavigatorButtonType.Append: view.AddNewRow(); break;
            }
        }
    }

    /// <summary>The grid control: hosts a DataGridView that its main view fills.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;

        private object dataSource;
        private BaseView mainView;
        private ToolTipController toolTipController;
        private bool useEmbeddedNavigator;
        internal readonly DataGridView Grid;

        public GridControl()
        {
            Grid = new GridDataGridView { Dock = DockStyle.Fill };
            EmbeddedNavigator = new ControlNavigator(this);
            Controls.Add(Grid);
            Controls.Add(EmbeddedNavigator);
            Grid.KeyDown += (s, e) => ProcessGridKey?.Invoke(this, e);
            Grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Grid.Click += (s, e) => OnClick(e);
            Grid.MouseDown += (s, e) => OnMouseDown(e);
            Grid.MouseUp += (s, e) => OnMouseUp(e);
            Grid.MouseMove += (s, e) => OnMouseMove(e);
        }

        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object MenuManager { get; set; }
        public ControlNavigator EmbeddedNavigator { get; }
        /// <summary>
        /// Stored but never read. ResolveList always shows the first table of a DataSet, whereas
        /// DevExpress uses DataMember to choose the table or list to show.
        /// </summary>
        public string DataMember { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public event KeyEventHandler ProcessGridKey;

        public bool UseEmbeddedNavigator
        {
            get => useEmbeddedNavigator;
            set { useEmbeddedNavigator = value; EmbeddedNavigator.Build(); EmbeddedNavigator.Visible = value; }
        }

        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set { toolTipController = value; value?.Attach(Grid); }
        }

        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; (mainView as ColumnView)?.OnDataSourceChanged(); }
        }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                if (mainView == value) return;
                mainView?.Detach();
                mainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    value.Attach(this);
                }
            }
        }

        public void RefreshDataSource() => (mainView as ColumnView)?.RefreshData();
        /// <summary>
        /// Empty in this stub. In DevExpress this makes the grid create its view and load its data
        /// at once. Here that happens only when a view is attached, through Attach and
        /// OnDataSourceChanged, and columns are applied on handle creation or EndInit.
        /// </summary>
        public void ForceInitialize() { }
        public void BeginUpdate() => mainView?.BeginUpdate();
        public void EndUpdate() => mainView?.EndUpdate();
        public void BeginInit() { }
        public void EndInit() => (mainView as ColumnView)?.ApplyColumns();

        /// <summary>Options set after the view was attached take effect when the grid is shown.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            (mainView as ColumnView)?.ApplyColumns();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (var v in ViewCollection.ToList()) v.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A DataGridView that keeps its errors quiet and lets the view veto header sorting.</summary>
    internal class GridDataGridView : DataGridView
    {
        public GridDataGridView()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AutoGenerateColumns = false;
            VirtualMode = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            RowHeadersWidth = 24;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            DataError += (s, e) => e.ThrowException = false;
            DoubleBuffered = true;
        }
    }

    public class ViewCollection : List<BaseView>
    {
        public void AddRange(BaseView[] views) => base.AddRange(views);
    }
}

namespace DevExpress.XtraEditors
{
    public enum NavigatorButtonType { Custom, First, PrevPage, Prev, Next, NextPage, Last, Append, Remove, Edit, EndEdit, CancelEdit }
    public enum NavigatorButtonsTextLocation { None, Begin, Center, End }

    public class NavigatorButtonClickEventArgs : EventArgs
    {
        public NavigatorButtonClickEventArgs(XtraGrid.NavigatorButton button) { Button = button; }
        public XtraGrid.NavigatorButton Button { get; }
        public NavigatorButtonType ButtonType => Button.Type;
        public bool Handled { get; set; }
    }

    public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class FilterControlEventArgs : EventArgs
    {
        public FilterControlEventArgs(Filtering.IFilterControl filterEditor) { IFilterEditor = filterEditor; }
        public Filtering.IFilterControl IFilterEditor { get; }
        public bool ShowFilterEditor { get; set; } = true;
    }

    public delegate void FilterControlEventHandler(object sender, FilterControlEventArgs e);
}

namespace DevExpress.XtraEditors.Filtering
{
    public interface IFilterControl
    {
        string FilterString { get; set; }
    }
}

namespace DevExpress.DataAccess.UI
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Filtering;

    /// <summary>The filter editor: the filter text, with the columns that it may name.</summary>
    public class FilterEditorControl : UserControl, IFilterControl
    {
        private readonly TextBox text = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        private readonly ListBox fields = new ListBox { Dock = DockStyle.Left, Width = 160 };

        public FilterEditorControl()
        {
            Controls.Add(text);
            Controls.Add(fields);
            fields.DoubleClick += (s, e) => { if (fields.SelectedItem != null) text.SelectedText = "[" + fields.SelectedItem + "]"; };
        }

        public FilterEditorViewMode ViewMode { get; set; }
        public string FilterString { get => text.Text; set => text.Text = value ?? string.Empty; }
        internal void SetFields(IEnumerable<string> names) { fields.Items.Clear(); foreach (var n in names) fields.Items.Add(n); }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        internal bool ShowCaption { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
    }

    public class GridColumnImageOptions
    {
        public Image Image { get; set; }
        public Utils.Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public StringAlignment Alignment { get; set; }
        internal Image GetImage() => Image ?? SvgImage?.Render(SvgImageSize.IsEmpty ? new Size(16, 16) : SvgImageSize);
    }

    /// <summary>A column of a grid view.</summary>
    public class GridColumn
    {
        private bool visible;
        private int visibleIndex = -1;
        private string caption;
        private int width = 75;
        internal ColumnView View;

        public GridColumn() { }

        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public string Caption { get => caption; set { caption = value; View?.OnColumnsChanged(); } }
        internal string GetCaption() => string.IsNullOrEmpty(caption) ? FieldName : caption;
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public int Width { get => width; set { width = value; View?.OnColumnsChanged(); } }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public GridColumnImageOptions ImageOptions { get; } = new GridColumnImageOptions();
        internal FormatInfo DisplayFormat { get; } = new FormatInfo();
        public ColumnSortMode SortMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public Type UnboundDataType { get; set; }
        /// <summary>
        /// A plain property in this stub: a change regroups nothing at once and only counts at the
        /// next Rebuild. There the grouped columns merely sort first, in ascending order, and no
        /// group rows are drawn, unlike DevExpress.
        /// </summary>
        public int GroupIndex { get; set; } = -1;
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public Type ColumnType => UnboundDataType ?? View?.GetColumnType(this) ?? typeof(object);
        internal bool IsUnbound => UnboundType != UnboundColumnType.Bound;

        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value) return;
                visible = value;
                if (value && visibleIndex < 0) visibleIndex = View?.Columns.Count(c => c.visible && c != this) ?? 0;
                if (!value) visibleIndex = -1;
                View?.OnColumnsChanged();
            }
        }

        public int VisibleIndex
        {
            get => visibleIndex;
            set { visibleIndex = value; visible = value >= 0; View?.OnColumnsChanged(); }
        }

        public ColumnSortOrder SortOrder
        {
            get => View?.SortInfo[this]?.SortOrder ?? pendingSort;
            set { if (View == null) pendingSort = value; else View.SortInfo.Set(this, value); }
        }
        private ColumnSortOrder pendingSort;
        internal ColumnSortOrder PendingSort => pendingSort;

        public void BestFit() => View?.BestFitColumn(this);
        public override string ToString() => GetCaption();
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> items = new List<GridColumn>();
        private readonly ColumnView view;
        internal GridColumnCollection(ColumnView view) { this.view = view; }

        public int Count => items.Count;
        public GridColumn this[int index] => items[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        internal GridColumn ColumnByFieldName(string fieldName) => items.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.Ordinal)) ?? items.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));

        public void Add(GridColumn column) { Put(column); view.OnColumnsChanged(); }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Put(c); view.OnColumnsChanged(); }
        public GridColumn AddVisible(string fieldName) { var c = new GridColumn { FieldName = fieldName, Visible = true }; Add(c); return c; }
        public GridColumn AddVisible(string fieldName, string caption) { var c = new GridColumn { FieldName = fieldName, Caption = caption, Visible = true }; Add(c); return c; }
        public void Remove(GridColumn column) { items.Remove(column); view.SortInfo.Remove(column); view.OnColumnsChanged(); }
        public void Clear() { items.Clear(); view.SortInfo.Clear(); view.OnColumnsChanged(); }
        public int IndexOf(GridColumn column) => items.IndexOf(column);
        public IEnumerator<GridColumn> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        private void Put(GridColumn column)
        {
            if (items.Contains(column)) return;
            column.View = view;
            items.Add(column);
            if (column.PendingSort != ColumnSortOrder.None) view.SortInfo.Set(column, column.PendingSort);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, Never }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        internal int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value, object oldValue) : this(rowHandle, column, value) { OldValue = oldValue; }
        public object OldValue { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex)
        { Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
        /// <summary>
        /// Fixed values in this stub, which never builds group rows. DevExpress also raises
        /// CustomColumnDisplayText for group rows, with IsForGroupRow true and a negative
        /// GroupRowHandle.
        /// </summary>
        public int GroupRowHandle => 0;
        public bool IsForGroupRow => false;
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int listSourceRowIndex1, int listSourceRowIndex2, ColumnSortOrder sortOrder)
        { Column = column; Value1 = value1; Value2 = value2; ListSourceRowIndex1 = listSourceRowIndex1; ListSourceRowIndex2 = listSourceRowIndex2; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
        { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
        { Cache = cache; Bounds = bounds; Appearance = appearance; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        internal object CellValue { get; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>Base of the views: a component that fills its grid control.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private int updating;
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public BorderStyles BorderStyle { get; set; }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event EventHandler DataSourceChanged;

        internal DataGridView Grid => GridControl?.Grid;
        protected bool IsUpdating => updating > 0;

        internal virtual void Attach(GridControl control)
        {
            GridControl = control;
            var g = control.Grid;
            g.Click += OnGridClick; g.DoubleClick += OnGridDoubleClick;
            g.MouseDown += OnGridMouseDown; g.MouseUp += OnGridMouseUp; g.MouseMove += OnGridMouseMove; g.KeyDown += OnGridKeyDown;
        }

        internal virtual void Detach()
        {
            var g = Grid;
            if (g == null) return;
            g.Click -= OnGridClick; g.DoubleClick -= OnGridDoubleClick;
            g.MouseDown -= OnGridMouseDown; g.MouseUp -= OnGridMouseUp; g.MouseMove -= OnGridMouseMove; g.KeyDown -= OnGridKeyDown;
        }

        private void OnGridClick(object s, EventArgs e) => Click?.Invoke(this, e);
        private void OnGridDoubleClick(object s, EventArgs e) => DoubleClick?.Invoke(this, e is MouseEventArgs m ? m : new DXMouseEventArgs(MouseButtons.Left, 2, Grid.PointToClient(Control.MousePosition).X, Grid.PointToClient(Control.MousePosition).Y, 0));
        private void OnGridMouseDown(object s, MouseEventArgs e) => MouseDown?.Invoke(this, new DXMouseEventArgs(e));
        private void OnGridMouseUp(object s, MouseEventArgs e) => MouseUp?.Invoke(this, new DXMouseEventArgs(e));
        private void OnGridMouseMove(object s, MouseEventArgs e) => MouseMove?.Invoke(this, new DXMouseEventArgs(e));
        private void OnGridKeyDown(object s, KeyEventArgs e) => KeyDown?.Invoke(this, e);

        protected void RaiseDataSourceChanged() => DataSourceChanged?.Invoke(this, EventArgs.Empty);

        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (updating > 0) updating--; if (updating == 0) LayoutChanged(); }
        public virtual void LayoutChanged() { }
        public void Invalidate() => Grid?.Invalidate();
        public void Focus() => Grid?.Focus();
        public void BeginInit() { }
        public void EndInit() => LayoutChanged();
    }

    /// <summary>A view with columns and rows: keeps the row order (filter and sort) and reads and writes cells.</summary>
    public abstract class ColumnView : BaseView
    {
        private IList list;
        private PropertyDescriptorCollection properties;
        private int[] rows = new int[0];
        private string activeFilterString = string.Empty;
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private bool building;
        internal readonly HashSet<int> selectedHandles = new HashSet<int>();

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public GridColumn FocusedColumn { get; set; }
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event EventHandler StartSorting;
        public event CancelEventHandler ShowingEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event FilterControlEventHandler FilterEditorCreated;

        // ---- data source -------------------------------------------------------------------

        internal IList List => list;
        public object DataSource => GridControl?.DataSource;
        /// <summary>
        /// Both counts are the length of the filtered row array. In DevExpress RowCount also counts
        /// group rows, which this stub does not have.
        /// </summary>
        public int DataRowCount => rows.Length;
        public int RowCount => rows.Length;
        public bool IsEmpty => rows.Length == 0;

        public DataController DataController => new DataController(this);

        /// <summary>Reads the data source again and rebuilds the rows.</summary>
        internal void OnDataSourceChanged()
        {
            var old = list as IBindingList;
            if (old != null) old.ListChanged -= OnListChanged;
            list = ResolveList(GridControl?.DataSource);
            properties = list == null ? null : ListBindingHelper.GetListItemProperties(list);
            if (list is IBindingList bl) bl.ListChanged += OnListChanged;
            if (Columns.Count == 0 && properties != null) PopulateColumns();
            Rebuild(true);
            RaiseDataSourceChanged();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (building) return;
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                properties = ListBindingHelper.GetListItemProperties(list);
            if (e.ListChangedType == ListChangedType.ItemChanged) { Grid?.Invalidate(); return; }
            Rebuild(false);
        }

        private static IList ResolveList(object source)
        {
            switch (source)
            {
                case null: return null;
                case DataTable t: return t.DefaultView;
                case DataSet ds: return ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null;
                case IListSource ls: return ls.GetList();
                case IList l: return l;
                case IEnumerable e: return e.Cast<object>().ToList();
                default: return new[] { source };
            }
        }

        /// <summary>One visible column per field of the data source.</summary>
        internal void PopulateColumns()
        {
            if (properties == null) return;
            BeginUpdate();
            int i = 0;
            foreach (PropertyDescriptor p in properties)
            {
                if (typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string) && p.PropertyType != typeof(byte[])) continue;
                if (Columns[p.Name] != null) continue;
                Columns.Add(new GridColumn { FieldName = p.Name, Caption = p.DisplayName, Name = "col" + p.Name, VisibleIndex = i++ });
            }
            EndUpdate();
        }

        internal Type GetColumnType(GridColumn column) => properties?.Find(column.FieldName, true)?.PropertyType;

        // ---- rows --------------------------------------------------------------------------

        public void RefreshData() { Rebuild(false); Grid?.Invalidate(); }
        public void RefreshRow(int rowHandle) => Grid?.InvalidateRow(rowHandle);
        public override void LayoutChanged() { if (!IsUpdating) { ApplyColumns(); Rebuild(false); } }

        internal void OnSortChanged() { if (!IsUpdating) Rebuild(false); }
        internal void OnColumnsChanged() { if (!IsUpdating) { ApplyColumns(); Grid?.Invalidate(); } }

        /// <summary>Filters and sorts the list into row handles and refills the grid.</summary>
        internal void Rebuild(bool resetFocus)
        {
            if (IsUpdating || building) return;
            building = true;
            object focusedRow = resetFocus ? null : GetRow(focusedRowHandle);
            int prevHandle = focusedRowHandle;
            try
            {
                int count = list?.Count ?? 0;
                IEnumerable<int> order = Enumerable.Range(0, count);
                var passing = Filter(count);
                if (passing != null) order = order.Where(passing.Contains);
                // Grouped columns sort first, as the grid groups its rows by them.
                var sorts = Columns.Where(c => c.GroupIndex >= 0 && SortInfo[c] == null).OrderBy(c => c.GroupIndex)
                    .Select(c => new GridColumnSortInfo(c, ColumnSortOrder.Ascending)).Concat(SortInfo).ToArray();
                if (sorts.Length > 0)
                {
                    StartSorting?.Invoke(this, EventArgs.Empty);
                    var array = order.ToArray();
                    var keyed = array.Select((r, i) => (r, i)).ToList();
                    keyed.Sort((a, b) => { int c = CompareRows(a.r, b.r, sorts); return c != 0 ? c : a.i.CompareTo(b.i); });
                    order = keyed.Select(k => k.r);
                    rows = order.ToArray();
                }
                else rows = order.ToArray();

                selectedHandles.Clear();
                FillGrid();
            }
            finally { building = false; }

            int newHandle = rows.Length == 0 ? GridControl.InvalidRowHandle : 0;
            if (focusedRow != null) { int idx = list.IndexOf(focusedRow); int h = idx < 0 ? -1 : Array.IndexOf(rows, idx); if (h >= 0) newHandle = h; }
            SetFocusedRow(newHandle, prevHandle, true);
        }

        private int CompareRows(int a, int b, GridColumnSortInfo[] sorts)
        {
            foreach (var s in sorts)
            {
                var v1 = GetListSourceRowCellValue(a, s.Column);
                var v2 = GetListSourceRowCellValue(b, s.Column);
                int c;
                if (s.Column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                {
                    var e = new CustomColumnSortEventArgs(s.Column, v1, v2, a, b, s.SortOrder);
                    CustomColumnSort(this, e);
                    if (e.Handled) { c = e.Result; if (c != 0) return s.SortOrder == ColumnSortOrder.Descending ? -c : c; continue; }
                }
                if (s.Column.SortMode == ColumnSortMode.DisplayText) c = string.Compare(GetDisplayText(s.Column, v1, a), GetDisplayText(s.Column, v2, b), StringComparison.CurrentCulture);
                else c = CompareValues(v1, v2);
                if (c != 0) return s.SortOrder == ColumnSortOrder.Descending ? -c : c;
            }
            return 0;
        }

        internal static int CompareValues(object a, object b)
        {
            bool na = a == null || a == DBNull.Value, nb = b == null || b == DBNull.Value;
            if (na || nb) return na == nb ? 0 : na ? -1 : 1;
            if (a.GetType() == b.GetType() && a is IComparable ca) return ca.CompareTo(b);
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        private static bool IsNumber(object o) => o is int || o is long || o is double || o is float || o is decimal || o is short || o is byte || o is uint || o is ulong;

        /// <summary>The list indexes that pass ActiveFilterString; null when no filter applies.</summary>
        private HashSet<int> Filter(int count)
        {
            if (string.IsNullOrWhiteSpace(activeFilterString) || count == 0) return null;
            var expression = CriteriaConverter.ToDataExpression(activeFilterString);
            var table = new DataTable();
            var columns = new List<(string field, GridColumn column, PropertyDescriptor prop)>();
            foreach (var c in Columns.Where(c => !string.IsNullOrEmpty(c.FieldName)))
            {
                if (table.Columns.Contains(c.FieldName)) continue;
                var type = Nullable.GetUnderlyingType(c.ColumnType) ?? c.ColumnType;
                table.Columns.Add(c.FieldName, type == typeof(object) ? typeof(string) : type);
                columns.Add((c.FieldName, c, null));
            }
            if (properties != null)
                foreach (PropertyDescriptor p in properties)
                {
                    if (table.Columns.Contains(p.Name)) continue;
                    var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    if (!(type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type.IsEnum)) continue;
                    table.Columns.Add(p.Name, type.IsEnum ? typeof(string) : type);
                    columns.Add((p.Name, null, p));
                }
            table.Columns.Add("__row", typeof(int));
            for (int i = 0; i < count; i++)
            {
                var values = new object[columns.Count + 1];
                for (int c = 0; c < columns.Count; c++)
                {
                    var v = columns[c].column != null ? GetListSourceRowCellValue(i, columns[c].column) : columns[c].prop.GetValue(list[i]);
                    var dataType = table.Columns[c].DataType;
                    if (v == null) v = DBNull.Value;
                    else if (v != DBNull.Value && !dataType.IsInstanceOfType(v)) { try { v = dataType == typeof(string) ? v.ToString() : Convert.ChangeType(v, dataType); } catch (Exception) { v = DBNull.Value; } }
                    values[c] = v;
                }
                values[columns.Count] = i;
                table.Rows.Add(values);
            }
            var result = new HashSet<int>();
            foreach (var r in table.Select(expression)) result.Add((int)r["__row"]);
            return result;
        }

        public string ActiveFilterString
        {
            get => activeFilterString;
            set
            {
                value = value ?? string.Empty;
                if (value.Length > 0) CriteriaConverter.Validate(value, Columns.Select(c => c.FieldName));
                activeFilterString = value;
                Rebuild(false);
            }
        }

        public string FilterString => activeFilterString;

        /// <summary>Shows the filter editor; its text becomes ActiveFilterString when the user accepts it.</summary>
        public void ShowFilterEditor(GridColumn defaultColumn)
        {
            var editor = new DataAccess.UI.FilterEditorControl { Dock = DockStyle.Fill, FilterString = activeFilterString };
            editor.SetFields(Columns.Select(c => c.FieldName));
            var args = new FilterControlEventArgs(editor);
            FilterEditorCreated?.Invoke(this, args);
            if (!args.ShowFilterEditor) return;
            using (var form = new Form { Text = "Filter Editor", StartPosition = FormStartPosition.CenterParent, Size = new Size(560, 360) })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(cancel); buttons.Controls.Add(ok);
                form.Controls.Add(editor); form.Controls.Add(buttons);
                form.AcceptButton = ok; form.CancelButton = cancel;
                if (form.ShowDialog(GridControl?.FindForm()) == DialogResult.OK)
                {
                    try { ActiveFilterString = editor.FilterString; }
                    catch (Exception ex) { MessageBox.Show(ex.Message, "Filter Editor"); }
                }
            }
        }

        public void ClearSorting() => SortInfo.Clear();

        /// <summary>Refills the DataGridView rows from the row handles.</summary>
        protected virtual void FillGrid()
        {
            var g = Grid;
            if (g == null) return;
            g.RowCount = 0;
            if (g.ColumnCount > 0) g.RowCount = rows.Length; // Mono's DataGridView takes no rows without columns
            g.Invalidate();
        }

        /// <summary>Makes the DataGridView columns match the visible columns.</summary>
        internal protected virtual void ApplyColumns() { }

        // ---- cell values -------------------------------------------------------------------

        public int GetDataSourceRowIndex(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Length ? rows[rowHandle] : -1;
        public int GetRowHandle(int dataSourceIndex) { int h = Array.IndexOf(rows, dataSourceIndex); return h < 0 ? GridControl.InvalidRowHandle : h; }
        internal bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Length;
        /// <summary>
        /// Returns the handle unchanged. DevExpress maps a negative group row handle to the handle
        /// of a data row in that group, but this stub has no group rows.
        /// </summary>
        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle) => groupRowHandle;

        public object GetRow(int rowHandle)
        {
            int i = GetDataSourceRowIndex(rowHandle);
            return i >= 0 && list != null && i < list.Count ? list[i] : null;
        }

        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;
        public object GetFocusedRow() => GetRow(focusedRowHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(focusedRowHandle);

        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
        {
            if (column == null || list == null || listSourceRowIndex < 0 || listSourceRowIndex >= list.Count) return null;
            var row = list[listSourceRowIndex];
            if (column.IsUnbound)
            {
                if (CustomUnboundColumnData == null) return ReadBound(row, column.FieldName);
                var e = new CustomColumnDataEventArgs(column, listSourceRowIndex, row, null, true);
                CustomUnboundColumnData(this, e);
                return e.Value ?? ReadBound(row, column.FieldName);
            }
            return ReadBound(row, column.FieldName);
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            var column = Columns[fieldName];
            if (column != null) return GetListSourceRowCellValue(listSourceRowIndex, column);
            return list == null || listSourceRowIndex < 0 || listSourceRowIndex >= list.Count ? null : ReadBound(list[listSourceRowIndex], fieldName);
        }

        private object ReadBound(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return null;
            var p = properties?.Find(fieldName, true) ?? TypeDescriptor.GetProperties(row).Find(fieldName, true);
            if (p == null) return null;
            try { return p.GetValue(row); } catch (Exception) { return null; }
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => GetListSourceRowCellValue(GetDataSourceRowIndex(rowHandle), column);
        public object GetRowCellValue(int rowHandle, string fieldName) => GetListSourceRowCellValue(GetDataSourceRowIndex(rowHandle), fieldName);
        internal string GetRowCellDisplayText(int rowHandle, GridColumn column) => GetDisplayText(column, GetRowCellValue(rowHandle, column), GetDataSourceRowIndex(rowHandle));

        /// <summary>The text a cell shows: the column's format or editor, then CustomColumnDisplayText.</summary>
        internal string GetDisplayText(GridColumn column, object value, int listSourceRowIndex)
        {
            string text;
            if (column.ColumnEdit != null && !(column.ColumnEdit is RepositoryItemCheckEdit)) text = column.ColumnEdit.GetDisplayText(value);
            else text = column.DisplayFormat.GetDisplayText(value);
            if (CustomColumnDisplayText == null) return text;
            var e = new CustomColumnDisplayTextEventArgs(column, value, text, listSourceRowIndex);
            CustomColumnDisplayText(this, e);
            return e.DisplayText;
        }

        /// <summary>Writes a cell value into the data source and raises CellValueChanged.</summary>
        internal void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            if (index < 0 || column == null) return;
            var row = list[index];
            var oldValue = GetListSourceRowCellValue(index, column);
            if (column.IsUnbound && CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, new CustomColumnDataEventArgs(column, index, row, value, false));
            else
            {
                var p = properties?.Find(column.FieldName, true) ?? TypeDescriptor.GetProperties(row).Find(column.FieldName, true);
                if (p == null || p.IsReadOnly) return;
                building = true;
                try { p.SetValue(row, ConvertTo(value, p.PropertyType)); }
                finally { building = false; }
                if (row is DataRowView drv) drv.EndEdit();
            }
            Grid?.InvalidateRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value, oldValue));
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return type == typeof(object) || !type.IsValueType || Nullable.GetUnderlyingType(type) != null ? (value is DBNull && !type.IsValueType && type != typeof(object) ? null : value) : Activator.CreateInstance(type);
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value)) return value;
            try { return target.IsEnum ? Enum.Parse(target, value.ToString()) : Convert.ChangeType(value, target); } catch (Exception) { return value; }
        }

        // ---- focus and selection -----------------------------------------------------------

        public int FocusedRowHandle
        {
            get => focusedRowHandle;
            set
            {
                if (value != GridControl.InvalidRowHandle && (value < 0 || value >= rows.Length)) return;
                SetFocusedRow(value, focusedRowHandle, false);
            }
        }

        public bool IsEditing => Grid?.IsCurrentCellInEditMode ?? false;

        internal void SetFocusedRow(int handle, int previous, bool force)
        {
            if (handle == focusedRowHandle && !force) return;
            focusedRowHandle = handle;
            var g = Grid;
            if (g != null && !building && handle >= 0 && handle < g.RowCount)
            {
                building = true;
                try
                {
                    var col = g.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
                    if (col != null && (g.CurrentCell == null || g.CurrentCell.RowIndex != handle)) g.CurrentCell = g.Rows[handle].Cells[col.Index];
                    if (!OptionsSelection.MultiSelect) { g.ClearSelection(); g.Rows[handle].Selected = true; }
                }
                catch (Exception) { }
                finally { building = false; }
            }
            if (handle != previous) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
        }

        /// <summary>Called when the DataGridView's current row moves.</summary>
        internal void OnGridCurrentRowChanged()
        {
            if (building) return;
            var cell = Grid?.CurrentCell;
            int handle = cell == null ? GridControl.InvalidRowHandle : cell.RowIndex;
            if (cell != null) FocusedColumn = ColumnOfGridColumn(cell.OwningColumn);
            if (handle != focusedRowHandle) SetFocusedRow(handle, focusedRowHandle, false);
        }

        internal virtual GridColumn ColumnOfGridColumn(DataGridViewColumn column) => column?.Tag as GridColumn;

        internal void OnGridSelectionChanged()
        {
            if (building) return;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        /// <summary>In check-box selection the checked rows are the selection.</summary>
        internal bool CheckBoxSelection => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;

        internal void ToggleChecked(int rowHandle)
        {
            bool add = selectedHandles.Add(rowHandle);
            if (!add) selectedHandles.Remove(rowHandle);
            Grid?.InvalidateRow(rowHandle);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(add ? CollectionChangeAction.Add : CollectionChangeAction.Remove, rowHandle));
        }

        public int[] GetSelectedRows()
        {
            var g = Grid;
            if (CheckBoxSelection) return selectedHandles.Where(h => h >= 0 && h < rows.Length).OrderBy(h => h).ToArray();
            if (g == null || !OptionsSelection.MultiSelect) return focusedRowHandle >= 0 ? new[] { focusedRowHandle } : new int[0];
            var handles = g.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
            if (handles.Count == 0) handles.AddRange(g.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct());
            handles.AddRange(selectedHandles);
            return handles.Distinct().OrderBy(h => h).ToArray();
        }

        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        public void SelectRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle)) return;
            if (Grid != null && rowHandle < Grid.RowCount && !CheckBoxSelection) Grid.Rows[rowHandle].Selected = true; else selectedHandles.Add(rowHandle);
            Grid?.InvalidateRow(rowHandle);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Add, rowHandle));
        }

        public void SelectAll()
        {
            if (CheckBoxSelection) { for (int h = 0; h < rows.Length; h++) selectedHandles.Add(h); Grid?.Invalidate(); }
            else if (OptionsSelection.MultiSelect) Grid?.SelectAll();
            OnGridSelectionChanged();
        }

        public void ClearSelection() { Grid?.ClearSelection(); selectedHandles.Clear(); Grid?.Invalidate(); OnGridSelectionChanged(); }
        public void MakeRowVisible(int rowHandle) { var g = Grid; if (g != null && rowHandle >= 0 && rowHandle < g.RowCount) { try { g.FirstDisplayedScrollingRowIndex = rowHandle; } catch (Exception) { } } }
        public void MoveNext() => FocusedRowHandle = Math.Min(rows.Length - 1, focusedRowHandle + 1);

        // ---- editing -----------------------------------------------------------------------

        /// <summary>An editor opened for a button click in a cell; PostEditor writes its value back.</summary>
        internal BaseEdit ButtonEditor;
        internal int ButtonEditorRow;
        internal GridColumn ButtonEditorColumn;

        /// <summary>
        /// Always returns true. DevExpress returns false when the edited value fails validation and
        /// is not saved. Here a rejected value surfaces only through the DataGridView's own
        /// validation.
        /// </summary>
        public bool PostEditor()
        {
            if (ButtonEditor != null)
            {
                var edit = ButtonEditor; ButtonEditor = null;
                if (!Equals(GetRowCellValue(ButtonEditorRow, ButtonEditorColumn), edit.EditValue)) SetRowCellValue(ButtonEditorRow, ButtonEditorColumn, edit.EditValue);
                return true;
            }
            Grid?.CommitEdit(DataGridViewDataErrorContexts.Commit);
            return true;
        }
        public void CloseEditor() { var g = Grid; if (g != null && g.IsCurrentCellInEditMode) g.EndEdit(); }
        public void ShowEditor() => Grid?.BeginEdit(true);
        /// <summary>
        /// Only closes the editor and returns true. DevExpress also validates and posts the focused
        /// row, and returns false when that fails.
        /// </summary>
        public bool UpdateCurrentRow() { CloseEditor(); return true; }

        internal bool RaiseShowingEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        internal BaseContainerValidateEditorEventArgs RaiseValidatingEditor(object value)
        {
            var e = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, e);
            return e;
        }

        public void DeleteRow(int rowHandle)
        {
            int i = GetDataSourceRowIndex(rowHandle);
            if (i < 0 || list == null || list.IsReadOnly || list.IsFixedSize) return;
            list.RemoveAt(i);
            if (!(list is IBindingList)) Rebuild(false);
        }

        internal void AddNewRow()
        {
            if (list is IBindingList bl && bl.AllowNew) { bl.AddNew(); (list as ICancelAddNew)?.EndNew(list.Count - 1); }
            Rebuild(false);
            FocusedRowHandle = rows.Length - 1;
        }

        public virtual void BestFitColumns() { }
        internal virtual void BestFitColumn(GridColumn column) { }

        public void CopyToClipboard()
        {
            var text = string.Join(Environment.NewLine, GetSelectedRows().Select(h => string.Join("\t", Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => GetRowCellDisplayText(h, c)))));
            if (text.Length > 0) Clipboard.SetText(text);
        }
    }

    /// <summary>Access to the list the view reads.</summary>
    public class DataController
    {
        private readonly ColumnView view;
        internal DataController(ColumnView view) { this.view = view; }
        public IList ListSource => view.List;
    }

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public GridEditingMode EditingMode { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }

    public class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public int CheckBoxSelectorColumnWidth { get; set; }
    }

    public class ColumnViewOptionsFilter
    {
        public FilterEditorViewMode DefaultFilterEditorView { get; set; }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
        public DXMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
        public bool Handled { get; set; }
    }

    /// <summary>Turns DevExpress filter criteria into DataColumn expressions.</summary>
    internal static class CriteriaConverter
    {
        internal static string ToDataExpression(string criteria)
        {
            string s = criteria;
            // Only Contains, StartsWith, EndsWith, IsNullOrEmpty, Between, ==, != and the decimal
            // suffix are rewritten here. Any other DevExpress criteria function or operator
            // reaches DataTable.Select unchanged. The real grid evaluates the full criteria
            // language.
            s = Regex(s, @"Contains\(\s*(\[[^\]]+\])\s*,\s*'((?:[^']|'')*)'\s*\)", "$1 LIKE '%$2%'");
            s = Regex(s, @"StartsWith\(\s*(\[[^\]]+\])\s*,\s*'((?:[^']|'')*)'\s*\)", "$1 LIKE '$2%'");
            s = Regex(s, @"EndsWith\(\s*(\[[^\]]+\])\s*,\s*'((?:[^']|'')*)'\s*\)", "$1 LIKE '%$2'");
            s = Regex(s, @"IsNullOrEmpty\(\s*(\[[^\]]+\])\s*\)", "($1 IS NULL OR CONVERT($1, 'System.String') = '')");
            s = Regex(s, @"(\[[^\]]+\])\s+Between\s*\(\s*([^,]+?)\s*,\s*([^)]+?)\s*\)", "($1 >= $2 AND $1 <= $3)");
            s = Regex(s, @"#(\d{4}-\d{2}-\d{2}(?:[ T][\d:.]+)?)#", "#$1#");
            s = Regex(s, @"\s==\s", " = ");
            s = Regex(s, @"\s!=\s", " <> ");
            s = Regex(s, @"([0-9])m\b", "$1");
            return s;
        }

        private static string Regex(string input, string pattern, string replacement) =>
            System.Text.RegularExpressions.Regex.Replace(input, pattern, replacement, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>Throws when the criteria name a field that the view does not have.</summary>
        public static void Validate(string criteria, IEnumerable<string> fields)
        {
            var known = new HashSet<string>(fields, StringComparer.OrdinalIgnoreCase);
            if (known.Count == 0) return;
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(criteria, @"\[([^\]]+)\]"))
                if (!known.Contains(m.Groups[1].Value)) throw new InvalidOperationException("The filter names an unknown field: " + m.Groups[1].Value);
        }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>The menu a grid view shows on right-click.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
    }

    /// <summary>A column header's menu, with the default sort items.</summary>
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view, GridColumn column) : base(view)
        {
            Column = column;
            if (column == null) return;
            Items.Add(new DXMenuItem("Sort Ascending", (s, e) => column.SortOrder = ColumnSortOrder.Ascending));
            Items.Add(new DXMenuItem("Sort Descending", (s, e) => column.SortOrder = ColumnSortOrder.Descending));
            Items.Add(new DXMenuItem("Clear Sorting", (s, e) => column.SortOrder = ColumnSortOrder.None) { BeginGroup = true });
            Items.Add(new DXMenuItem("Clear All Sorting", (s, e) => view.ClearSorting()));
            Items.Add(new DXMenuItem("Filter Editor...", (s, e) => view.ShowFilterEditor(column)) { BeginGroup = true });
        }
        public GridColumn Column { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowCell, Column, RowIndicator, EmptyRow }

    public class GridHitInfo
    {
        internal GridHitTest HitTest { get; set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        internal Point HitPoint { get; set; }
        public bool InRow => HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator;
        internal bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool IsValid => HitTest != GridHitTest.None;
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public enum GridMultiSelectMode { RowSelect, CheckBoxRowSelect }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridEditingMode { Default, EditFormInplace }
    public enum GridMenuType { User, Summary, Column, Group, Row }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool RowAutoHeight { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanelColumnsAsSingleRow { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        internal Action Changed;
    }

    public class GridOptionsClipboard
    {
        public DefaultBoolean AllowCopy { get; set; }
        public DefaultBoolean AllowCsvFormat { get; set; }
        public DefaultBoolean AllowExcelFormat { get; set; }
        public DefaultBoolean AllowHtmlFormat { get; set; }
        public DefaultBoolean AllowRtfFormat { get; set; }
        public DefaultBoolean AllowTxtFormat { get; set; }
        public Export.PasteMode PasteMode { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsDetail { public bool EnableMasterViewMode { get; set; } = true; }

    public class GridOptionsEditForm
    {
        public DefaultBoolean ShowOnDoubleClick { get; set; }
        public DefaultBoolean ShowOnEnterKey { get; set; }
        public DefaultBoolean ShowOnF2Key { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();

        public GridViewAppearances()
        {
            FocusedRow.BackColor = SystemColors.Highlight; FocusedRow.ForeColor = SystemColors.HighlightText;
            SelectedRow.BackColor = SystemColors.Highlight; SelectedRow.ForeColor = SystemColors.HighlightText;
            FocusedCell.BackColor = SystemColors.Highlight; FocusedCell.ForeColor = SystemColors.HighlightText;
            Row.ForeColor = SystemColors.WindowText;
            foreach (var a in new[] { FocusedRow, SelectedRow, FocusedCell, Row }) { a.Options.UseBackColor = false; a.Options.UseForeColor = false; }
        }
    }

    public class GroupSummaryCollection : List<object> { }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
        public GridRowCellState State { get; internal set; }
    }

    [Flags] public enum GridRowCellState { Default = 0, Focused = 1, Selected = 2, FocusedCell = 4 }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        internal object CellValue { get; }
        public AppearanceObject Appearance { get; }
        public GridRowCellState State { get; internal set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo, Point point) { MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = point; }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class DragOverGridEventArgs : EventArgs
    {
        public Utils.DragDrop.InsertType InsertType { get; set; }
        public Rectangle InsertIndicatorLocation { get; set; }
        public DragDropEffects Effect { get; set; }
        public bool Handled { get; set; }
        public Utils.DragDrop.DragDropActions Action { get; set; }
        internal int HitRowHandle { get; set; } = GridControl.InvalidRowHandle;

        /// <summary>Where a drag over a grid would drop: the row under the point and before or after it.</summary>
        public static DragOverGridEventArgs GetDragOverGridEventArgs(Utils.DragDrop.DragOverEventArgs e)
        {
            e.Default();
            return new DragOverGridEventArgs { InsertType = e.InsertType, InsertIndicatorLocation = e.InsertIndicatorLocation, Action = e.Action, HitRowHandle = e.HitIndex };
        }
    }

    /// <summary>The table view: columns and rows in the DataGridView.</summary>
    public class GridView : ColumnView
    {
        private int columnPanelRowHeight = -1;
        private int rowHeight = -1;

        public GridView() { }
        public GridView(GridControl grid) : this() { grid.ViewCollection.Add(this); GridControl = grid; }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsEditForm OptionsEditForm { get; } = new GridOptionsEditForm();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances PaintAppearance => Appearance;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public string GroupFormat { get; set; }
        public GroupSummaryCollection GroupSummary { get; } = new GroupSummaryCollection();
        private int groupCount;
        /// <summary>
        /// Counts columns with a GroupIndex, or the stored value if that is larger. In this stub
        /// neither value makes group rows appear.
        /// </summary>
        public int GroupCount { get => Math.Max(groupCount, Columns.Count(c => c.GroupIndex >= 0)); set => groupCount = value; }
        /// <summary>The columns with a GroupIndex, or else the first GroupCount sorted columns.</summary>
        public IEnumerable<GridColumn> GroupedColumns => Columns.Any(c => c.GroupIndex >= 0)
            ? Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex)
            : SortInfo.Take(groupCount).Select(i => i.Column);
        public int ColumnPanelRowHeight { get => columnPanelRowHeight; set { columnPanelRowHeight = value; OnColumnsChanged(); } }
        public int RowHeight { get => rowHeight; set { rowHeight = value; OnColumnsChanged(); } }

        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        /// <summary>
        /// Declared but never raised in this stub. DevExpress raises it when rows are grouped by a
        /// column whose SortMode is Custom.
        /// </summary>
        public event CustomColumnSortEventHandler CustomColumnGroup;

        /// <summary>
        /// Sets each GroupIndex to -1 but does not rebuild, so the order changes only at the next
        /// Rebuild. DevExpress ungroups the view at once.
        /// </summary>
        public void ClearGrouping() { foreach (var c in Columns) c.GroupIndex = -1; }
        /// <summary>
        /// Empty in this stub, which draws no group rows. In DevExpress this expands every group
        /// row.
        /// </summary>
        public void ExpandAllGroups() { }

        internal override void Attach(GridControl control)
        {
            base.Attach(control);
            var g = control.Grid;
            g.CellValueNeeded += OnCellValueNeeded;
            g.CellValuePushed += OnCellValuePushed;
            g.CellFormatting += OnCellFormatting;
            g.CellPainting += OnCellPainting;
            g.CurrentCellChanged += OnCurrentCellChanged;
            g.SelectionChanged += OnSelectionChanged;
            g.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            g.CellBeginEdit += OnCellBeginEdit;
            g.CellValidating += OnCellValidating;
            g.CellContentClick += OnCellContentClick;
            g.CellMouseClick += OnCellMouseClick;
            g.CellClick += OnCellClick;
            g.CurrentCellDirtyStateChanged += OnDirtyStateChanged;
            g.MouseUp += OnGridMouseUpMenu;
            ApplyColumns();
            OnDataSourceChanged();
        }

        internal override void Detach()
        {
            var g = Grid;
            if (g != null)
            {
                g.CellValueNeeded -= OnCellValueNeeded;
                g.CellValuePushed -= OnCellValuePushed;
                g.CellFormatting -= OnCellFormatting;
                g.CellPainting -= OnCellPainting;
                g.CurrentCellChanged -= OnCurrentCellChanged;
                g.SelectionChanged -= OnSelectionChanged;
                g.ColumnHeaderMouseClick -= OnColumnHeaderMouseClick;
                g.CellBeginEdit -= OnCellBeginEdit;
                g.CellValidating -= OnCellValidating;
                g.CellContentClick -= OnCellContentClick;
                g.CellMouseClick -= OnCellMouseClick;
                g.CellClick -= OnCellClick;
                g.CurrentCellDirtyStateChanged -= OnDirtyStateChanged;
                g.MouseUp -= OnGridMouseUpMenu;
            }
            base.Detach();
        }

        private IEnumerable<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        /// <summary>One DataGridView column per visible grid column, in visible order.</summary>
        internal protected override void ApplyColumns()
        {
            var g = Grid;
            if (g == null || IsUpdating) return;
            g.SuspendLayout();
            g.Columns.Clear();
            if (CheckBoxSelection)
                g.Columns.Add(new DataGridViewCheckBoxColumn { Name = "__selector", HeaderText = string.Empty, Width = OptionsSelection.CheckBoxSelectorColumnWidth > 0 ? OptionsSelection.CheckBoxSelectorColumnWidth : 24, Resizable = DataGridViewTriState.False, SortMode = DataGridViewColumnSortMode.NotSortable });
            foreach (var c in VisibleColumns)
            {
                DataGridViewColumn col;
                switch (c.ColumnEdit)
                {
                    case RepositoryItemCheckEdit _: col = new DataGridViewCheckBoxColumn { ThreeState = false }; break;
                    case RepositoryItemButtonEdit b when b.TextEditStyle == TextEditStyles.HideTextEditor && b.Buttons.Count > 0:
                        col = new DataGridViewButtonColumn { Text = b.Buttons[0].Glyph, UseColumnTextForButtonValue = true }; break;
                    case RepositoryItemComboBox cb:
                        var combo = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, FlatStyle = FlatStyle.Flat };
                        if (cb is RepositoryItemImageComboBox icb) { combo.DisplayMember = "Description"; combo.ValueMember = "Value"; combo.DataSource = icb.Items.ToList(); }
                        else foreach (var i in cb.Items) combo.Items.Add(i);
                        col = combo; break;
                    default:
                        col = c.ImageOptions.Image != null || c.ColumnType == typeof(Image) || typeof(Image).IsAssignableFrom(c.ColumnType) ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom } : new DataGridViewTextBoxColumn();
                        break;
                }
                col.Tag = c;
                col.Name = c.Name ?? c.FieldName;
                col.HeaderText = c.OptionsColumn.ShowCaption ? c.GetCaption() : string.Empty;
                col.Width = Math.Max(c.MinWidth, c.Width);
                col.MinimumWidth = Math.Max(2, c.MinWidth);
                col.Resizable = c.OptionsColumn.AllowSize && OptionsCustomization.AllowColumnResizing ? DataGridViewTriState.True : DataGridViewTriState.False;
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
                var headerImage = c.ImageOptions.GetImage();
                if (headerImage != null && string.IsNullOrEmpty(col.HeaderText)) col.HeaderText = " ";
                c.AppearanceCell.ApplyTo(col.DefaultCellStyle);
                if (c.AppearanceCell.Options.UseTextOptions) col.DefaultCellStyle.Alignment = ToCellAlignment(c.AppearanceCell.TextOptions.HAlignment);
                if (c.AppearanceCell.TextOptions.WordWrap == WordWrap.Wrap) col.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                c.AppearanceHeader.ApplyTo(col.HeaderCell.Style);
                if (c.AppearanceHeader.Options.UseTextOptions) col.HeaderCell.Style.Alignment = ToCellAlignment(c.AppearanceHeader.TextOptions.HAlignment);
                g.Columns.Add(col);
            }
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            if (rowHeight > 0) g.RowTemplate.Height = rowHeight;
            if (columnPanelRowHeight > 0) { g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing; g.ColumnHeadersHeight = columnPanelRowHeight; }
            g.CellBorderStyle = OptionsView.ShowVerticalLines == DefaultBoolean.False && OptionsView.ShowHorizontalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.None
                : OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleHorizontal
                : OptionsView.ShowHorizontalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.Single;
            Appearance.Row.ApplyTo(g.DefaultCellStyle);
            if (Appearance.Row.TextOptions.WordWrap == WordWrap.Wrap) g.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            g.ResumeLayout();
            FillGrid();
        }

        private static DataGridViewContentAlignment ToCellAlignment(HorzAlignment a) =>
            a == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : a == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;

        public override void BestFitColumns()
        {
            var g = Grid;
            if (g == null || OptionsView.ColumnAutoWidth) return;
            foreach (DataGridViewColumn col in g.Columns) BestFit(col);
        }

        internal override void BestFitColumn(GridColumn column)
        {
            var col = Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
            if (col != null) BestFit(col);
        }

        private void BestFit(DataGridViewColumn col)
        {
            try
            {
                int w = col.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                if (col.Tag is GridColumn gc) { if (gc.MaxWidth > 0) w = Math.Min(w, gc.MaxWidth); w = Math.Max(w, gc.MinWidth); gc.Width = w; }
                col.Width = Math.Max(col.MinimumWidth, w);
            }
            catch (Exception) { }
        }

        private GridColumn ColumnAt(int index) => index >= 0 && Grid != null && index < Grid.Columns.Count ? Grid.Columns[index].Tag as GridColumn : null;

        /// <summary>The editor a cell uses: the column's, or the one CustomRowCellEdit picks.</summary>
        private RepositoryItem EditorFor(int rowHandle, GridColumn column, bool forEditing)
        {
            var item = column.ColumnEdit;
            var handler = forEditing ? (CustomRowCellEditForEditing ?? CustomRowCellEdit) : CustomRowCellEdit;
            if (handler == null) return item;
            var e = new CustomRowCellEditEventArgs(rowHandle, column, item);
            handler(this, e);
            return e.RepositoryItem;
        }

        private bool IsSelectorColumn(int index) => index >= 0 && index < Grid.Columns.Count && Grid.Columns[index].Name == "__selector";

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (IsSelectorColumn(e.ColumnIndex)) { e.Value = selectedHandles.Contains(e.RowIndex); return; }
            var column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            var value = GetRowCellValue(e.RowIndex, column);
            var cellColumn = Grid.Columns[e.ColumnIndex];
            if (cellColumn is DataGridViewCheckBoxColumn)
            {
                var editor = EditorFor(e.RowIndex, column, false) as RepositoryItemCheckEdit ?? column.ColumnEdit as RepositoryItemCheckEdit;
                e.Value = editor != null ? editor.ToCheckState(value) == CheckState.Checked : value is bool b && b;
            }
            else if (cellColumn is DataGridViewImageColumn) e.Value = value as Image;
            else if (cellColumn is DataGridViewButtonColumn) e.Value = null;
            else if (cellColumn is DataGridViewComboBoxColumn) e.Value = value;
            else e.Value = GetDisplayText(column, value, GetDataSourceRowIndex(e.RowIndex));
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            object value = e.Value;
            if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn && column.ColumnEdit is RepositoryItemCheckEdit ce)
                value = ce.FromCheckState(e.Value is bool b && b ? CheckState.Checked : CheckState.Unchecked);
            SetRowCellValue(e.RowIndex, column, value);
        }

        /// <summary>A change in a cell editor raises its repository item's EditValueChanged; check boxes and lists post at once.</summary>
        private void OnDirtyStateChanged(object sender, EventArgs e)
        {
            var g = Grid;
            if (!g.IsCurrentCellDirty || g.CurrentCell == null) return;
            var column = ColumnAt(g.CurrentCell.ColumnIndex);
            var editor = column == null ? null : EditorFor(g.CurrentCell.RowIndex, column, true);
            editor?.RaiseEditValueChanged((object)g.EditingControl ?? g);
            if (g.IsCurrentCellDirty && (g.CurrentCell is DataGridViewCheckBoxCell || g.CurrentCell is DataGridViewComboBoxCell)) g.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>Whether a cell may be edited now, by the options in force at this moment.</summary>
        private bool CanEdit(int rowHandle, GridColumn c) =>
            c != null && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly && !(EditorFor(rowHandle, c, true)?.ReadOnly ?? false);

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (IsSelectorColumn(e.ColumnIndex)) { e.Cancel = true; return; }
            var column = ColumnAt(e.ColumnIndex);
            FocusedColumn = column;
            if (!CanEdit(e.RowIndex, column) || !RaiseShowingEditor()) { e.Cancel = true; return; }
            // The row's own list editor (CustomRowCellEditForEditing / CustomRowCellEdit) fills the drop-down.
            if (column != null && Grid.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell cell)
            {
                var editor = EditorFor(e.RowIndex, column, true);
                if (editor is RepositoryItemImageComboBox icb) cell.DataSource = icb.Items.ToList();
                else if (editor is RepositoryItemComboBox cb && !ReferenceEquals(editor, column.ColumnEdit)) { cell.Items.Clear(); foreach (var i in cb.Items) cell.Items.Add(i); }
            }
        }

        private const int CellButtonWidth = 18;

        private bool HasCellButton(GridColumn column, int rowHandle) =>
            column != null && EditorFor(rowHandle, column, false) is RepositoryItemButtonEdit b && !(b is RepositoryItemComboBox) && b.TextEditStyle != TextEditStyles.HideTextEditor && b.Buttons.Count > 0;

        /// <summary>A click on a cell's editor button opens an editor on the cell's value and raises ButtonClick with it.</summary>
        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.Button != MouseButtons.Left) return;
            var column = ColumnAt(e.ColumnIndex);
            if (!HasCellButton(column, e.RowIndex)) return;
            var bounds = Grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            if (e.X < bounds.Width - CellButtonWidth) return;
            var item = (RepositoryItemButtonEdit)EditorFor(e.RowIndex, column, true);
            Grid.EndEdit();
            FocusedRowHandle = e.RowIndex;
            FocusedColumn = column;
            if (!RaiseShowingEditor()) return;
            var edit = XtraBars.RepositoryEditors.Create(item);
            edit.EditValue = GetRowCellValue(e.RowIndex, column);
            ButtonEditor = edit; ButtonEditorRow = e.RowIndex; ButtonEditorColumn = column;
            item.RaiseButtonPressed(edit, item.Buttons[0]);
            PostEditor();
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!Grid.IsCurrentCellInEditMode) return;
            var r = RaiseValidatingEditor(e.FormattedValue);
            if (!r.Valid) { e.Cancel = true; Grid.Rows[e.RowIndex].ErrorText = r.ErrorText; }
            else Grid.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            if (e.RowIndex < 0 || column == null || !(Grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn)) return;
            FocusedRowHandle = e.RowIndex;
            if (column.ColumnEdit is RepositoryItemButtonEdit b && b.Buttons.Count > 0) b.RaiseButtonPressed(this, b.Buttons[0]);
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || (RowStyle == null && RowCellStyle == null)) return;
            var column = ColumnAt(e.ColumnIndex);
            var state = Grid.Rows[e.RowIndex].Selected ? GridRowCellState.Selected : GridRowCellState.Default;
            if (e.RowIndex == FocusedRowHandle) state |= GridRowCellState.Focused;
            var appearance = new AppearanceObject();
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(e.RowIndex, appearance) { State = state });
            if (RowCellStyle != null && column != null) RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, column, GetRowCellValue(e.RowIndex, column), appearance) { State = state });
            appearance.ApplyTo(e.CellStyle);
            if (!appearance.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = ControlPaint.Dark(appearance.BackColor, 0.1f);
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0) return;
            if (e.RowIndex < 0)
            {
                var headerColumn = ColumnAt(e.ColumnIndex);
                var image = headerColumn?.ImageOptions.GetImage();
                if (image == null) return;
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                var r = e.CellBounds;
                int x = headerColumn.ImageOptions.Alignment == StringAlignment.Center ? r.X + (r.Width - image.Width) / 2 : headerColumn.ImageOptions.Alignment == StringAlignment.Far ? r.Right - image.Width - 4 : r.X + 4;
                e.Graphics.DrawImage(image, x, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
                e.Handled = true;
                return;
            }
            var column = ColumnAt(e.ColumnIndex);
            if (HasCellButton(column, e.RowIndex))
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                var b = new Rectangle(e.CellBounds.Right - CellButtonWidth - 1, e.CellBounds.Top + 1, CellButtonWidth, e.CellBounds.Height - 3);
                ButtonRenderer.DrawButton(e.Graphics, b, "…", e.CellStyle.Font, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                e.Handled = true;
                return;
            }
            if (CustomDrawCell == null || column == null) return;
            var appearance = new AppearanceObject();
            appearance.BackColor = Grid.Rows[e.RowIndex].Selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;
            appearance.ForeColor = Grid.Rows[e.RowIndex].Selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
            appearance.Font = e.CellStyle.Font;
            var cache = new GraphicsCache(e.Graphics);
            var args = new RowCellCustomDrawEventArgs(cache, e.CellBounds, appearance, e.RowIndex, column, GetRowCellValue(e.RowIndex, column), e.FormattedValue?.ToString());
            CustomDrawCell(this, args);
            if (args.Handled) { e.Handled = true; cache.Dispose(); return; }
            if (args.DisplayText != (e.FormattedValue?.ToString()))
            {
                e.PaintBackground(e.CellBounds, true);
                appearance.DrawString(cache, args.DisplayText, Rectangle.Inflate(e.CellBounds, -2, 0));
                e.Handled = true;
            }
            cache.Dispose();
        }

        private void OnCurrentCellChanged(object sender, EventArgs e) => OnGridCurrentRowChanged();

        /// <summary>A click on an editable cell opens its editor, as the DevExpress grid does.</summary>
        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && IsSelectorColumn(e.ColumnIndex)) { ToggleChecked(e.RowIndex); return; }
            // A click elsewhere on a row selects only that row; with Ctrl it toggles the row.
            if (e.RowIndex >= 0 && CheckBoxSelection)
            {
                if ((Control.ModifierKeys & Keys.Control) != 0) ToggleChecked(e.RowIndex);
                else if (selectedHandles.Count != 1 || !selectedHandles.Contains(e.RowIndex)) { selectedHandles.Clear(); Grid.Invalidate(); ToggleChecked(e.RowIndex); }
            }
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || Grid.IsCurrentCellInEditMode) return;
            var cell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell is DataGridViewButtonCell || !CanEdit(e.RowIndex, ColumnAt(e.ColumnIndex))) return;
            if ((Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0) return;
            Grid.BeginEdit(!(cell is DataGridViewCheckBoxCell));
        }
        private void OnSelectionChanged(object sender, EventArgs e) => OnGridSelectionChanged();

        /// <summary>A header click cycles the column's sort unless sorting is off.</summary>
        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            var column = ColumnAt(e.ColumnIndex);
            if (column == null || !OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            if ((Control.ModifierKeys & Keys.Shift) == 0) { foreach (var s in SortInfo.ToArray().Where(s => s.Column != column)) SortInfo.Remove(s.Column); }
            column.SortOrder = order;
            foreach (DataGridViewColumn c in Grid.Columns)
                c.HeaderCell.SortGlyphDirection = c.Tag is GridColumn gc && gc.SortOrder != ColumnSortOrder.None ? (gc.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending) : SortOrder.None;
        }

        /// <summary>Right-click raises PopupMenuShowing with a row or column menu and shows what the handlers put in it.</summary>
        private void OnGridMouseUpMenu(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            var hit = CalcHitInfo(e.Location);
            GridMenuType type; GridViewMenu menu;
            if (hit.InColumn) { if (!OptionsMenu.EnableColumnMenu) return; type = GridMenuType.Column; menu = new GridViewColumnMenu(this, hit.Column); }
            else if (hit.InRow) { type = GridMenuType.Row; menu = new GridViewMenu(this); FocusedRowHandle = hit.RowHandle; }
            else { type = GridMenuType.User; menu = new GridViewMenu(this); }
            var args = new PopupMenuShowingEventArgs(type, menu, hit, e.Location);
            PopupMenuShowing?.Invoke(this, args);
            if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.ShowPopup(Grid, e.Location);
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo { HitPoint = point };
            var g = Grid;
            if (g == null) return info;
            var hit = g.HitTest(point.X, point.Y);
            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell: info.HitTest = GridHitTest.RowCell; info.RowHandle = hit.RowIndex; info.Column = ColumnAt(hit.ColumnIndex); break;
                case DataGridViewHitTestType.RowHeader: info.HitTest = GridHitTest.RowIndicator; info.RowHandle = hit.RowIndex; break;
                case DataGridViewHitTestType.ColumnHeader: info.HitTest = GridHitTest.Column; info.Column = ColumnAt(hit.ColumnIndex); break;
                case DataGridViewHitTestType.None: info.HitTest = GridHitTest.EmptyRow; break;
            }
            return info;
        }

        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
    }
}
