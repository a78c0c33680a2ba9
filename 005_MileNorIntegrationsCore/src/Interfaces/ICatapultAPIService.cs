/*
 * Defines the Catapult service contract. It covers connection state, login and logout, and lookup
 * lists of angles, angle sets, data columns and column sets. It also covers folder navigation from
 * root folders, or from a side of ball, down through game plans to folder contents. Plays can be
 * fetched by folder, by request or by id, and cutup-generation jobs can be created and listed. The
 * side-of-ball ids returned by GetSOBs are passed into the game-plan and folder queries through
 * their sideOfBallId and sobId parameters.
 */
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
#region

using System.Collections.Generic;
using MileNor.Integrations.Core.Models.Catapult;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using AngleSet = MileNor.Core.Models.PlayVideoData.AngleSet;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using GamePlan = MileNor.Core.Models.PlayVideoData.GamePlan;
using SideOfBall = MileNor.Core.Models.PlayVideoData.SideOfBall;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using CommandParams = MileNor.Core.Models.PlayVideoData.CommandParams;

#endregion

namespace MileNor.Integrations.Core.Interfaces
{
    public interface ICatapultAPIService
    {
        bool IsConnected { get; }
        string Username { get; }

        IEnumerable<Angle> Angles { get; }
        IEnumerable<AngleSet> AngleSet { get; }
        IEnumerable<DataColumn> DataColumns { get; }
        /// <summary>
        /// A second column list with the same DataColumn type as DataColumns, kept as a separate
        /// property for Thunder.
        /// </summary>
        IEnumerable<DataColumn> DataColumnsThunder { get; }

        IEnumerable<ColumnSet> DataColumnSets { get; }

        bool Login();
        List<FolderDataCatapult> GetRootFolders();
        List<SideOfBall> GetSOBs();
        GamePlan GetGamePlanFolders(string sideOfBallId);
        List<FolderDataCatapult> GetGamePlanFolderContent(string gameplanId, string sideOfBallId);
        List<FolderDataCatapult> GetFolderDetails(string folderId, string sobId);
        List<Play> GetCutupPlays(FolderDataCatapult edit);
        Play GetPlay(string id, PlayRequest cutupRequest);
        Play GetPlay(string id);
        List<string> GetUrlsForElement(string elementId);
        /// <summary>
        /// Uses the Try pattern: the bool reports whether a command was produced, and command
        /// should be read only when it is true.
        /// </summary>
        bool TryGetCommand(CommandParams commandParams, out string command);
        List<Play> GetCutupPlays2(CutupsRequest cutupRequest);
        List<FolderDataCatapult> GetFolderDetails2(string folderId, string sobId);
        void Logout();

        /// <summary>
        /// Models.PlayVideoData resolves against the enclosing namespace to
        /// MileNor.Integrations.Core.Models.PlayVideoData, not to the MileNor.Core types the
        /// aliases above point to.
        /// </summary>
        Models.PlayVideoData.UploadCutupGeneratorJobResult CreateGenerateCutupJob(Models.PlayVideoData.UploadCutupGeneratorJob job);
        List<Models.PlayVideoData.CutupGeneratorJob> GetGenerateCutupJobs();
        /// <summary>
        /// Checks the given cutup names against one folder within one side of ball and returns
        /// names as strings.
        /// </summary>
        List<string> CheckCutupsExist(string folderId, string sobId, List<string> cutupNames);
        /// <summary>
        /// Looks up the play by a LANTATRA play id held in the data column named by lantatraColName.
        /// </summary>
        Play GetPlayForLantatraPlayId(string id, string lantatraColName);
    }
}
