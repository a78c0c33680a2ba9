using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Models;

namespace MileNor.Forms
{
    /// <summary>
    /// Uploads the playbook to Catapult's hub, where it opens as a playlist of that name.
    /// Written from the add-in module's call; no file of the project held it.
    /// </summary>
    public class ThunderCloudUploadPlaybook : UploadPlaybook
    {
        public ThunderCloudUploadPlaybook(IEnumerable<TemplateFile> templates, ADXOfficeHostApp hostType)
            : base("Catapult", templates, hostType, true, false)
        {
        }

        protected override ExportConversion ConvertType => ExportConversion.HublisherPlaylist;

        protected override void SetFolder(UploadOptions uploadOptions, TreeNode node)
        {
        }
    }
}
