// Stands in for DevExpress.XtraGrid.Views.WinExplorer (WinExplorerView): the rows shown as a thumbnail
// and a caption each, in the GridControl's DataGridView. Thumbnails come from GetThumbnailImage and are
// kept per data source row; the row height follows the view style.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.WinExplorer
{
    /// <summary>
    /// Imitates WinExplorerView on a DataGridView with one image column and one text column; images
    /// come from GetThumbnailImage and are cached per data source row index until the style changes
    /// or the grid refills, and text shows ColumnSet.TextColumn or the row's ToString.
    /// </summary>
    public enum WinExplorerViewStyle { Default, ExtraLarge, Large, Medium, Small, Tiles, List, Content }

    public class WinExplorerViewColumns
    {
        public GridColumn TextColumn { get; set; }
    }

    public class WinExplorerViewOptionsView
    {
        internal Action Changed;
        private WinExplorerViewStyle style;
        public WinExplorerViewStyle Style { get => style; set { style = value; Changed?.Invoke(); } }
    }

    /// <summary>
    /// AsyncLoad is stored but ignored in this stub, which asks for thumbnails synchronously when a
    /// cell value is needed, unlike DevExpress, which loads them in the background when it is true.
    /// </summary>
    public class WinExplorerViewOptionsImageLoad { public bool AsyncLoad { get; set; } }

    public class WinExplorerViewStyleOptions
    {
        public int ItemWidth { get; set; }
        public bool ContextButtonsUseFullItemArea { get; set; }
        public Padding ImageMargins { get; set; }
        public Size ImageSize { get; set; }
    }

    public class WinExplorerViewOptionsViewStyles
    {
        public WinExplorerViewStyleOptions Content { get; } = new WinExplorerViewStyleOptions();
        public WinExplorerViewStyleOptions Small { get; } = new WinExplorerViewStyleOptions();
        public WinExplorerViewStyleOptions Medium { get; } = new WinExplorerViewStyleOptions();
        public WinExplorerViewStyleOptions Large { get; } = new WinExplorerViewStyleOptions();
        internal WinExplorerViewStyleOptions ExtraLarge { get; } = new WinExplorerViewStyleOptions();
        public WinExplorerViewStyleOptions List { get; } = new WinExplorerViewStyleOptions();
        internal WinExplorerViewStyleOptions Tiles { get; } = new WinExplorerViewStyleOptions();
    }

    public class WinExplorerViewHitInfo
    {
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public bool InItem => RowHandle >= 0;
        public bool IsValid => true;
        internal Point HitPoint { get; set; }
    }

    public class WinExplorerViewItemDoubleClickEventArgs : EventArgs
    {
        public WinExplorerViewItemDoubleClickEventArgs(int rowHandle, MouseEventArgs mouseInfo) { RowHandle = rowHandle; MouseInfo = mouseInfo; }
        public int RowHandle { get; }
        internal MouseEventArgs MouseInfo { get; }
        public bool Handled { get; set; }
    }

    public delegate void WinExplorerViewItemDoubleClickEventHandler(object sender, WinExplorerViewItemDoubleClickEventArgs e);

    /// <summary>Rows as thumbnail and caption.</summary>
    public class WinExplorerView : ColumnView
    {
        private readonly Dictionary<int, Image> thumbnails = new Dictionary<int, Image>();

        public WinExplorerView() { OptionsView.Changed = () => { thumbnails.Clear(); ApplyColumns(); }; }
        public WinExplorerView(GridControl grid) : this() { GridControl = grid; }

        public WinExplorerViewColumns ColumnSet { get; } = new WinExplorerViewColumns();
        /// <summary>
        /// Context buttons are kept but never drawn in this stub, unlike DevExpress, which shows
        /// them over items.
        /// </summary>
        public ContextItemCollection ContextButtons { get; } = new ContextItemCollection();
        public WinExplorerViewOptionsView OptionsView { get; } = new WinExplorerViewOptionsView();
        public WinExplorerViewOptionsImageLoad OptionsImageLoad { get; } = new WinExplorerViewOptionsImageLoad();
        public WinExplorerViewOptionsViewStyles OptionsViewStyles { get; } = new WinExplorerViewOptionsViewStyles();

        public event ThumbnailImageEventHandler GetThumbnailImage;
        public event WinExplorerViewItemDoubleClickEventHandler ItemDoubleClick;

        /// <summary>
        /// This stub sizes thumbnails only by style (Small and List 16, Large 96, ExtraLarge 192,
        /// others 48) and ignores OptionsViewStyles ImageSize, which DevExpress uses.
        /// </summary>
        private int ImageSize
        {
            get
            {
                switch (OptionsView.Style)
                {
                    case WinExplorerViewStyle.Small: case WinExplorerViewStyle.List: return 16;
                    case WinExplorerViewStyle.Large: return 96;
                    case WinExplorerViewStyle.ExtraLarge: return 192;
                    default: return 48;
                }
            }
        }

        internal override void Attach(GridControl control)
        {
            base.Attach(control);
            var g = control.Grid;
            g.CellValueNeeded += OnCellValueNeeded;
            g.CurrentCellChanged += OnCurrentCellChanged;
            g.SelectionChanged += OnSelectionChanged;
            g.CellDoubleClick += OnCellDoubleClick;
            ApplyColumns();
            OnDataSourceChanged();
        }

        internal override void Detach()
        {
            var g = Grid;
            if (g != null)
            {
                g.CellValueNeeded -= OnCellValueNeeded;
                g.CurrentCellChanged -= OnCurrentCellChanged;
                g.SelectionChanged -= OnSelectionChanged;
                g.CellDoubleClick -= OnCellDoubleClick;
            }
            base.Detach();
        }

        protected internal override void ApplyColumns()
        {
            var g = Grid;
            if (g == null || IsUpdating) return;
            g.Columns.Clear();
            g.Columns.Add(new DataGridViewImageColumn { Width = ImageSize + 8, ImageLayout = DataGridViewImageCellLayout.Zoom, Resizable = DataGridViewTriState.False });
            g.Columns.Add(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, Tag = ColumnSet.TextColumn });
            g.ColumnHeadersVisible = false;
            g.RowHeadersVisible = false;
            g.ReadOnly = true;
            g.CellBorderStyle = DataGridViewCellBorderStyle.None;
            g.RowTemplate.Height = ImageSize + 6;
            g.MultiSelect = OptionsSelection.MultiSelect;
            FillGrid();
        }

        protected override void FillGrid()
        {
            thumbnails.Clear();
            base.FillGrid();
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex == 0) e.Value = Thumbnail(e.RowIndex);
            else { var c = ColumnSet.TextColumn; e.Value = c == null ? GetRow(e.RowIndex)?.ToString() : GetRowCellDisplayText(e.RowIndex, c); }
        }

        /// <summary>Asks GetThumbnailImage for a row's picture once and keeps it.</summary>
        private Image Thumbnail(int rowHandle)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            if (index < 0) return null;
            if (thumbnails.TryGetValue(index, out var image)) return image;
            var e = new ThumbnailImageEventArgs(index, new Size(ImageSize, ImageSize));
            GetThumbnailImage?.Invoke(this, e);
            thumbnails[index] = e.ThumbnailImage;
            return e.ThumbnailImage;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e) => OnGridCurrentRowChanged();
        private void OnSelectionChanged(object sender, EventArgs e) => OnGridSelectionChanged();
        internal override GridColumn ColumnOfGridColumn(DataGridViewColumn column) => ColumnSet.TextColumn;

        private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var p = Grid.PointToClient(Control.MousePosition);
            ItemDoubleClick?.Invoke(this, new WinExplorerViewItemDoubleClickEventArgs(e.RowIndex, new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0)));
        }

        public WinExplorerViewHitInfo CalcHitInfo(Point point)
        {
            var info = new WinExplorerViewHitInfo { HitPoint = point };
            var g = Grid;
            if (g == null) return info;
            var hit = g.HitTest(point.X, point.Y);
            if (hit.RowIndex >= 0) info.RowHandle = hit.RowIndex;
            return info;
        }
    }
}
