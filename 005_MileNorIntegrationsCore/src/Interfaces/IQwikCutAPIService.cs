/*
 * Defines the QwikCut service contract. It covers a team id and team list, and lookup lists of
 * angles, columns and column sets. It includes library and schedule subfolder browsing, playlists
 * by game or cutup, and login with an optional team. It also covers playlist jobs with MP4 upload,
 * cutup-generation jobs, and a folder-exists check.
 */
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
#region

using System.Collections.Generic;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;
using UploadPlayListJobResult = MileNor.Core.Models.PlayVideoData.UploadPlayListJobResult;

#endregion

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IQwikCutAPIService
    {
        string TeamId { get; set; }

        IEnumerable<Angle> Angles { get; }
        IEnumerable<DataColumn> Columns { get; }
        IEnumerable<ColumnSet> ColumnSets { get; }

        IEnumerable<FolderDataQwikCut> GetLibrary();
        IEnumerable<FolderDataQwikCut> GetSubfolder(string scheduleId);
        IEnumerable<Play> GetGamePlaylist(string gameId);
        IEnumerable<Play> GetPlaylist(string cutupId);
        Dictionary<string, string> Teams { get; }

        bool IsConnected { get; }
        string Username { get; }

        bool Login(string teamId = null);

        UploadPlayListJobResult CreateJob(UploadPlayListJob job);
        IEnumerable<PlayListJob> GetJobs();
        /// <summary>
        /// Takes an MP4 file here, where the Hudl service takes a PNG.
        /// </summary>
        void UploadMP4(string filename);
        void Logout();

        UploadCutupGeneratorJobResult CreateGenerateCutupJob(UploadCutupGeneratorJob job);
        List<CutupGeneratorJob> GetGenerateCutupJobs();
        /// <summary>
        /// Returns one bool for one named folder, unlike the list-based CheckCutupsExist on the
        /// Hudl and Catapult services.
        /// </summary>
        bool CheckFolderExists(string scheduleId, string folderId, string folderName);
    }
}
