using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;

namespace MileNor.Forms
{
    /// <summary>
    /// Uploads the playbook as a QwikCut playlist into the folder selected in the QwikCut panel.
    /// Written from the add-in module's call; no file of the project held it.
    /// </summary>
    public class QwikCutUploadPlaybook : UploadPlaybook
    {
        public QwikCutUploadPlaybook(IEnumerable<TemplateFile> templates, ADXOfficeHostApp hostType, bool allowTransform, bool allowAllPlays)
            : base("QwikCut", templates, hostType, allowTransform, allowAllPlays)
        {
        }

        protected override ExportConversion ConvertType => ExportConversion.QwikCutPlaylist;

        protected override bool NeedsFolder => true;

        protected override void SetFolder(UploadOptions uploadOptions, TreeNode node)
        {
            uploadOptions.QwikCutFolder = node?.Tag as FolderDataQwikCut;
            uploadOptions.PlayBookFolderId = uploadOptions.QwikCutFolder?.Id;
            uploadOptions.RootId = (HudlUploadPlaybook.RootOf(node)?.Tag as FolderDataQwikCut)?.Id;
        }
    }
}
