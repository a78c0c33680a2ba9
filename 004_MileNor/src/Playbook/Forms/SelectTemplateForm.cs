/*
 * Builds a modal template picker. OnLoad fills the library combo from the "Templates" libraries of
 * the default settings and selects one, which raises SelectedIndexChanged and so runs
 * LoadTemplates for that library. LoadTemplates refills the list from the template service and
 * preselects the entry whose file path equals the playbook settings' default template, and that
 * selection in turn enables OK. TryGetTemplateToEdit wraps the whole exchange.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Interfaces;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// Dialog that picks a template: a template library, then one of the templates that the
	/// template service lists for it. The default template (or library) starts selected.
	/// </summary>
	public class SelectTemplateForm : XtraForm
	{
		private readonly ComboBoxEdit _cmbLibraries;
		private readonly ListBoxControl _lstTemplates;
		private readonly SimpleButton _btnOk;

		public ITemplateItem SelectedTemplate => _lstTemplates.SelectedItem as ITemplateItem;

		/// <summary>Shows the dialog; true with the chosen template when the user confirms one.</summary>
		public static bool TryGetTemplateToEdit(out ITemplateItem template)
		{
			using (var form = new SelectTemplateForm())
			{
				// SelectedTemplate is read here, inside the using block, before the form is
				// disposed; a cancel or close leaves template null.
				template = form.ShowDialog() == DialogResult.OK ? form.SelectedTemplate : null;
			}
			return template != null;
		}

		public SelectTemplateForm()
		{
			Text = "Select Template";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			Size = new Size(360, 480);

			_cmbLibraries = new ComboBoxEdit { Dock = DockStyle.Top };
			_cmbLibraries.SelectedIndexChanged += (s, e) => LoadTemplates(_cmbLibraries.SelectedItem as JALRITECLibrary);

			_lstTemplates = new ListBoxControl { Dock = DockStyle.Fill, DisplayMember = nameof(ITemplateItem.Name) };
			// _btnOk is assigned below, but this handler only reads it when the selection changes
			// after construction, so OK stays disabled exactly while no template is selected.
			_lstTemplates.SelectedIndexChanged += (s, e) => _btnOk.Enabled = SelectedTemplate != null;
			_lstTemplates.DoubleClick += (s, e) => { if (SelectedTemplate != null) DialogResult = DialogResult.OK; };

			_btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Dock = DockStyle.Right };
			var btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			buttonPanel.Controls.Add(_btnOk);
			buttonPanel.Controls.Add(btnCancel);

			// The Fill list is added first because docking lays out the last-added controls first:
			// the bottom panel and the top combo take their edges, and the list fills what
			// remains.
			Controls.Add(_lstTemplates);
			Controls.Add(_cmbLibraries);
			Controls.Add(buttonPanel);
			AcceptButton = _btnOk;
			CancelButton = btnCancel;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			List<JALRITECLibrary> libraries = ServiceRegistry.SettingsService.Default.Libraries["Templates"];
			foreach (JALRITECLibrary library in libraries)
				_cmbLibraries.Properties.Items.Add(library);

			// The library holding the default template starts selected, else the first one.
			string defaultTemplate = ServiceRegistry.TryGet(out IPlaybookSettings settings) ? settings.DefaultTemplate : null;
			// Matching is a case-insensitive prefix test taken in list order. For example, default
			// "C:\Plays\Run\a.potx" picks a library whose Path is "C:\Plays". With no default
			// template or no match, index 0 is used.
			JALRITECLibrary defaultLibrary = libraries.FirstOrDefault(l => !string.IsNullOrEmpty(defaultTemplate) && !string.IsNullOrEmpty(l.Path) &&
				defaultTemplate.StartsWith(l.Path, StringComparison.OrdinalIgnoreCase));
			// Setting SelectedIndex raises SelectedIndexChanged and so loads that library's
			// templates; with no libraries the list stays empty and OK stays disabled.
			if (libraries.Count > 0)
				_cmbLibraries.SelectedIndex = defaultLibrary != null ? libraries.IndexOf(defaultLibrary) : 0;
		}

		private void LoadTemplates(JALRITECLibrary library)
		{
			_lstTemplates.Items.Clear();
			if (library == null) return;

			string defaultTemplate = ServiceRegistry.TryGet(out IPlaybookSettings settings) ? settings.DefaultTemplate : null;
			foreach (ITemplateItem template in ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(library))
			{
				int index = _lstTemplates.Items.Add(template);
				// An exact case-insensitive path match selects the entry as it is added, which
				// also enables OK through the list's handler.
				if (string.Equals(template.FilePath, defaultTemplate, StringComparison.OrdinalIgnoreCase))
					_lstTemplates.SelectedIndex = index;
			}
		}
	}
}
