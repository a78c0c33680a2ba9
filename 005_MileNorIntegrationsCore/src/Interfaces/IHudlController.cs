/*
 * Extends the shared integration controller for Hudl with libraries, team members and upload
 * configuration. It also offers cutup and play queries by folder, new-folder listings, and
 * playlist upload into a chosen Hudl folder.
 */
using MileNor.Core.Enums;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.Hudl;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using UploadConfig = MileNor.Core.Models.PlayVideoData.UploadConfig;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IHudlController : IIntegrationController
    {
        IEnumerable<FolderDataHudl> Libraries { get; }
        IEnumerable<TeamMember> TeamMembers { get; }
        UploadConfig UploadConfig { get; }

        IEnumerable<FolderDataHudl> GetCutups(string id);
        IEnumerable<Play> GetPlayData(FolderDataHudl folder);
        /// <summary>
        /// Uploads playbook playlists into the given folder with the chosen options; tempFolder is
        /// optional and defaults to null.
        /// </summary>
        void UploadPlayList(List<PlayBookPlayList> playList, UploadOptions options,
            FolderDataHudl folder, string tempFolder = null);

        IEnumerable<HudlNewFolder> GetNewFolders();
        IEnumerable<HudlNewFolder> GetNewFolders(string parentFolderId);
    }
}
