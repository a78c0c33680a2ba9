/*
 * Shows a modal dialog that collects export options and returns them as a ScoutExportOptions built
 * from the control states. OnLoad fills the two template-folder combos from the settings
 * libraries, restores the last choices from the shared ScoutSettings, relabels the note and number
 * captions by file extension, and then calls UpdateUI. Changing a folder combo reloads its
 * template list and preselects the saved template name. Picking a folder saves that path at once,
 * while the Export button saves every other choice and then closes the dialog with OK.
 */
using DevExpress.XtraEditors;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Core.Playbook.TemplateItem;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{
    public partial class ScoutExportForm : XtraForm
    {
		/// <summary>
		/// ScoutSettings may be null, so each method that writes to it creates it first.
		/// </summary>
		private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();

        /// <summary>
        /// The constructor is private, so TryGetExportOptions is the only way to open the dialog.
        /// </summary>
        private ScoutExportForm()
        {
            InitializeComponent();
        }
		private string Filename { get; set; }

		/// <summary>
		/// Returns false with null options when the dialog ends other than OK, such as through
		/// Cancel, Esc or closing the window; the controls are read after ShowDialog returns but
		/// before the using scope disposes the form.
		/// </summary>
		public static bool TryGetExportOptions(string filename, out ScoutExportOptions exportOptions)
		{
			using var dialog = new ScoutExportForm();
			dialog.Filename = filename;
			var result = dialog.ShowDialog();

			// An out parameter must be assigned on every path, including the early false return.
			exportOptions = null;

			if (result != DialogResult.OK)
				return false;

			// If no item is selected, the extension falls back to an empty string and the file
			// name has no extension; for example, folder "Out", name "Game1" and template "a.pptx"
			// give "Out\Game1.pptx".
			var playTemplate = dialog.cmbTemplates.SelectedItem as ITemplateItem;
			var excelTemplate = dialog.cmbExcelTemplates.SelectedItem as ITemplateItem;

			// Ensure folder exists
			if (dialog.chkExportTemplate.Checked && !Directory.Exists(dialog.txtExportTemplate.Text))
				Directory.CreateDirectory(dialog.txtExportTemplate.Text);

			// The radio value makes ExportTemplate and ExportExcelTemplate exclusive, and both are
			// false when the export box is unchecked; both file names are built either way.
			exportOptions = new ScoutExportOptions
			{
				ExportTemplate = dialog.chkExportTemplate.Checked && (dialog.rgTemplate.EditValue as string) == "template",
				ExportExcelTemplate = dialog.chkExportTemplate.Checked && (dialog.rgTemplate.EditValue as string) == "script",
				ExportTemplateFileName = Path.Combine(dialog.txtExportTemplate.Text, dialog.txtExportTemplateName.Text) +
									 Path.GetExtension(playTemplate?.FilePath ?? ""),
				ExportExcelTemplateFileName = Path.Combine(dialog.txtExportTemplate.Text, dialog.txtExportTemplateName.Text) +
									 Path.GetExtension(excelTemplate?.FilePath ?? ""),
				TemplateItem = playTemplate,
				ExcelTemplateItem = excelTemplate,
				ExportToLibrary = dialog.chkExportLibrary.Checked,
				LibraryPath = dialog.chkExportSubfolder.Checked
					? Path.Combine(dialog.txtExportLibrary.Text, dialog.txtExportSubFolder.Text)
					: dialog.txtExportLibrary.Text,
				UseNotes = dialog.cbxUseNote.Checked,
				UseNumber = dialog.cbxNumber.Checked,
				FlipLos = dialog.chkFlipLos.Checked,
				TabForPeriod = dialog.chkTabForPeriod.Checked
			};

			return true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Setting SelectedIndex raises SelectedIndexChanged, which fills the matching template
			// combo, so the folder items must be added first.
			var templates = ServiceRegistry.SettingsService.Default.Libraries["Templates"];
			var excelTemplates = ServiceRegistry.SettingsService.Default.Libraries["ExcelTemplates"];
			cmbTemplateFolders.Properties.Items.Clear();
			cmbTemplateFolders.Properties.Items.AddRange(templates);
			cmbTemplateFolders.SelectedIndex = 0;
			cmbExcelTemplateFolders.Properties.Items.Clear();
			cmbExcelTemplateFolders.Properties.Items.AddRange(excelTemplates);
			cmbExcelTemplateFolders.SelectedIndex = 0;

			txtExportLibrary.Text = _settings.ScoutSettings?.ExportLibraryPath ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath;
			// Both boxes default to the source name without its extension; for example,
			// "Week3.pptx" gives "Week3".
			txtExportSubFolder.Text = txtExportTemplateName.Text = Path.GetFileNameWithoutExtension(Filename);
			chkExportLibrary.Checked = _settings.ScoutSettings?.ExportLibrary ?? false;
			chkExportSubfolder.Checked = _settings.ScoutSettings?.ExportSubLibrary ?? false;
			cbxUseNote.Checked = _settings.ScoutSettings?.UseNotes ?? false;
			cbxNumber.Checked = _settings.ScoutSettings?.UseNumber ?? false;
			// With no saved settings, the radio starts on "template".
			rgTemplate.EditValue = _settings.ScoutSettings?.ExportType ?? "template";
			chkExportTemplate.Checked = _settings.ScoutSettings?.ExportTemplate ?? false;
			txtExportTemplate.Text = _settings.ScoutSettings?.ExportTemplatePath ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath;
			chkFlipLos.Checked = _settings.ScoutSettings?.FlipLos ?? false;
			chkTabForPeriod.Checked = _settings.ScoutSettings?.TabForPeriod ?? false;

			// Any other extension keeps the designer captions.
			switch (Path.GetExtension(Filename).ToLowerInvariant())
			{
				case ".vsdx": // Visio
					cbxUseNote.Text = "Page for Name";
					labelControlNotes.Text = "When exported your page name will become your filename";
					cbxNumber.Text = "Prefix Page No";
					labelControlPrefix.Text = "This will add a page position prior to the file name";
					break;

				case ".pptx": // PowerPoint
					cbxUseNote.Text = "Slide Notes Text for Name";
					labelControlNotes.Text = "When exported your slide note will become your filename";
					cbxNumber.Text = "Prefix Slide No";
					labelControlPrefix.Text = "This will add a slide position prior to the file name";
					break;
			}

			// The CheckedChanged handlers already fired during the assignments above, and this
			// final call settles the state once every value is in place.
			UpdateUI();
		}

		private void chkExportLibrary_CheckedChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void chkExportSubfolder_CheckedChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Disabling a control only stops the user editing it, and TryGetExportOptions still reads
		/// the value of every control, such as FlipLos while "script" is chosen. The subfolder box
		/// needs both the library and subfolder checks, and the radio decides which template group
		/// is live.
		/// </summary>
		private void UpdateUI()
		{
			txtExportLibrary.Enabled = chkExportSubfolder.Enabled = chkExportLibrary.Checked;
			txtExportSubFolder.Enabled = chkExportSubfolder.Checked && chkExportLibrary.Checked;
			cbxUseNote.Enabled = cbxNumber.Enabled = chkExportLibrary.Checked;

			var isTemplate = (rgTemplate.EditValue as string) == "template";
			txtExportTemplateName.Enabled = txtExportTemplate.Enabled = rgTemplate.Enabled = chkExportTemplate.Checked;

			cmbTemplateFolders.Enabled = cmbTemplates.Enabled = chkFlipLos.Enabled = chkExportTemplate.Checked && isTemplate;
			cmbExcelTemplateFolders.Enabled = cmbExcelTemplates.Enabled = chkTabForPeriod.Enabled = chkExportTemplate.Checked && !isTemplate;
		} 

		/// <summary>
		/// ShowDialog returns a nullable bool, and GetValueOrDefault treats null as not chosen. The
		/// path is saved straight away, so it persists even if the dialog is later cancelled.
		/// </summary>
		private void buttonEdit1_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			var folderPicker = new FolderPicker
			{
				Title = "Select Folder",
				InputPath = txtExportLibrary.Text
			};

			if (folderPicker.ShowDialog(Handle, false).GetValueOrDefault())
			{
				txtExportLibrary.Text = folderPicker.ResultPath;
				if (_settings.ScoutSettings == null) _settings.ScoutSettings = new ScoutSettings();
				_settings.ScoutSettings.ExportLibraryPath = folderPicker.ResultPath;
				_settings.Save();
			}
		}

		/// <summary>
		/// Export has no DialogResult in the designer, so it is set here after the choices are
		/// saved. Paths are not written here because the folder pickers save them.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			if (_settings.ScoutSettings == null) _settings.ScoutSettings = new ScoutSettings();
			_settings.ScoutSettings.ExportLibrary = chkExportLibrary.Checked;
			_settings.ScoutSettings.ExportSubLibrary = chkExportSubfolder.Checked;
			_settings.ScoutSettings.ExportTemplate = chkExportTemplate.Checked;
			_settings.ScoutSettings.ExportType = rgTemplate.EditValue as string;
			_settings.ScoutSettings.UseNotes = cbxUseNote.Checked;
			_settings.ScoutSettings.UseNumber = cbxNumber.Checked;
			_settings.ScoutSettings.FlipLos = chkFlipLos.Checked;
			_settings.ScoutSettings.TabForPeriod = chkTabForPeriod.Checked;

			// A saved template name is kept when nothing is selected.
			if (cmbTemplates.SelectedItem is ITemplateItem template)
			{
				_settings.ScoutSettings.SelectedTemplate = template.Name;
			}
			if (cmbExcelTemplates.SelectedItem is ITemplateItem excelTemplate)
			{
				_settings.ScoutSettings.SelectedExcelTemplate = excelTemplate.Name;
			}
			_settings.Save();

			DialogResult = DialogResult.OK;
			Close();
		}

		private void chkExportTemplate_CheckedChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void txtExportTemplate_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			var folderPicker = new FolderPicker
			{
				Title = "Select Folder",
				InputPath = txtExportTemplate.Text
			};

			if (folderPicker.ShowDialog(Handle, false).GetValueOrDefault())
			{
				txtExportTemplate.Text = folderPicker.ResultPath;
				if (_settings.ScoutSettings == null) _settings.ScoutSettings = new ScoutSettings();
				_settings.ScoutSettings.ExportTemplatePath = folderPicker.ResultPath;
				_settings.Save();
			}
		}

		/// <summary>
		/// FindIndex gives -1 when the saved name is missing or the settings are null, and then the
		/// first template is selected instead; the match ignores case, so a saved "Base" finds
		/// "base".
		/// </summary>
		private void cmbTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbTemplateFolders.SelectedItem is JALRITECLibrary library)
			{
				var templates = ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(library).ToList();
				var index = templates.FindIndex(t => t.Name.Equals(_settings.ScoutSettings?.SelectedTemplate, StringComparison.OrdinalIgnoreCase));

				cmbTemplates.Properties.Items.Clear();
				cmbTemplates.Properties.Items.AddRange(templates);
				cmbTemplates.SelectedIndex = index < 0 ? 0 : index;
			}
		}

		/// <summary>
		/// Works like the play-template handler above but loads its list through
		/// ExcelTemplateItem.LoadTemplates and matches SelectedExcelTemplate.
		/// </summary>
		private void cmbExcelTemplateFolders_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbExcelTemplateFolders.SelectedItem is JALRITECLibrary library)
			{
				var templates = ExcelTemplateItem.LoadTemplates(library).ToList();
				var index = templates.FindIndex(t => t.Name.Equals(_settings.ScoutSettings?.SelectedExcelTemplate, StringComparison.OrdinalIgnoreCase));

				cmbExcelTemplates.Properties.Items.Clear();
				cmbExcelTemplates.Properties.Items.AddRange(templates);
				cmbExcelTemplates.SelectedIndex = index < 0 ? 0 : index;
			}
		}

		/// <summary>
		/// Switching between Template and Script swaps which combo group is enabled.
		/// </summary>
		private void radioGroup1_Properties_EditValueChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}
	}
}
