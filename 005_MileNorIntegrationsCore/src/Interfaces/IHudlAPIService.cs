/*
 * Defines the Hudl service contract. It covers a current team id, the team list and team members,
 * and lookup lists of angles, columns and column sets. It also exposes upload configuration,
 * library and cutup browsing, and playlist retrieval. Login can take an optional team, and the
 * contract includes playlist jobs with PNG upload and cutup-generation jobs. New-folder listings
 * can start at the top or under a parent folder id.
 */
using MileNor.Integrations.Core.Models.Hudl;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
#region

using System.Collections.Generic;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using UploadConfig = MileNor.Core.Models.PlayVideoData.UploadConfig;
using UploadPlayListJob = MileNor.Core.Models.PlayVideoData.UploadPlayListJob;
using UploadPlayListJobResult = MileNor.Core.Models.PlayVideoData.UploadPlayListJobResult;

#endregion

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IHudlAPIService
    {
        // Current/last selected team id. Used as the fallback when a query is not
        // tagged with an explicit team.
        string TeamId { get; set; }

        IEnumerable<Angle> Angles { get; }
        IEnumerable<DataColumn> Columns { get; }
        IEnumerable<ColumnSet> ColumnSets { get; }
        UploadConfig UploadConfig { get; }

        IEnumerable<FolderDataHudl> GetLibrary();
        IEnumerable<Play> GetPlaylist(string cutupId);
        IEnumerable<FolderDataHudl> GetCutups(string categoryId);
        /// <summary>
        /// Teams maps string to string, the same shape as Teams on IIntegrationController.
        /// </summary>
        Dictionary<string, string> Teams { get; }

        IEnumerable<TeamMember> TeamMembers { get; }

        IEnumerable<HudlNewFolder> GetNewFolders();
        /// <summary>
        /// This overload narrows the new-folder listing to the children of one parent folder id.
        /// </summary>
        IEnumerable<HudlNewFolder> GetNewFolders(string parentFolderId);

        /// <summary>
        /// The teamId parameter is optional and defaults to null.
        /// </summary>
        bool Login(string teamId = null);

        bool IsConnected { get; }
        string Username { get; }


        /// <summary>
        /// CreateJob, GetJobs and UploadPng have the same signatures as the members of
        /// IJobAPIService, so one implementation can serve both contracts.
        /// </summary>
        UploadPlayListJobResult CreateJob(UploadPlayListJob job);
        IEnumerable<PlayListJob> GetJobs();
        void UploadPng(string filename);
        void Logout();

        UploadCutupGeneratorJobResult CreateGenerateCutupJob(UploadCutupGeneratorJob job);
        List<CutupGeneratorJob> GetGenerateCutupJobs();
        /// <summary>
        /// Same signature as CheckCutupsExist on the Catapult service, so callers can treat both
        /// partners alike here.
        /// </summary>
        List<string> CheckCutupsExist(string folderId, string sobId, List<string> cutupNames);
    }
}
