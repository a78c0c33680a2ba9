/*
 * Lets the user build a slot group on the open template. A checked list of shape kinds and a list
 * of templates are loaded each time the pane is shown, and Add passes them, with the spin's group
 * number, to the controller, which is fetched from the service registry on first use. The
 * controller's SelectionChanged event drives the label and the group spin; the handler is detached
 * on hiding and attached again on showing. Every button action runs through Run, which turns any
 * exception into a message so it does not escape the click handler.
 */
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Playbook.Core.Controls;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using TemplateItem = MileNor.Playbook.Core.Models.TemplateItem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Playbook.Core.Pages
{
    /// <summary>
    /// The template editor's pane: picks the shapes of a slot group (count, title, drawing frame,
    /// a picture of another template, the text boxes of a column set), adds them to the open
    /// template through the template editor controller, shows the selected shape's type and group
    /// and moves it to another group, and closes the template.
    /// </summary>
    public class TemplateEditorPage : MultiViewPage
    {
        /// <summary>
        /// Default sizes for new shapes: the small one for count, title and column text boxes, the
        /// larger one for drawing frames and template pictures.
        /// </summary>
        private static readonly Size TextSize = new Size(150, 24);
        private static readonly Size DrawingSize = new Size(300, 200);

        private readonly MultiViewControl _multiViewControl;
        private readonly LabelControl lblSelected = new LabelControl();
        private readonly SpinEdit spinGroupNo = new SpinEdit();
        private readonly CheckedListBoxControl lbItems = new CheckedListBoxControl();
        private readonly ComboBoxEdit cmbTemplate = new ComboBoxEdit();
        private readonly SimpleButton btnAdd = new SimpleButton();
        private readonly SimpleButton btnApplyGroupNo = new SimpleButton();
        private readonly SimpleButton btnClose = new SimpleButton();

        private ITemplateEditorController _controller;

        public TemplateEditorPage(MultiViewControl multiViewControl)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 7, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            var title = new LabelControl { Text = "Template Editor", Font = new Font(Font.FontFamily, 12, FontStyle.Bold), AutoSize = true };
            layout.Controls.Add(title, 0, 0);
            layout.SetColumnSpan(title, 2);

            lblSelected.AutoSize = true;
            lblSelected.Text = "Nothing selected";
            layout.Controls.Add(lblSelected, 0, 1);
            layout.SetColumnSpan(lblSelected, 2);

            spinGroupNo.Properties.MinValue = 1;
            spinGroupNo.Properties.MaxValue = 999;
            spinGroupNo.Value = 1;
            layout.Controls.Add(new LabelControl { Text = "Group", AutoSize = true }, 0, 2);
            layout.Controls.Add(spinGroupNo, 1, 2);

            btnApplyGroupNo.Text = "Apply Group to Selected";
            btnApplyGroupNo.AutoSize = true;
            btnApplyGroupNo.Click += (s, e) => Run(() => Controller.ApplyGroupNo(GroupNo));
            layout.Controls.Add(btnApplyGroupNo, 1, 3);

            lbItems.Dock = DockStyle.Fill;
            layout.Controls.Add(new LabelControl { Text = "Items", AutoSize = true }, 0, 4);
            layout.Controls.Add(lbItems, 1, 4);
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            cmbTemplate.Dock = DockStyle.Fill;
            layout.Controls.Add(new LabelControl { Text = "Template", AutoSize = true }, 0, 5);
            layout.Controls.Add(cmbTemplate, 1, 5);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            btnAdd.Text = "Add to Template";
            btnAdd.AutoSize = true;
            btnAdd.Click += (s, e) => Run(AddItems);
            btnClose.Text = "Close Template";
            btnClose.AutoSize = true;
            btnClose.Click += (s, e) => Run(() => Controller.TryCloseTemplate());
            buttons.Controls.Add(btnAdd);
            buttons.Controls.Add(btnClose);
            layout.Controls.Add(buttons, 0, 6);
            layout.SetColumnSpan(buttons, 2);

            Controls.Add(layout);
        }

        /// <summary>
        /// Resolved on first use and then cached. Hiding reads the field instead of this property,
        /// so hiding a page that was never shown does not resolve the controller just to detach
        /// from it.
        /// </summary>
        private ITemplateEditorController Controller => _controller ??= ServiceRegistry.Get<ITemplateEditorController>();

        /// <summary>
        /// The spin's range of 1 to 999 keeps the group number positive.
        /// </summary>
        private int GroupNo => (int)spinGroupNo.Value;

        // The pane opens this view while it is already showing (ShowTemplateEditor), so the view
        // loads as it is activated too.
        public override void ViewActivated() => Showing();

        public override void Showing()
        {
            LoadItems();
            // Removing before adding keeps a single subscription when Showing runs more than once,
            // as it does on both activation and show.
            Controller.SelectionChanged -= Controller_SelectionChanged;
            Controller.SelectionChanged += Controller_SelectionChanged;
            ShowSelectedItem();
        }

        public override void Hiding()
        {
            if (_controller != null)
                _controller.SelectionChanged -= Controller_SelectionChanged;
        }

        private void Controller_SelectionChanged(object sender, EventArgs e)
        {
            // The event may arrive off the UI thread, so the label and spin are updated only on
            // the UI thread.
            if (InvokeRequired)
                BeginInvoke(new Action(ShowSelectedItem));
            else
                ShowSelectedItem();
        }

        /// <summary>
        /// Shows the selected template shape's type and takes its group number.
        /// </summary>
        private void ShowSelectedItem()
        {
            var selected = Controller.SelectedItem;
            if (selected == null)
            {
                lblSelected.Text = "Nothing selected";
                return;
            }

            // A shape with no group (null or 0) shows only its type and leaves the spin as it was;
            // a Title shape in group 2 shows "Title (group 2)" and sets the spin to 2.
            lblSelected.Text = selected.GroupNo > 0 ? $"{selected.TemplateType} (group {selected.GroupNo})" : selected.TemplateType;
            if (selected.GroupNo > 0)
                spinGroupNo.Value = selected.GroupNo.Value;
        }

        /// <summary>
        /// The shapes a group can take: count, title, drawing, a template picture, and each column
        /// set of the add-in's partners; the templates of the template libraries.
        /// </summary>
        private void LoadItems()
        {
            lbItems.Items.Clear();
            lbItems.Items.Add(new NamedItem("Count") { ItemType = "Count", Size = TextSize });
            lbItems.Items.Add(new NamedItem("Title") { ItemType = "Title", Size = TextSize });
            lbItems.Items.Add(new NamedItem("Drawing") { ItemType = "Drawing", Size = DrawingSize });

            // Missing settings or column sets give an empty dictionary, and a null list under a
            // key is skipped, so in those cases only the three fixed items appear.
            var columnSets = ServiceRegistry.SettingsService?.Default?.AddInColumnSets ?? new Dictionary<string, List<JALRITECColumnSet>>();
            foreach (var columnSetType in columnSets)
            {
                foreach (var columnSet in columnSetType.Value ?? new List<JALRITECColumnSet>())
                {
                    // Each column set becomes one entry, shown as "name - type". Its ItemType is
                    // the set's type key, which is none of Count, Title, Drawing or Template, so
                    // it adds one text box per column.
                    lbItems.Items.Add(new NamedItem($"{columnSet.Name} - {columnSetType.Key}")
                    {
                        ItemType = columnSetType.Key,
                        ColumnSetType = columnSetType.Key,
                        Columns = columnSet.Columns.ToList(),
                        Size = TextSize
                    });
                }
            }

            cmbTemplate.Properties.Items.Clear();
            foreach (var choice in TemplateChoice.FromTemplateLibraries())
                cmbTemplate.Properties.Items.Add(choice);
        }

        /// <summary>
        /// Adds the checked items, and the chosen template's picture, to the group.
        /// </summary>
        private void AddItems()
        {
            // NamedItem derives from TemplateItem, so every checked entry passes this filter.
            var items = lbItems.CheckedItems.OfType<TemplateItem>().ToList();
            // The chosen template adds one extra "Template" frame alongside the checked items; the
            // combo keeps its choice after adding.
            if (cmbTemplate.SelectedItem is TemplateChoice choice)
                items.Add(new TemplateItem { ItemType = "Template", Template = choice.Template, TemplateLibrary = choice.Library, Size = DrawingSize });

            // With nothing to add, the controller is not called and only a warning is shown.
            if (items.Count == 0)
            {
                ServiceRegistry.MessageService.HandleWarning("Check the items to add to the group, or choose a template.");
                return;
            }

            Controller.AddTemplateItems(GroupNo, items);
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("The template could not be changed.", ex);
            }
        }

        /// <summary>
        /// An item as the list shows it.
        /// </summary>
        private class NamedItem : TemplateItem
        {
            private readonly string _text;

            public NamedItem(string text)
            {
                _text = text;
            }

            /// <summary>
            /// The list controls show items through ToString, so this text is what the user sees,
            /// while the object still carries the TemplateItem fields.
            /// </summary>
            public override string ToString() => _text;
        }
    }
}
