// Host example (stands in for the PowerPoint or Visio window): the add-in's ribbon tabs, groups and
// controls as WinForms controls that fire their handlers, the add-in's task panes docked at the sides (or
// floating), and the active document's slides or pages and shapes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.PP;

namespace OfficeHost
{
    /// <summary>
    /// Shows the add-in's ribbon as WinForms tab pages, its task panes and Visio add-on windows as
    /// docked panels or owned forms, and the active document as rows of a list view rather than
    /// drawn slides or pages. Each ribbon control is built once and registered through Bind, whose
    /// sync action re-reads caption, state, visibility and enabled flag; it runs when the control
    /// is made, on the component's Changed event, and for all controls on IRibbonUI.Invalidate.
    /// Clicks go through Fire, which puts a handler's exception in the status bar and then redraws
    /// the document. Changes the add-in raises off the window's thread are marshalled by OnUi.
    /// Closing the window stops the refresh timer and shuts the add-in down.
    /// </summary>
    public class HostWindow : Form, IRibbonUI
    {
        private readonly Host _host;
        private readonly TabControl _ribbon = new TabControl { Dock = DockStyle.Top, Height = 150 };
        private readonly Panel _workspace = new Panel { Dock = DockStyle.Fill };
        private readonly ListView _document = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel();
        private readonly List<(ADXRibbonTab Tab, TabPage Page)> _tabs = new List<(ADXRibbonTab, TabPage)>();
        private readonly List<Action> _syncs = new List<Action>();
        /// <summary>
        /// Unlike the host, which redraws when the document changes, this stub polls the add-in's
        /// document once a second and only rebuilds the list when a row's text has changed.
        /// </summary>
        private readonly Timer _refresh = new Timer { Interval = 1000 };

        public HostWindow(Host host)
        {
            _host = host;
            Text = $"{host.App.Name} - host example";
            Size = new Size(1280, 820);
            KeyPreview = true;
            foreach (var column in new[] { "Slide/Page", "Shape", "Text", "Left (PinX)", "Top (PinY)", "Width", "Height", "Flip" })
                _document.Columns.Add(column, column == "Text" ? 260 : 110);
            _workspace.Controls.Add(_document);
            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(_status);
            Controls.Add(_workspace);
            Controls.Add(_ribbon);
            Controls.Add(statusStrip);
            _refresh.Tick += (s, e) => ShowDocument();
            _refresh.Start();
        }

        /// <summary>One tab page per add-in tab; a tab that names a built-in tab (IdMso) shows under that tab's name.</summary>
        public void BuildRibbon(IEnumerable<ADXRibbonTab> tabs)
        {
            foreach (var tab in tabs)
            {
                // A tab that names a built-in tab shows as its own page with only the add-in's
                // groups, titled with "Tab" removed, so "TabHome" reads "Home"; in the host, such
                // groups join that tab beside its built-in groups.
                var page = new TabPage(tab.IdMso != null ? tab.IdMso.Replace("Tab", "") : tab.Caption);
                var groups = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = false };
                foreach (var group in tab.Controls)
                    groups.Controls.Add(MakeGroup(group));
                page.Controls.Add(groups);
                _tabs.Add((tab, page));
                tab.Changed += (s, e) => OnUi(SyncTabs);
                tab.Activated += (s, e) => OnUi(() => { if (_ribbon.TabPages.Contains(page)) _ribbon.SelectedTab = page; });
            }
            SyncTabs();
        }

        /// <summary>The host re-reads every control of the add-in's ribbon.</summary>
        void IRibbonUI.Invalidate()
        {
            OnUi(() =>
            {
                SyncTabs();
                _syncs.ForEach(s => s());
            });
        }

        /// <summary>Places a new pane of the add-in in the window: docked left or right, or as a floating window.</summary>
        public void PlaceTaskPane(ADXPowerPointTaskPane pane, ADXPowerPointTaskPanePosition position)
        {
            if (position == ADXPowerPointTaskPanePosition.FLOATING)
            {
                pane.Owner = this;
                return;
            }
            pane.TopLevel = false;
            pane.FormBorderStyle = FormBorderStyle.None;
            pane.Dock = position == ADXPowerPointTaskPanePosition.LEFT ? DockStyle.Left : DockStyle.Right;
            _workspace.Controls.Add(pane);
        }

