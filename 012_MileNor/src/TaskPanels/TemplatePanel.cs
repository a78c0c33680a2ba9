using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core.Models;

namespace MileNor.TaskPanels
{
    /// <summary>
    /// The template editor's pane: the page templates of the template folder, opened by a double click, and
    /// buttons to start a new template and to save the open one. The template controller does the work.
    /// Written from the task-pane manager's item and the template controller it drives; no file held it.
    /// </summary>
    public class TemplatePanel : ADXPowerPointTaskPane, IPanel
    {
        private ITemplateController templateController = null;
        private readonly ListBox listBoxTemplates;
        private readonly ToolStrip toolStrip;

        public TemplatePanel()
        {
            Text = "MileNor Template";
            Width = 260;
            listBoxTemplates = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            listBoxTemplates.DoubleClick += (s, e) => OpenSelectedTemplate();
            toolStrip = new ToolStrip { Dock = DockStyle.Top };
            toolStrip.Items.Add(new ToolStripButton("New", null, (s, e) => templateController.NewTemplate()) { Name = "toolStripButtonNew" });
            toolStrip.Items.Add(new ToolStripButton("Open", null, (s, e) => OpenSelectedTemplate()) { Name = "toolStripButtonOpen" });
            toolStrip.Items.Add(new ToolStripButton("Save", null, (s, e) => templateController.SaveTemplate()) { Name = "toolStripButtonSave" });
            toolStrip.Items.Add(new ToolStripButton("Save As", null, (s, e) => templateController.SaveTemplateAs()) { Name = "toolStripButtonSaveAs" });
            Controls.Add(listBoxTemplates);
            Controls.Add(toolStrip);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            templateController = AddinModule.CurrentInstance.TemplateController;
            templateController.TemplatePathChanged += (s, args) => ReloadTemplates();
            ReloadTemplates();
        }

        /// <summary>The template files of the folder, by name; none when the folder does not exist yet.</summary>
        private void ReloadTemplates()
        {
            listBoxTemplates.Items.Clear();
            if (templateController != null && Directory.Exists(templateController.TemplateFolder))
            {
                var files = new DirectoryInfo(templateController.TemplateFolder).GetFiles(templateController.TemplateSearchFilter).OrderBy(x => x.Name);
                listBoxTemplates.Items.AddRange(files.ToArray());
            }
        }

        private void OpenSelectedTemplate()
        {
            if (listBoxTemplates.SelectedItem is FileInfo fileInfo)
            {
                templateController.OpenTemplate(fileInfo);
            }
        }

        void IPanel.Showing()
        {
            ReloadTemplates();
        }

        void IPanel.Hiding()
        {
        }

        TreeNode IPanel.SelectedNode => null;
    }
}
