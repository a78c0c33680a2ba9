// Stands in for DevExpress.XtraBars (BarManager, Bar, bar items, PopupMenu, dock controls, alert
// windows). A Bar is shown as a WinForms ToolStrip inside its dock control (the standalone one or
// the BarDockControl on its side); a PopupMenu is a ContextMenuStrip. Each BarItem makes one
// ToolStripItem per link and keeps them in step with its caption, image, visibility and state;
// clicking one raises the item's and the manager's ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Setting an item's caption, hint, enabled state, visibility or image calls Refresh, which
    /// reapplies that state to each ToolStripItem still linked to the item; disposing a
    /// ToolStripItem drops its link. A change to a bar's LinksPersistInfo, to the Bars collection,
    /// to a bar's standalone dock control or to the manager's Form calls BarManager.Build. Build
    /// does nothing while there are more BeginInit or BeginUpdate calls than matching End calls.
    /// Otherwise it disposes and refills every bar's strip, then moves the strip into its host.
    /// Sub-menus refill their drop-downs whenever their own link list changes, and pop-up menus
    /// build a fresh ContextMenuStrip on each ShowPopup that BeforePopup does not cancel.
    /// </summary>
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarCanDockStyle { None = 0, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarDockControlBorder { None, Top, Bottom, Left, Right }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarItemImageToTextAlignment { None, BeforeText }
    public enum BarItemLinkAlignment { Default, Left, Right, Far = Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing }
    public enum BarLinkUserDefines { None = 0, Caption = 1, PaintStyle = 2, Width = 4, KeyTip = 8 }
    public enum BarStaticItemSize { None, Content, Spring }

    public class BarItemImageOptions : XtraEditors.ImageOptions { }

    public class BarItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
    }

    public class BarOptions
    {
        public bool AllowCollapse { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawBorder { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool DrawSizeGrip { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ListItemClickEventArgs : EventArgs
    {
        public ListItemClickEventArgs(BarListItem item, int index) { Item = item; Index = index; }
        public BarListItem Item { get; }
        public int Index { get; }
    }

    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    /// <summary>One place an item is shown (a bar, a menu or a sub-menu), with its ToolStripItem.</summary>
    public class BarItemLink
    {
        private bool beginGroup;
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        /// <summary>A pop-up menu's link starts a group in the menu as its persist info does.</summary>
        public bool BeginGroup { get => beginGroup; set { beginGroup = value; if (Persist != null) Persist.BeginGroup = value; } }
        internal LinkPersistInfo Persist { get; set; }
        public string Caption => Item.Caption;
        internal ToolStripItem ToolStripItem { get; set; }
        public void Focus() => ToolStripItem?.Select();
    }

    public class BarItemLinkCollection : List<BarItemLink> { }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed, int width)
            : this(item, beginGroup) { UserCaption = caption; Visible = visible; Width = width; }
        /// <summary>
        /// The glyph, paint style and key tip arguments are discarded here, while the DevExpress
        /// class keeps them for the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed, int width, Image glyph, BarItemPaintStyle paintStyle, string keyTip, string dropDownKeyTip)
            : this(userDefine, item, caption, beginGroup, visible, mostRecentlyUsed, width) { }
        public BarItem Item { get; }
        public bool BeginGroup { get; internal set; }
        internal string UserCaption { get; }
        public bool Visible { get; } = true;
        public int Width { get; }
    }

    /// <summary>The items linked into a bar or menu.</summary>
    public class LinksInfo : List<LinkPersistInfo>
    {
        internal event EventHandler Changed;
        public new void AddRange(IEnumerable<LinkPersistInfo> links) { base.AddRange(links); Changed?.Invoke(this, EventArgs.Empty); }
        public void AddRange(LinkPersistInfo[] links) { base.AddRange(links); Changed?.Invoke(this, EventArgs.Empty); }
        public new void Add(LinkPersistInfo link) { base.Add(link); Changed?.Invoke(this, EventArgs.Empty); }
        public new void Clear() { base.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Base of bar items: keeps its ToolStripItems in step with its state.</summary>
    public class BarItem : Component
    {
        private string caption;
        private bool enabled = true;
        private BarItemVisibility visibility;
        private string hint;
        private BarManager manager;

        public BarItem() { ImageOptions.Changed += (s, e) => Refresh(); }

        public BarManager Manager
        {
            get => manager;
            set { manager = value; if (value != null && !value.Items.Contains(this)) value.Items.Add(this); }
        }

        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public string Description { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemImageToTextAlignment ImageToTextAlignment { get; set; }
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();
        public BarItemLinkCollection Links { get; } = new BarItemLinkCollection();
        public XtraEditors.Controls.BorderStyles Border { get; set; }

        public string Caption { get => caption; set { caption = value; Refresh(); } }
        public string Hint { get => hint; set { hint = value; Refresh(); } }
        public bool Enabled { get => enabled; set { enabled = value; Refresh(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Refresh(); } }

        public event ItemClickEventHandler ItemClick;

        internal virtual void PerformClick(BarItemLink link)
        {
            if (!enabled) return;
            var e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            manager?.RaiseItemClick(e);
        }

        /// <summary>Makes the ToolStripItem that shows this item in a bar (inMenu false) or a menu.</summary>
        internal ToolStripItem CreateLink(bool inMenu, bool beginGroup)
        {
            var link = new BarItemLink(this, beginGroup);
            var tsi = CreateToolStripItem(inMenu, link);
            tsi.Tag = link;
            link.ToolStripItem = tsi;
            Links.Add(link);
            tsi.Disposed += (s, e) => Links.Remove(link);
            Update(tsi, inMenu);
            return tsi;
        }

        protected virtual ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link)
        {
            ToolStripItem tsi = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            tsi.Click += (s, e) => PerformClick(link);
            return tsi;
        }

        internal void Refresh()
        {
            foreach (var l in Links.ToList()) if (l.ToolStripItem != null) Update(l.ToolStripItem, l.ToolStripItem.OwnerItem != null || l.ToolStripItem.Owner is ToolStripDropDown);
        }

        protected virtual void Update(ToolStripItem tsi, bool inMenu)
        {
            tsi.Text = caption;
            tsi.ToolTipText = hint ?? string.Empty;
            tsi.Enabled = enabled;
            tsi.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
            tsi.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            var image = ImageOptions.GetImage() ?? ImageListHelper.GetImage(manager?.Images, ImageOptions.ImageIndex);
            tsi.Image = image;
            tsi.DisplayStyle = image == null || PaintStyle == BarItemPaintStyle.Caption || (PaintStyle == BarItemPaintStyle.CaptionInMenu && inMenu) ? ToolStripItemDisplayStyle.Text
                : PaintStyle == BarItemPaintStyle.CaptionGlyph || inMenu ? ToolStripItemDisplayStyle.ImageAndText
                : string.IsNullOrEmpty(caption) ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            if (ItemAppearance.Normal.Options.UseBackColor) tsi.BackColor = ItemAppearance.Normal.BackColor;
        }
    }

    /// <summary>A button; a check style toggles Down, a drop-down style opens its DropDownControl.</summary>
    public class BarButtonItem : BarItem
    {
        private bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageOptions.ImageIndex = imageIndex; }

        public BarButtonStyle ButtonStyle { get; set; }
        public bool ActAsDropDown { get; set; }
        public PopupControl DropDownControl { get; set; }
        public int GroupIndex { get; set; }

        public bool Down
        {
            get => down;
            set { if (down == value) return; down = value; Refresh(); }
        }

        protected override ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link)
        {
            bool dropDown = (ButtonStyle == BarButtonStyle.DropDown || ButtonStyle == BarButtonStyle.CheckDropDown) && DropDownControl != null;
            if (dropDown && !inMenu)
            {
                var split = new ToolStripSplitButton();
                split.ButtonClick += (s, e) => { if (ActAsDropDown) ShowDropDown(split); else Click(link); };
                split.DropDownOpening += (s, e) => ShowDropDown(split);
                split.DropDown = new ToolStripDropDownMenu();
                return split;
            }
            var tsi = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            tsi.Click += (s, e) => Click(link);
            return tsi;
        }

        private void ShowDropDown(ToolStripItem owner)
        {
            if (DropDownControl is PopupMenu pm && owner.Owner != null)
                pm.ShowPopup(owner.Owner.PointToScreen(new Point(owner.Bounds.Left, owner.Bounds.Bottom)));
        }

        private void Click(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
            {
                if (!down || GroupIndex == 0) Down = !down;
                if (down && GroupIndex != 0 && Manager != null)
                    foreach (var other in Manager.Items.OfType<BarButtonItem>().Where(b => b != this && b.GroupIndex == GroupIndex)) other.Down = false;
            }
            PerformClick(link);
        }

        protected override void Update(ToolStripItem tsi, bool inMenu)
        {
            base.Update(tsi, inMenu);
            if (tsi is ToolStripButton b) b.Checked = down;
            if (tsi is ToolStripMenuItem m) m.Checked = down;
        }
    }

    public class BarCheckItem : BarItem
    {
        private bool isChecked;
        public event ItemClickEventHandler CheckedChanged;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; Refresh(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, Links.FirstOrDefault())); }
        }

        internal override void PerformClick(BarItemLink link)
        {
            if (Enabled) Checked = !isChecked;
            base.PerformClick(link);
        }

        protected override void Update(ToolStripItem tsi, bool inMenu)
        {
            base.Update(tsi, inMenu);
            if (tsi is ToolStripButton b) b.Checked = isChecked;
            if (tsi is ToolStripMenuItem m) m.Checked = isChecked;
        }
    }

    /// <summary>Text in a bar.</summary>
    public class BarStaticItem : BarItem
    {
        public BarStaticItemSize AutoSize { get; set; }
        /// <summary>
        /// Width and TextAlignment are stored but never applied to the label in this stub, whereas
        /// DevExpress uses them to size the item and align its text.
        /// </summary>
        public int Width { get; set; }
        public StringAlignment TextAlignment { get; set; }

        protected override ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link)
        {
            var label = new ToolStripStatusLabel();
            if (AutoSize == BarStaticItemSize.Spring) label.Spring = true;
            label.Click += (s, e) => PerformClick(link);
            return label;
        }
    }

    /// <summary>A header line in a menu.</summary>
    public class BarHeaderItem : BarItem
    {
        protected override ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link) =>
            new ToolStripLabel { Font = new Font(Control.DefaultFont, FontStyle.Bold), Enabled = false };
    }

    /// <summary>A sub-menu: a drop-down of its linked items.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { LinksPersistInfo.Changed += (s, e) => RebuildDropDowns(); }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        /// <summary>
        /// Gives a new, empty collection on each read in this stub, unlike DevExpress, where
        /// ItemLinks holds the sub-menu's links.
        /// </summary>
        public BarItemLinkCollection ItemLinks => new BarItemLinkCollection();
        public event EventHandler Popup;

        public BarItemLink AddItem(BarItem item) { LinksPersistInfo.Add(new LinkPersistInfo(item)); return item.Links.LastOrDefault(); }

        protected override ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link)
        {
            ToolStripDropDownItem tsi = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
            tsi.DropDownOpening += (s, e) => { Popup?.Invoke(this, EventArgs.Empty); PerformClick(link); };
            BarManager.FillItems(tsi.DropDownItems, LinksPersistInfo, true);
            return tsi;
        }

        private void RebuildDropDowns()
        {
            foreach (var l in Links.ToList())
                if (l.ToolStripItem is ToolStripDropDownItem d) { d.DropDownItems.Clear(); BarManager.FillItems(d.DropDownItems, LinksPersistInfo, true); }
        }
    }

    /// <summary>An editor in a bar: the repository item's editor, hosted in the ToolStrip.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;
        private RepositoryItem edit;
        public RepositoryItem Edit { get => edit; set { edit = value; } }
        public int EditWidth { get; set; } = 100;
        public Size Size { get; set; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (var l in Links) if (l.ToolStripItem is ToolStripControlHost h && h.Control is BaseEdit be && !Equals(be.EditValue, value)) be.EditValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link)
        {
            var editor = RepositoryEditors.Create(edit);
            editor.EditValue = editValue;
            int width = Size.Width > 0 ? Size.Width : EditWidth;
            editor.Width = width;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            return new ToolStripControlHost(editor) { AutoSize = false, Width = width, Height = Math.Max(20, editor.Height) };
        }

        protected override void Update(ToolStripItem tsi, bool inMenu)
        {
            tsi.Enabled = Enabled;
            tsi.Visible = Visibility != BarItemVisibility.Never;
            tsi.ToolTipText = Hint ?? string.Empty;
            tsi.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }
    }

    /// <summary>A list of strings shown as menu items; clicking one sets ItemIndex.</summary>
    public class BarListItem : BarItem
    {
        private int itemIndex = -1;
        public BarListItemStrings Strings { get; } = new BarListItemStrings();
        public bool ShowChecks { get; set; }
        public event ListItemClickEventHandler ListItemClick;

        public int ItemIndex
        {
            get => itemIndex;
            set { itemIndex = value; Refresh(); }
        }

        protected override ToolStripItem CreateToolStripItem(bool inMenu, BarItemLink link)
        {
            ToolStripDropDownItem tsi = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
            tsi.DropDownOpening += (s, e) =>
            {
                tsi.DropDownItems.Clear();
                for (int i = 0; i < Strings.Count; i++)
                {
                    int index = i;
                    var mi = new ToolStripMenuItem(Strings[i]?.ToString()) { Checked = ShowChecks && i == itemIndex };
                    mi.Click += (s2, e2) => { ItemIndex = index; ListItemClick?.Invoke(this, new ListItemClickEventArgs(this, index)); PerformClick(link); };
                    tsi.DropDownItems.Add(mi);
                }
            };
            tsi.DropDownItems.Add(new ToolStripMenuItem());
            return tsi;
        }
    }

    public class BarListItemStrings : List<object>
    {
        public void AddRange(object[] items) => base.AddRange(items);
    }

    /// <summary>Makes the editor that shows a repository item in a bar.</summary>
    internal static class RepositoryEditors
    {
        public static BaseEdit Create(RepositoryItem item)
        {
            BaseEdit editor;
            switch (item)
            {
                case RepositoryItemComboBox _: editor = new ComboBoxEdit(); break;
                case RepositoryItemSpinEdit _: editor = new SpinEdit(); break;
                case RepositoryItemColorPickEdit _: editor = new ColorPickEdit(); break;
                case RepositoryItemCheckedComboBoxEdit _: editor = new CheckedComboBoxEdit(); break;
                case RepositoryItemButtonEdit _: editor = new ButtonEdit(); break;
                case RepositoryItemMemoEdit _: editor = new MemoEdit(); break;
                case RepositoryItemTextEdit _: editor = new TextEdit(); break;
                case RepositoryItemCheckEdit _: editor = new CheckEdit(); break;
                case RepositoryItemRadioGroup _: editor = new RadioGroup(); break;
                case RepositoryItemPictureEdit _: editor = new PictureEdit(); break;
                default: editor = new TextEdit(); break;
            }
            if (item != null) editor.UseProperties(item);
            return editor;
        }
    }

    /// <summary>A toolbar of a BarManager.</summary>
    public class Bar
    {
        private StandaloneBarDockControl standalone;
        internal ToolStrip Strip;

        public Bar() { LinksPersistInfo.Changed += (s, e) => Manager?.Build(); }
        public Bar(BarManager manager) : this() { Manager = manager; }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public int BarItemVertIndent { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public bool Visible { get; set; } = true;
        /// <summary>
        /// Gives a new, empty collection on each read in this stub, unlike DevExpress, where
        /// ItemLinks holds the bar's links.
        /// </summary>
        public BarItemLinkCollection ItemLinks => new BarItemLinkCollection();

        public StandaloneBarDockControl StandaloneBarDockControl
        {
            get => standalone;
            set { standalone = value; Manager?.Build(); }
        }

        public BarItemLink AddItem(BarItem item) { LinksPersistInfo.Add(new LinkPersistInfo(item)); return item.Links.LastOrDefault(); }
    }

    public class Bars : List<Bar>
    {
        private readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public new void Add(Bar bar) { bar.Manager = manager; base.Add(bar); manager.Build(); }
        public void AddRange(Bar[] bars) { foreach (var b in bars) { b.Manager = manager; base.Add(b); } manager.Build(); }
    }

    public class BarItems : List<BarItem>
    {
        private readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public new void Add(BarItem item) { if (Contains(item)) return; base.Add(item); item.Manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
    }

    /// <summary>The bars of a form and the items they show.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private int initializing;
        private Control form;

        public BarManager() { Bars = new Bars(this); Items = new BarItems(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; }
        public BarItems Items { get; }
        public List<Control> DockControls { get; } = new List<Control>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public int MaxItemId { get; set; }
        public object Images { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public ToolTipController ToolTipController { get; set; }

        public event ItemClickEventHandler ItemClick;
        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        public Control Form
        {
            get => form;
            set { form = value; Build(); }
        }

        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            if (control == null) return;
            control.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right && menu != null) menu.ShowPopup(control.PointToScreen(e.Location)); };
        }

        public void ForceInitialize() => Build();
        public void BeginUpdate() => initializing++;
        public void EndUpdate() { if (initializing > 0) initializing--; Build(); }
        public void BeginInit() => initializing++;
        public void EndInit() { if (initializing > 0) initializing--; Build(); }

        /// <summary>Puts each bar's ToolStrip into its dock control.</summary>
        internal void Build()
        {
            if (initializing > 0) return;
            foreach (var bar in Bars)
            {
                Control host = bar.StandaloneBarDockControl;
                if (host == null)
                {
                    var side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
                    host = DockControls.OfType<BarDockControl>().FirstOrDefault(d => d.Dock == side);
                }
                if (bar.Strip == null)
                {
                    bar.Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, CanOverflow = true, RenderMode = ToolStripRenderMode.System, Tag = bar };
                    if (bar.OptionsBar.MultiLine) bar.Strip.LayoutStyle = ToolStripLayoutStyle.Flow;
                }
                bar.Strip.SuspendLayout();
                foreach (ToolStripItem old in bar.Strip.Items.Cast<ToolStripItem>().ToList()) old.Dispose();
                bar.Strip.Items.Clear();
                FillItems(bar.Strip.Items, bar.LinksPersistInfo, false);
                // A ToolStrip lays right-aligned items out from the right edge; adding them in
                // reverse keeps the bar's own left-to-right order.
                var right = bar.Strip.Items.Cast<ToolStripItem>().Where(i => i.Alignment == ToolStripItemAlignment.Right).ToList();
                foreach (var i in right) bar.Strip.Items.Remove(i);
                for (int k = right.Count - 1; k >= 0; k--) bar.Strip.Items.Add(right[k]);
                bar.Strip.ResumeLayout();
                bar.Strip.Visible = bar.Visible;
                if (host != null && bar.Strip.Parent != host)
                {
                    bar.Strip.Parent?.Controls.Remove(bar.Strip);
                    host.Controls.Add(bar.Strip);
                    if (host is BarDockControl dc) dc.FitHeight();
                }
            }
        }

        internal static void FillItems(ToolStripItemCollection target, IEnumerable<LinkPersistInfo> links, bool inMenu)
        {
            foreach (var link in links)
            {
                if (link.Item == null || !link.Visible) continue;
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                var tsi = link.Item.CreateLink(inMenu, link.BeginGroup);
                if (link.Width > 0 && tsi is ToolStripControlHost host) host.Width = link.Width;
                if (!string.IsNullOrEmpty(link.UserCaption) && !(tsi is ToolStripControlHost)) tsi.Text = link.UserCaption;
                target.Add(tsi);
            }
        }
    }

    /// <summary>A strip along a side of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { Height = 0; }
        public BarManager Manager { get; set; }
        public new bool CausesValidation { get => base.CausesValidation; set => base.CausesValidation = value; }
        public BarDockControlBorder Border { get; set; }

        /// <summary>A dock control along the top or bottom is as high as the bars it holds.</summary>
        internal void FitHeight()
        {
            int h = Controls.OfType<ToolStrip>().Where(t => t.Tag is Bar b && b.Visible && t.Items.Count > 0).Sum(t => Math.Max(t.GetPreferredSize(new Size(Math.Max(1, Width), 0)).Height, 25));
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || this is StandaloneBarDockControl) Height = h;
        }
    }

    /// <summary>A dock control placed anywhere on the form, holding the bars that name it.</summary>
    public class StandaloneBarDockControl : BarDockControl
    {
        public bool IsVertical { get; set; }
        public new bool AutoSize { get; set; }
    }

    /// <summary>A drop-down control: base of pop-up menus.</summary>
    public class PopupControl : Component { }

    /// <summary>A pop-up menu of bar items, shown as a ContextMenuStrip.</summary>
    public class PopupMenu : PopupControl, ISupportInitialize
    {
        private ContextMenuStrip strip;

        public PopupMenu() { }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public DefaultBoolean MultiColumn { get; set; }
        public PopupMenuOptionsMultiColumn OptionsMultiColumn { get; } = new PopupMenuOptionsMultiColumn();
        public bool Visible => strip != null && strip.Visible;
        public BarItemLinkCollection ItemLinks { get { var c = new BarItemLinkCollection(); foreach (var l in LinksPersistInfo) c.AddRange(l.Item.Links); return c; } }

        public event CancelEventHandler BeforePopup;

        public BarItemLink AddItem(BarItem item) { var info = new LinkPersistInfo(item); LinksPersistInfo.Add(info); return new BarItemLink(item, false) { Persist = info }; }
        public void AddItems(BarItem[] items) { foreach (var i in items) AddItem(i); }

        public void ShowPopup(Point screenPoint) => ShowPopup(Manager, screenPoint);

        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel) return;
            strip?.Dispose();
            strip = new ContextMenuStrip();
            BarManager.FillItems(strip.Items, LinksPersistInfo, true);
            if (strip.Items.Count > 0) strip.Show(screenPoint);
        }

        public void HidePopup() => strip?.Close();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PopupMenuOptionsMultiColumn { public int ColumnCount { get; set; } = 1; }
}

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormLocation { TopLeft, TopRight, BottomLeft, BottomRight }

    public class AlertInfo
    {
        public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
        public AlertInfo(string caption, string text, Utils.Svg.SvgImage svgImage) : this(caption, text) { SvgImage = svgImage; }
        public AlertInfo(string caption, string text, Image image) : this(caption, text) { Image = image; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public Utils.Svg.SvgImage SvgImage { get; set; }
    }

    public class AlertHtmlElementMouseEventArgs : EventArgs
    {
        public AlertHtmlElementMouseEventArgs(Form form, string elementId) { AlertForm = form; ElementId = elementId; }
        internal Form AlertForm { get; }
        public Form HtmlPopup => AlertForm;
        internal string ElementId { get; }
        public Utils.Html.DxHtmlElement Element => new Utils.Html.DxHtmlElement { Id = ElementId };
    }

    public delegate void AlertHtmlElementMouseEventHandler(object sender, AlertHtmlElementMouseEventArgs e);

    /// <summary>Shows small notification windows in a corner of the screen that close by themselves.</summary>
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) : this() { container?.Add(this); }

        public bool AllowHtmlText { get; set; }
        public int AutoFormDelay { get; set; } = 7000;
        public AlertFormLocation FormLocation { get; set; } = AlertFormLocation.BottomRight;
        public Utils.Html.HtmlTemplate HtmlTemplate { get; } = new Utils.Html.HtmlTemplate();
        public object Images { get; set; }
        public event AlertHtmlElementMouseEventHandler HtmlElementMouseClick;

        public void Show(Form owner, string caption, string text) => Show(owner, caption, text, null);
        public void Show(Form owner, AlertInfo info) => Show(owner, info.Caption, info.Text, info.Image ?? info.SvgImage?.Render(new Size(32, 32)));

        public void Show(Form owner, string caption, string text, Image image)
        {
            var form = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual, Size = new Size(320, 110), Text = caption };
            var pic = new PictureBox { Image = image, Dock = DockStyle.Left, Width = image == null ? 0 : 48, SizeMode = PictureBoxSizeMode.CenterImage };
            // Tags are removed whatever AllowHtmlText holds, so the text is shown plain;
            // DevExpress renders them as formatting when AllowHtmlText is true.
            var label = new Label { Text = StripTags(text), Dock = DockStyle.Fill, Padding = new Padding(6) };
            label.Click += (s, e) => HtmlElementMouseClick?.Invoke(this, new AlertHtmlElementMouseEventArgs(form, "text"));
            form.Controls.Add(label); form.Controls.Add(pic);
            var area = Screen.PrimaryScreen.WorkingArea;
            int x = FormLocation == AlertFormLocation.TopLeft || FormLocation == AlertFormLocation.BottomLeft ? area.Left + 8 : area.Right - form.Width - 8;
            int y = FormLocation == AlertFormLocation.TopLeft || FormLocation == AlertFormLocation.TopRight ? area.Top + 8 : area.Bottom - form.Height - 8;
            form.Location = new Point(x, y);
            var timer = new Timer { Interval = Math.Max(1000, AutoFormDelay) };
            timer.Tick += (s, e) => { timer.Dispose(); form.Close(); };
            form.FormClosed += (s, e) => timer.Dispose();
            form.Show();
            timer.Start();
        }

        private static string StripTags(string text) => text == null ? string.Empty : System.Text.RegularExpressions.Regex.Replace(text, "<[^>]+>", string.Empty);
    }
}
