using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Core.Structs;
using MileNor.Playbook.Core.Interfaces;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// What a convert dialog hands its caller: the template the pages are drawn into, the new file
	/// and whether the drawings are flipped at the line of scrimmage.
	/// </summary>
	public class ConvertOptions
	{
		public string Template { get; set; }
		public string Filename { get; set; }
		public bool FlipLos { get; set; }
	}

	/// <summary>
	/// Dialog that picks a template of the host's template libraries and the new file that the
	/// active document is converted into.
	/// </summary>
	public class ConvertDocumentTemplateForm : XtraForm
	{
		private readonly Func<JALRITECLibrary, IEnumerable<ITemplateItem>> _templatesOf;
		private readonly string _filter;
		private readonly ComboBoxEdit _cmbLibraries;
		private readonly ComboBoxEdit _cmbTemplates;
		private readonly ButtonEdit _txtFilename;
		private readonly CheckEdit _cbxFlipLos;
		private readonly SimpleButton _btnConvert;

		/// <summary>
		/// Private so the dialog is only opened through TryGetConvertOptions.
		/// </summary>
		private ConvertDocumentTemplateForm()
			: this(ServiceRegistry.SettingsService.Default.Libraries["Templates"],
				  library => ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(library),
				  OfficeSettingTypes.GetExtensionFilterBySettingType(AddInSettings.OfficeType), true)
		{
			Text = "Convert to Template";
		}

		protected ConvertDocumentTemplateForm(IEnumerable<JALRITECLibrary> libraries, Func<JALRITECLibrary, IEnumerable<ITemplateItem>> templatesOf, string filter, bool showFlipLos)
		{
			_templatesOf = templatesOf;
			_filter = filter;

			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			Size = new Size(460, 250);

			_cmbLibraries = new ComboBoxEdit { Dock = DockStyle.Top };
			_cmbLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			_cmbLibraries.SelectedIndexChanged += (s, e) => LoadTemplates();
			_cmbTemplates = new ComboBoxEdit { Dock = DockStyle.Top };
			_cmbTemplates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			_cmbTemplates.SelectedIndexChanged += (s, e) => UpdateUI();
			_txtFilename = new ButtonEdit { Dock = DockStyle.Top };
			_txtFilename.ButtonClick += (s, e) => BrowseFilename();
			_txtFilename.EditValueChanged += (s, e) => UpdateUI();
			_cbxFlipLos = new CheckEdit { Dock = DockStyle.Top, Text = "Flip drawings at the line of scrimmage", Visible = showFlipLos };

			var bottom = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
			_btnConvert = new SimpleButton { Text = "Convert", Location = new Point(240, 8), Size = new Size(90, 24) };
			_btnConvert.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
			var btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(340, 8), Size = new Size(90, 24), DialogResult = DialogResult.Cancel };
			bottom.Controls.Add(_btnConvert);
			bottom.Controls.Add(btnCancel);
			CancelButton = btnCancel;

			// Docked top controls are added bottom-up, so the last added shows first.
			Controls.Add(_cbxFlipLos);
			Controls.Add(_txtFilename);
			Controls.Add(new LabelControl { Dock = DockStyle.Top, Text = "New file" });
			Controls.Add(_cmbTemplates);
			Controls.Add(new LabelControl { Dock = DockStyle.Top, Text = "Template" });
			Controls.Add(_cmbLibraries);
			Controls.Add(new LabelControl { Dock = DockStyle.Top, Text = "Template library" });
			Controls.Add(bottom);

			_cmbLibraries.Properties.Items.AddRange((libraries ?? Enumerable.Empty<JALRITECLibrary>()).ToArray());
			if (_cmbLibraries.Properties.Items.Count > 0)
			{
				// Selecting the first library raises SelectedIndexChanged, which fills the templates.
				_cmbLibraries.SelectedIndex = 0;
			}
			UpdateUI();
		}

		/// <summary>
		/// Shows the dialog and, on Convert, returns the chosen template and file.
		/// </summary>
		public static bool TryGetConvertOptions(out ConvertOptions options)
		{
			using (var form = new ConvertDocumentTemplateForm())
			{
				return form.TryGetOptions(out options);
			}
		}

		protected bool TryGetOptions(out ConvertOptions options)
		{
			options = null;
			if (ShowDialog() != DialogResult.OK)
			{
				return false;
			}

			options = new ConvertOptions
			{
				Template = (_cmbTemplates.SelectedItem as ITemplateItem)?.FilePath,
				Filename = _txtFilename.Text,
				FlipLos = _cbxFlipLos.Checked
			};
			return true;
		}

		private void LoadTemplates()
		{
			_cmbTemplates.Properties.Items.Clear();
			if (_cmbLibraries.SelectedItem is JALRITECLibrary library)
			{
				_cmbTemplates.Properties.Items.AddRange(_templatesOf(library).ToArray());
				if (_cmbTemplates.Properties.Items.Count > 0)
				{
					_cmbTemplates.SelectedIndex = 0;
				}
			}
			UpdateUI();
		}

		private void BrowseFilename()
		{
			using (var dialog = new SaveFileDialog { Filter = _filter, Title = Text })
			{
				if (!string.IsNullOrEmpty(_txtFilename.Text))
				{
					dialog.InitialDirectory = Path.GetDirectoryName(_txtFilename.Text);
					dialog.FileName = Path.GetFileName(_txtFilename.Text);
				}
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					_txtFilename.Text = dialog.FileName;
				}
			}
		}

		/// <summary>
		/// A conversion needs a template and the new file's name.
		/// </summary>
		private void UpdateUI()
		{
			if (_btnConvert == null) return;
			_btnConvert.Enabled = _cmbTemplates.SelectedItem is ITemplateItem && !string.IsNullOrWhiteSpace(_txtFilename.Text);
		}
	}
}
