using System.Collections.Generic;

namespace MileNor.Core.Models.PlayVideoData
{
    /// <summary>
    /// The job that CreateJob posts to Hudl or QwikCut: the partner builds the play list
    /// from PlayList into the chosen folder and mails Email when it is done.
    /// </summary>
    public class UploadPlayListJob
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Partner { get; set; }
        public string RootId { get; set; }
        public string PlayBookFolderId { get; set; }
        public FolderDataHudl HudlFolder { get; set; }
        public FolderDataQwikCut QwikCutFolder { get; set; }
        public List<MileNor.Playbook.Core.Models.PlayBookPlayList> PlayList { get; set; }
    }

    /// <summary>
    /// The server's answer to CreateJob; the job's progress is read later through GetJobs.
    /// </summary>
    public class UploadPlayListJobResult
    {
    }

    /// <summary>
    /// Hudl's upload settings for the team; SupportsUpload shows or hides the upload controls.
    /// </summary>
    public class UploadConfig
    {
        public bool SupportsUpload { get; set; }
    }
}
