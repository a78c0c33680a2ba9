using MileNor.Core;
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;

namespace MileNor.Integrations.Core.Forms
{
  /// <summary>
  /// Picks the Catapult folder, the upload name, the notify email and the playlists of a cutup
  /// hierarchy, and builds the cutup generator job from them.
  /// </summary>
  public class CatapultUploadCutupsForm : XtraForm
  {
    private FolderDataCatapult _currentFolder;
    private GeneratedFolder _hierarchy;
    private JALRITECColumnSet _columnSet;
    private string _projectName;

    private CatapultTreeListControl catapultTreeListControl;
    private CutupHierarchyTreeControl cutupHierarchyTreeControl;
    private UploadJobDataControl uploadJobDataControl;
    private SimpleButton btnUpload;
    private SimpleButton btnCancel;

    private CatapultUploadCutupsForm()
    {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (_hierarchy != null)
      {
        cutupHierarchyTreeControl.ColumnSet = _columnSet;
        cutupHierarchyTreeControl.ProjectName = _projectName;
        cutupHierarchyTreeControl.LoadHierarchy(_hierarchy);
      }
    }

    internal static bool TryGetUploadInfo(GeneratedFolder hierarchy, ICatapultAPIService apiService,
                                           string defaultName, JALRITECColumnSet columnSet,
                                           out UploadCutupGeneratorJob job, out FolderDataCatapult folder,
                                           string projectName = null)
    {
      using (var f = new CatapultUploadCutupsForm())
      {
        f._hierarchy = hierarchy;
        f._columnSet = columnSet;
        f._projectName = projectName;
        f.uploadJobDataControl.EditName = defaultName ?? string.Empty;
        ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Catapult", out var settings);
        if (settings != null)
          f.uploadJobDataControl.Email = settings.NotifyEmail;

        if (f.ShowDialog() == DialogResult.OK)
        {
          var tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
          Directory.CreateDirectory(tempFolder);
          f.cutupHierarchyTreeControl.UploadName = f.uploadJobDataControl.EditName;
          job = new UploadCutupGeneratorJob
          {
            Name = f.uploadJobDataControl.EditName,
            Email = f.uploadJobDataControl.Email,
            Partner = "Catapult",
            RootId = f.catapultTreeListControl.RootId,
            PlayBookFolderId = f._currentFolder.Id,
            CatapultFolder = f._currentFolder,
            Cutups = f.cutupHierarchyTreeControl.GetSelectedCutups(tempFolder)
          };
          folder = f._currentFolder;
          if (settings != null)
          {
            settings.NotifyEmail = f.uploadJobDataControl.Email;
            settings.Save();
          }
          return true;
        }
      }
      job = null; folder = null;
      return false;
    }

    private void CatapultTreeListControl_FolderSelected(object sender, CatapultTreeListControl.FolderSelectedEventArgs e)
    {
      _currentFolder = e.Folder;
      uploadJobDataControl.Folder = catapultTreeListControl.CurrentPath;
    }

    private void btnUpload_Click(object sender, EventArgs e)
    {
      if (_currentFolder == null)
      {
        XtraMessageBox.Show(this, "Please select a folder to upload to.", "No Folder Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      if (string.IsNullOrWhiteSpace(uploadJobDataControl.EditName))
      {
        XtraMessageBox.Show(this, "Please enter a valid name.", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      if (string.IsNullOrWhiteSpace(uploadJobDataControl.Email))
      {
        XtraMessageBox.Show(this, "Please enter a valid email address.", "Invalid Email", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      if (!cutupHierarchyTreeControl.HasCheckedPlaylists())
      {
        XtraMessageBox.Show(this, "Please select at least one folder or playlist to upload.", "No Items Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      DialogResult = DialogResult.OK;
      Close();
    }

    private void InitializeComponent()
    {
      catapultTreeListControl = new CatapultTreeListControl { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(260, 380), ShowPlayLists = false };
      cutupHierarchyTreeControl = new CutupHierarchyTreeControl { Location = new System.Drawing.Point(284, 12), Size = new System.Drawing.Size(300, 260) };
      uploadJobDataControl = new UploadJobDataControl { Location = new System.Drawing.Point(284, 280), Size = new System.Drawing.Size(300, 112) };
      btnUpload = new SimpleButton { Text = "Upload", Location = new System.Drawing.Point(418, 404), Size = new System.Drawing.Size(80, 23) };
      btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(504, 404), Size = new System.Drawing.Size(80, 23) };
      catapultTreeListControl.FolderSelected += CatapultTreeListControl_FolderSelected;
      btnUpload.Click += btnUpload_Click;
      Controls.AddRange(new Control[] { catapultTreeListControl, cutupHierarchyTreeControl, uploadJobDataControl, btnUpload, btnCancel });
      CancelButton = btnCancel;
      ClientSize = new System.Drawing.Size(596, 439);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Upload Cutups to Catapult";
    }
  }
}
