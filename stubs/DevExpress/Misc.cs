// Stands in for the smaller DevExpress pieces the parts call: DevExpress.XtraTab (XtraTabControl on
// TabControl), list boxes (ListBoxControl / ImageListBoxControl / CheckedListBoxControl on ListBox and
// CheckedListBox), DevExpress.XtraRichEdit (RichEditControl on RichTextBox), DevExpress.XtraWaitForm /
// XtraSplashScreen (a wait form with a progress panel), DevExpress.Utils.DragDrop / Behaviors (drag and
// drop between grid rows, list items and tree nodes through the WinForms drag events),
// DevExpress.Export, DevExpress.Drawing, DevExpress.Portable and the namespaces that the parts only import.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Imitates the smaller DevExpress controls on their nearest WinForms counterparts, adding the
    /// DevExpress-named members that calling code sets. XtraTabControl keeps every page in its own
    /// list and copies only visible pages into the base TabPages, keeping their order; it raises
    /// its changing and changed events from the base Selecting and SelectedIndexChanged events,
    /// using the page it last saw selected as the previous page. SplashScreenManager holds one
    /// static form and replaces it or closes it on each call. DragDropBehavior listens to mouse and
    /// drag events, wraps dragged rows, items or nodes in a private payload and raises its own
    /// events; when no handler marks a drop handled inside one grid or list, it moves the rows in
    /// the list behind it.
    /// </summary>
    public enum TabHeaderLocation { Top, Bottom, Left, Right }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;
        internal XtraTabControl Owner;
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
        public bool PageVisible { get => pageVisible; set { pageVisible = value; Owner?.UpdateVisibility(this); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl owner;
        internal readonly List<XtraTabPage> All = new List<XtraTabPage>();
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public int Count => All.Count;
        public XtraTabPage this[int index] => All[index];
        public void Add(XtraTabPage page) { page.Owner = owner; All.Add(page); owner.UpdateVisibility(page); }
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Remove(XtraTabPage page) { All.Remove(page); owner.TabPages_Remove(page); }
        public void Clear() { foreach (var p in All.ToList()) Remove(p); }
        public int IndexOf(XtraTabPage page) => All.IndexOf(page);
        public IEnumerator<XtraTabPage> GetEnumerator() => All.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => All.GetEnumerator();
    }

    /// <summary>Tabs on a WinForms TabControl; hidden pages are taken out of it.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage lastPage;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// BorderStylePage and HeaderAutoFill are only stored; nothing lays out or draws from them
        /// here, whereas the library stretches the tab headers to fill the header strip when
        /// HeaderAutoFill is true.
        /// </summary>
        public BorderStyles BorderStylePage { get; set; }
        public DefaultBoolean HeaderAutoFill { get; set; }
        public TabHeaderLocation HeaderLocation
        {
            get => Alignment == TabAlignment.Bottom ? TabHeaderLocation.Bottom : Alignment == TabAlignment.Left ? TabHeaderLocation.Left : Alignment == TabAlignment.Right ? TabHeaderLocation.Right : TabHeaderLocation.Top;
            set => Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top;
        }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; }
        }

        internal void UpdateVisibility(XtraTabPage page)
        {
            bool shown = base.TabPages.Contains(page);
            if (page.PageVisible && !shown)
            {
                int at = TabPages.All.Where(p => p.PageVisible && base.TabPages.Contains(p)).Count(p => TabPages.IndexOf(p) < TabPages.IndexOf(page));
                base.TabPages.Insert(at, page);
                if (lastPage == null) lastPage = SelectedTabPage;
            }
            else if (!page.PageVisible && shown) base.TabPages.Remove(page);
        }

        internal void TabPages_Remove(XtraTabPage page) => base.TabPages.Remove(page);

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            var args = new TabPageChangingEventArgs(lastPage, e.TabPage as XtraTabPage);
            SelectedPageChanging?.Invoke(this, args);
            if (args.Cancel) e.Cancel = true;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var prev = lastPage;
            lastPage = SelectedTabPage;
            if (prev != lastPage) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, lastPage));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A list box on the WinForms ListBox.</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        private ToolTipController toolTipController;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ShowFocusRect { get; set; } = true;
        public int ItemCount => Items.Count;
        public void MakeItemVisible(int index) { if (index >= 0 && index < Items.Count && (index < TopIndex || index >= TopIndex + Math.Max(1, ClientSize.Height / Math.Max(1, ItemHeight)))) TopIndex = index; }
        public object GetItem(int index) => index >= 0 && index < Items.Count ? Items[index] : null;
        public string GetItemText(int index) => GetItemText(GetItem(index));
        public ToolTipController ToolTipController { get => toolTipController; set { toolTipController = value; value?.Attach(this); } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A list box that draws each item's image from its ImageList beside the text.</summary>
    public class ImageListBoxControl : ListBoxControl
    {
        private object imageList;

        public ImageListBoxControl()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 20;
        }

        public object ImageList { get => imageList; set { imageList = value; Invalidate(); } }
        public string ImageIndexMember { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                var item = Items[e.Index];
                int x = e.Bounds.Left + 2;
                int index = -1;
                if (!string.IsNullOrEmpty(ImageIndexMember)) { var v = System.ComponentModel.TypeDescriptor.GetProperties(item).Find(ImageIndexMember, true)?.GetValue(item); if (v is int i) index = i; }
                var image = ImageListHelper.GetImage(imageList, index);
                if (image != null)
                {
                    int size = Math.Min(image.Height, e.Bounds.Height - 2);
                    e.Graphics.DrawImage(image, x, e.Bounds.Top + (e.Bounds.Height - size) / 2, size * image.Width / Math.Max(1, image.Height), size);
                    x += size * image.Width / Math.Max(1, image.Height) + 4;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(item), e.Font, new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            if (ShowFocusRect) e.DrawFocusRectangle();
        }
    }

    /// <summary>A list of check boxes on the WinForms CheckedListBox; CheckMember binds each item's check state.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl() { CheckOnClick = true; }
        public string CheckMember { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public int ItemCount => Items.Count;

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            if (string.IsNullOrEmpty(CheckMember)) return;
            for (int i = 0; i < Items.Count; i++)
                if (FilterItemOnProperty(Items[i], CheckMember) is bool b) SetItemChecked(i, b);
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (string.IsNullOrEmpty(CheckMember) || ice.Index < 0 || ice.Index >= Items.Count) return;
            var item = Items[ice.Index];
            var p = TypeDescriptor.GetProperties(item).Find(CheckMember, true);
            if (p != null && !p.IsReadOnly && p.PropertyType == typeof(bool)) p.SetValue(item, ice.NewValue == CheckState.Checked);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>A wait indicator: a moving bar with a caption and a description.</summary>
    public class ProgressPanel : Control
    {
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label description = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 10 };

        public ProgressPanel()
        {
            Controls.Add(description); Controls.Add(caption); Controls.Add(bar);
            // Only Appearance is copied onto both labels; AppearanceCaption and
            // AppearanceDescription are never applied in this stub, unlike the library, which
            // styles the caption and the description from them.
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(caption); Appearance.ApplyTo(description); };
        }

        public string Caption { get => caption.Text; set => caption.Text = value; }
        public string Description { get => description.Text; set => description.Text = value; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        internal AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
        /// <summary>
        /// AnimationSpeed, AnimationToTextDistance and WaitAnimationType are only stored, and the
        /// bar stays a fixed marquee, unlike the library, where they set the indicator's speed, its
        /// gap to the text and its kind.
        /// </summary>
        public float AnimationSpeed { get; set; }
        public int AnimationToTextDistance { get; set; }
        public int BarAnimationElementThickness { get => bar.Height; set => bar.Height = Math.Max(2, value); }
        public Utils.Animation.WaitingAnimatorType WaitAnimationType { get; set; }
        internal bool ShowCaption { get; set; } = true;
    }

    /// <summary>The form a SplashScreenManager shows while work runs.</summary>
    public class WaitForm : XtraEditors.XtraForm
    {
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public virtual void SetDescription(string description) { }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public enum SplashFormStartPosition { Default, Manual, CenterScreen, CenterParent }

    /// <summary>Shows one wait form at a time over a parent form.</summary>
    public class SplashScreenManager
    {
        private static Form current;
        public static SplashScreenManager Default { get; private set; }
        internal static bool IsSplashFormVisible => current != null && !current.IsDisposed && current.Visible;

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened, SplashFormStartPosition position)
        {
            if (IsSplashFormVisible) { if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("A wait form is already shown."); return; }
            ShowForm(parentForm, formType, useFadeIn, useFadeOut, position);
        }

        /// <summary>
        /// useFadeIn and useFadeOut are ignored, so the form never fades. It is also created and
        /// shown on the calling thread, whereas the library runs the wait form on a thread of its
        /// own so that it keeps animating while the caller's thread is busy.
        /// </summary>
        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, SplashFormStartPosition position)
        {
            current = (Form)Activator.CreateInstance(formType);
            Default = new SplashScreenManager();
            // Every position except CenterParent with a parent is centered on the screen here,
            // including Manual and Default.
            if (parentForm != null && position == SplashFormStartPosition.CenterParent)
            {
                current.StartPosition = FormStartPosition.Manual;
                current.Location = new Point(parentForm.Left + (parentForm.Width - current.Width) / 2, parentForm.Top + (parentForm.Height - current.Height) / 2);
            }
            else current.StartPosition = FormStartPosition.CenterScreen;
            current.TopMost = true;
            current.Show();
            current.Refresh();
        }

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut) => ShowForm(parentForm, formType, useFadeIn, useFadeOut, SplashFormStartPosition.Default);
        public static void ShowForm(Type formType) => ShowForm(null, formType, false, false, SplashFormStartPosition.Default);

        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            if (current == null) { if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("No wait form is shown."); return; }
            var f = current; current = null; Default = null;
            Action close = () => { f.Close(); f.Dispose(); };
            // A form left by a thread that has ended has no handle to invoke on: it is closed here.
            if (f.InvokeRequired && f.IsHandleCreated) f.Invoke(close); else close();
        }

        public static void CloseForm() => CloseForm(true);

        public void SendCommand(Enum cmd, object arg)
        {
            if (current is XtraWaitForm.WaitForm w && !w.IsDisposed)
            {
                if (w.InvokeRequired) w.Invoke(() => w.ProcessCommand(cmd, arg)); else w.ProcessCommand(cmd, arg);
                w.Refresh();
            }
        }
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { PrintLayout, Simple }
    public enum DocumentCapability { Default, Disabled, Enabled, Hidden }
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml }
    public enum RichEditRulerVisibility { Auto, Visible, Hidden }

    public class RichEditBehaviorOptions { public DocumentCapability ShowPopupMenu { get; set; } }
    public class DocumentSaveOptions { public DocumentFormat CurrentFormat { get; set; } }
    public class RulerOptions { public RichEditRulerVisibility Visibility { get; set; } }

    public class RichEditControlOptions
    {
        public RichEditBehaviorOptions Behavior { get; } = new RichEditBehaviorOptions();
        public DocumentSaveOptions DocumentSaveOptions { get; } = new DocumentSaveOptions();
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
    }

    public class SimpleView { public Portable.PortablePadding Padding { get; set; } }
    public class RichEditViews { public SimpleView SimpleView { get; } = new SimpleView(); }

    /// <summary>A rich text view on the WinForms RichTextBox.</summary>
    public class RichEditControl : RichTextBox
    {
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public RichEditViews Views { get; } = new RichEditViews();
        /// <summary>
        /// ActiveViewType and the Options values (popup menu, save format, rulers) are only stored.
        /// RichTextBox has no print layout view and no rulers, so setting them changes nothing
        /// here, unlike the library.
        /// </summary>
        public RichEditViewType ActiveViewType { get; set; }

        public string RtfText
        {
            get => Rtf;
            set
            {
                try { Rtf = value; } catch (ArgumentException) { Text = value; }
                var p = Views.SimpleView.Padding;
                if (p != null) { SelectAll(); SelectionIndent = p.Left; SelectionRightIndent = p.Right; Select(0, 0); }
            }
        }
    }
}

