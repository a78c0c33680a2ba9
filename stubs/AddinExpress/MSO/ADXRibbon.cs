// Stands in for Add-in Express's ribbon components (AddinExpress.MSO.ADXRibbonTab, ADXRibbonGroup,
// ADXRibbonButton, ADXRibbonSplitButton, ADXRibbonMenu, ADXRibbonGallery, ADXRibbonCheckBox,
// ADXRibbonEditBox, ADXRibbonComboBox, ADXRibbonItem, ADXRibbonDialogBoxLauncher, ADXRibbonSeparator,
// IRibbonControl): they keep the properties the add-in sets, tell the host when one changes, and raise
// their events when the host reports a click, a change or a selection.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    /// <summary>The host ribbons a control appears in.</summary>
    [Flags]
    public enum ADXRibbons
    {
        msrPowerPointPresentation = 1,
        msrVisioDrawing = 2,
        Excel_Ribbon_12 = 4,
        Outlook_Ribbon_12 = 8,
        PowerPoint_Ribbon_12 = msrPowerPointPresentation,
        Visio_Ribbon_12 = msrVisioDrawing,
    }

    public enum ADXRibbonXControlSize
    {
        Regular = 0,
        Large = 1,
        GO_XCONTROL_SIZE_LARGE = Large,
    }

    /// <summary>The control the host hands to a ribbon callback.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonOnActionChange_EventHandler(object sender, IRibbonControl Control, string text);
    public delegate void ADXRibbonOnActionSelected_EventHandler(object sender, IRibbonControl Control, string selectedId, int selectedIndex);
    public delegate void ADXRibbonCreateMenu_EventHandler(object sender, ADXRibbonCreateMenuEventArgs e);

    public class ADXRibbonCreateMenuEventArgs : EventArgs
    {
        public ADXRibbonCreateMenuEventArgs(IRibbonControl control) { Control = control; }
        public IRibbonControl Control { get; }
    }

    public interface IADXRibbonComponent
    {
        string Id { get; set; }
        string Caption { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        ADXRibbonControls Controls { get; }
    }

    /// <summary>The child controls of a tab, group, menu or split button, in the order the host shows them.</summary>
    public class ADXRibbonControls : Collection<IADXRibbonComponent>
    {
        private readonly ADXRibbonComponent _owner;
        internal ADXRibbonControls(ADXRibbonComponent owner) { _owner = owner; }
        protected override void InsertItem(int index, IADXRibbonComponent item) { base.InsertItem(index, item); _owner.OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); _owner.OnChanged(); }
    }

    /// <summary>The items of a gallery or combo box.</summary>
    public class ADXRibbonItems : Collection<ADXRibbonItem>
    {
        private readonly ADXRibbonComponent _owner;
        internal ADXRibbonItems(ADXRibbonComponent owner) { _owner = owner; }
        protected override void InsertItem(int index, ADXRibbonItem item) { base.InsertItem(index, item); _owner.OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); _owner.OnChanged(); }
    }

    public abstract class ADXRibbonComponent : Component, IADXRibbonComponent, IRibbonControl
    {
        private string _caption, _screenTip;
        private bool _visible = true, _enabled = true;
        private int _image = -1;
        private ImageList _imageList;

        protected ADXRibbonComponent(IContainer container)
        {
            container?.Add(this);
            Controls = new ADXRibbonControls(this);
        }

        /// <summary>Raised when a property the host shows changes.</summary>
        public event EventHandler Changed;

        public string Id { get; set; }
        public string Caption { get => _caption; set => Set(ref _caption, value); }
        public bool Visible { get => _visible; set => Set(ref _visible, value); }
        public bool Enabled { get => _enabled; set => Set(ref _enabled, value); }
        public string ScreenTip { get => _screenTip; set => Set(ref _screenTip, value); }
        public string SuperTip { get; set; }
        public int Image { get => _image; set => Set(ref _image, value); }
        public ImageList ImageList { get => _imageList; set => Set(ref _imageList, value); }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public ADXRibbonControls Controls { get; }

        protected void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            OnChanged();
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ADXRibbonTab : ADXRibbonComponent
    {
        public ADXRibbonTab() : this(null) { }
        public ADXRibbonTab(IContainer container) : base(container) { }

        /// <summary>The built-in tab this tab's groups are added to (e.g. "TabHome").</summary>
        public string IdMso { get; set; }

        /// <summary>Raised when the add-in asks the host to bring this tab to the front.</summary>
        public event EventHandler Activated;

        public void Activate()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ADXRibbonGroup : ADXRibbonComponent
    {
        public ADXRibbonGroup() : this(null) { }
        public ADXRibbonGroup(IContainer container) : base(container) { }

        public bool CenterVertically { get; set; }
    }

    public class ADXRibbonSeparator : ADXRibbonComponent
    {
        public ADXRibbonSeparator() : this(null) { }
        public ADXRibbonSeparator(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonComponent
    {
        public ADXRibbonButton() : this(null) { }
        public ADXRibbonButton(IContainer container) : base(container) { }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>The host reports a click on the button.</summary>
        public void Click()
        {
            ADXAddinModule.RunHandler(() => OnClick?.Invoke(this, this, false));
        }
    }

    public class ADXRibbonSplitButton : ADXRibbonComponent
    {
        public ADXRibbonSplitButton() : this(null) { }
        public ADXRibbonSplitButton(IContainer container) : base(container) { }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>The host reports a click on the button part of the split button.</summary>
        public void Click()
        {
            ADXAddinModule.RunHandler(() => OnClick?.Invoke(this, this, false));
        }
    }

    public class ADXRibbonMenu : ADXRibbonComponent
    {
        public ADXRibbonMenu() : this(null) { }
        public ADXRibbonMenu(IContainer container) : base(container) { }

        /// <summary>When set, the host asks for the menu's content (OnCreate) each time it opens the menu.</summary>
        public bool Dynamic { get; set; }

        public event ADXRibbonCreateMenu_EventHandler OnCreate;

        /// <summary>The host is about to open the menu.</summary>
        public void Opening()
        {
            if (Dynamic)
                ADXAddinModule.RunHandler(() => OnCreate?.Invoke(this, new ADXRibbonCreateMenuEventArgs(this)));
        }
    }

    public class ADXRibbonCheckBox : ADXRibbonComponent
    {
        private bool _pressed;

        public ADXRibbonCheckBox() : this(null) { }
        public ADXRibbonCheckBox(IContainer container) : base(container) { }

        public bool Pressed { get => _pressed; set => Set(ref _pressed, value); }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>The host reports a click: the check box turns over and OnClick gets the new state.</summary>
        public void Click()
        {
            Pressed = !Pressed;
            ADXAddinModule.RunHandler(() => OnClick?.Invoke(this, this, Pressed));
        }
    }

    public class ADXRibbonEditBox : ADXRibbonComponent
    {
        private string _text;

        public ADXRibbonEditBox() : this(null) { }
        public ADXRibbonEditBox(IContainer container) : base(container) { }

        public string Text { get => _text; set => Set(ref _text, value); }
        public int MaxLength { get; set; }
        public string SizeString { get; set; }

        public event ADXRibbonOnActionChange_EventHandler OnChange;

        /// <summary>The user has typed text into the box and left it.</summary>
        public void Change(string text)
        {
            Text = text;
            ADXAddinModule.RunHandler(() => OnChange?.Invoke(this, this, text));
        }
    }

    public class ADXRibbonComboBox : ADXRibbonComponent
    {
        private string _text;

        public ADXRibbonComboBox() : this(null) { }
        public ADXRibbonComboBox(IContainer container) : base(container) { Items = new ADXRibbonItems(this); }

        public ADXRibbonItems Items { get; }
        public string Text { get => _text; set => Set(ref _text, value); }
        public string SizeString { get; set; }

        public event ADXRibbonOnActionChange_EventHandler OnChange;

        /// <summary>The user has picked an item or typed text.</summary>
        public void Change(string text)
        {
            Text = text;
            ADXAddinModule.RunHandler(() => OnChange?.Invoke(this, this, text));
        }
    }

    public class ADXRibbonGallery : ADXRibbonComponent
    {
        private int _selectedItemIndex = -1;

        public ADXRibbonGallery() : this(null) { }
        public ADXRibbonGallery(IContainer container) : base(container) { Items = new ADXRibbonItems(this); }

        public ADXRibbonItems Items { get; }
        public int Columns { get; set; }
        public int Rows { get; set; }
        public int SelectedItemIndex { get => _selectedItemIndex; set => Set(ref _selectedItemIndex, value); }

        public event ADXRibbonOnActionSelected_EventHandler OnAction;

        /// <summary>The user has picked the item at the index.</summary>
        public void Select(int index)
        {
            SelectedItemIndex = index;
            ADXAddinModule.RunHandler(() => OnAction?.Invoke(this, this, Items[index].Id, index));
        }
    }

    public class ADXRibbonItem : ADXRibbonComponent
    {
        public ADXRibbonItem() : this(null) { }
        public ADXRibbonItem(IContainer container) : base(container) { }

        /// <summary>Any object the add-in keeps with the item.</summary>
        public object Tag2 { get; set; }
    }

    public class ADXRibbonDialogBoxLauncher : ADXRibbonComponent
    {
        public ADXRibbonDialogBoxLauncher() : this(null) { }
        public ADXRibbonDialogBoxLauncher(IContainer container) : base(container) { }

        public event ADXRibbonOnAction_EventHandler OnAction;

        /// <summary>The user has clicked the group's dialog launcher.</summary>
        public void Click()
        {
            ADXAddinModule.RunHandler(() => OnAction?.Invoke(this, this, false));
        }
    }
}
