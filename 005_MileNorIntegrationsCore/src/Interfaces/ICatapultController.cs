/*
 * Extends the shared integration controller with Catapult browsing state: the selected folder
 * type, game plan and side of ball, plus libraries, game plans and sides of ball. It adds Thunder
 * columns, a selected diagram setting, library add and remove, and folder and play queries.
 * Reimport and refresh are each offered at three scopes.
 */
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System.Collections.Generic;
using MileNor.Playbook.Core.Models;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using GamePlan = MileNor.Core.Models.PlayVideoData.GamePlan;
using SideOfBall = MileNor.Core.Models.PlayVideoData.SideOfBall;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface ICatapultController : IIntegrationController
    {
        GridIndicator Indicator { get; } // Refresh/Reimport indicator

        IEnumerable<DataColumn> ThunderColumns { get; }
        IEnumerable<FolderDataCatapult> Libraries { get; }

        /// <summary>
        /// SelectedFolderType is a plain int rather than an enum, so the meaning of each value is
        /// left to implementations.
        /// </summary>
        int SelectedFolderType { get; set; }
        string SelectedGameplanId { get; set; }
        string SelectedSobId { get; set; }
        GamePlan GamePlans { get; }
        IEnumerable<SideOfBall> SidesOfBall { get; }

        string SelectedPlayDiagramSetting { get; set; }

        void AddMyJALRITECLibrary(FolderDataCatapult folder, string name);
        void RemoveMyJALRITECLibrary(FolderDataCatapult folder);
        IEnumerable<FolderDataCatapult> GetFolderDetails(string folderId, string sobId);
        /// <summary>
        /// The columns argument names the data columns to fetch for each play in the given
        /// playlist.
        /// </summary>
        IEnumerable<Play> GetPlayData(FolderDataCatapult currentPlaylist, IEnumerable<string> columns);

        /// <summary>
        /// Reimport and Refresh each come in three variants: unscoped, page and document.
        /// </summary>
        void Reimport();
        void ReimportPage();
        void ReimportDocument();
        
        void Refresh();
        void RefreshPage();
        void RefreshDocument();
    }
}
