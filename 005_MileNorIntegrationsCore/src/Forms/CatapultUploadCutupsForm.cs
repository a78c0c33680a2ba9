using System.Windows.Forms;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;

namespace MileNor.Integrations.Core.Forms
{
  /// <summary>
  /// Uploads cutups to a Catapult folder chosen in the Catapult folder tree.
  /// </summary>
  public class CatapultUploadCutupsForm : CutupUploadForm
  {
    private readonly CatapultTreeListControl catapultTreeListControl;
    private FolderDataCatapult _currentFolder;

    private CatapultUploadCutupsForm(CatapultTreeListControl folderTree) : base(folderTree, "Catapult")
    {
      catapultTreeListControl = folderTree;
      catapultTreeListControl.ShowPlayLists = false;
      catapultTreeListControl.FolderSelected += (s, e) =>
      {
        _currentFolder = e.Folder;
        FolderPath = catapultTreeListControl.CurrentPath;
      };
    }

    protected override bool HasFolder => _currentFolder != null;

    internal static bool TryGetUploadInfo(GeneratedFolder hierarchy, ICatapultAPIService apiService,
                                           string defaultName, JALRITECColumnSet columnSet,
                                           out UploadCutupGeneratorJob job, out FolderDataCatapult folder,
                                           string projectName = null)
    {
      using (var f = new CatapultUploadCutupsForm(new CatapultTreeListControl()))
      {
        if (f.TryGetJob(null, hierarchy, defaultName, columnSet, projectName, "Catapult", out job, out _))
        {
          job.RootId = f.catapultTreeListControl.RootId;
          job.PlayBookFolderId = f._currentFolder.Id;
          job.CatapultFolder = f._currentFolder;
          folder = f._currentFolder;
          return true;
        }
      }
      folder = null;
      return false;
    }
  }
}
