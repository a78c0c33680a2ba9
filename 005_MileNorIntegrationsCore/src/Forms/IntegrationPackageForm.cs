/*
 * Shows a modal dialog where the user picks a target folder or existing file in a tree, names the
 * package and checks groups and users, then returns those choices as upload options. The static
 * TryGetUploadOptions creates the form, seeds its fields, loads the tree and lists, and reads the
 * fields back after OK. Tree selection handlers keep _folderId, _fileId and _fileName current, and
 * Upload checks the name and asks before overwriting.
 */
using MileNor.Core;
using DevExpress.XtraEditors;
using MileNor.Core.ClientAPIs;
using MileNor.Integrations.Core.Controls;
using MileNor.Shared.Models.Folder;
using MileNor.Shared.Models.Packages;
using System;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Forms
{
	public partial class IntegrationPackageForm : XtraForm
	{
		#region Fields
		/// <summary>
		/// Assigned in InitializeControls, so LoadGroups and LoadUsers only work after that
		/// assignment.
		/// </summary>
		private IPackageAPI _packageAPI = null;
		private string _partnerName = null;
		private int _packageFolderId = -1;
		private FolderItem _root = null;
		private int _folderId = -1;
		/// <summary>
		/// -1 means no existing file is chosen.
		/// </summary>
		private int _fileId = -1;
		private string _fileName = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Private, so TryGetUploadOptions is the only way to open the dialog.
		/// </summary>
		private IntegrationPackageForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		private string PackageName
		{
			// Trimmed, so a name of only spaces counts as empty in the Upload check and in the
			// FileId comparison.
			get { return txtName.Text.Trim(); }
			set { txtName.Text = value; }
		}
		#endregion

		#region Methods
		public static bool TryGetUploadOptions(string partnerName, string name, int packageFolderId, FolderItem root, out PackageUploadOptions options)
		{
			using (var form = new IntegrationPackageForm())
			{
				form._partnerName = partnerName;
				form.PackageName = name;
				form._packageFolderId = packageFolderId;
				form._root = root;
				// The root folder is the target until the user selects another node; a null root
				// throws here.
				form._folderId = root.FolderItemId;

				// Must follow the field assignments above, since it reads _root and
				// _packageFolderId.
				form.InitializeControls();

				if (form.ShowDialog() == DialogResult.OK)
				{
					// FileId keeps the selected file only while the name still equals that file's
					// trimmed name; choosing file "Game1" and then typing "Game2" gives -1.
					options = new PackageUploadOptions()
					{
						Partner = form._partnerName,
						PackageName = form.PackageName,
						PackageFolderId = form._packageFolderId,
						FileId = form.PackageName == form._fileName?.Trim() ? form._fileId : -1,
						FolderItemId = form._folderId,
						SelectedUserIds = form.chkcmbUsers.Properties.Items.GetCheckedValues().OfType<PackageUser>().Select(u => u.Id).ToArray(),
						SelectedGroupIds = form.chkcmbGroups.Properties.Items.GetCheckedValues().OfType<PackageGroup>().Select(g => g.Id).ToArray()
					};

					return true;
				}
			}

			// Reached when the dialog closes with any result other than OK.
			options = null;
			return false;
		}

		private void InitializeControls()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;

				_packageAPI = ServiceRegistry.Get<IPackageAPI>();
				folderItemsControl.LoadRoot(_root);
				LoadGroups();
				LoadUsers();
			}
			finally
			{
				// Restored in finally, so the cursor resets even if loading the tree or calling
				// the API throws.
				this.Cursor = Cursors.Default;
			}
		}

		private void LoadGroups()
		{
			var groups = _packageAPI.GetGroups(_packageFolderId);
			var items = groups.Select(x => new DevExpress.XtraEditors.Controls.CheckedListBoxItem(x)).ToArray();
			chkcmbGroups.Properties.Items.AddRange(items);
		}

		private void LoadUsers()
		{
			var users = _packageAPI.GetUsers(_packageFolderId);
			var items = users.Select(x => new DevExpress.XtraEditors.Controls.CheckedListBoxItem(x)).ToArray();
			chkcmbUsers.Properties.Items.AddRange(items);
		}
		#endregion

		#region Events
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Text = $"Upload {_partnerName} Package";
		}

		private void barButtonItemAddFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			folderItemsControl.AddFolder();
		}

		private void barButtonItemRenameFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			folderItemsControl.RenameFolder();
		}

		private void barButtonItemDeleteFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			folderItemsControl.DeleteFolder();
		}

		private void folderItemsControl_FolderSelected(object sender, Controls.FolderItemsControl.FolderSelectedEventArgs e)
		{
			_folderId = e.FolderId;
			// Choosing a folder drops any earlier file, so FileId becomes -1.
			_fileId = -1;
			_fileName = null;
			txtSelectedNode.Text = e.Path;
		}

		private void folderItemsControl_FileSelected(object sender, Controls.FolderItemsControl.FileSelectedEventArgs e)
		{
			_folderId = e.FolderId;
			_fileId = e.ItemId;
			txtSelectedNode.Text = e.Path;
			// Fills both the name box and _fileName, so the names match unless the user edits the
			// box.
			PackageName = _fileName = e.Name;
		}

		private void btnUpload_Click(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(PackageName))
				{
					XtraMessageBox.Show("Please enter a name for the package.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				var packageAPI = ServiceRegistry.Get<IPackageAPI>();
				// Checks the currently selected folder, which is not always the folder of a chosen
				// file.
				if (packageAPI.PackageExists(_folderId, PackageName))
				{
					if (XtraMessageBox.Show("A package with the same name already exists in the selected folder. Do you want to overwrite it?", "Confirm Overwrite",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				// On an error the form stays open and its DialogResult is not set to OK.
				ServiceRegistry.MessageService.HandleException("Error during upload preparation.", ex);
			}
		}
		#endregion
	}
}
