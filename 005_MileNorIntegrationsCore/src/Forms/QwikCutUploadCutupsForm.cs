using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;

namespace MileNor.Integrations.Core.Forms
{
  /// <summary>
  /// Uploads cutups to a QwikCut folder chosen among the team's library folders.
  /// </summary>
  public class QwikCutUploadCutupsForm : CutupUploadForm
  {
    private readonly TreeView treeFolders;
    private IQwikCutAPIService _apiService;
    private FolderDataQwikCut _currentFolder;

    private QwikCutUploadCutupsForm(TreeView folderTree) : base(folderTree, "QwikCut")
    {
      treeFolders = folderTree;
      treeFolders.HideSelection = false;
      treeFolders.AfterSelect += (s, e) =>
      {
        _currentFolder = e.Node?.Tag as FolderDataQwikCut;
        FolderPath = e.Node?.FullPath.Replace(treeFolders.PathSeparator, " > ");
      };
    }

    protected override bool HasFolder => _currentFolder != null;

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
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
      using (var f = new QwikCutUploadCutupsForm(new TreeView()))
      {
        f._apiService = apiService;
        if (f.TryGetJob(owner, hierarchy, defaultName, columnSet, projectName, "QwikCut", out job, out tempFolder))
        {
          job.PlayBookFolderId = f._currentFolder.Id;
          job.QwikCutFolder = f._currentFolder;
          folder = f._currentFolder;
          return true;
        }
      }
      folder = null;
      return false;
    }
  }
}