        /// <summary>A Visio add-on's anchored window: a panel docked at the side its flags name, shown and hidden
        /// with the window and removed when it closes; its handle is the window's.</summary>
        public int OpenAddonWindow(Microsoft.Office.Interop.Visio.Window window, int flags, int width)
        {
            var panel = new Panel { Width = width > 0 ? width : 300, Visible = window.Visible, Dock = (flags & (int)Microsoft.Office.Interop.Visio.VisWindowStates.visWSDockedLeft) != 0 ? DockStyle.Left : DockStyle.Right };
            window.VisibleChanged += (s, e) => OnUi(() => panel.Visible = window.Visible);
            window.Closed += (s, e) => OnUi(panel.Dispose);
            _workspace.Controls.Add(panel);
            return (int)panel.Handle;
        }

        /// <summary>Shows the active document's slides or pages and shapes.</summary>
        public void ShowDocument()
        {
            List<string[]> rows;
            try
            {
                rows = _host.App.Describe().Select(line => line.Split('\t')).ToList();
            }
            catch (Exception ex)
            {
                _status.Text = ex.Message;
                return;
            }
            var current = _document.Items.Cast<ListViewItem>().Select(i => string.Join("\t", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            if (current.SequenceEqual(rows.Select(r => string.Join("\t", r))))
                return;
            _document.BeginUpdate();
            _document.Items.Clear();
            foreach (var row in rows)
                _document.Items.Add(new ListViewItem(row));
            _document.EndUpdate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (_host.Module != null && !e.Handled)
                e.Handled = _host.Module.KeyDown((int)e.KeyCode, 0, e.Shift, e.Control);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _refresh.Stop();
            _host.Shutdown();
            base.OnFormClosing(e);
        }

        private void SyncTabs()
        {
            var visible = _tabs.Where(t => t.Tab.Visible).Select(t => t.Page).ToList();
            if (visible.SequenceEqual(_ribbon.TabPages.Cast<TabPage>()))
                return;
            _ribbon.TabPages.Clear();
            visible.ForEach(p => _ribbon.TabPages.Add(p));
        }

        /// <summary>A group's controls stand in columns of three, as on the host's ribbon.</summary>
        private Control MakeGroup(IADXRibbonComponent group)
        {
            var box = new GroupBox { Text = group.Caption, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var columns = new FlowLayoutPanel { Location = new Point(6, 18), WrapContents = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            FlowLayoutPanel column = null;
            foreach (var child in group.Controls)
            {
                if (column == null || column.Controls.Count == 3)
                    columns.Controls.Add(column = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink });
                column.Controls.Add(MakeControl(child));
            }
            box.Controls.Add(columns);
            Bind(group, box, () => box.Text = group.Caption);
            return box;
        }

        private Control MakeControl(IADXRibbonComponent component)
        {
            switch (component)
            {
                case ADXRibbonButton button:
                    var b = new Button { AutoSize = true };
                    b.Click += (s, e) => Fire(button.Click);
                    return Bind(button, b, () => b.Text = button.Caption);
                case ADXRibbonSplitButton splitButton:
                    var sb = new Button { AutoSize = true };
                    var sbMenu = new ContextMenuStrip();
                    sbMenu.Opening += (s, e) => FillMenu(sbMenu.Items, splitButton.Controls, e);
                    sb.MouseUp += (s, e) => { if (e.X > sb.Width - 16) sbMenu.Show(sb, 0, sb.Height); else Fire(splitButton.Click); };
                    return Bind(splitButton, sb, () => sb.Text = splitButton.Caption + "  ▾");
                case ADXRibbonMenu menu:
                    var m = new Button { AutoSize = true };
                    var mMenu = new ContextMenuStrip();
                    mMenu.Opening += (s, e) => { Fire(menu.Opening); FillMenu(mMenu.Items, menu.Controls, e); };
                    m.Click += (s, e) => mMenu.Show(m, 0, m.Height);
                    return Bind(menu, m, () => m.Text = menu.Caption + "  ▾");
                case ADXRibbonCheckBox checkBox:
                    var c = new CheckBox { AutoSize = true, AutoCheck = false };
                    c.Click += (s, e) => Fire(checkBox.Click);
                    return Bind(checkBox, c, () => { c.Text = checkBox.Caption; c.Checked = checkBox.Pressed; });
                case ADXRibbonEditBox editBox:
                    var t = new TextBox { Width = 60 };
                    t.Leave += (s, e) => { if (t.Text != (editBox.Text ?? "")) Fire(() => editBox.Change(t.Text)); };
                    t.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Fire(() => editBox.Change(t.Text)); };
                    return Labelled(editBox, t, () => t.Text = editBox.Text ?? "");
                case ADXRibbonComboBox comboBox:
                    var cb = new ComboBox { Width = 130 };
                    cb.SelectionChangeCommitted += (s, e) => Fire(() => comboBox.Change(comboBox.Items[cb.SelectedIndex].Caption));
                    cb.Leave += (s, e) => { if (cb.Text != (comboBox.Text ?? "")) Fire(() => comboBox.Change(cb.Text)); };
                    return Labelled(comboBox, cb, () => { SetItems(cb, comboBox.Items); cb.Text = comboBox.Text ?? ""; });
                case ADXRibbonGallery gallery:
                    var g = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
                    g.SelectionChangeCommitted += (s, e) => Fire(() => gallery.Select(g.SelectedIndex));
                    return Labelled(gallery, g, () => { SetItems(g, gallery.Items); g.SelectedIndex = gallery.SelectedItemIndex < g.Items.Count ? gallery.SelectedItemIndex : -1; });
                case ADXRibbonDialogBoxLauncher launcher:
                    var l = new Button { Text = "⇲", Width = 28 };
                    l.Click += (s, e) => Fire(launcher.Click);
                    return Bind(launcher, l, () => { });
                case ADXRibbonSeparator separator:
                    return Bind(separator, new Label { BorderStyle = BorderStyle.Fixed3D, Width = 2, Height = 80 }, () => { });
                default:
                    return Bind(component, new Label { AutoSize = true }, () => { });
            }
        }

        private Control Labelled(IADXRibbonComponent component, Control input, Action sync)
        {
            var label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            panel.Controls.Add(label);
            panel.Controls.Add(input);
            return Bind(component, panel, () => { label.Text = component.Caption; sync(); });
        }

        /// <summary>Shows the component's state on the control now and whenever the add-in changes it.</summary>
        private Control Bind(IADXRibbonComponent component, Control control, Action sync)
        {
            Action all = () =>
            {
                sync();
                control.Visible = component.Visible;
                control.Enabled = component.Enabled;
            };
            all();
            _syncs.Add(all);
            ((ADXRibbonComponent)component).Changed += (s, e) => OnUi(all);
            return control;
        }

        private static void SetItems(ComboBox box, ADXRibbonItems items)
        {
            var captions = items.Select(i => i.Caption ?? "").ToArray();
            if (box.Items.Cast<string>().SequenceEqual(captions))
                return;
            box.Items.Clear();
            box.Items.AddRange(captions);
        }

        /// <summary>Builds a menu's items from the add-in's controls each time it opens.</summary>
        private void FillMenu(ToolStripItemCollection items, ADXRibbonControls controls, System.ComponentModel.CancelEventArgs e)
        {
            items.Clear();
            foreach (var control in controls.Where(c => c.Visible))
            {
                switch (control)
                {
                    case ADXRibbonSeparator _:
                        items.Add(new ToolStripSeparator());
                        break;
                    case ADXRibbonMenu subMenu:
                        var sub = new ToolStripMenuItem(subMenu.Caption) { Enabled = subMenu.Enabled };
                        sub.DropDown.Opening += (s, a) => { Fire(subMenu.Opening); FillMenu(sub.DropDownItems, subMenu.Controls, a); };
                        // The placeholder item gives the submenu an arrow and a drop-down to open;
                        // the Opening handler then replaces it with the submenu's real items.
                        sub.DropDownItems.Add(new ToolStripMenuItem("..."));
                        items.Add(sub);
                        break;
                    case ADXRibbonButton button:
                        items.Add(new ToolStripMenuItem(button.Caption, null, (s, a) => Fire(button.Click)) { Enabled = button.Enabled });
                        break;
                    case ADXRibbonCheckBox checkBox:
                        items.Add(new ToolStripMenuItem(checkBox.Caption, null, (s, a) => Fire(checkBox.Click)) { Enabled = checkBox.Enabled, Checked = checkBox.Pressed });
                        break;
                    default:
                        items.Add(new ToolStripMenuItem(control.Caption) { Enabled = false });
                        break;
                }
            }
            e.Cancel = items.Count == 0;
        }

        /// <summary>Runs a handler of the add-in for a click in the window; an error it throws is shown in the status bar.</summary>
        private void Fire(Action action)
        {
            try
            {
                _status.Text = "";
                action();
            }
            catch (Exception ex)
            {
                _status.Text = ex.Message;
                Console.Error.WriteLine(ex);
            }
            ShowDocument();
        }

        /// <summary>The add-in may change its ribbon from a worker thread; the window is changed on its own thread.</summary>
        private void OnUi(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