namespace DevExpress.Portable
{
    public class PortablePadding
    {
        public PortablePadding(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}

namespace DevExpress.Export
{
    public enum PasteMode { Default, None, Append, Update }
}

namespace DevExpress.Utils.DragDrop
{
    public enum DragDropActions { None = 0, Copy = 1, Move = 2, Link = 4, All = 7 }
    public enum InsertType { None, Before, After, AsChild }

    public class DragDropBehaviorProperties
    {
        public bool AllowDrop { get; set; } = true;
        public bool AllowDrag { get; set; } = true;
        /// <summary>
        /// InsertIndicatorVisible and PreviewVisible are only stored. No insert line and no drag
        /// preview are ever drawn, even though InsertIndicatorLocation is computed; the library
        /// draws both when these are true.
        /// </summary>
        public bool InsertIndicatorVisible { get; set; } = true;
        public bool PreviewVisible { get; set; } = true;
    }

    /// <summary>What a drag carries: the source control or view, its dragged rows or items, and where it is over.</summary>
    public class DragDropEventArgs : EventArgs
    {
        internal DragEventArgs Inner;
        public DragDropActions Action { get; set; }
        public object Data { get; set; }
        public object Source { get; set; }
        public object Target { get; set; }
        public Point Location { get; set; }
        public InsertType InsertType { get; set; }
        public bool Handled { get; set; }
        internal Keys KeyState { get; set; }
        public Cursor Cursor { get; set; }
        public bool AllowDrop { get; set; } = true;
        public T GetData<T>() where T : class => Data as T;
        public Rectangle InsertIndicatorLocation { get; set; }
        internal int HitIndex = -1;
        internal DragDropBehavior Behavior;

