/*
 * A dialog, built entirely in code, that keeps a list of files the user can add, remove and
 * reorder. The user then picks either an output file or the open document as the merge target.
 * Each change calls UpdateUI, so Merge is enabled only when the choices are complete.
 * TryGetFilesToMerge shows the dialog modally and reads the controls into a MergeOptions only
 * after Merge is pressed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Models;
using MileNor.Core.Models.Export;
using MileNor.Core.Structs;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// Dialog that collects the files to merge, in order, and where the merge goes: a new file or
	/// the open document.
	/// </summary>
	public class MergeFilesForm : XtraForm
	{
		private readonly ListBoxControl _lbFiles;
		private readonly CheckEdit _cbxPlayEditor;
		private readonly CheckEdit _cbxActiveDocument;
		private readonly ButtonEdit _txtOutputFile;
		private readonly SimpleButton _btnMerge;

		/// <summary>
		/// Private so the dialog is only opened through TryGetFilesToMerge.
		/// </summary>
		private MergeFilesForm()
		{
			Text = "Merge Files";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			Size = new Size(520, 420);

			// Single selection, so Remove and Move always act on exactly one item.
			_lbFiles = new ListBoxControl { Dock = DockStyle.Fill, SelectionMode = SelectionMode.One };

			var buttons = new PanelControl { Dock = DockStyle.Right, Width = 100 };
			// The tops of the buttons in the right-hand panel are 30 pixels apart: Add at 10,
			// Remove at 40, Move Up at 70 and Move Down at 100.
			buttons.Controls.Add(NewButton("Move Down", 100, (s, e) => Move(1)));
			buttons.Controls.Add(NewButton("Move Up", 70, (s, e) => Move(-1)));
			buttons.Controls.Add(NewButton("Remove", 40, (s, e) =>
			{
				if (_lbFiles.SelectedIndex >= 0) _lbFiles.Items.RemoveAt(_lbFiles.SelectedIndex);
				UpdateUI();
			}));
			buttons.Controls.Add(NewButton("Add...", 10, (s, e) => AddFiles()));

			_cbxPlayEditor = new CheckEdit { Dock = DockStyle.Bottom, Text = "Play Editor files" };
			_cbxActiveDocument = new CheckEdit { Dock = DockStyle.Bottom, Text = "Merge into the open document" };
			_cbxActiveDocument.CheckedChanged += (s, e) => UpdateUI();
			_txtOutputFile = new ButtonEdit { Dock = DockStyle.Bottom };
			_txtOutputFile.ButtonClick += (s, e) => BrowseOutputFile();
			_txtOutputFile.EditValueChanged += (s, e) => UpdateUI();

			var bottom = new PanelControl { Dock = DockStyle.Bottom, Height = 40 };
			_btnMerge = new SimpleButton { Text = "Merge", Location = new Point(300, 8), Size = new Size(90, 24) };
			_btnMerge.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
			var btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(400, 8), Size = new Size(90, 24), DialogResult = DialogResult.Cancel };
			bottom.Controls.Add(_btnMerge);
			bottom.Controls.Add(btnCancel);
			CancelButton = btnCancel;

			// Docked controls are laid out from the last added to the first. The bottom panel
			// therefore sits lowest, with the check boxes, the output file box and its label
			// stacked above it. The buttons panel takes the right side, and the list, added first,
			// fills the rest.
			Controls.Add(_lbFiles);
			Controls.Add(buttons);
			Controls.Add(new LabelControl { Dock = DockStyle.Bottom, Text = "Output file" });
			Controls.Add(_txtOutputFile);
			Controls.Add(_cbxActiveDocument);
			Controls.Add(_cbxPlayEditor);
			Controls.Add(bottom);
			// With the list still empty, this disables Merge from the start.
			UpdateUI();
		}

		/// <summary>
		/// Shows the dialog and, on Merge, returns the files in their listed order and the choices.
		/// </summary>
		public static bool TryGetFilesToMerge(out MergeOptions options)
		{
			// The controls are read before the using block disposes the form.
			using (var form = new MergeFilesForm())
			{
				options = null;
				if (form.ShowDialog() != DialogResult.OK)
				{
					return false;
				}

				// When merging into the open document, OutputFile is null, even if a name was
				// typed.
				options = new MergeOptions
				{
					FilesToMerge = form._lbFiles.Items.Cast<string>().ToList(),
					PlayEditorFile = form._cbxPlayEditor.Checked,
					MergeIntoActiveDocument = form._cbxActiveDocument.Checked,
					OutputFile = form._cbxActiveDocument.Checked ? null : form._txtOutputFile.Text
				};
				return true;
			}
		}

		private static SimpleButton NewButton(string text, int top, EventHandler click)
		{
			var button = new SimpleButton { Text = text, Location = new Point(8, top), Size = new Size(84, 24) };
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Both file dialogs list only the document types of the add-in's current Office host.
		/// </summary>
		private string Filter => OfficeSettingTypes.GetExtensionFilterBySettingType(AddInSettings.OfficeType);

		private void AddFiles()
		{
			using (var dialog = new OpenFileDialog { Multiselect = true, Filter = Filter, Title = "Select Files to Merge" })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// A file already listed is not added twice.
					foreach (var file in dialog.FileNames.Where(f => !_lbFiles.Items.Cast<string>().Contains(f, StringComparer.OrdinalIgnoreCase)))
					{
						// Paths are compared ignoring case, so "C:\A.vsdx" is skipped if
						// "c:\a.vsdx" is already listed.
						_lbFiles.Items.Add(file);
					}
				}
			}
			UpdateUI();
		}

		private void BrowseOutputFile()
		{
			using (var dialog = new SaveFileDialog { Filter = Filter, Title = "Merged File" })
			{
				if (!string.IsNullOrEmpty(_txtOutputFile.Text))
				{
					// An existing path is used to start the save dialog in the same folder with
					// the same name.
					dialog.InitialDirectory = Path.GetDirectoryName(_txtOutputFile.Text);
					dialog.FileName = Path.GetFileName(_txtOutputFile.Text);
				}
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					_txtOutputFile.Text = dialog.FileName;
				}
			}
		}

		private void Move(int offset)
		{
			var index = _lbFiles.SelectedIndex;
			// Example with three files and the last one selected (index 2): Move(1) gives target
			// 3, which is not below the count of 3, so nothing happens. Move(-1) moves the file to
			// index 1.
			var target = index + offset;
			if (index < 0 || target < 0 || target >= _lbFiles.Items.Count) return;
			// The item is read before RemoveAt, which shifts the later indices.
			var item = _lbFiles.Items[index];
			_lbFiles.Items.RemoveAt(index);
			_lbFiles.Items.Insert(target, item);
			// Reselecting the moved file lets repeated clicks keep moving the same file.
			_lbFiles.SelectedIndex = target;
		}

		/// <summary>
		/// A merge needs a file to merge, and a new file needs its name.
		/// </summary>
		private void UpdateUI()
		{
			// The output file box only matters when writing a new file.
			_txtOutputFile.Enabled = !_cbxActiveDocument.Checked;
			_btnMerge.Enabled = _lbFiles.Items.Count > 0 && (_cbxActiveDocument.Checked || !string.IsNullOrWhiteSpace(_txtOutputFile.Text));
		}
	}
}
