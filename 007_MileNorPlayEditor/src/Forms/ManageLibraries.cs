/*
 * Shows and edits the list of library files attached to one JALRITECLibrary for a given folder
 * type. The constructor loads the entries from the settings service, clones them into
 * `_libraries`, and binds that list to the grid. Adding files and removing rows change only
 * `_libraries`. `btnOk_Click` is the only place the list is written back, so closing with Cancel
 * leaves the stored settings untouched.
 */
using DevExpress.Utils.DragDrop;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core.Models;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{

	public partial class ManageLibraries : XtraForm
	{
		private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();
		private readonly string _name;
		private readonly string _folderType;
		private readonly JALRITECLibrary _jalritecLibrary;
		private readonly List<PlayEditorLibrarySettings> _libraries;
		public ManageLibraries(string name, string folderType, JALRITECLibrary jalritecLibrary, IEnumerable<string> extensions)
		{
			_name = name;
			_folderType = folderType;
			_jalritecLibrary = jalritecLibrary;
			InitializeComponent();
			Text = "Manage " + _jalritecLibrary.Name + " " + _name + " Libraries";
			btnAddLibrary.Text = "Add " + _name + " Library";
			behaviorManager.Attach<DragDropBehavior>(gridViewMyLibraries);
			IEnumerable<PlayEditorLibrarySettings> librarySettings = _settings.GetPlayEditorSettingsForJALRITECLibrary(_folderType, _jalritecLibrary, extensions);
			// The grid works on `Clone()` results, so edits stay local to the dialog until OK
			// hands `_libraries` back to the settings service.
			_libraries = librarySettings.Select(x => x.Clone()).ToList();
			gridControlMyLibraries.DataSource = _libraries;
			// For "WalkThroughLibrary" the separate drawing and shape buttons are shown. Every
			// other folder type gets a single add button, which uses the folder type itself as the
			// library type.
			panelControlLibraries.Visible = _folderType == "WalkThroughLibrary";
			panelControlLibrary.Visible = _folderType != "WalkThroughLibrary";
		}

		#region EventHandlers

		private void btnOk_Click(object sender, EventArgs e)
		{
			// With an empty list the warning is shown, `DialogResult` stays unset and the form
			// stays open.
			if (_libraries.Count == 0)
			{
				XtraMessageBox.Show("You must select at least one " + _name + " library to continue.", "Invalid Library", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				_settings.SetPlayEditorSettingsForJALRITECLibrary(_folderType, _jalritecLibrary, _libraries);
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void Behavior_EndDragDrop(object sender, EndDragDropEventArgs e)
		{
			if (gridViewMyLibraries.DataSource is IEnumerable<JALRITECLibrary> _)
			{
				UpdateUI();
			}
		}

		private void gridControlMyLibraries_EmbeddedNavigator_ButtonClick(object sender, DevExpress.XtraEditors.NavigatorButtonClickEventArgs e)
		{
			// Only the navigator's Remove button on a focused data row is handled. On "No",
			// `Handled` cancels the navigator's own row removal.
			if (gridViewMyLibraries.FocusedRowHandle >= 0 && e.Button.ButtonType == DevExpress.XtraEditors.NavigatorButtonType.Remove && gridViewMyLibraries.GetRow(gridViewMyLibraries.FocusedRowHandle) is PlayEditorLibrarySettings d)
			{
				if (XtraMessageBox.Show("Are you sure you want to remove the Library " + d.Name + "?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					UpdateUI();
				}
				else
				{
					e.Handled = true;
				}
			}
		}

		private void gridViewMyLibraries_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			// The OK state is refreshed only for text edits whose new value is not blank.
			if (e.OldValue is string _ && e.Value is string t)
			{
				if (!string.IsNullOrWhiteSpace(t))
				{
					UpdateUI();
				}
			}
		}
		#endregion

		private void UpdateUI()
		{
			// OK is enabled only while the grid has at least one row.
			btnOk.Enabled = gridViewMyLibraries.RowCount > 0;
		}

		private bool TryAddLibrary(string libraryType)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Title = "Add " + _name + " Library to " + _jalritecLibrary.Name;
				// The file dialog starts in the folder that contains the library's own path.
				openFileDialog.InitialDirectory = Path.GetDirectoryName(_jalritecLibrary.Path);
				openFileDialog.Multiselect = true;
				if (openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.FileNames.Length > 0)
				{
					foreach (string r in openFileDialog.FileNames)
					{
						// Blank paths and files that no longer exist are skipped silently.
						if (!string.IsNullOrWhiteSpace(r) && File.Exists(r))
						{
							_libraries.Add(new PlayEditorLibrarySettings
							{
								Name = Path.GetFileNameWithoutExtension(r),
								FileName = r,
								LibraryType = libraryType,
								Order = _libraries.Count > 0 ? _libraries.Max(x => x.Order) + 1 : 0
							});
						}
					}
					gridControlMyLibraries.RefreshDataSource();
					UpdateUI();
					// Returns true whenever the dialog was confirmed, even if every chosen file
					// was skipped.
					return true;
				}
			}
			return false;
		}

		private void btnAddLibrary_Click(object sender, EventArgs e)
		{
			TryAddLibrary(_folderType);
		}

		private void btnAddDrawingLibrary_Click(object sender, EventArgs e)
		{
			TryAddLibrary("DrawingLibrary");
		}

		private void btnAddShapeLibrary_Click(object sender, EventArgs e)
		{
			TryAddLibrary("ShapeLibrary");
		}
	}
}
