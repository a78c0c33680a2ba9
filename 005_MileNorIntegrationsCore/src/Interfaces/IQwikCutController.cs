/*
 * Extends the shared integration controller for QwikCut with libraries, subfolders per schedule,
 * play data per folder, and playlist upload into a chosen folder.
 */
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IQwikCutController : IIntegrationController
    {
        IEnumerable<FolderDataQwikCut> Libraries { get; }

        IEnumerable<FolderDataQwikCut> GetSubfolders(string scheduleId);
        IEnumerable<Play> GetPlayData(FolderDataQwikCut folder);

        /// <summary>
        /// Uploads playbook playlists into the given folder with the chosen options; tempFolder is
        /// optional and defaults to null.
        /// </summary>
        void UploadPlayList(List<PlayBookPlayList> playList, UploadOptions options,
            FolderDataQwikCut folder, string tempFolder = null);
    }
}