        /// <summary>Applies what the behavior would do by itself: the default action and insert place, or for a drop the default move.</summary>
        public void Default()
        {
            if (Behavior == null) return;
            InsertType = Behavior.InsertAt(Behavior.ToClient(Location), out HitIndex, out var indicator);
            InsertIndicatorLocation = indicator;
            if (Action == DragDropActions.None) Action = DragDropActions.Move;
            if (!(this is DragOverEventArgs) && !(this is DragEnterEventArgs)) { Behavior.DefaultDrop(this); Handled = true; }
        }
    }

    public class DragOverEventArgs : DragDropEventArgs { }
    public class DragEnterEventArgs : DragDropEventArgs { }
    public class EndDragDropEventArgs : DragDropEventArgs { }
    public class BeginDragDropEventArgs : DragDropEventArgs { public bool Cancel { get; set; } }

    public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);
    public delegate void DragOverEventHandler(object sender, DragOverEventArgs e);
    public delegate void DragEnterEventHandler(object sender, DragEnterEventArgs e);
    public delegate void EndDragDropEventHandler(object sender, EndDragDropEventArgs e);
    public delegate void BeginDragDropEventHandler(object sender, BeginDragDropEventArgs e);

    /// <summary>Drag and drop for a grid view, list box or tree list, through the WinForms drag events.
    /// Data is the dragged row handles (grid), items (list) or nodes (tree). Unhandled drops inside one
    /// grid or list move the rows in the data source.</summary>
    public class DragDropBehavior : Behaviors.Behavior
    {
        private Control control;
        private Point downAt;
        private bool mouseDown;

