// Stands in for DevExpress.XtraEditors.Controls and the plain XtraEditors controls (DevExpress.XtraEditors.dll):
// XtraForm on Form, XtraUserControl on UserControl, LabelControl on Label, SimpleButton /
// DropDownButton / CheckButton on Button, PanelControl on Panel, GroupControl on GroupBox,
// SplitContainerControl on SplitContainer, XtraMessageBox on MessageBox.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Combo, Ellipsis, Delete, DropDown, Search, Clear, Separator }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum PaintStyles { Default, Light }
    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }
    public enum CameraMenuItemVisibility { Auto, Always, Never }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum StyleIndeterminate { Inactive, Unchecked, Checked }

    /// <summary>A button of a ButtonEdit; shown as a small WinForms button beside the text.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, object shortcut, AppearanceObject appearance, AppearanceObject appearanceHovered,
            AppearanceObject appearancePressed, AppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, object toolTipAnchor)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible;
            ImageOptions = imageOptions ?? new EditorButtonImageOptions(); ToolTip = toolTip; Tag = tag; SuperTip = superTip;
        }

        private string caption;
        private bool enabled = true, visible = true;
        internal Action Changed;

        public ButtonPredefines Kind { get; set; }
        public string Caption { get => caption; set { caption = value; Changed?.Invoke(); } }
        public int Width { get; set; } = -1;
        public bool Enabled { get => enabled; set { enabled = value; Changed?.Invoke(); } }
        public bool Visible { get => visible; set { visible = value; Changed?.Invoke(); } }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public EditorButtonImageOptions ImageOptions { get; private set; } = new EditorButtonImageOptions();
        public int Index { get; internal set; }

        internal string Glyph
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "×";
                    case ButtonPredefines.Left: return "<";
                    case ButtonPredefines.Right: return ">";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: return "▾";
                    case ButtonPredefines.Search: return "?";
                    default: return "…";
                }
            }
        }
    }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
        public SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public ImageLocation Location { get; set; }
        internal Image GetImage() => Image ?? SvgImage?.Render(SvgImageSize.IsEmpty ? new Size(16, 16) : SvgImageSize);
    }

    public class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        internal event EventHandler Changed;
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); Renumber(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Renumber(); }
        protected override void ClearItems() { base.ClearItems(); Renumber(); }
        private void Renumber()
        {
            for (int i = 0; i < Count; i++) { this[i].Index = i; this[i].Changed = () => Changed?.Invoke(this, EventArgs.Empty); }
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public override string ToString() => Description;
    }

    public class RadioGroupItemCollection : System.Collections.ObjectModel.Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Items.Add(i); OnChanged(); }
        internal int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The items of a combo box; the owning editor rebuilds its list when they change.</summary>
    public class ComboBoxItemCollection : System.Collections.ObjectModel.Collection<object>
    {
        private int updating;
        internal event EventHandler Changed;
        public void AddRange(object[] items) { updating++; foreach (var i in items) Add(i); updating--; OnChanged(); }
        public void AddRange(System.Collections.ICollection items) { updating++; foreach (var i in items) Add(i); updating--; OnChanged(); }
        public void BeginUpdate() => updating++;
        public void EndUpdate() { updating--; OnChanged(); }
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        private void OnChanged() { if (updating == 0) Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, bool isChecked) : this(value) { CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) : this(value) { Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) : this(value, description) { CheckState = checkState; }
        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description ?? Value?.ToString() ?? string.Empty;
    }

    public class CheckedListBoxItemCollection : System.Collections.ObjectModel.Collection<CheckedListBoxItem>
    {
        internal event EventHandler Changed;
        public void AddRange(CheckedListBoxItem[] items) { foreach (var i in items) Items.Add(i); Changed?.Invoke(this, EventArgs.Empty); }
        public List<object> GetCheckedValues() => this.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value).ToList();
        public CheckedListBoxItem Add(object value) { var i = value as CheckedListBoxItem ?? new CheckedListBoxItem(value); base.Add(i); return i; }
        public CheckedListBoxItem Add(object value, bool isChecked) { var i = new CheckedListBoxItem(value, isChecked); base.Add(i); return i; }
        public CheckedListBoxItem Add(object value, string description) { var i = new CheckedListBoxItem(value, description); base.Add(i); return i; }
        protected override void InsertItem(int index, CheckedListBoxItem item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description;
    }

    public class ImageComboBoxItemCollection : List<ImageComboBoxItem>
    {
        public ImageComboBoxItem GetItem(object value) => Find(i => Equals(i.Value, value));
    }

    /// <summary>An image slider: one picture at a time with previous/next arrows.</summary>
    public class ImageSlider : Control, ISupportInitialize
    {
        private readonly PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Button prev = new Button { Text = "<", Dock = DockStyle.Left, Width = 24 };
        private readonly Button next = new Button { Text = ">", Dock = DockStyle.Right, Width = 24 };
        private int current = -1;

        public ImageSlider()
        {
            Controls.Add(picture); Controls.Add(prev); Controls.Add(next);
            prev.Click += (s, e) => { if (current > 0) CurrentImageIndex = current - 1; };
            next.Click += (s, e) => { if (current < Images.Count - 1) CurrentImageIndex = current + 1; };
            Images.Changed += (s, e) => { if (current >= Images.Count || current < 0) CurrentImageIndex = Images.Count > 0 ? 0 : -1; else Show(); };
        }

        public ImageSliderImages Images { get; } = new ImageSliderImages();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        /// <summary>
        /// Both settings are only stored in this stub and never read, so the picture is always
        /// zoomed to fit. The DevExpress slider lays out its image by LayoutMode and draws its
        /// frame by BorderStyle.
        /// </summary>
        public ImageLayoutMode LayoutMode { get; set; }

        public event ImageSliderCurrentImageIndexChangedEventHandler CurrentImageIndexChanged;

        public int CurrentImageIndex
        {
            get => current;
            set
            {
                if (value < -1 || value >= Images.Count) return;
                if (current == value) { Show(); return; }
                current = value;
                Show();
                CurrentImageIndexChanged?.Invoke(this, new ImageSliderCurrentImageIndexChangedEventArgs(value));
            }
        }

        private void Show()
        {
            picture.Image = current >= 0 && current < Images.Count ? Images[current] : null;
            if (!Appearance.BackColor.IsEmpty) picture.BackColor = Appearance.BackColor;
            prev.Enabled = current > 0; next.Enabled = current < Images.Count - 1;
        }

        /// <summary>
        /// These do nothing in this stub, and neither do the matching pairs on PanelControl,
        /// GroupControl and SplitGroupPanel. DevExpress controls put off layout and update work
        /// between BeginInit and EndInit. Here every property takes effect as soon as it is set.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum ImageLayoutMode { Default, Stretch, ZoomInside, Squeeze, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, StretchHorizontal, StretchVertical }

    public class ImageSliderImages : System.Collections.ObjectModel.Collection<Image>
    {
        internal event EventHandler Changed;
        protected override void InsertItem(int index, Image item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ImageSliderCurrentImageIndexChangedEventArgs : EventArgs
    {
        public ImageSliderCurrentImageIndexChangedEventArgs(int index) { CurrentIndex = index; }
        public int CurrentIndex { get; }
    }

    public delegate void ImageSliderCurrentImageIndexChangedEventHandler(object sender, ImageSliderCurrentImageIndexChangedEventArgs e);

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public enum ToolTipAnchor { Default, Object, Cursor }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Controls;

    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum DropDownArrowStyle { Default, Show, Hide }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum FilterEditorViewMode { Visual, Text, VisualAndText }

    /// <summary>Shows the hints that the parts set through the ToolTip properties.</summary>
    internal static class Hints
    {
        private static readonly ToolTip toolTip = new ToolTip();
        public static void Set(Control control, string text) => toolTip.SetToolTip(control, text ?? string.Empty);
    }

    /// <summary>Image settings of a button or bar item; turned into a bitmap when one is set.</summary>
    public class ImageOptions
    {
        private Image image;
        private SvgImage svgImage;
        private Size svgImageSize;
        internal event EventHandler Changed;

        public Image Image { get => image; set { image = value; OnChanged(); } }
        public SvgImage SvgImage { get => svgImage; set { svgImage = value; OnChanged(); } }
        public Size SvgImageSize { get => svgImageSize; set { svgImageSize = value; OnChanged(); } }
        private int imageIndex = -1;
        private string imageKey;
        private object imageList;
        public int ImageIndex { get => imageIndex; set { imageIndex = value; OnChanged(); } }
        public string ImageKey { get => imageKey; set { imageKey = value; OnChanged(); } }
        public object ImageList { get => imageList; set { imageList = value; OnChanged(); } }
        public object Images { get => ImageList; set => ImageList = value; }
        public ImageLocation Location { get; set; }
        public ImageAlignToText ImageToTextAlignment { get; set; }

        internal Image GetImage()
        {
            if (image != null) return image;
            if (svgImage != null) return svgImage.Render(svgImageSize.IsEmpty ? new Size(16, 16) : svgImageSize);
            if (ImageList is ImageList il && !string.IsNullOrEmpty(ImageKey) && il.Images.ContainsKey(ImageKey)) return il.Images[ImageKey];
            return ImageListHelper.GetImage(ImageList, ImageIndex);
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public enum ImageAlignToText { None, LeftCenter, RightCenter, TopCenter, BottomCenter }

    public class SimpleButtonImageOptions : ImageOptions { }

    public class FormIconOptions
    {
        public Image Image { get; set; }
        public Icon Icon { get; set; }
        public SvgImage SvgImage { get; set; }
        public bool ShowIcon { get; set; } = true;
    }

    /// <summary>The form base of the parts' dialogs.</summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions();
        }

        public FormIconOptions IconOptions { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public FormBorderEffect FormBorderEffect { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // Only Icon, or an Image that is a Bitmap, becomes the window icon in this stub, and
            // any failure to convert the bitmap is swallowed. IconOptions.SvgImage and ShowIcon
            // are never read here, although DevExpress forms can take their icon from an SVG
            // image.
            if (IconOptions.Icon != null) Icon = IconOptions.Icon;
            else if (IconOptions.Image is Bitmap bmp) { try { Icon = Icon.FromHandle(bmp.GetHicon()); } catch (Exception) { } }
            base.OnLoad(e);
        }
    }

    public enum FormBorderEffect { Default, None, Shadow }

    public class XtraUserControl : UserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
    }

    public static class WindowsFormsSettings
    {
        public static DefaultBoolean AllowRoundedWindowCorners { get; set; }
        /// <summary>
        /// Both methods have empty bodies in this stub. The DevExpress versions switch the
        /// application to per-monitor DPI awareness and turn on skinned form borders, so calling
        /// them here changes neither scaling nor form painting.
        /// </summary>
        public static void SetPerMonitorDpiAware() { }
        public static void EnableFormSkins() { }
        public static Font DefaultFont { get; set; } = Control.DefaultFont;
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Each overload passes its arguments unchanged to the standard Windows message box and
        /// returns its result. DevExpress shows its own skinned message form instead.
        /// </summary>
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
    }

    /// <summary>Asks for one line of text in a small dialog.</summary>
    public static class XtraInputBox
    {
        public static string Show(string prompt, string title, string defaultResponse)
        {
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(360, 110), MinimizeBox = false, MaximizeBox = false })
            {
                var label = new Label { Text = prompt, Location = new Point(12, 10), AutoSize = true };
                var box = new TextBox { Text = defaultResponse, Location = new Point(12, 34), Width = 336 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 72) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 72) };
                form.Controls.AddRange(new Control[] { label, box, ok, cancel });
                form.AcceptButton = ok; form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? box.Text : null;
            }
        }
    }

    /// <summary>A label; Appearance and AutoSizeMode are applied to the WinForms label.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public new BorderStyles BorderStyle { get; set; }

        private string toolTip;
        public string ToolTip { get => toolTip; set { toolTip = value; Hints.Set(this, value); } }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; FitHeight(); }
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            if (Appearance.TextOptions.HAlignment != HorzAlignment.Default || Appearance.TextOptions.VAlignment != VertAlignment.Default)
            {
                var h = Appearance.TextOptions.HAlignment; var v = Appearance.TextOptions.VAlignment;
                int col = h == HorzAlignment.Center ? 1 : h == HorzAlignment.Far ? 2 : 0;
                int row = v == VertAlignment.Center ? 1 : v == VertAlignment.Bottom ? 2 : 0;
                TextAlign = (ContentAlignment)(1 << (row * 4 + col));
            }
            FitHeight();
        }

        public Size CalcBestSize() => GetPreferredSize(new Size(AutoSizeMode == LabelAutoSizeMode.Vertical ? Width : 0, 0));

        /// <summary>In Vertical mode the label keeps its width and grows to show every wrapped line.</summary>
        private void FitHeight()
        {
            if (autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            var size = TextRenderer.MeasureText(Text ?? string.Empty, Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak);
            int h = size.Height + Padding.Vertical;
            if (Height != h) Height = h;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }
    }

    /// <summary>A button with DevExpress image options.</summary>
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions.Changed += (s, e) => ApplyImage();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public PaintStyles PaintStyle { get; set; }
        public DefaultBoolean ShowFocusRectangle { get; set; }
        public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        /// <summary>
        /// SuperTip is stored but never shown in this stub. Only the plain ToolTip string reaches
        /// the shared WinForms ToolTip through Hints. DevExpress shows the rich super tooltip on
        /// hover.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
        public object MenuManager { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();

        private string toolTip;
        public string ToolTip { get => toolTip; set { toolTip = value; Hints.Set(this, value); } }

        internal void ApplyImage()
        {
            Image = ImageOptions.GetImage();
            switch (ImageOptions.Location)
            {
                case ImageLocation.MiddleCenter: ImageAlign = ContentAlignment.MiddleCenter; TextImageRelation = TextImageRelation.Overlay; break;
                case ImageLocation.MiddleRight: ImageAlign = ContentAlignment.MiddleRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                default: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
            }
        }

        protected override void OnCreateControl()
        {
            if (Image == null) ApplyImage();
            base.OnCreateControl();
        }
    }

    /// <summary>A button with a drop-down part: the arrow at its right edge shows its menu.</summary>
    public class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 16;

        public object DropDownControl { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public bool ActAsDropDown { get; set; }

        private bool ArrowShown => DropDownArrowStyle != DropDownArrowStyle.Hide;

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (!ArrowShown) return;
            int x = Width - ArrowWidth + 4, y = Height / 2 - 2;
            pevent.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 8, y), new Point(x + 4, y + 4) });
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (ArrowShown && mevent.Button == MouseButtons.Left && (ActAsDropDown || mevent.X >= Width - ArrowWidth))
            {
                ShowDropDown();
                return;
            }
            base.OnMouseUp(mevent);
        }

        protected override void OnClick(EventArgs e)
        {
            if (ActAsDropDown) return;
            var p = PointToClient(Control.MousePosition);
            if (ArrowShown && p.X >= Width - ArrowWidth && ClientRectangle.Contains(p)) return;
            base.OnClick(e);
        }

        public void ShowDropDown()
        {
            var at = new Point(0, Height);
            // Only DXPopupMenu and XtraBars.PopupMenu open here. Any other object in
            // DropDownControl, such as a popup control container, is ignored, so a click on the
            // arrow then does nothing. DevExpress also opens those other drop-down kinds.
            switch (DropDownControl)
            {
                case Utils.Menu.DXPopupMenu dx: dx.ShowPopup(this, at); break;
                case XtraBars.PopupMenu pm: pm.ShowPopup(PointToScreen(at)); break;
            }
        }
    }

    /// <summary>A toggle button.</summary>
    public class CheckButton : SimpleButton
    {
        private bool isChecked;
        public event EventHandler CheckedChanged;
        public int GroupIndex { get; set; } = -1;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                if (value && GroupIndex >= 0 && Parent != null)
                    foreach (var other in Parent.Controls.OfType<CheckButton>().Where(b => b != this && b.GroupIndex == GroupIndex)) other.Checked = false;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!isChecked || GroupIndex < 0) Checked = !isChecked;
            base.OnClick(e);
        }
    }

    /// <summary>A panel with DevExpress border styles.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles borderStyle;

        public PanelControl()
        {
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();

        public new BorderStyles BorderStyle
        {
            get => borderStyle;
            // Every value except NoBorder, Default included, maps to a single flat WinForms line
            // in this stub. DevExpress draws Default from the current skin and gives Style3D, Flat
            // and the other styles their own frames.
            set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel with a caption; built on GroupBox.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public GroupControl()
        {
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Stored only. The GroupBox frame is drawn the same whatever value is set, unlike
        /// DevExpress, where NoBorder hides the caption frame.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>One side of a SplitContainerControl; fills the WinForms splitter panel.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        internal Action<int> MinSizeChanged;
        private int minSize = 25;

        public int MinSize { get => minSize; set { minSize = value; MinSizeChanged?.Invoke(value); } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels with a splitter, on the WinForms SplitContainer.</summary>
    public class SplitContainerControl : SplitContainer
    {
        private readonly SplitGroupPanel panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
        private readonly SplitGroupPanel panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
        private int splitterPosition = -1;
        private SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;
        private SplitPanelVisibility panelVisibility;

        public SplitContainerControl()
        {
            base.Panel1.Controls.Add(panel1);
            base.Panel2.Controls.Add(panel2);
            base.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            panel1.MinSizeChanged = v => { try { Panel1MinSize = v; } catch (Exception) { } };
            panel2.MinSizeChanged = v => { try { Panel2MinSize = v; } catch (Exception) { } };
            base.SplitterMoved += (s, e) => { splitterPosition = ReadPosition(); };
        }

        public new SplitGroupPanel Panel1 => panel1;
        public new SplitGroupPanel Panel2 => panel2;
        public DefaultBoolean ShowSplitGlyph { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>True lays the panels side by side.</summary>
        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplyPosition(); }
        }

        public new SplitFixedPanel FixedPanel
        {
            get => fixedPanel;
            set
            {
                fixedPanel = value;
                base.FixedPanel = value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : System.Windows.Forms.FixedPanel.None;
            }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get => panelVisibility;
            set { panelVisibility = value; Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }

        private int Extent => Horizontal ? Width : Height;

        /// <summary>The size of the fixed panel (Panel2 when it is the fixed one).</summary>
        public int SplitterPosition
        {
            get => splitterPosition >= 0 ? splitterPosition : ReadPosition();
            set { splitterPosition = value; ApplyPosition(); }
        }

        private int ReadPosition() => fixedPanel == SplitFixedPanel.Panel2 ? Extent - SplitterDistance - SplitterWidth : SplitterDistance;

        private void ApplyPosition()
        {
            if (splitterPosition < 0) return;
            int distance = fixedPanel == SplitFixedPanel.Panel2 ? Extent - splitterPosition - SplitterWidth : splitterPosition;
            try { if (distance > 0 && distance != SplitterDistance) SplitterDistance = distance; } catch (Exception) { }
        }

        public Rectangle SplitterBounds => SplitterRectangle;

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplyPosition();
        }
    }
}
