/*
 * Defines the members every partner integration controller shares. These cover the partner name,
 * ribbon group details and name-formatting support. They also cover login, preload and logout, and
 * adding media from data rows with selected angles. Finally, they expose the user name, the
 * selected team and team list, supported media types, column sets, columns, angles and jobs.
 */
using MileNor.Core.Enums;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;

using System.Collections.Generic;
using MileNor.Core.Models.Settings;
using Angle = MileNor.Core.Models.PlayVideoData.Angle;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IIntegrationController
    {
        string PartnerName { get; }
        bool HasRibbonGroup { get; }
        string RibbonGroupId { get; }
        bool SupportsNameFormatting { get; }

        bool Login();
        void PreLoadData();
        void Logout();
        
        /// <summary>
        /// The rows come from a System.Data table, selectedAngles picks the angles to include, and
        /// options defaults to null.
        /// </summary>
        void AddMedia(string name, System.Data.DataRow[] rows, List<JALRITECColumnSet.JALRITECAngle> selectedAngles, FolderOptions options = null);

        string Username { get; }
        string SelectedTeam { get; set; }
        IEnumerable<MediaTypes> SupportedMediaTypes { get; }
        Dictionary<string, string> Teams { get; }

        IEnumerable<ColumnSet> ColumnSets { get; }
        IEnumerable<DataColumn> Columns { get; }
        IEnumerable<Angle> Angles { get; }

        IEnumerable<PlayListJob> GetJobs();
    }
}
