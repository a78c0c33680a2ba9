/*
 * Models an upload request built from cutups, and the status result it gets back. A job names its
 * root and folder targets, the users it is shared with, and three source-specific folder objects.
 * It then lists cutups, each with plays that carry an index plus a slide file and GUID.
 */
using System.Collections.Generic;
using MileNor.Core.Models.PlayVideoData;

namespace MileNor.Integrations.Core.Models.PlayVideoData
{
    public class UploadCutupGeneratorJob
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Partner { get; set; }
        public string RootId { get; set; }
        public string PlayBookFolderId { get; set; }
        public List<string> SharedWithUserIds { get;set; }
        public FolderDataHudl HudlFolder { get; set; }
        public FolderDataQwikCut QwikCutFolder { get; set; }
        public FolderDataCatapult CatapultFolder { get; set; }
        public bool NotifyMembers { get; set; } = false;
        /// <summary>
        /// Unlike NotifyMembers, the lists have no initializer and stay null until set.
        /// </summary>
        public List<UploadCutupGeneratorJobCutup> Cutups { get; set; }
    }

    public class UploadCutupGeneratorJobCutup
    {
        public string Name { get; set; }
        public string Folder { get; set; }
        public List<UploadCutupGeneratorJobPlay> Plays { get; set; }
    }

    public class UploadCutupGeneratorJobPlay
    {
        public string PlayId { get; set; }
        public string Name { get; set; }
        public int Idx { get; set; }
        public string SlideFile { get; set; }
        public string SlideGuid { get; set; }
    }

    public class UploadCutupGeneratorJobResult
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Partner { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
