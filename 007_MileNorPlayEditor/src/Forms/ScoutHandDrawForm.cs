/*
 * Lets the user tick the play data rows, given as JSON strings, that go into a Hand Draw playbook.
 * It also chooses the template folder, the template and where the playbook is written. OnLoad
 * fills the folder list and selects the first folder, and that selection change fills the template
 * list. OK checks the choices and creates the export folder. The caller then reads
 * PlayDataAsJsonList, SelectedTemplate and ExportFilename.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using MileNor.Playbook.Core.Interfaces;

namespace MileNor.PlayEditor.Forms
{
    /// <summary>
    /// Hand Draw: chooses which play data rows get a card of the given drawing, the playbook
    /// template the cards fill and the playbook's file name. The rows are the grid's JSON rows;
    /// the ticked ones come back in PlayDataAsJsonList.
    /// </summary>
    public class ScoutHandDrawForm : XtraForm
    {
        private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();
        private readonly string _drawingName;
        private CheckedListBoxControl clbPlays;
        private ComboBoxEdit cmbTemplateFolders;
        private ComboBoxEdit cmbTemplates;
        private TextEdit txtExportFolder;
        private TextEdit txtExportName;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        public ScoutHandDrawForm(string drawingName, List<string> playDataAsJsonList)
        {
            _drawingName = drawingName;
            // InitializeComponent must run first because it creates clbPlays; a null list leaves
            // it empty, and every row starts ticked.
            InitializeComponent();
            foreach (var row in playDataAsJsonList ?? new List<string>())
            {
                clbPlays.Items.Add(row, true);
            }
        }

        /// <summary>
        /// Ticked rows come back in list order, as the strings that were passed in.
        /// </summary>
        public List<string> PlayDataAsJsonList => clbPlays.CheckedItems.Cast<string>().ToList();

        /// <summary>
        /// The chosen template's file path, or null when none is chosen.
        /// </summary>
        public string SelectedTemplate => (cmbTemplates.SelectedItem as ITemplateItem)?.FilePath;

        /// <summary>
        /// Export folder, name and the template's extension: C:\Out, Week3 and Base.pptx give
        /// C:\Out\Week3.pptx.
        /// </summary>
        public string ExportFilename => Path.Combine(txtExportFolder.Text, txtExportName.Text) + Path.GetExtension(SelectedTemplate ?? "");

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cmbTemplateFolders.Properties.Items.Clear();
            // Selecting index 0 raises SelectedIndexChanged, which loads that folder's templates;
            // with no folders the template list stays empty.
            cmbTemplateFolders.Properties.Items.AddRange(ServiceRegistry.SettingsService.Default.Libraries["Templates"]);
            if (cmbTemplateFolders.Properties.Items.Count > 0)
                cmbTemplateFolders.SelectedIndex = 0;
            // Falls back to the add-in documents folder when there are no scout settings or no
            // saved export path.
            txtExportFolder.Text = _settings.ScoutSettings?.ExportTemplatePath ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath;
            txtExportName.Text = _drawingName;
        }

        private void cmbTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTemplateFolders.SelectedItem is JALRITECLibrary library)
            {
                var templates = ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(library).ToList();
                // The saved template name is compared case-insensitively; when it is missing or
                // not found, index is -1 and the first template is chosen.
                var index = templates.FindIndex(t => t.Name.Equals(_settings.ScoutSettings?.SelectedTemplate, StringComparison.OrdinalIgnoreCase));
                cmbTemplates.Properties.Items.Clear();
                cmbTemplates.Properties.Items.AddRange(templates);
                cmbTemplates.SelectedIndex = index < 0 ? 0 : index;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The Export button sets no DialogResult, so returning here keeps the dialog open for
            // the user to correct the choice.
            if (SelectedTemplate == null || clbPlays.CheckedItems.Count == 0)
            {
                ServiceRegistry.AlertService.ShowWarning("Choose a template and at least one play.");
                return;
            }
            // Creating the folder here means ExportFilename points into an existing directory once
            // the dialog returns OK.
            if (!Directory.Exists(txtExportFolder.Text))
                Directory.CreateDirectory(txtExportFolder.Text);

            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            clbPlays = new CheckedListBoxControl { Location = new System.Drawing.Point(12, 30), Size = new System.Drawing.Size(460, 200), CheckOnClick = true };
            cmbTemplateFolders = new ComboBoxEdit { Location = new System.Drawing.Point(110, 242), Size = new System.Drawing.Size(362, 20) };
            cmbTemplateFolders.SelectedIndexChanged += cmbTemplateFolders_SelectedIndexChanged;
            cmbTemplates = new ComboBoxEdit { Location = new System.Drawing.Point(110, 270), Size = new System.Drawing.Size(362, 20) };
            txtExportFolder = new TextEdit { Location = new System.Drawing.Point(110, 298), Size = new System.Drawing.Size(362, 20) };
            txtExportName = new TextEdit { Location = new System.Drawing.Point(110, 326), Size = new System.Drawing.Size(362, 20) };
            btnOk = new SimpleButton { Text = "Export", Location = new System.Drawing.Point(397, 360), Size = new System.Drawing.Size(75, 23) };
            btnOk.Click += btnOk_Click;
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(316, 360), Size = new System.Drawing.Size(75, 23) };

            SuspendLayout();
            Controls.Add(new LabelControl { Text = "Plays:", Location = new System.Drawing.Point(12, 12) });
            Controls.Add(new LabelControl { Text = "Template Folder:", Location = new System.Drawing.Point(12, 245) });
            Controls.Add(new LabelControl { Text = "Template:", Location = new System.Drawing.Point(12, 273) });
            Controls.Add(new LabelControl { Text = "Export Folder:", Location = new System.Drawing.Point(12, 301) });
            Controls.Add(new LabelControl { Text = "Playbook Name:", Location = new System.Drawing.Point(12, 329) });
            Controls.AddRange(new Control[] { clbPlays, cmbTemplateFolders, cmbTemplates, txtExportFolder, txtExportName, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(484, 395);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ScoutHandDrawForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Hand Draw " + _drawingName;
            ResumeLayout(false);
        }
    }
}
