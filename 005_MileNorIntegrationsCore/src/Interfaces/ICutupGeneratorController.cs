/*
 * Controls the cutup generator, which works with named projects and definitions and keeps one of
 * each active. The chosen partner's controller and settings supply the available columns and
 * column sets. Play data for the selected games is refreshed into a cache. The play data feeds a
 * generated folder hierarchy, which can be saved per project, reloaded, rehydrated and regenerated
 * one folder rule at a time.
 */
using System.Collections.Generic;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface ICutupGeneratorController
    {
        // Projects
        IEnumerable<CutupProject> Projects { get; }
        CutupProject ActiveProject { get; set; }
        void SaveProject(CutupProject project);
        /// <summary>
        /// Delete and rename address projects by name, so a project's name acts as its key.
        /// </summary>
        void DeleteProject(string name);
        void RenameProject(string oldName, string newName);
        CutupProject CreateProject(string name, string partner);
        /// <summary>
        /// The bool reports whether a previously active project was restored.
        /// </summary>
        bool RestoreLastActiveProject();

        // Definitions
        IEnumerable<CutupDefinition> Definitions { get; }
        CutupDefinition ActiveDefinition { get; set; }
        void SaveDefinition(CutupDefinition definition);
        void DeleteDefinition(string name);

        // Partner
        string Partner { get; set; }
        IIntegrationController PartnerController { get; }
        IIntegrationDataSettings PartnerSettings { get; }

        IEnumerable<DataColumn> AvailableColumns { get; }
        List<JALRITECColumnSet> ColumnSets { get; }

        // Play data
        IEnumerable<Play> GetPlayDataForGames();
        /// <summary>
        /// RefreshPlayData reports success as a bool, and HasCachedPlayData shows whether play data
        /// is already held.
        /// </summary>
        bool RefreshPlayData();
        bool HasCachedPlayData { get; }
        GeneratedFolder GenerateHierarchy();

        // Hierarchy persistence (project-scoped)
        GeneratedFolder BuildHierarchy();
        void SaveHierarchy(GeneratedFolder hierarchy);
        GeneratedFolder LoadSavedHierarchy();
        bool HasSavedHierarchy();
        /// <summary>
        /// Returns nothing, so any effect lands on the passed hierarchy or on controller state.
        /// </summary>
        void RehydrateHierarchy(GeneratedFolder hierarchy);
        /// <summary>
        /// Rebuilds one folder of an existing hierarchy, chosen by folder rule id; the bool reports
        /// whether it could.
        /// </summary>
        bool TryRegenerateRuleFolder(GeneratedFolder hierarchy, string folderRuleId);
    }
}
