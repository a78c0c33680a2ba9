using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MileNor.Playbook.Core.Controls
{
    /// <summary>
    /// The part of an upload form that picks which plays go (a page range) and how: as drawn, or
    /// put through a template of the template libraries first, and flipped over the line of
    /// scrimmage.
    /// </summary>
    public class TemplateTransformSelectorControl : XtraUserControl
    {
        private readonly PageRangeControl pageRangeControl = new PageRangeControl();
        private readonly CheckEdit chkTransform = new CheckEdit();
        private readonly ComboBoxEdit cmbTemplate = new ComboBoxEdit();
        private readonly CheckEdit chkFlipLos = new CheckEdit();

        public TemplateTransformSelectorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The plays are put through the selected template before they go.
        /// </summary>
        public bool TransformTemplate => chkTransform.Checked;

        public ITemplateItem SelectedTemplate => (cmbTemplate.SelectedItem as TemplateChoice)?.Template;

        public bool FlipLOS => chkFlipLos.Checked;

        public bool TryGetRange(int count, out int[] range)
        {
            return pageRangeControl.TryGetRange(count, out range);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadTemplates();
            cmbTemplate.Enabled = TransformTemplate;
        }

        private void LoadTemplates()
        {
            cmbTemplate.Properties.Items.Clear();
            foreach (var choice in TemplateChoice.FromTemplateLibraries())
                cmbTemplate.Properties.Items.Add(choice);
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 4, AutoSize = true };

            pageRangeControl.Dock = DockStyle.Top;
            layout.Controls.Add(pageRangeControl, 0, 0);

            chkTransform.Properties.Caption = "Put the plays through a template";
            chkTransform.AutoSize = true;
            chkTransform.CheckedChanged += (s, e) => cmbTemplate.Enabled = TransformTemplate;
            layout.Controls.Add(chkTransform, 0, 1);

            cmbTemplate.Dock = DockStyle.Top;
            layout.Controls.Add(cmbTemplate, 0, 2);

            chkFlipLos.Properties.Caption = "Flip the drawings over the line of scrimmage";
            chkFlipLos.AutoSize = true;
            layout.Controls.Add(chkFlipLos, 0, 3);

            Controls.Add(layout);
            Size = new System.Drawing.Size(320, 200);
        }

    }

    /// <summary>
    /// A template of a template library, as a list shows it.
    /// </summary>
    internal class TemplateChoice
    {
        public TemplateChoice(JALRITECLibrary library, ITemplateItem template)
        {
            Library = library;
            Template = template;
        }

        public JALRITECLibrary Library { get; }
        public ITemplateItem Template { get; }

        public override string ToString() => $"{Template.NameToEdit} ({Library.Name})";

        /// <summary>
        /// The templates of the template libraries, listed by the add-in's template service.
        /// </summary>
        public static IEnumerable<TemplateChoice> FromTemplateLibraries()
        {
            if (!ServiceRegistry.IsInitialized || !ServiceRegistry.TryGet<ITemplateService>(out var templateService))
                yield break;

            var libraries = ServiceRegistry.SettingsService?.Default?.Libraries?["Templates"] ?? new List<JALRITECLibrary>();
            foreach (var library in libraries)
            {
                foreach (var template in templateService.GetLibraryTemplateItems(library))
                    yield return new TemplateChoice(library, template);
            }
        }
    }
}