        public DragDropBehaviorProperties Properties { get; } = new DragDropBehaviorProperties();

        public event DragDropEventHandler DragDrop;
        public event DragOverEventHandler DragOver;
        public event DragEnterEventHandler DragEnter;
        public event EndDragDropEventHandler EndDragDrop;
        internal event BeginDragDropEventHandler BeginDragDrop;

        private sealed class Payload { public DragDropBehavior Source; public object Data; }

        internal override void Attach(object target)
        {
            base.Attach(target);
            control = target is XtraGrid.Views.Base.BaseView v ? (Control)v.GridControl?.Grid ?? v.GridControl : target as Control;
            if (control is XtraTreeList.TreeList tl) control = tl.Controls.OfType<TreeView>().FirstOrDefault() ?? (Control)tl;
            if (control == null) return;
            control.AllowDrop = true;
            control.MouseDown += (s, e) => { mouseDown = e.Button == MouseButtons.Left; downAt = e.Location; };
            control.MouseUp += (s, e) => mouseDown = false;
            control.MouseMove += OnMouseMove;
            control.DragEnter += (s, e) => OnDrag(e, true);
            control.DragOver += (s, e) => OnDrag(e, false);
            control.DragDrop += OnDrop;
        }

        private object DraggedData()
        {
            switch (Target)
            {
                case XtraGrid.Views.Base.ColumnView view: return view.GetSelectedRows();
                case ListBox list: return list.SelectedItems.Cast<object>().ToArray();
                case XtraTreeList.TreeList tree: return tree.FocusedNode == null ? new XtraTreeList.Nodes.TreeListNode[0] : new[] { tree.FocusedNode };
                default: return null;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!mouseDown || !Properties.AllowDrag) return;
            if (Math.Abs(e.X - downAt.X) < SystemInformation.DragSize.Width && Math.Abs(e.Y - downAt.Y) < SystemInformation.DragSize.Height) return;
            mouseDown = false;
            if (control is DataGridView g && g.IsCurrentCellInEditMode) return;
            var begin = new BeginDragDropEventArgs { Behavior = this, Source = Target, Data = DraggedData(), Location = control.PointToScreen(e.Location) };
            BeginDragDrop?.Invoke(this, begin);
            if (begin.Cancel || begin.Data == null) return;
            var payload = new Payload { Source = this, Data = begin.Data };
            var result = control.DoDragDrop(new DataObject(typeof(Payload).FullName, payload), DragDropEffects.Move | DragDropEffects.Copy);
            EndDragDrop?.Invoke(this, new EndDragDropEventArgs { Source = Target, Data = payload.Data, Action = (DragDropActions)(int)result, Target = lastTarget });
        }

