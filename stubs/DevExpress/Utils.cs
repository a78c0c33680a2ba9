// Stands in for DevExpress.Utils (DevExpress.Utils.dll): appearance objects, tool tips, image
// collections, menus and the small enums that the parts' designer code sets. Built on WinForms:
// ToolTipController shows a System.Windows.Forms.ToolTip, DXPopupMenu shows a ContextMenuStrip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, NoWrap, Wrap }
    public enum Trimming { Default, None, Word, EllipsisCharacter }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftCenter, RightCenter, Fixed }
    public enum ToolTipType { Default, Standard, SuperTip }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning }

    /// <summary>Options saying which appearance values are in force.</summary>
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        internal bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    /// <summary>Colours, font and text options; a control that owns one applies it when it changes.</summary>
    public class AppearanceObject
    {
        private Color backColor, foreColor, borderColor, backColor2;
        private Font font;

        internal event EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Options.UseBorderColor = true; OnChanged(); } }
        public Font Font { get => font ?? Control.DefaultFont; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        /// <summary>
        /// FontStyleDelta is only stored here: the Font getter, DrawString and ApplyTo never add it
        /// to the font, and SuperToolTip reads only its Bold flag. In DevExpress the delta changes
        /// the font that the appearance draws with.
        /// </summary>
        public FontStyle FontStyleDelta { get; set; }

        internal Color GetForeColor() => foreColor.IsEmpty ? SystemColors.ControlText : foreColor;

        /// <summary>
        /// Assign leaves out BorderColor, Options.UseBorderColor and FontStyleDelta, so the target
        /// keeps its own values for these. DevExpress's Assign copies every appearance setting.
        /// </summary>
        public void Assign(AppearanceObject other)
        {
            if (other == null) return;
            backColor = other.backColor; foreColor = other.foreColor; borderColor = other.borderColor; font = other.font;
            Options.UseFont = other.Options.UseFont; Options.UseForeColor = other.Options.UseForeColor;
            Options.UseBackColor = other.Options.UseBackColor; Options.UseTextOptions = other.Options.UseTextOptions;
            TextOptions.HAlignment = other.TextOptions.HAlignment; TextOptions.VAlignment = other.TextOptions.VAlignment;
            TextOptions.WordWrap = other.TextOptions.WordWrap; TextOptions.Trimming = other.TextOptions.Trimming;
            OnChanged();
        }

        public StringFormat GetStringFormat()
        {
            var sf = new StringFormat();
            sf.Alignment = ToAlignment(TextOptions.HAlignment);
            sf.LineAlignment = TextOptions.VAlignment == VertAlignment.Top ? StringAlignment.Near
                : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (TextOptions.WordWrap != WordWrap.Wrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
            if (TextOptions.Trimming == Trimming.EllipsisCharacter) sf.Trimming = StringTrimming.EllipsisCharacter;
            return sf;
        }

        internal static StringAlignment ToAlignment(HorzAlignment a) =>
            a == HorzAlignment.Center ? StringAlignment.Center : a == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            using (var b = new SolidBrush(backColor.IsEmpty ? SystemColors.Window : backColor))
                cache.Graphics.FillRectangle(b, bounds);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            using (var b = new SolidBrush(GetForeColor()))
            using (var sf = GetStringFormat())
                cache.Graphics.DrawString(text ?? string.Empty, Font, b, bounds, sf);
        }

        /// <summary>Copies the values in force onto a WinForms control.</summary>
        internal void ApplyTo(Control c)
        {
            if (font != null) c.Font = font;
            if (!foreColor.IsEmpty) c.ForeColor = foreColor;
            if (!backColor.IsEmpty && Options.UseBackColor) { try { c.BackColor = backColor; } catch (ArgumentException) { } }
        }

        internal void ApplyTo(DataGridViewCellStyle s)
        {
            if (font != null) s.Font = font;
            if (!foreColor.IsEmpty) s.ForeColor = foreColor;
            if (!backColor.IsEmpty) s.BackColor = backColor;
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class AppearanceObjectEx : AppearanceObject { }
    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>Display format: a .NET format string applied to values.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;
        public FormatType FormatType { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            if (string.IsNullOrEmpty(FormatString) || !(value is IFormattable f)) return value.ToString();
            return FormatString.Contains("{") ? string.Format(FormatString, value) : f.ToString(FormatString, null);
        }
    }

    public class ToolTipItemImageOptions
    {
        public Image Image { get; set; }
        public Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }

        /// <summary>The size the picture has: the bitmap's, or the SVG's own size.</summary>
        public Size GetImageSize()
        {
            if (Image != null) return Image.Size;
            if (SvgImage != null) return new Size((int)Math.Round(SvgImage.Width), (int)Math.Round(SvgImage.Height));
            return Size.Empty;
        }

        internal Image GetImage() => Image ?? SvgImage?.Render(SvgImageSize.IsEmpty ? GetImageSize() : SvgImageSize);
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
        public ToolTipItemImageOptions ImageOptions { get; } = new ToolTipItemImageOptions();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DefaultBoolean AllowHtmlText { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem { }
    public class ToolTipSeparatorItem : ToolTipItem { }

    public class ToolTipItemCollection : List<ToolTipItem>
    {
        public new ToolTipItem Add(ToolTipItem item) { base.Add(item); return item; }
        public ToolTipItem Add(string text) => Add(new ToolTipItem { Text = text });
    }

    /// <summary>A tool tip made of items (title, text, pictures, separators); drawn item under item.</summary>
    public class SuperToolTip : IDisposable
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public bool AllowHtmlText { get; set; }
        public int MaxWidth { get; set; } = 210;
        public Padding Padding { get; set; }
        public override string ToString() => string.Join(Environment.NewLine, Items.Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => StripTags(i.Text)));
        /// <summary>
        /// Tags are stripped and only plain text is shown, whatever AllowHtmlText says. DevExpress
        /// draws the HTML formatting when HTML text is allowed.
        /// </summary>
        internal static string StripTags(string text) => System.Text.RegularExpressions.Regex.Replace(text ?? string.Empty, "<[^>]+>", string.Empty);

        /// <summary>Lays out the items: each item's picture, then its text, one under the other.</summary>
        internal Size Measure(Graphics g, Font font) => Layout(g, font, null);

        internal void Draw(Graphics g, Font font, Rectangle bounds) => Layout(g, font, g == null ? null : new Point?(bounds.Location));

        private Size Layout(Graphics g, Font font, Point? origin)
        {
            int x0 = 6 + Padding.Left, y = 6 + Padding.Top, width = 0;
            foreach (var item in Items)
            {
                if (item is ToolTipSeparatorItem) { if (origin.HasValue) g.DrawLine(SystemPens.ControlDark, origin.Value.X + 4, origin.Value.Y + y + 3, origin.Value.X + Math.Max(width, 40), origin.Value.Y + y + 3); y += 8; continue; }
                var image = item.ImageOptions.GetImage();
                if (image != null)
                {
                    if (origin.HasValue) g.DrawImage(image, origin.Value.X + x0, origin.Value.Y + y, image.Width, image.Height);
                    width = Math.Max(width, x0 + image.Width);
                    if (string.IsNullOrEmpty(item.Text)) { y += image.Height + 4; continue; }
                }
                var f = item is ToolTipTitleItem || item.Appearance.FontStyleDelta.HasFlag(FontStyle.Bold) ? new Font(font, FontStyle.Bold) : font;
                string text = StripTags(item.Text);
                int tx = x0 + (image != null ? image.Width + 6 : 0);
                var size = TextRenderer.MeasureText(g ?? Graphics.FromHwnd(IntPtr.Zero), text, f, new Size(Math.Max(MaxWidth, 50), int.MaxValue), TextFormatFlags.WordBreak);
                if (origin.HasValue) TextRenderer.DrawText(g, text, f, new Rectangle(origin.Value.X + tx, origin.Value.Y + y, size.Width + 2, size.Height), SystemColors.InfoText, TextFormatFlags.WordBreak);
                width = Math.Max(width, tx + size.Width);
                y += Math.Max(size.Height, image?.Height ?? 0) + 4;
            }
            return new Size(width + 8 + Padding.Right, y + 4 + Padding.Bottom);
        }

        public void Dispose() { }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public bool Interval { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point controlMousePosition)
        {
            SelectedControl = control; SelectedObject = selectedObject; Info = info; ControlMousePosition = controlMousePosition;
        }
        public Control SelectedControl { get; }
        public object SelectedObject { get; set; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs() { }
        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public bool Show { get; set; } = true;
        public bool AllowHtmlText { get; set; }
    }

    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    /// <summary>Shows hints over the controls that name it, through a WinForms ToolTip.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip { OwnerDraw = true };
        private readonly HashSet<Control> controls = new HashSet<Control>();
        private object lastObject;
        private SuperToolTip shownSuperTip;

        public ToolTipController()
        {
            toolTip.Popup += (s, e) => { if (shownSuperTip != null) using (var g = e.AssociatedControl?.CreateGraphics()) e.ToolTipSize = shownSuperTip.Measure(g, SystemFonts.StatusFont); };
            toolTip.Draw += (s, e) =>
            {
                if (shownSuperTip == null) { e.DrawBackground(); e.DrawBorder(); e.DrawText(); return; }
                e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
                shownSuperTip.Draw(e.Graphics, SystemFonts.StatusFont, e.Bounds);
            };
        }
        public ToolTipController(IContainer container) : this() { container?.Add(this); }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public event ToolTipControllerBeforeShowEventHandler BeforeShow;
        /// <summary>
        /// HyperlinkClick is never raised in this stub, because hints are plain WinForms tool tips
        /// with no clickable links. DevExpress raises it when a link in an HTML hint is clicked.
        /// </summary>
        public event HyperlinkClickEventHandler HyperlinkClick;
        /// <summary>
        /// KeepWhileHovered, RoundRadius, Rounded, AllowHtmlText, ToolTipType and Appearance are
        /// stored but never read when a hint is shown or drawn. DevExpress applies them to its
        /// hints.
        /// </summary>
        public bool KeepWhileHovered { get; set; }

        public int RoundRadius { get; set; }
        public bool Rounded { get; set; }
        public bool AllowHtmlText { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>Called by the controls that have this controller: asks the handlers what is under the mouse.</summary>
        internal void Attach(Control control)
        {
            if (control == null || !controls.Add(control)) return;
            control.MouseMove += (s, e) => Track(control, e.Location);
            control.MouseLeave += (s, e) => { lastObject = null; toolTip.Hide(control); };
        }

        private void Track(Control control, Point p)
        {
            if (GetActiveObjectInfo == null) return;
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, p);
            GetActiveObjectInfo(this, args);
            if (args.Info == null) { if (lastObject != null) toolTip.Hide(control); lastObject = null; return; }
            if (Equals(args.Info.Object, lastObject)) return;
            lastObject = args.Info.Object;
            var show = new ToolTipControllerShowEventArgs { SelectedControl = control, SelectedObject = args.Info.Object, ToolTip = args.Info.Text ?? args.Info.SuperTip?.ToString(), Title = args.Info.Title, SuperTip = args.Info.SuperTip };
            ShowHint(show, control, new Point(p.X + 12, p.Y + 18));
        }

        private void ShowHint(ToolTipControllerShowEventArgs args, Control control, Point at)
        {
            BeforeShow?.Invoke(this, args);
            if (!args.Show || control == null) return;
            shownSuperTip = args.SuperTip;
            toolTip.ToolTipTitle = args.SuperTip != null ? string.Empty : args.Title ?? string.Empty;
            string text = args.SuperTip != null ? (args.SuperTip.ToString().Length > 0 ? args.SuperTip.ToString() : " ") : SuperToolTip.StripTags(args.ToolTip);
            toolTip.Show(text, control, at);
        }

        public void ShowHint(ToolTipControllerShowEventArgs args)
        {
            var control = args.SelectedControl ?? Form.ActiveForm;
            ShowHint(args, control, control == null ? Point.Empty : control.PointToClient(Control.MousePosition));
        }

        public void ShowHint(ToolTipControllerShowEventArgs args, Point screenPoint)
        {
            var control = args.SelectedControl ?? Form.ActiveForm;
            ShowHint(args, control, control == null ? screenPoint : control.PointToClient(screenPoint));
        }

        /// <summary>Shows the hint for an object under the mouse, through BeforeShow.</summary>
        public void ShowHint(ToolTipControlInfo info)
        {
            var control = Form.ActiveForm?.GetChildAtPoint(Form.ActiveForm.PointToClient(Control.MousePosition)) ?? controls.FirstOrDefault(c => c.ClientRectangle.Contains(c.PointToClient(Control.MousePosition))) ?? Form.ActiveForm;
            control = controls.FirstOrDefault(c => c.Visible && c.ClientRectangle.Contains(c.PointToClient(Control.MousePosition))) ?? control;
            ShowHint(new ToolTipControllerShowEventArgs { SelectedControl = control, SelectedObject = info.Object, ToolTip = info.Text, Title = info.Title, SuperTip = info.SuperTip }, Control.MousePosition + new Size(12, 18));
        }

        public void ShowHint(string text, Point screenPoint) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text }, screenPoint);
        public void ShowHint(string text) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text });
        public void ShowHint(string text, string title, Point screenPoint) => ShowHint(new ToolTipControllerShowEventArgs { ToolTip = text, Title = title }, screenPoint);

        public void HideHint()
        {
            foreach (var c in controls) toolTip.Hide(c);
            if (Form.ActiveForm != null) toolTip.Hide(Form.ActiveForm);
            lastObject = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Images of an ImageCollection, with keys.</summary>
    public class ImageCollectionImages : IEnumerable<Image>
    {
        private readonly List<Image> images = new List<Image>();
        private readonly List<string> keys = new List<string>();

        public int Count => images.Count;
        public Image this[int index] => index >= 0 && index < images.Count ? images[index] : null;
        public Image this[string key] { get { int i = keys.IndexOf(key); return i < 0 ? null : images[i]; } }
        public void Add(Image image) { images.Add(image); keys.Add(string.Empty); }
        public void Add(Image image, string key) { images.Add(image); keys.Add(key ?? string.Empty); }
        public void Insert(int index, Image image, string key)
        {
            index = Math.Max(0, Math.Min(index, images.Count));
            images.Insert(index, image); keys.Insert(index, key ?? string.Empty);
        }
        public void SetKeyName(int index, string name) { if (index >= 0 && index < keys.Count) keys[index] = name; }
        public int IndexOf(string key) => keys.IndexOf(key);
        public void Clear() { images.Clear(); keys.Clear(); }
        public IEnumerator<Image> GetEnumerator() => images.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => images.GetEnumerator();
    }

    /// <summary>Serialized images of an ImageCollection, as designer resources hold them.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) : this() { container?.Add(this); }

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; } = new Size(16, 16);

        public ImageCollectionStreamer ImageStream
        {
            get { var s = new ImageCollectionStreamer(); s.Images.AddRange(Images); return s; }
            set { Images.Clear(); if (value != null) foreach (var i in value.Images) Images.Add(i); }
        }

        public void InsertImage(Image image, string name, Type resourceType, int index, string resourceName) => Images.Insert(index, image, name);
        public void AddImage(Image image) => Images.Add(image);
        public void AddImage(Image image, string key) => Images.Add(image, key);

        /// <summary>The images as a WinForms ImageList, for the controls built on WinForms.</summary>
        internal ImageList ToImageList()
        {
            var list = new ImageList { ImageSize = ImageSize, ColorDepth = ColorDepth.Depth32Bit };
            foreach (var i in Images) if (i != null) list.Images.Add(i);
            return list;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>SVG images with keys; drawn through the Svg package where a control needs a bitmap.</summary>
    public class SvgImageCollection : Component, ISupportInitialize, IEnumerable<Svg.SvgImage>
    {
        private readonly List<Svg.SvgImage> images = new List<Svg.SvgImage>();
        private readonly List<string> keys = new List<string>();

        public SvgImageCollection() { }
        public SvgImageCollection(IContainer container) : this() { container?.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public int Count => images.Count;
        public Svg.SvgImage this[int index] => index >= 0 && index < images.Count ? images[index] : null;
        public Svg.SvgImage this[string key] { get { int i = keys.IndexOf(key); return i < 0 ? null : images[i]; } }
        public IList<string> Keys => keys;

        public void Add(string key, Svg.SvgImage image) { keys.Add(key); images.Add(image); }
        public void Add(string key, object image) => Add(key, image as Svg.SvgImage);
        public void Add(Svg.SvgImage image) { keys.Add(string.Empty); images.Add(image); }
        public int IndexOf(string key) => keys.IndexOf(key);
        public int IndexOf(Svg.SvgImage image) => images.IndexOf(image);
        public void Clear() { images.Clear(); keys.Clear(); }
        public bool ContainsKey(string key) => keys.Contains(key);

        internal Image GetImage(int index) => this[index]?.Render(ImageSize);
        public Image GetImage(string key, Size size) => this[key]?.Render(size);

        internal ImageList ToImageList(Size? size = null)
        {
            var s = size ?? ImageSize;
            var list = new ImageList { ImageSize = s, ColorDepth = ColorDepth.Depth32Bit };
            foreach (var i in images) list.Images.Add(i?.Render(s) ?? new Bitmap(s.Width, s.Height));
            return list;
        }

        public void BeginInit() { }
        public void EndInit() { }
        public IEnumerator<Svg.SvgImage> GetEnumerator() => images.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => images.GetEnumerator();
    }

    /// <summary>Turns the image lists the parts hand to controls into WinForms image lists.</summary>
    internal static class ImageListHelper
    {
        internal static ImageList ToImageList(object images, Size? size = null)
        {
            switch (images)
            {
                case ImageList il: return il;
                case ImageCollection ic: return ic.ToImageList();
                case SvgImageCollection sc: return sc.ToImageList(size);
                default: return null;
            }
        }

        public static Image GetImage(object images, int index)
        {
            if (index < 0) return null;
            switch (images)
            {
                case ImageList il: return index < il.Images.Count ? il.Images[index] : null;
                case ImageCollection ic: return ic.Images[index];
                case SvgImageCollection sc: return sc.GetImage(index);
                default: return null;
            }
        }
    }

    public class ContextButton
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public ContextButtonImageOptionsCollection ImageOptionsCollection { get; } = new ContextButtonImageOptionsCollection();
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public ContextItemAlignment Alignment { get; set; }
    }

    public enum ContextItemAlignment { TopNear, Center }

    public class ContextButtonImageOptionsCollection
    {
        public ContextItemImageOptions ItemNormal { get; } = new ContextItemImageOptions();
    }

    public class ContextItemImageOptions
    {
        public bool UseDefaultImage { get; set; }
        public Svg.SvgImage SvgImage { get; set; }
        public Image Image { get; set; }
    }

    public class ContextItemCollection : List<ContextButton> { }

    public class ThumbnailImageEventArgs : EventArgs
    {
        public ThumbnailImageEventArgs(int dataSourceIndex, Size desiredThumbnailSize) { DataSourceIndex = dataSourceIndex; DesiredThumbnailSize = desiredThumbnailSize; }
        public int DataSourceIndex { get; }
        internal Size DesiredThumbnailSize { get; }
        public Image ThumbnailImage { get; set; }
    }

    public delegate void ThumbnailImageEventHandler(object sender, ThumbnailImageEventArgs e);

    /// <summary>Drawing surface handed to custom-draw handlers.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; }
        private readonly Dictionary<(Color, float), Pen> pens = new Dictionary<(Color, float), Pen>();
        private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

        public Pen GetPen(Color color) => GetPen(color, 1);
        public Pen GetPen(Color color, int width) => GetPen(color, (float)width);
        public Pen GetPen(Color color, float width)
        {
            if (!pens.TryGetValue((color, width), out var p)) pens[(color, width)] = p = new Pen(color, width);
            return p;
        }
        internal Brush GetSolidBrush(Color color)
        {
            if (!brushes.TryGetValue(color, out var b)) brushes[color] = b = new SolidBrush(color);
            return b;
        }
        public void FillRectangle(Brush brush, Rectangle r) => Graphics.FillRectangle(brush, r);
        public void FillRectangle(Color color, Rectangle r) => Graphics.FillRectangle(GetSolidBrush(color), r);
        public void DrawRectangle(Pen pen, Rectangle r) => Graphics.DrawRectangle(pen, r);
        public void DrawRectangle(Rectangle r, Color color, int thickness) => Graphics.DrawRectangle(GetPen(color, thickness), r);
        public void DrawLine(Pen pen, Point a, Point b) => Graphics.DrawLine(pen, a, b);
        public void DrawImage(Image image, Rectangle r) { if (image != null) Graphics.DrawImage(image, r); }
        public void DrawImage(Image image, Point p) { if (image != null) Graphics.DrawImage(image, p); }
        public void DrawImage(Image image, int x, int y) { if (image != null) Graphics.DrawImage(image, x, y); }
        public void DrawString(string s, Font font, Brush brush, Rectangle r, StringFormat sf) => Graphics.DrawString(s, font, brush, r, sf);
        public void DrawString(string s, Font font, Brush brush, Rectangle r) => Graphics.DrawString(s, font, brush, r);
        public void DrawString(string s, Font font, Brush brush, RectangleF r, StringFormat sf) => Graphics.DrawString(s, font, brush, r, sf);
        public void DrawString(string s, Font font, Color color, Rectangle r, StringFormat sf) => Graphics.DrawString(s, font, GetSolidBrush(color), r, sf);
        public void Dispose()
        {
            foreach (var p in pens.Values) p.Dispose();
            foreach (var b in brushes.Values) b.Dispose();
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Pressed = 2, Disabled = 4, Selected = 8 }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item; shown as a ToolStripMenuItem.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public DXMenuItem(string caption, EventHandler click, Svg.SvgImage svgImage) : this(caption, click) { SvgImage = svgImage; }

        public string Caption { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public Image Image { get; set; }
        public Svg.SvgImage SvgImage { get; set; }
        /// <summary>
        /// Shortcut is stored but never passed to the ToolStripMenuItem, so it neither shows nor
        /// fires. DevExpress shows it in the menu and handles it.
        /// </summary>
        public Keys Shortcut { get; set; }

        public event EventHandler Click;

        internal void GenerateClickEvent() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image ?? SvgImage?.Render(new Size(16, 16))) { Enabled = Enabled, Tag = this };
            item.Click += (s, e) => GenerateClickEvent();
            return item;
        }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption) : base(caption) { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption) { Checked = check; Image = image; if (checkedChanged != null) CheckedChanged += checkedChanged; }
        /// <summary>
        /// Setting Checked in code does not raise CheckedChanged here. Only a click on the shown
        /// item raises it. In DevExpress, changing Checked raises CheckedChanged.
        /// </summary>
        public bool Checked { get; set; }
        public event EventHandler CheckedChanged;

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Checked = Checked, CheckOnClick = true, Enabled = Enabled, Tag = this };
            item.Click += (s, e) => { Checked = item.Checked; CheckedChanged?.Invoke(this, EventArgs.Empty); GenerateClickEvent(); };
            return item;
        }
    }

    public class DXMenuItemCollection : List<DXMenuItem>
    {
        public new DXMenuItem Add(DXMenuItem item) { base.Add(item); return item; }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Tag = this };
            DXPopupMenu.Fill(item.DropDownItems, Items);
            return item;
        }
    }

    /// <summary>A pop-up menu of DXMenuItems, shown as a ContextMenuStrip.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public DXPopupMenu(EventHandler beforePopup) { if (beforePopup != null) BeforePopup += beforePopup; }

        public event EventHandler BeforePopup;

        internal static void Fill(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (var i in items)
            {
                if (!i.Visible) continue;
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.CreateToolStripItem());
            }
        }

        public void ShowPopup(Control control, Point point)
        {
            BeforePopup?.Invoke(this, EventArgs.Empty);
            var strip = new ContextMenuStrip();
            Fill(strip.Items, Items);
            if (strip.Items.Count > 0) strip.Show(control, point);
        }
    }

    public interface IDXMenuManager { }

    public static class MenuManagerHelper
    {
        /// <summary>
        /// The lookAndFeel and manager arguments are ignored, and the menu always opens as a plain
        /// ContextMenuStrip. DevExpress shows the menu through the given manager when one is
        /// passed.
        /// </summary>
        public static void ShowMenu(DXPopupMenu menu, object lookAndFeel, IDXMenuManager manager, Control control, Point point) => menu.ShowPopup(control, point);
    }
}

namespace DevExpress.Utils.Extensions
{
    public static class ControlExtensions { }
}

namespace DevExpress.Utils.Design
{
    internal static class DesignNamespace { }
}

namespace DevExpress.Utils.Html
{
    /// <summary>An HTML template for alert windows; kept as text.</summary>
    public class HtmlTemplate : IDisposable
    {
        public HtmlTemplate() { }
        public HtmlTemplate(string template, string styles) { Template = template; Styles = styles; }
        public void Dispose() { }
        public string Template { get; set; }
        internal string Styles { get; set; }
        public void Assign(HtmlTemplate other) { Template = other?.Template; Styles = other?.Styles; }
    }

    public class DxHtmlElement
    {
        public string Id { get; set; }
    }
}

namespace DevExpress.Utils.Text
{
    internal static class TextNamespace { }
}

namespace DevExpress.Utils.Text.Internal
{
    internal static class TextInternalNamespace { }
}

namespace DevExpress.Utils.Animation
{
    public enum WaitingAnimatorType { Default, Bar, Line }
}

namespace DevExpress.Utils.DirectXPaint.Svg
{
    internal static class DirectXSvgNamespace { }
}
