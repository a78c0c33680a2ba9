/*
 * Shows a modal dialog that collects export choices for a presentation and returns them as
 * ExportOptions. TryGetExportOptions seeds the file name and slide count, and OnLoad fills the
 * controls from the shared export settings and loads template libraries. UpdateUI enables or
 * disables controls whenever the file type, range mode or transform box changes. On Export,
 * btnExport_Click checks the range, writes every choice back to the settings and saves them before
 * closing with OK. TryGetExportOptions then builds its result from those saved settings plus the
 * combined file path and range.
 */
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.Export;
using MileNor.Core.Structs;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Interfaces;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Playbook.Forms
{

    public partial class ExportForm : XtraForm
    {
        /// <summary>
        /// Resolved once for the type, so every dialog instance reads and writes the same settings
        /// object.
        /// </summary>
        private static readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();

        private ExportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false with null options if the dialog is cancelled or closed without an OK
        /// result.
        /// </summary>
        public static bool TryGetExportOptions(string name, int count, out ExportOptions options)
        {
            using (var form = new ExportForm())
            {
                bool result = false;
                options = null;

                form.FileName = name;
                form.SlideCount = count;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    result = true;
                    // The settings passed here were already updated and saved by btnExport_Click,
                    // so they reflect what the user just chose; Filename and Range come from the
                    // form itself.
                    options = new ExportOptions(_settings.ExportSettings) { Filename = form.ExportFilename, Range = form.Range };
                }
                return result;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Load Export Settings
            PageFile = _settings.ExportSettings.PageFile;
            FileType = _settings.ExportSettings.FileType;
            SlideSize = _settings.ExportSettings.SlideSize;
            Transform = _settings.ExportSettings.ExportTemplate;
            FlipLos = _settings.ExportSettings.FlipLos;
            // Falls back to the add-in's documents folder when no export folder has been saved.
            ExportFolder = _settings.ExportSettings.ExportFolder ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath;
            UseNotes = _settings.ExportSettings.UseNotes;
            NumberPrefix = _settings.ExportSettings.NumberPrefix;

            // Load Library Templates
            var templateFolders = ServiceRegistry.SettingsService.Default.Libraries[@"Templates"];
            cmbTemplateFolders.Properties.Items.Clear();
            cmbTemplateFolders.Properties.Items.AddRange(templateFolders);
            // Setting the index raises cmbTemplateFolders_SelectedIndexChanged, which fills
            // cmbTemplates for the first library.
            cmbTemplateFolders.SelectedIndex = 0;

            //Set localization
            var ui = ServiceRegistry.Get<IPlaybookUIController>();

            // These texts replace the captions set in the designer, so they must run after
            // InitializeComponent.
            lblExport.Text = ui.ExportUIText.LblExport;
            rgPage.Properties.Items[0].Description = ui.ExportUIText.CtlExport;
            cbxUseNote.Text = ui.ExportUIText.CtlUseNote;
            lblUseNote.Text = ui.ExportUIText.LblUseNote;
            cbxNumber.Text = ui.ExportUIText.CtlNumber;
            lblNumber.Text = ui.ExportUIText.LblNumber;
            lblRange.Text = ui.ExportUIText.LblRange;
            // Runs last so the enabled states match the values just loaded, since setting them
            // here may not raise every handler.
            UpdateUI();

        }

        public int SlideCount { get; set; }
        /// <summary>
        /// When nothing is selected the getter reports a default ("slide", "pptx" and "standard" in
        /// the next properties), so saved settings never get a null for these.
        /// </summary>
        private string PageFile
        {
            get => (rgPage.EditValue == null) ? @"slide" : rgPage.EditValue as string;
            set => rgPage.EditValue = value;
        }
        private string FileType
        {
            get => (rgFileType.EditValue == null) ? "pptx" : rgFileType.EditValue as string;
            set => rgFileType.EditValue = value;
        }

        private string SlideSize
        {
            get => (rgSlideSize.EditValue == null) ? "standard" : rgSlideSize.EditValue as string;
            set => rgSlideSize.EditValue = value;
        }

        private string ExportFolder
        {
            get => editExportFolder.EditValue as string;
            set => editExportFolder.EditValue = value;
        }
        private bool Transform
        {
            get => cbxTransform.Checked;
            set => cbxTransform.Checked = value;
        }

        private bool FlipLos
        {
            get => cbxFlipLos.Checked;
            set => cbxFlipLos.Checked = value;
        }

        private bool ExportAll
        {
            // True only when the range group holds "all"; the designer starts it there, and
            // "range" or null count as not all.
            get => rgRange.EditValue as string == @"all";
            set => rgRange.EditValue = (value) ? @"all" : @"range";
        }

        private bool UseNotes
        {
            get => cbxUseNote.Checked;
            set => cbxUseNote.Checked = value;
        }
        private bool NumberPrefix
        {
            get => cbxNumber.Checked;
            set => cbxNumber.Checked = value;
        }

        private string FileName
        {
            get => txtFileName.Text;
            set => txtFileName.Text = value;
        }
        private int[] Range { get; set; }

        private ITemplateItem SelectedTemplate => cmbTemplates.SelectedItem as ITemplateItem;
        /// <summary>
        /// Appends the Office extension only when the name lacks it, then joins with the folder;
        /// for example, with extension ".pptx", "Trips" becomes "Trips.pptx" under ExportFolder.
        /// EndsWith here is case-sensitive.
        /// </summary>
        public string ExportFilename
        {
            get
            {
                var ext = OfficeSettingTypes.GetExtension(AddInSettings.OfficeType);
                var file = FileName;
                if (!file.EndsWith(ext))
                {
                    file += ext;
                }
                return System.IO.Path.Combine(ExportFolder, file);
            }
        }

        /// <summary>
        /// rangeValid decides in the finally block whether the dialog closes; only a rejected range
        /// keeps it open.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            var rangeValid = true;
            try
            {
                // Validate Export Range
                Range = null;
                if (!ExportAll)
                {
                    // TryGetPageRange parses text such as "1, 3, 5-12" against SlideCount; on
                    // failure the return still passes through finally, where rangeValid false
                    // leaves the form open.
                    if (!ExportRange.TryGetPageRange(txtRange.Text, SlideCount, out var range))
                    {
                        XtraMessageBox.Show(this, "Invalid range, please check the range and try again.", "Invalid range", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        rangeValid = false;
                        return;
                    }
                    Range = range;
                }
                else
                {
                    // With "All" selected, Range covers every slide for the given count.
                    Range = ExportRange.GetRangeForCount(SlideCount);
                }

                Cursor = Cursors.WaitCursor;

                // Save Export Settings
                _settings.ExportSettings.SelectedTemplate = SelectedTemplate?.FilePath;
                _settings.ExportSettings.ExportFolder = ExportFolder;
                _settings.ExportSettings.PageFile = PageFile;
                _settings.ExportSettings.SlideSize = SlideSize;
                _settings.ExportSettings.FileType = FileType;
                _settings.ExportSettings.ExportTemplate = Transform;
                _settings.ExportSettings.FlipLos = FlipLos;
                _settings.ExportSettings.UseNotes = UseNotes;
                _settings.ExportSettings.NumberPrefix = NumberPrefix;
                // Saving before closing is what lets TryGetExportOptions read the new choices from
                // the settings.
                _settings.Save();
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;

                // An error while saving is reported here, and because rangeValid is still true the
                // finally block still closes the dialog with OK.
                ServiceRegistry.MessageService.HandleException(@"An Error occurred attempting to export the presentation.", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                if (rangeValid)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void editExportFolder_Properties_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var folderPicker = new FolderPicker
            {
                Title = @"Select Export Folder",
                InputPath = ExportFolder
            };
            // ShowDialog returns a nullable bool; null is treated the same as cancel and the
            // folder is left unchanged.
            if (folderPicker.ShowDialog(Handle) ?? false)
            {
                ExportFolder = folderPicker.ResultPath;
            }
        }

        private void rgRange_Properties_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Page mode (one file per slide or a single file) applies only to PowerPoint and PDF;
            // PNG and SVG turn the choice off.
            rgPage.Enabled = (FileType == @"pptx" || FileType == @"pdf");
            txtRange.Enabled = !ExportAll;

            // The LOS flip and both template combos are usable only while "Transform to New
            // Template" is checked.
            cbxFlipLos.Enabled = cmbTemplates.Enabled = cmbTemplateFolders.Enabled = cbxTransform.Checked;
        }

        private void cmbTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items that are not JALRITECLibrary leave cmbTemplates unchanged.
            if (cmbTemplateFolders.SelectedItem is JALRITECLibrary folder)
            {
                // Reduces the saved template path to its bare name, for example "Trips.potx"
                // becomes "Trips", to match against NameToEdit.
                var settingsTemplate = !string.IsNullOrEmpty(_settings.ExportSettings?.SelectedTemplate)
                    ? System.IO.Path.GetFileNameWithoutExtension(_settings.ExportSettings.SelectedTemplate)
                    : null;

                var items = ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(folder).ToList();

                // Matching ignores case; when nothing is saved, Equals(null) is false for every
                // item, so the index is -1.
                var defaultIndex = items.FindIndex(t => t.NameToEdit.Equals(settingsTemplate, StringComparison.OrdinalIgnoreCase));

                cmbTemplates.Properties.Items.Clear();
                cmbTemplates.Properties.Items.AddRange(items);
                // Selects the saved template when found in this library, otherwise the first item.
                cmbTemplates.SelectedIndex = (defaultIndex < 0) ? 0 : defaultIndex;
            }

        }

        private void cbxTransform_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void rgFileType_EditValueChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