        private object lastTarget;

        private DragOverEventArgs Args(DragEventArgs e, out Payload payload)
        {
            payload = e.Data.GetDataPresent(typeof(Payload).FullName) ? e.Data.GetData(typeof(Payload).FullName) as Payload : null;
            var screen = new Point(e.X, e.Y);
            var args = new DragOverEventArgs { Inner = e, Behavior = this, Data = payload?.Data, Source = payload?.Source.Target, Target = Target, Location = screen, KeyState = (Keys)e.KeyState, Action = DragDropActions.Move };
            args.InsertType = InsertAt(ToClient(screen), out args.HitIndex, out var indicator);
            args.InsertIndicatorLocation = indicator;
            return args;
        }

        internal Point ToClient(Point screen) => control.PointToClient(screen);

        /// <summary>Before or after the row, item or node under a client point, with the line where the drop would go.</summary>
        internal InsertType InsertAt(Point p, out int index, out Rectangle indicator)
        {
            index = -1; indicator = Rectangle.Empty;
            switch (control)
            {
                case DataGridView g:
                    var hit = g.HitTest(p.X, p.Y);
                    if (hit.RowIndex < 0) { index = g.RowCount; return InsertType.After; }
                    index = hit.RowIndex;
                    var r = g.GetRowDisplayRectangle(hit.RowIndex, false);
                    bool after = p.Y > r.Top + r.Height / 2;
                    indicator = new Rectangle(r.Left, after ? r.Bottom - 1 : r.Top, r.Width, 2);
                    return after ? InsertType.After : InsertType.Before;
                case ListBox l:
                    index = l.IndexFromPoint(p);
                    if (index < 0) { index = l.Items.Count; return InsertType.After; }
                    var b = l.GetItemRectangle(index);
                    bool below = p.Y > b.Top + b.Height / 2;
                    indicator = new Rectangle(b.Left, below ? b.Bottom - 1 : b.Top, b.Width, 2);
                    return below ? InsertType.After : InsertType.Before;
                case TreeView t:
                    var n = t.GetNodeAt(p);
                    if (n != null) indicator = n.Bounds;
                    return n == null ? InsertType.None : InsertType.AsChild;
                default: return InsertType.None;
            }
        }

