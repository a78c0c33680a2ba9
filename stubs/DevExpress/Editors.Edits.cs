// Stands in for the DevExpress editors (DevExpress.XtraEditors BaseEdit and its descendants) and their
// repository items (DevExpress.XtraEditors.Repository). Each editor hosts the matching WinForms
// control (TextBox, ComboBox, CheckBox, NumericUpDown, PictureBox, RadioButtons) and keeps an
// EditValue that it raises EditValueChanged for, whether the user or the code changes it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings; shared by an editor and by grid columns that use it.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;
        internal BaseEdit OwnerEdit;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public string Name { get; set; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public string NullText { get; set; }
        public bool AllowFocused { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// DisplayFormat is internal in this stub, while DevExpress exposes it publicly on every
        /// repository item.
        /// </summary>
        internal FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        /// <summary>
        /// The firing mode and the delay on the next lines are only stored in this stub, so
        /// EditValueChanged is raised at once on each change. In DevExpress, Buffered mode waits
        /// for the delay to pass before raising it.
        /// </summary>
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public int EditValueChangedDelay { get; set; }
        public object Tag { get; set; }

        public event EventHandler EditValueChanged;

        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);

        public virtual string GetDisplayText(object value) => DisplayFormat.GetDisplayText(value);

        protected void OnPropertiesChanged() => OwnerEdit?.OnPropertiesChanged();

        /// <summary>
        /// BeginUpdate does nothing in this stub, so each property setter called before EndUpdate
        /// still reapplies the settings to the editor at once; EndUpdate then reapplies them one
        /// more time. DevExpress holds these visual updates back until EndUpdate is called.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() => OnPropertiesChanged();
        public void BeginInit() { }
        public void EndInit() => OnPropertiesChanged();
    }

    public class MaskSettings
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void Set(string key, object value) => values[key] = value;
        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
        internal string MaskExpression => Get("mask") as string;
    }

    public class ContextImageOptions
    {
        public Image Image { get; set; }
        public Utils.Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public ContextImageAlignment Alignment { get; set; }
    }

    public enum ContextImageAlignment { Near, Far }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private string nullValuePrompt;
        /// <summary>
        /// The prompt is stored and triggers a property refresh, but no editor in this stub draws
        /// it in an empty box. DevExpress shows the prompt text there while the editor has no
        /// value.
        /// </summary>
        public string NullValuePrompt { get => nullValuePrompt; set { nullValuePrompt = value; OnPropertiesChanged(); } }
        public int MaxLength { get; set; }
        /// <summary>
        /// Mask settings are only read by SpinEdit in this stub, to pick its decimal places. No
        /// editor here restricts or formats input by a mask, as DevExpress editors do.
        /// </summary>
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool UseReadOnlyAppearance { get; set; } = true;
        /// <summary>
        /// The context image is stored but never drawn in this stub, whereas DevExpress shows it
        /// inside the text box.
        /// </summary>
        public ContextImageOptions ContextImageOptions { get; } = new ContextImageOptions();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.Changed += (s, e) => OnPropertiesChanged();
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        internal void RaiseButtonPressed(object sender, EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(sender, e);
            ButtonClick?.Invoke(sender, e);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items.Changed += (s, e) => OnPropertiesChanged();
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();

        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender) => SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);

        public new void BeginUpdate() => Items.BeginUpdate();
        public new void EndUpdate() => Items.EndUpdate();
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public override string GetDisplayText(object value) => Items.GetItem(value)?.Description ?? base.GetDisplayText(value);
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption;
        public string Caption { get => caption; set { caption = value; OnPropertiesChanged(); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public StyleIndeterminate NullStyle { get; set; }
        public event EventHandler CheckedChanged;
        internal void RaiseCheckedChanged(object sender) => CheckedChanged?.Invoke(sender, EventArgs.Empty);

        /// <summary>Reads an edit value as a check state.</summary>
        internal CheckState ToCheckState(object value)
        {
            if (Equals(value, ValueChecked)) return CheckState.Checked;
            if (Equals(value, ValueUnchecked)) return CheckState.Unchecked;
            if (value is bool b) return b ? CheckState.Checked : CheckState.Unchecked;
            if (value == null || value == DBNull.Value)
                return NullStyle == StyleIndeterminate.Checked ? CheckState.Checked : NullStyle == StyleIndeterminate.Unchecked ? CheckState.Unchecked : CheckState.Indeterminate;
            return CheckState.Indeterminate;
        }

        internal object FromCheckState(CheckState state) => state == CheckState.Checked ? ValueChecked : state == CheckState.Unchecked ? ValueUnchecked : null;
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue, maxValue, increment = 1;
        private bool isFloatValue = true;
        public decimal MinValue { get => minValue; set { minValue = value; OnPropertiesChanged(); } }
        public decimal MaxValue { get => maxValue; set { maxValue = value; OnPropertiesChanged(); } }
        public decimal Increment { get => increment; set { increment = value; OnPropertiesChanged(); } }
        public bool IsFloatValue { get => isFloatValue; set { isFloatValue = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars scrollBars = ScrollBars.Vertical;
        private bool wordWrap = true;
        public ScrollBars ScrollBars { get => scrollBars; set { scrollBars = value; OnPropertiesChanged(); } }
        public bool WordWrap { get => wordWrap; set { wordWrap = value; OnPropertiesChanged(); } }
        public int LinesCount { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode sizeMode;
        public PictureSizeMode SizeMode { get => sizeMode; set { sizeMode = value; OnPropertiesChanged(); } }
        public bool ShowMenu { get; set; } = true;
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public DefaultBoolean ShowEditMenuItem { get; set; }
        public DefaultBoolean ShowZoomSubMenu { get; set; }
        public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public System.Drawing.Drawing2D.InterpolationMode PictureInterpolationMode { get; set; }
        public Padding Padding { get; set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private int columns;
        public RepositoryItemRadioGroup()
        {
            Items.Changed += (s, e) => OnPropertiesChanged();
        }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get => columns; set { columns = value; OnPropertiesChanged(); } }
        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender) => SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);
    }

    public class RepositoryItemColorPickEdit : RepositoryItemButtonEdit
    {
        public Color AutomaticColor { get; set; } = Color.Black;
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemButtonEdit
    {
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        /// <summary>
        /// AllowMultiSelect and SelectAllItemVisible are only stored in this stub. Its popup lists
        /// just the items, without the select-all entry that DevExpress adds by default.
        /// </summary>
        public bool AllowMultiSelect { get; set; }
        public bool SelectAllItemVisible { get; set; } = true;
        internal const char SeparatorChar = ',';
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) => base.AddRange(items);
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Base of the editors: a container around one WinForms editor control.</summary>
    public class BaseEdit : Control, ISupportInitialize
    {
        private object editValue;
        private string toolTip;
        protected bool Syncing;
        protected Control Inner;
        private RepositoryItem properties;

        public BaseEdit()
        {
            properties = CreateRepositoryItem();
            properties.OwnerEdit = this;
            Inner = CreateInnerControl();
            if (Inner != null)
            {
                Inner.Dock = DockStyle.Fill;
                Controls.Add(Inner);
                Inner.KeyDown += (s, e) => OnKeyDown(e);
                Inner.KeyUp += (s, e) => OnKeyUp(e);
                Inner.KeyPress += (s, e) => OnKeyPress(e);
                Inner.MouseDown += (s, e) => OnMouseDown(e);
                Inner.MouseUp += (s, e) => OnMouseUp(e);
                Inner.MouseMove += (s, e) => OnMouseMove(e);
                Inner.MouseEnter += (s, e) => OnMouseEnter(e);
                Inner.MouseLeave += (s, e) => OnMouseLeave(e);
                Inner.Click += (s, e) => OnClick(e);
                Inner.DoubleClick += (s, e) => OnDoubleClick(e);
            }
            Size = new Size(100, 20);
        }

        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();
        protected virtual Control CreateInnerControl() => null;

        /// <summary>Takes shared settings (a bar's or a column's repository item) in place of its own.</summary>
        internal void UseProperties(RepositoryItem item)
        {
            if (!properties.GetType().IsInstanceOfType(item)) return;
            properties = item;
            item.OwnerEdit = this;
            OnPropertiesChanged();
        }

        public RepositoryItem Properties => properties;
        public object MenuManager { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public bool ReadOnly { get => properties.ReadOnly; set => properties.ReadOnly = value; }
        public string ToolTip { get => toolTip; set { toolTip = value; Hints.Set(Inner ?? this, value); } }
        private ToolTipController toolTipController;
        public ToolTipController ToolTipController { get => toolTipController; set { toolTipController = value; value?.Attach(Inner ?? this); } }

        public event EventHandler EditValueChanged;

        public virtual object EditValue
        {
            get => editValue;
            set => SetEditValue(value, true);
        }

        /// <summary>Stores a new value, shows it (unless it came from the inner control) and raises the change events.</summary>
        internal bool SetEditValue(object value, bool updateDisplay)
        {
            if (Equals(editValue, value)) { if (updateDisplay) ShowValue(); return false; }
            editValue = value;
            if (updateDisplay) ShowValue();
            OnEditValueChanged();
            return true;
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties.RaiseEditValueChanged(this);
        }

        /// <summary>Shows the edit value in the inner control without raising events back.</summary>
        protected void ShowValue()
        {
            Syncing = true;
            try { UpdateDisplay(); } finally { Syncing = false; }
        }

        protected virtual void UpdateDisplay()
        {
            if (Inner != null) Inner.Text = properties.GetDisplayText(editValue);
        }

        /// <summary>Applies changed properties to the inner control.</summary>
        internal virtual void OnPropertiesChanged()
        {
            if (Inner == null) return;
            properties.Appearance.ApplyTo(Inner);
        }

        public override string Text
        {
            get => Inner != null ? Inner.Text : base.Text;
            set { if (Inner != null) Inner.Text = value; else base.Text = value; }
        }

        public void SelectAll() { if (Inner is TextBoxBase t) t.SelectAll(); }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Inner?.Focus();
        }

        public override Color BackColor { get => base.BackColor; set { base.BackColor = value; if (Inner != null) Inner.BackColor = value; } }

        public void BeginInit() { }
        public void EndInit() { OnPropertiesChanged(); }
    }

    /// <summary>A one-line text editor on a TextBox.</summary>
    public class TextEdit : BaseEdit
    {
        protected TextBox TextBox => Inner as TextBox;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();

        protected override Control CreateInnerControl()
        {
            var box = new TextBox();
            box.TextChanged += (s, e) => { if (!Syncing) SetEditValue(box.Text, false); OnTextChanged(EventArgs.Empty); };
            return box;
        }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (TextBox == null) return;
            TextBox.ReadOnly = Properties.ReadOnly;
            if (Properties.MaxLength > 0) TextBox.MaxLength = Properties.MaxLength;
        }
    }

    /// <summary>A text editor with buttons beside the text.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Padding = Padding.Empty, Margin = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            BuildButtons();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }
        public event ButtonPressedEventHandler ButtonPressed { add => Properties.ButtonPressed += value; remove => Properties.ButtonPressed -= value; }

        /// <summary>The button kinds that the inner control draws itself.</summary>
        protected virtual bool IsOwnButton(EditorButton b) => false;

        internal void PerformClick(EditorButton button) => Properties.RaiseButtonPressed(this, button);

        private void BuildButtons()
        {
            if (buttonPanel == null) return;
            buttonPanel.Controls.Clear();
            foreach (var b in Properties.Buttons)
            {
                if (!b.Visible || IsOwnButton(b)) continue;
                var image = b.ImageOptions.GetImage();
                var btn = new Button { Text = image == null ? b.Glyph : string.Empty, Image = image, Width = b.Width > 0 ? b.Width : 22, Height = Math.Max(18, Height), Enabled = b.Enabled, Tag = b, Margin = Padding.Empty };
                if (!string.IsNullOrEmpty(b.ToolTip)) Hints.Set(btn, b.ToolTip);
                var captured = b;
                btn.Click += (s, e) => OnEditorButtonClick(captured);
                buttonPanel.Controls.Add(btn);
            }
            FitButtons();
        }

        /// <summary>With the text editor hidden the buttons share the whole width, as DevExpress stretches them.</summary>
        private void FitButtons()
        {
            bool stretch = Properties.TextEditStyle == TextEditStyles.HideTextEditor && buttonPanel.Controls.Count > 0;
            buttonPanel.Dock = stretch ? DockStyle.Fill : DockStyle.Right;
            buttonPanel.AutoSize = !stretch;
            if (stretch) foreach (Control c in buttonPanel.Controls) c.Width = Math.Max(18, ClientSize.Width / buttonPanel.Controls.Count);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (buttonPanel != null) FitButtons();
        }

        protected virtual void OnEditorButtonClick(EditorButton button) => PerformClick(button);

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (TextBox != null)
            {
                TextBox.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
                TextBox.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            }
            BuildButtons();
        }
    }

    /// <summary>A combo box editor on a WinForms ComboBox.</summary>
    public class ComboBoxEdit : ButtonEdit
    {
        protected ComboBox ComboBox => Inner as ComboBox;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();

        protected override Control CreateInnerControl()
        {
            var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, IntegralHeight = false };
            box.SelectedIndexChanged += (s, e) =>
            {
                if (Syncing) return;
                SetEditValue(box.SelectedItem, false);
                RaiseSelectedIndexChanged();
            };
            box.TextChanged += (s, e) =>
            {
                if (!Syncing && box.SelectedIndex < 0 && box.DropDownStyle == ComboBoxStyle.DropDown) SetEditValue(box.Text, false);
                OnTextChanged(EventArgs.Empty);
            };
            return box;
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        protected override bool IsOwnButton(EditorButton b) => b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown;

        private void RaiseSelectedIndexChanged()
        {
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public int SelectedIndex
        {
            get => ComboBox.SelectedIndex;
            set
            {
                if (value < -1 || value >= Properties.Items.Count || (value >= 0 && Equals(EditValue, Properties.Items[value]))) return;
                EditValue = value < 0 ? null : Properties.Items[value];
            }
        }

        public object SelectedItem
        {
            get => ComboBox.SelectedItem;
            set => EditValue = value;
        }

        protected override void UpdateDisplay()
        {
            var box = ComboBox;
            int before = box.SelectedIndex;
            int index = EditValue == null ? -1 : box.Items.IndexOf(EditValue);
            box.SelectedIndex = index;
            if (index < 0 && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = Properties.GetDisplayText(EditValue);
            if (before != box.SelectedIndex) RaiseSelectedIndexChanged();
        }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            var box = ComboBox;
            if (box == null) return;
            Syncing = true;
            try
            {
                box.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                box.Enabled = !Properties.ReadOnly || Properties.AllowDropDownWhenReadOnly == DefaultBoolean.True;
                if (!box.Items.Cast<object>().SequenceEqual(Properties.Items))
                {
                    box.BeginUpdate();
                    box.Items.Clear();
                    foreach (var i in Properties.Items) box.Items.Add(i ?? string.Empty);
                    box.EndUpdate();
                    UpdateDisplay();
                }
            }
            finally { Syncing = false; }
        }

        public void ShowPopup() => ComboBox.DroppedDown = true;
    }

    /// <summary>A check box editor.</summary>
    public class CheckEdit : BaseEdit
    {
        private CheckBox CheckBox => (CheckBox)Inner;

        public CheckEdit()
        {
            base.EditValue = Properties.ValueUnchecked;
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();

        protected override Control CreateInnerControl()
        {
            var box = new CheckBox { AutoCheck = true };
            box.CheckStateChanged += (s, e) =>
            {
                if (Syncing) return;
                SetEditValue(Properties.FromCheckState(box.CheckState), false);
            };
            return box;
        }

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public bool Checked
        {
            get => CheckBox.CheckState == CheckState.Checked;
            set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked;
        }

        public CheckState CheckState
        {
            get => CheckBox.CheckState;
            set => EditValue = Properties.FromCheckState(value);
        }

        protected override void UpdateDisplay() => CheckBox.CheckState = Properties.ToCheckState(EditValue);

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            CheckBox.Text = Properties.Caption ?? string.Empty;
            CheckBox.AutoCheck = !Properties.ReadOnly;
        }

        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }
    }

    /// <summary>A group of radio buttons; the edit value is the chosen item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill };
        private int selectedIndex = -1;

        public RadioGroup()
        {
            Controls.Add(table);
            Build();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRadioGroup();

        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

        public event EventHandler SelectedIndexChanged;

        /// <summary>Columns 0 lays the items in one row, or in one column when the group is taller than wide.</summary>
        private int ColumnCount => Properties.Columns > 0 ? Properties.Columns : Height > Width ? 1 : Math.Max(1, Properties.Items.Count);

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (table != null && table.ColumnCount != ColumnCount) Build();
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set { if (value >= -1 && value < Properties.Items.Count) EditValue = value < 0 ? null : Properties.Items[value].Value; }
        }

        private void Build()
        {
            if (table == null) return;
            Syncing = true;
            try
            {
                table.SuspendLayout();
                table.Controls.Clear();
                int count = Properties.Items.Count;
                int columns = ColumnCount;
                int rows = Math.Max(1, (count + columns - 1) / columns);
                table.ColumnCount = columns; table.RowCount = rows;
                table.ColumnStyles.Clear(); table.RowStyles.Clear();
                for (int c = 0; c < columns; c++) table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / columns));
                for (int r = 0; r < rows; r++) table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / rows));
                for (int i = 0; i < count; i++)
                {
                    var item = Properties.Items[i];
                    var rb = new RadioButton { Text = item.Description, Enabled = item.Enabled, AutoSize = true, Tag = i, Anchor = AnchorStyles.Left };
                    int index = i;
                    rb.CheckedChanged += (s, e) => { if (!Syncing && rb.Checked) SetEditValue(Properties.Items[index].Value, false); };
                    table.Controls.Add(rb, i % columns, i / columns);
                }
                table.ResumeLayout();
                UpdateDisplay();
            }
            finally { Syncing = false; }
        }

        protected override void UpdateDisplay()
        {
            if (table == null) return;
            int index = Properties.Items.GetItemIndexByValue(EditValue);
            foreach (RadioButton rb in table.Controls) rb.Checked = (int)rb.Tag == index;
            SetSelectedIndex(index);
        }

        protected override void OnEditValueChanged()
        {
            SetSelectedIndex(Properties.Items.GetItemIndexByValue(EditValue));
            base.OnEditValueChanged();
        }

        private void SetSelectedIndex(int index)
        {
            if (selectedIndex == index) return;
            selectedIndex = index;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }

        internal override void OnPropertiesChanged()
        {
            if (table == null) return;
            if (!Properties.Appearance.BackColor.IsEmpty) table.BackColor = Properties.Appearance.BackColor;
            Build();
        }
    }

    /// <summary>A number editor on a NumericUpDown.</summary>
    public class SpinEdit : BaseEdit
    {
        private NumericUpDown Spin => (NumericUpDown)Inner;

        public SpinEdit()
        {
            base.EditValue = 0m;
            OnPropertiesChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();

        protected override Control CreateInnerControl()
        {
            var spin = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
            spin.ValueChanged += (s, e) => { if (!Syncing) SetEditValue(spin.Value, false); };
            return spin;
        }

        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        public decimal Value
        {
            get => ToDecimal(EditValue);
            set => EditValue = value;
        }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value == null || value == DBNull.Value ? value : ToDecimal(value);
        }

        private static decimal ToDecimal(object value)
        {
            if (value == null || value == DBNull.Value) return 0m;
            try { return Convert.ToDecimal(value, CultureInfo.CurrentCulture); } catch (Exception) { return 0m; }
        }

        protected override void UpdateDisplay()
        {
            var v = ToDecimal(EditValue);
            Spin.Value = Math.Max(Spin.Minimum, Math.Min(Spin.Maximum, v));
        }

        /// <summary>Min and max both 0 means no limits, as in DevExpress.</summary>
        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            var p = Properties;
            bool limited = p.MinValue != 0 || p.MaxValue != 0;
            Syncing = true;
            try
            {
                // When no limits are set, this stub still bounds the box to plus or minus one
                // billion, and UpdateDisplay clamps a larger edit value to that range on screen.
                // DevExpress leaves the value unrestricted when both limits are 0.
                Spin.Minimum = limited ? p.MinValue : -1000000000m;
                Spin.Maximum = limited ? Math.Max(p.MinValue, p.MaxValue) : 1000000000m;
                Spin.Increment = p.Increment;
                Spin.DecimalPlaces = p.IsFloatValue ? Decimals() : 0;
                Spin.ReadOnly = p.ReadOnly;
                UpdateDisplay();
            }
            finally { Syncing = false; }
        }

        /// <summary>Decimal places from the mask or edit format ("f2", "n1", "0.00"); two when none says.</summary>
        private int Decimals()
        {
            string f = (Properties.MaskSettings.MaskExpression ?? Properties.EditFormat.FormatString ?? string.Empty).Trim();
            if (f.Length >= 2 && char.IsLetter(f[0]) && int.TryParse(f.Substring(1), out int n)) return Math.Min(10, n);
            int dot = f.IndexOf('.');
            if (dot >= 0) return f.Length - dot - 1;
            if (f.Length == 1 && "dD".IndexOf(f[0]) >= 0) return 0;
            return 2;
        }
    }

    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();

        protected override Control CreateInnerControl()
        {
            var box = (TextBox)base.CreateInnerControl();
            box.Multiline = true;
            box.AcceptsReturn = true;
            box.ScrollBars = ScrollBars.Vertical;
            return box;
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        public string[] Lines { get => TextBox.Lines; set => TextBox.Lines = value; }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (TextBox == null) return;
            TextBox.ScrollBars = Properties.ScrollBars;
            TextBox.WordWrap = Properties.WordWrap;
            TextBox.BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
        }

        /// <summary>The height that shows every line of the text at the current width.</summary>
        public int CalcAutoHeight()
        {
            var size = TextRenderer.MeasureText(Text + "\n", Font, new Size(Math.Max(1, Width - 8), int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
            return size.Height + 8;
        }
    }

    /// <summary>A picture editor on a PictureBox; the edit value is an Image or its bytes.</summary>
    public class PictureEdit : BaseEdit
    {
        private PictureBox Box => (PictureBox)Inner;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();

        protected override Control CreateInnerControl()
        {
            var box = new PictureBox { SizeMode = PictureBoxSizeMode.Normal };
            box.Paint += (s, e) =>
            {
                if (box.Image == null && !string.IsNullOrEmpty(Properties.NullText))
                    TextRenderer.DrawText(e.Graphics, Properties.NullText, Font, box.ClientRectangle, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            };
            return box;
        }

        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

        public Image Image
        {
            get => EditValue as Image ?? Box.Image;
            set => EditValue = value;
        }

        protected override void UpdateDisplay()
        {
            switch (EditValue)
            {
                case Image img: Box.Image = img; break;
                case byte[] bytes when bytes.Length > 0:
                    try { using (var ms = new MemoryStream(bytes)) Box.Image = new Bitmap(Image.FromStream(ms)); } catch (Exception) { Box.Image = null; }
                    break;
                default: Box.Image = null; break;
            }
            Box.Invalidate();
        }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch: Box.SizeMode = PictureBoxSizeMode.StretchImage; break;
                case PictureSizeMode.Zoom: Box.SizeMode = PictureBoxSizeMode.Zoom; break;
                // Squeeze is mapped to Zoom in this stub, so a small picture is enlarged to fill
                // the box. In DevExpress, Squeeze keeps a picture that fits at its own size and
                // only shrinks larger ones.
                case PictureSizeMode.Squeeze: Box.SizeMode = PictureBoxSizeMode.Zoom; break;
                default: Box.SizeMode = PictureBoxSizeMode.Normal; break;
            }
        }
    }

    /// <summary>A colour editor: the text shows the colour, the button opens the colour dialog.</summary>
    public class ColorPickEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorPickEdit();
        public new RepositoryItemColorPickEdit Properties => (RepositoryItemColorPickEdit)base.Properties;

        public ColorPickEdit()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            if (Properties.Buttons.Count == 0) Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        }

        public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }

        protected override void UpdateDisplay()
        {
            var c = EditValue is Color color ? color : Color.Empty;
            TextBox.Text = c.IsEmpty ? string.Empty : c.IsNamedColor ? c.Name : ColorTranslator.ToHtml(c);
            TextBox.BackColor = c.IsEmpty ? SystemColors.Window : c;
            TextBox.ForeColor = c.GetBrightness() < 0.5f ? Color.White : Color.Black;
        }

        protected override void OnEditorButtonClick(EditorButton button)
        {
            // This stub opens the WinForms colour dialog, where DevExpress drops down its own
            // colour palette. ButtonClick and ButtonPressed are still raised afterwards through
            // the base call.
            using (var dlg = new ColorDialog { Color = EditValue is Color c ? c : Properties.AutomaticColor, FullOpen = true })
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK) EditValue = dlg.Color;
            base.OnEditorButtonClick(button);
        }
    }

    /// <summary>A drop-down of check boxes; the edit value is the checked values joined by the separator.</summary>
    public class CheckedComboBoxEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        public CheckedComboBoxEdit()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        protected override void OnEditorButtonClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
            else base.OnEditorButtonClick(button);
        }

        public void ShowPopup()
        {
            var list = new CheckedListBox { CheckOnClick = true, Width = Math.Max(120, Width), Height = Math.Min(200, 18 * Math.Max(1, Properties.Items.Count) + 4) };
            foreach (var item in Properties.Items) list.Items.Add(item, item.CheckState == CheckState.Checked);
            list.ItemCheck += (s, e) => BeginInvoke(() =>
            {
                for (int i = 0; i < Properties.Items.Count; i++) Properties.Items[i].CheckState = list.GetItemCheckState(i);
                EditValue = string.Join(RepositoryItemCheckedComboBoxEdit.SeparatorChar + " ", Properties.Items.Where(x => x.CheckState == CheckState.Checked).Select(x => x.Value));
            });
            var drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(new ToolStripControlHost(list) { Padding = Padding.Empty, Margin = Padding.Empty });
            drop.Show(this, new Point(0, Height));
        }

        protected override void UpdateDisplay()
        {
            var text = EditValue?.ToString() ?? string.Empty;
            var values = text.Split(new[] { RepositoryItemCheckedComboBoxEdit.SeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToList();
            foreach (var item in Properties.Items) item.CheckState = values.Contains(item.Value?.ToString()) ? CheckState.Checked : CheckState.Unchecked;
            TextBox.Text = text;
        }
    }
}
