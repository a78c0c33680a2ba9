using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;

namespace MileNor.Integrations.Core.Forms
{
  /// <summary>
  /// Picks the QwikCut folder, the upload name, the notify email and the playlists of a cutup
  /// hierarchy, and builds the cutup generator job from them.
  /// </summary>
  public class QwikCutUploadCutupsForm : XtraForm
  {
    private FolderDataQwikCut _currentFolder;
    private GeneratedFolder _hierarchy;
    private JALRITECColumnSet _columnSet;
    private string _projectName;

    private IQwikCutAPIService _apiService;
    private TreeView treeFolders;
    private CutupHierarchyTreeControl cutupHierarchyTreeControl;
    private UploadJobDataControl uploadJobDataControl;
    private SimpleButton btnUpload;
    private SimpleButton btnCancel;

    private QwikCutUploadCutupsForm()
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
      try
      {
        AddFolders(treeFolders.Nodes, _apiService.GetLibrary());
      }
      catch (Exception ex)
      {
        ServiceRegistry.MessageService.HandleException("Error loading QwikCut folders.", ex);
      }
    }

    private static void AddFolders(TreeNodeCollection nodes, IEnumerable<FolderDataQwikCut> folders)
    {
      // Play lists are uploads, not folders, so they are not offered as targets.
      foreach (var folder in (folders ?? Enumerable.Empty<FolderDataQwikCut>()).Where(x => !x.IsPlayList))
      {
        var node = nodes.Add(folder.Name);
        node.Tag = folder;
        AddFolders(node.Nodes, folder.SubFolders);
      }
    }

    internal static bool TryGetUploadInfo(IWin32Window owner, GeneratedFolder hierarchy, IQwikCutAPIService apiService,
                                           string defaultName, JALRITECColumnSet columnSet,
                                           out UploadCutupGeneratorJob job, out FolderDataQwikCut folder, out string tempFolder,
                                           string projectName = null)
    {
      using (var f = new QwikCutUploadCutupsForm())
      {
        f._hierarchy = hierarchy;
        f._apiService = apiService;
        f._columnSet = columnSet;
        f._projectName = projectName;
        f.uploadJobDataControl.EditName = defaultName ?? string.Empty;
        ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("QwikCut", out var settings);
        if (settings != null)
          f.uploadJobDataControl.Email = settings.NotifyEmail;

        if (f.ShowDialog(owner) == DialogResult.OK)
        {
          tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
          Directory.CreateDirectory(tempFolder);
          f.cutupHierarchyTreeControl.UploadName = f.uploadJobDataControl.EditName;
          job = new UploadCutupGeneratorJob
          {
            Name = f.uploadJobDataControl.EditName,
            Email = f.uploadJobDataControl.Email,
            Partner = "QwikCut",
            PlayBookFolderId = f._currentFolder.Id,
            QwikCutFolder = f._currentFolder,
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
      job = null; folder = null; tempFolder = null;
      return false;
    }

    private void TreeFolders_AfterSelect(object sender, TreeViewEventArgs e)
    {
      _currentFolder = e.Node?.Tag as FolderDataQwikCut;
      uploadJobDataControl.Folder = e.Node?.FullPath.Replace(treeFolders.PathSeparator, " > ");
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
      treeFolders = new TreeView { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(260, 380), HideSelection = false };
      cutupHierarchyTreeControl = new CutupHierarchyTreeControl { Location = new System.Drawing.Point(284, 12), Size = new System.Drawing.Size(300, 260) };
      uploadJobDataControl = new UploadJobDataControl { Location = new System.Drawing.Point(284, 280), Size = new System.Drawing.Size(300, 112) };
      btnUpload = new SimpleButton { Text = "Upload", Location = new System.Drawing.Point(418, 404), Size = new System.Drawing.Size(80, 23) };
      btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(504, 404), Size = new System.Drawing.Size(80, 23) };
      treeFolders.AfterSelect += TreeFolders_AfterSelect;
      btnUpload.Click += btnUpload_Click;
      Controls.AddRange(new Control[] { treeFolders, cutupHierarchyTreeControl, uploadJobDataControl, btnUpload, btnCancel });
      CancelButton = btnCancel;
      ClientSize = new System.Drawing.Size(596, 439);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Upload Cutups to QwikCut";
    }
  }
}