        private void OnDrag(DragEventArgs e, bool enter)
        {
            var args = Args(e, out var payload);
            if (!Properties.AllowDrop) { e.Effect = DragDropEffects.None; return; }
            if (enter) { var en = new DragEnterEventArgs { Behavior = this, Data = args.Data, Source = args.Source, Target = Target, Location = args.Location, Action = args.Action, InsertType = args.InsertType }; DragEnter?.Invoke(this, en); if (!en.AllowDrop) { e.Effect = DragDropEffects.None; return; } args.Action = en.Action; args.InsertType = en.InsertType; }
            DragOver?.Invoke(this, args);
            if (payload == null && !args.Handled && DragOver == null && DragDrop == null) args.Action = DragDropActions.None;
            e.Effect = args.Action == DragDropActions.None ? DragDropEffects.None : args.Action == DragDropActions.Copy ? DragDropEffects.Copy : DragDropEffects.Move;
            if (args.Cursor != null) control.Cursor = args.Cursor;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            var over = Args(e, out var payload);
            var args = new DragDropEventArgs { Inner = e, Behavior = this, Data = over.Data, Source = over.Source, Target = Target, Location = over.Location, InsertType = over.InsertType, Action = e.Effect == DragDropEffects.Copy ? DragDropActions.Copy : DragDropActions.Move, KeyState = over.KeyState, HitIndex = over.HitIndex };
            if (payload != null) payload.Source.lastTarget = Target;
            DragDrop?.Invoke(this, args);
            if (!args.Handled) DefaultDrop(args);
        }

        internal void DefaultDrop(DragDropEventArgs args)
        {
            if (args.Source != Target) return;
            InsertAt(ToClient(args.Location), out int index, out _);
            MoveWithin(args.Data, index, args.InsertType);
        }

        /// <summary>The default drop inside one grid or list: the dragged rows move to the drop place.</summary>
        private void MoveWithin(object data, int index, InsertType insert)
        {
            if (Target is XtraGrid.Views.Base.ColumnView view && data is int[] handles && view.List is IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                int target = index < 0 ? list.Count : (index >= view.RowCount ? list.Count : view.GetDataSourceRowIndex(index) + (insert == InsertType.After ? 1 : 0));
                var items = handles.Select(view.GetRow).Where(o => o != null).ToList();
                if (items.Count == 0 || items.Any(i => i is System.Data.DataRowView)) return;
                foreach (var item in items) { int at = list.IndexOf(item); if (at < target) target--; list.Remove(item); }
                target = Math.Max(0, Math.Min(target, list.Count));
                foreach (var item in items) list.Insert(target++, item);
                view.RefreshData();
                view.FocusedRowHandle = view.GetRowHandle(list.IndexOf(items[0]));
            }
        }
    }
}

namespace DevExpress.Utils.Behaviors
{
    public abstract class Behavior
    {
        public object Target { get; private set; }
        internal virtual void Attach(object target) { Target = target; }
    }

    /// <summary>Attaches behaviors (drag and drop) to controls and views.</summary>
    public class BehaviorManager : Component, ISupportInitialize
    {
        private readonly List<Behavior> behaviors = new List<Behavior>();
        public BehaviorManager() { }
        public BehaviorManager(IContainer container) : this() { container?.Add(this); }

        public void Attach<T>(object target, Action<T> setup = null) where T : Behavior, new() => Attach(target, setup, null);

        /// <summary>The arguments are those the behavior type's constructor would take; this drag-drop behavior takes none.</summary>
        public void Attach<T>(object target, Action<T> setup, object[] args) where T : Behavior, new()
        {
            var b = new T();
            setup?.Invoke(b);
            b.Attach(target);
            behaviors.Add(b);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

// Namespaces that the parts import without using a type from them.
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Container { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.StyleFormatConditions { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Command { internal static class NamespaceMarker { } }
namespace DevExpress.XtraLayout { internal static class NamespaceMarker { } }
namespace DevExpress.XtraLayout.Converter { internal static class NamespaceMarker { } }
namespace DevExpress.XtraDataLayout { internal static class NamespaceMarker { } }
namespace DevExpress.XtraVerticalGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraVerticalGrid.Rows { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting.Preview { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting.BarCode.Native { internal static class NamespaceMarker { } }
namespace DevExpress.XtraReports.UI { internal static class NamespaceMarker { } }
namespace DevExpress.Office.Services { internal static class NamespaceMarker { } }
namespace DevExpress.Office.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.Services { internal static class NamespaceMarker { } }
namespace DevExpress.Docs { internal static class NamespaceMarker { } }
namespace DevExpress.DashboardWeb { internal static class NamespaceMarker { } }
namespace DevExpress.CodeParser { internal static class NamespaceMarker { } }
namespace DevExpress.Pdf.Native { internal static class NamespaceMarker { } }
namespace DevExpress.Pdf.Drawing { internal static class NamespaceMarker { } }
