using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;

namespace MileNor.Forms
{
    /// <summary>
    /// Uploads the playbook as a Hudl playlist into the folder selected in the Hudl panel.
    /// Written from the add-in module's call; no file of the project held it.
    /// </summary>
    public class HudlUploadPlaybook : UploadPlaybook
    {
        public HudlUploadPlaybook(IEnumerable<TemplateFile> templates, ADXOfficeHostApp hostType, bool allowTransform, bool allowAllPlays)
            : base("Hudl", templates, hostType, allowTransform, allowAllPlays)
        {
        }

        protected override ExportConversion ConvertType => ExportConversion.HudlPlaylist;

        protected override bool NeedsFolder => true;

        protected override void SetFolder(UploadOptions uploadOptions, TreeNode node)
        {
            uploadOptions.HudlFolder = node?.Tag as FolderDataHudl;
            uploadOptions.PlayBookFolderId = uploadOptions.HudlFolder?.Id;
            uploadOptions.RootId = (RootOf(node)?.Tag as FolderDataHudl)?.Id;
        }

        internal static TreeNode RootOf(TreeNode node)
        {
            while (node?.Parent != null) node = node.Parent;
            return node;
        }
    }
}
