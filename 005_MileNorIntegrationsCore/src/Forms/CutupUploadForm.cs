using MileNor.Core;
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Forms
{
  /// <summary>
  /// What the QwikCut and Catapult cutup upload forms share: the playlists of a cutup hierarchy,
  /// the upload name and notify email, the checks before upload and the job built from them.
  /// Each partner's form adds its folder picker.
  /// </summary>
  public abstract class CutupUploadForm : XtraForm
  {
    private GeneratedFolder _hierarchy;
    private JALRITECColumnSet _columnSet;
    private string _projectName;

    private CutupHierarchyTreeControl cutupHierarchyTreeControl;
    private UploadJobDataControl uploadJobDataControl;
    private SimpleButton btnUpload;
    private SimpleButton btnCancel;

    protected CutupUploadForm(Control folderPicker, string partner)
    {
      cutupHierarchyTreeControl = new CutupHierarchyTreeControl { Location = new System.Drawing.Point(284, 12), Size = new System.Drawing.Size(300, 260) };
      uploadJobDataControl = new UploadJobDataControl { Location = new System.Drawing.Point(284, 280), Size = new System.Drawing.Size(300, 112) };
      btnUpload = new SimpleButton { Text = "Upload", Location = new System.Drawing.Point(418, 404), Size = new System.Drawing.Size(80, 23) };
      btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(504, 404), Size = new System.Drawing.Size(80, 23) };
      folderPicker.Location = new System.Drawing.Point(12, 12);
      folderPicker.Size = new System.Drawing.Size(260, 380);
      btnUpload.Click += btnUpload_Click;
      Controls.AddRange(new Control[] { folderPicker, cutupHierarchyTreeControl, uploadJobDataControl, btnUpload, btnCancel });
      CancelButton = btnCancel;
      ClientSize = new System.Drawing.Size(596, 439);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = $"Upload Cutups to {partner}";
    }

    /// <summary>Whether a folder to upload to has been chosen.</summary>
    protected abstract bool HasFolder { get; }

    /// <summary>Shows the chosen folder's path.</summary>
    protected string FolderPath { set => uploadJobDataControl.Folder = value; }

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

    /// <summary>
    /// Shows the form; on upload returns the job (its folder left for the partner's form to set)
    /// and the new temp folder that the selected cutups' slide files are written to.
    /// </summary>
    protected bool TryGetJob(IWin32Window owner, GeneratedFolder hierarchy, string defaultName, JALRITECColumnSet columnSet,
                             string projectName, string partner, out UploadCutupGeneratorJob job, out string tempFolder)
    {
      _hierarchy = hierarchy;
      _columnSet = columnSet;
      _projectName = projectName;
      uploadJobDataControl.EditName = defaultName ?? string.Empty;
      ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(partner, out var settings);
      if (settings != null)
        uploadJobDataControl.Email = settings.NotifyEmail;

      if (ShowDialog(owner) == DialogResult.OK)
      {
        tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(tempFolder);
        cutupHierarchyTreeControl.UploadName = uploadJobDataControl.EditName;
        job = new UploadCutupGeneratorJob
        {
          Name = uploadJobDataControl.EditName,
          Email = uploadJobDataControl.Email,
          Partner = partner,
          Cutups = cutupHierarchyTreeControl.GetSelectedCutups(tempFolder)
        };
        if (settings != null)
        {
          settings.NotifyEmail = uploadJobDataControl.Email;
          settings.Save();
        }
        return true;
      }
      job = null; tempFolder = null;
      return false;
    }

    private void btnUpload_Click(object sender, EventArgs e)
    {
      if (!HasFolder)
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
  }
}
