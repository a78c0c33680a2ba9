/*
 * Keeps one active cutup project and one active definition, and turns the play data for the
 * project's games into a generated folder hierarchy. The partner is taken from the active project
 * first and from the Partner property otherwise. That partner picks which integration controller
 * supplies plays and which integration settings hold definitions and column sets. RefreshPlayData
 * (or GenerateHierarchy) fetches plays for every game and caches them. BuildHierarchy and
 * TryRegenerateRuleFolder work only from that cache, so a refresh must come first. Projects,
 * definitions and hierarchies are stored through the project store, the partner settings and the
 * hierarchy store respectively.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using MileNor.Core.Controls;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Integrations.Core.Services;
using MileNor.Playbook.Core.Models;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Every member is an explicit interface implementation, so internal calls cast this to
    /// ICutupGeneratorController to reach them.
    /// </summary>
    public class CutupGeneratorController : ICutupGeneratorController
    {
        /// <summary>
        /// Holds saved project records and, per partner, the name of the last active project.
        /// </summary>
        private readonly CutupProjectStore      _projectStore   = new CutupProjectStore();
        /// <summary>
        /// Saves generated hierarchies keyed by project name plus definition name, so each
        /// project/definition pair has its own stored hierarchy.
        /// </summary>
        private readonly CutupHierarchyStore    _hierarchyStore = new CutupHierarchyStore();
        private CutupProject                    _activeProject;
        private CutupDefinition                 _activeDefinition;
        /// <summary>
        /// Fallback partner when no project is active; it also filters the Projects list and drives
        /// RestoreLastActiveProject.
        /// </summary>
        private string                          _partner;
        /// <summary>
        /// Unfiltered plays from the last refresh; null until RefreshPlayData runs and reset
        /// whenever the active project changes.
        /// </summary>
        private List<Play>                      _cachedPlays;

        // -----------------------------------------------------------------------
        // Project management
        // -----------------------------------------------------------------------

        IEnumerable<CutupProject> ICutupGeneratorController.Projects =>
            string.IsNullOrEmpty(_partner)
                ? _projectStore.GetProjects()
                : _projectStore.GetProjects(_partner);

        CutupProject ICutupGeneratorController.ActiveProject
        {
            get => _activeProject;
            // Changing the project drops the cached plays, because they came from the previous
            // project's games; a BuildHierarchy call before the next refresh returns null.
            set
            {
                _activeProject = value;
                _cachedPlays   = null;
                // The partner falls back to the field when value is null, so clearing the project
                // still records a null last-active name under the current partner.
                string partner = value?.Partner ?? _partner;
                if (!string.IsNullOrEmpty(partner))
                    _projectStore.SaveLastActiveProjectName(partner, value?.Name);
            }
        }

        void ICutupGeneratorController.SaveProject(CutupProject project)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            // Saves the given object only; the active project is not changed.
            _projectStore.Save(project);
        }

        /// <summary>
        /// Blank names are ignored; the active project is cleared when its name matches ignoring
        /// case, but the cached plays are left as they are.
        /// </summary>
        void ICutupGeneratorController.DeleteProject(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return;
            _projectStore.Delete(name);
            if (_activeProject != null &&
                _activeProject.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                _activeProject = null;
            }
        }

        /// <summary>
        /// Removes the stored record under oldName and moves the hierarchy files to newName; if
        /// either name is blank, nothing happens.
        /// </summary>
        void ICutupGeneratorController.RenameProject(string oldName, string newName)
        {
            if (string.IsNullOrWhiteSpace(oldName) || string.IsNullOrWhiteSpace(newName)) return;
            _projectStore.Delete(oldName);
            _hierarchyStore.RenameProjectFiles(oldName, newName);
        }

        /// <summary>
        /// The new project is saved at once and returned, but it does not become the active
        /// project.
        /// </summary>
        CutupProject ICutupGeneratorController.CreateProject(string name, string partner)
        {
            if (string.IsNullOrWhiteSpace(name))    throw new ArgumentException("Project name cannot be empty.", nameof(name));
            if (string.IsNullOrWhiteSpace(partner)) throw new ArgumentException("Partner cannot be empty.", nameof(partner));

            var project = new CutupProject { Name = name, Partner = partner };
            _projectStore.Save(project);
            return project;
        }

        /// <summary>
        /// Needs the Partner field set, not an active project; the stored name is accepted only if
        /// the loaded project belongs to the same partner, compared ignoring case.
        /// </summary>
        bool ICutupGeneratorController.RestoreLastActiveProject()
        {
            string partner = _partner;
            if (string.IsNullOrEmpty(partner)) return false;

            string lastName = _projectStore.LoadLastActiveProjectName(partner);
            if (string.IsNullOrEmpty(lastName)) return false;

            var project = _projectStore.Load(lastName);
            if (project != null && string.Equals(project.Partner, partner, StringComparison.OrdinalIgnoreCase))
            {
                // Assigns the field directly instead of using the ActiveProject setter, so the
                // last-active name is not written back again.
                _activeProject = project;
                _cachedPlays   = null;
                return true;
            }
            return false;
        }

        // -----------------------------------------------------------------------
        // Definition management
        // -----------------------------------------------------------------------

        IEnumerable<CutupDefinition> ICutupGeneratorController.Definitions
        {
            get
            {
                // Definitions live only on IntegrationDataSettings; any other settings type, or no
                // partner, gives an empty sequence.
                var partnerSettings = ResolvePartnerSettings() as IntegrationDataSettings;
                if (partnerSettings == null) return Enumerable.Empty<CutupDefinition>();
                return partnerSettings.CutupDefinitions.OrderBy(d => d.Name,
                    StringComparer.OrdinalIgnoreCase);
            }
        }

        CutupDefinition ICutupGeneratorController.ActiveDefinition
        {
            get => _activeDefinition;
            // Switching definitions keeps the cached plays, since a definition only changes how
            // those plays are grouped.
            set => _activeDefinition = value;
        }

        /// <summary>
        /// Upserts by name ignoring case: with "Red Zone" stored, saving "red zone" replaces it at
        /// the same index, so list order is kept.
        /// </summary>
        void ICutupGeneratorController.SaveDefinition(CutupDefinition definition)
        {
            if (definition == null) throw new ArgumentNullException(nameof(definition));
            // A definition without a partner takes the current Partner field before it is stored.
            if (string.IsNullOrEmpty(definition.Partner) && !string.IsNullOrEmpty(_partner))
                definition.Partner = _partner;

            var partnerSettings = ResolvePartnerSettings() as IntegrationDataSettings;
            // Without IntegrationDataSettings the definition is silently not stored.
            if (partnerSettings == null) return;

            var existing = partnerSettings.CutupDefinitions.FirstOrDefault(d =>
                d.Name?.Equals(definition.Name, StringComparison.OrdinalIgnoreCase) == true);

            if (existing != null)
            {
                int idx = partnerSettings.CutupDefinitions.IndexOf(existing);
                partnerSettings.CutupDefinitions[idx] = definition;
            }
            else
            {
                partnerSettings.CutupDefinitions.Add(definition);
            }

            // Persists the whole settings object, not just the definition list.
            partnerSettings.Save();
        }

        void ICutupGeneratorController.DeleteDefinition(string name)
        {
            // Blank names are ignored, and settings are saved only when a matching definition was
            // actually removed.
            if (string.IsNullOrWhiteSpace(name)) return;

            var partnerSettings = ResolvePartnerSettings() as IntegrationDataSettings;
            if (partnerSettings != null)
            {
                var toRemove = partnerSettings.CutupDefinitions.FirstOrDefault(d =>
                    d.Name?.Equals(name, StringComparison.OrdinalIgnoreCase) == true);
                if (toRemove != null)
                {
                    partnerSettings.CutupDefinitions.Remove(toRemove);
                    partnerSettings.Save();
                }
            }

            // The active definition is cleared on a name match even when no settings could be
            // resolved.
            if (_activeDefinition != null &&
                _activeDefinition.Name?.Equals(name, StringComparison.OrdinalIgnoreCase) == true)
            {
                _activeDefinition = null;
            }
        }

        // -----------------------------------------------------------------------
        // Partner settings resolution
        // -----------------------------------------------------------------------

        string ICutupGeneratorController.Partner
        {
            get => _partner;
            set => _partner = value;
        }

        /// <summary>
        /// These properties resolve the partner on every read, so they follow the active project
        /// without any caching.
        /// </summary>
        IIntegrationController ICutupGeneratorController.PartnerController => ResolvePartnerController();
        IIntegrationDataSettings ICutupGeneratorController.PartnerSettings => ResolvePartnerSettings();
        IEnumerable<DataColumn> ICutupGeneratorController.AvailableColumns =>
            ResolvePartnerController()?.Columns ?? Enumerable.Empty<DataColumn>();
        /// <summary>
        /// With no settings or no column sets, a new empty list is returned, so additions to it are
        /// not stored anywhere.
        /// </summary>
        List<JALRITECColumnSet> ICutupGeneratorController.ColumnSets =>
            ResolvePartnerSettings()?.ColumnSets ?? new List<JALRITECColumnSet>();

        /// <summary>
        /// The partner name must match one of the three cases exactly, including case; an unknown
        /// name or an unregistered service gives null.
        /// </summary>
        private IIntegrationController ResolvePartnerController()
        {
            string partner = _activeProject?.Partner ?? _partner;
            if (string.IsNullOrEmpty(partner)) return null;

            switch (partner)
            {
                case "Hudl":     return ServiceRegistry.TryGet<IHudlController>(out var h) ? h : null;
                case "QwikCut":  return ServiceRegistry.TryGet<IQwikCutController>(out var q) ? q : null;
                case "Catapult": return ServiceRegistry.TryGet<ICatapultController>(out var c) ? c : null;
                default:         return null;
            }
        }

        private IIntegrationDataSettings ResolvePartnerSettings()
        {
            string partner = _activeProject?.Partner ?? _partner;
            if (string.IsNullOrEmpty(partner)) return null;

            // Settings come from the default settings service by partner name; a failed lookup
            // gives null.
            if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(partner, out IIntegrationDataSettings settings))
                return settings;

            return null;
        }

        /// <summary>
        /// Finds the first column set whose name matches ignoring case; an empty name or no match
        /// gives null.
        /// </summary>
        private JALRITECColumnSet ResolveColumnSet(string columnSetName)
        {
            if (string.IsNullOrEmpty(columnSetName)) return null;
            var settings = ResolvePartnerSettings();
            return settings?.ColumnSets?.FirstOrDefault(cs =>
                cs.Name?.Equals(columnSetName, StringComparison.OrdinalIgnoreCase) == true);
        }

        /// <summary>
        /// Example: RuleIds [b, x, a] against rules a and b give [b, a]; a repeated id yields the
        /// rule twice, and no ids or no matching column set give an empty list.
        /// </summary>
        private List<FolderRule> ResolveRulesForDefinition(CutupDefinition definition)
        {
            if (definition?.RuleIds == null || definition.RuleIds.Count == 0)
                return new List<FolderRule>();

            var columnSet = ResolvePartnerSettings()?.ColumnSets?.FirstOrDefault(cs =>
                cs.Name?.Equals(definition.ColumnSetName, StringComparison.OrdinalIgnoreCase) == true);

            if (columnSet?.Rules == null) return new List<FolderRule>();

            // Return rules in the saved order, filtered to only those that exist
            return definition.RuleIds
                .Select(id => columnSet.Rules.FirstOrDefault(r => r.Id == id))
                .Where(r => r != null)
                .ToList();
        }

        // -----------------------------------------------------------------------
        // Data retrieval
        // -----------------------------------------------------------------------

        IEnumerable<Play> ICutupGeneratorController.GetPlayDataForGames()
        {
            // A missing project or an empty game list yields no plays.
            if (_activeProject == null || _activeProject.Games == null ||
                !_activeProject.Games.Any())
                return Enumerable.Empty<Play>();

            var allPlays = new List<Play>();

            foreach (var game in _activeProject.Games)
            {
                // Each game is loaded separately, so a failing game is reported through the
                // message service and the others still load.
                try
                {
                    var plays = GetPlayDataForGame(game);
                    if (plays != null)
                    {
                        foreach (var play in plays)
                        {
                            if (play.PlayFieldValues == null)
                                play.PlayFieldValues = new Dictionary<string, string>();
                            // Tags every play with its source game, the name or else the id,
                            // overwriting any earlier value under that key; the returned Play
                            // objects are changed in place.
                            play.PlayFieldValues["jalritec.cutup.gamesource"] = game.Name ?? game.GameId;
                        }
                        allPlays.AddRange(plays);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException(
                        $"Error loading play data for game: {game.Name ?? game.GameId}", ex);
                }
            }

            return allPlays;
        }

        bool ICutupGeneratorController.RefreshPlayData()
        {
            // Replaces the cache, even with an empty list, and returns true only when at least one
            // play was loaded.
            var plays = ((ICutupGeneratorController)this).GetPlayDataForGames();
            _cachedPlays = plays?.ToList();
            return _cachedPlays != null && _cachedPlays.Count > 0;
        }

        bool ICutupGeneratorController.HasCachedPlayData =>
            _cachedPlays != null && _cachedPlays.Count > 0;

        /// <summary>
        /// Called only with an active project; unlike ResolvePartnerController, it uses the
        /// project's partner with no fallback to the Partner field.
        /// </summary>
        private IEnumerable<Play> GetPlayDataForGame(GameSelection game)
        {
            if (game == null || string.IsNullOrEmpty(game.GameId))
                return Enumerable.Empty<Play>();

            // The match is exact and case-sensitive; any other partner yields no plays.
            switch (_activeProject.Partner)
            {
                case "Hudl":
                    return GetHudlPlayData(game);
                case "QwikCut":
                    return GetQwikCutPlayData(game);
                case "Catapult":
                    return GetCatapultPlayData(game);
                default:
                    return Enumerable.Empty<Play>();
            }
        }

        private IEnumerable<Play> GetHudlPlayData(GameSelection game)
        {
            if (!ServiceRegistry.TryGet<IHudlController>(out var hudlController))
                return Enumerable.Empty<Play>();

            // The game id serves as the folder id, and HasPlays is set so the controller treats
            // the folder as holding plays.
            var folderData = new FolderDataHudl { Id = game.GameId, HasPlays = true };
            return hudlController.GetPlayData(folderData) ?? Enumerable.Empty<Play>();
        }

        private IEnumerable<Play> GetQwikCutPlayData(GameSelection game)
        {
            if (!ServiceRegistry.TryGet<IQwikCutController>(out var qwikCutController))
                return Enumerable.Empty<Play>();

            // The same game id is used both as the folder id and as the plays id.
            var folderData = new FolderDataQwikCut
            {
                Id      = game.GameId,
                PlaysId = game.GameId
            };

            return qwikCutController.GetPlayData(folderData) ?? Enumerable.Empty<Play>();
        }

        private IEnumerable<Play> GetCatapultPlayData(GameSelection game)
        {
            if (!ServiceRegistry.TryGet<ICatapultController>(out var catapultController))
                return Enumerable.Empty<Play>();

            var folderData = new FolderDataCatapult { Id = game.GameId, HasPlays = true };
            // Asks for every column the controller exposes, by field key; with no columns an empty
            // key list is passed.
            var columnKeys = catapultController.Columns?.Select(c => c.FieldKey) ?? Enumerable.Empty<string>();
            return catapultController.GetPlayData(folderData, columnKeys) ?? Enumerable.Empty<Play>();
        }

        // -----------------------------------------------------------------------
        // Hierarchy generation
        // -----------------------------------------------------------------------

        GeneratedFolder ICutupGeneratorController.GenerateHierarchy()
        {
            // Fetches fresh plays first; if none load, no hierarchy is built.
            if (!((ICutupGeneratorController)this).RefreshPlayData()) return null;
            return ((ICutupGeneratorController)this).BuildHierarchy();
        }

        GeneratedFolder ICutupGeneratorController.BuildHierarchy()
        {
            // Works from cached plays only; a definition plus a prior refresh are both required.
            if (_activeDefinition == null || _cachedPlays == null || _cachedPlays.Count == 0)
                return null;

            // The column set may be null; the filter step is then skipped, and null is passed on
            // to the engine.
            var columnSet = ResolveColumnSet(_activeDefinition.ColumnSetName);
            var plays     = _cachedPlays;

            // Apply project filter string first
            if (_activeProject != null && !string.IsNullOrEmpty(_activeProject.FilterString))
                plays = ApplyProjectFilter(plays, _activeProject.FilterString, columnSet);

            if (plays == null || !plays.Any())
                return null;

            var rules     = ResolveRulesForDefinition(_activeDefinition);
            // Order: generate from the rules, expand sort-rule folders, then sort-rule groups, and
            // add sort prefixes last, only when the definition asks for them.
            var hierarchy = CutupGeneratorEngine.Generate(rules, plays, columnSet);

            CutupGeneratorEngine.ExpandSortRuleFolders(hierarchy, columnSet);
            CutupGeneratorEngine.ExpandSortRuleGroups(hierarchy, columnSet);
            if (_activeDefinition.SortPrefix)
                CutupGeneratorEngine.ApplySortPrefix(hierarchy);

            return hierarchy;
        }

        /// <summary>
        /// Runs the filter string through a hidden grid. The plays are turned into a table shaped
        /// by the column set, the grid's active filter is set, and the visible rows are read back
        /// as plays.
        /// </summary>
        private List<Play> ApplyProjectFilter(List<Play> plays, string filterString, JALRITECColumnSet columnSet)
        {
            if (columnSet == null) return plays;

            try
            {
                // The grid is disposed when the filter finishes, whether it succeeds or throws.
                using (var grid = new FrequencyGridControl())
                {
                    grid.Visible        = false;
                    // The grid is never placed on a form, so it gets its own BindingContext for
                    // data binding to work.
                    grid.BindingContext = new BindingContext();
                    grid.ApplyColumnSet(columnSet, null);

                    var dataTable = Play.ToDataTable(plays, columnSet, null);
                    grid.SetData(dataTable);

                    ((ColumnView)grid.MainView).ActiveFilterString = filterString;

                    var filteredRows = grid.GetAllRows();
                    var filteredPlays = Play.ToPlays(filteredRows).ToList();
                    // A filter that matches nothing returns all plays, so an empty result acts
                    // like no filter.
                    return filteredPlays.Count > 0 ? filteredPlays : plays;
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported, and the unfiltered plays are used instead.
                ServiceRegistry.MessageService.HandleException(
                    "Error applying filter string. Returning all plays.", ex);
                return plays;
            }
        }

        // -----------------------------------------------------------------------
        // Hierarchy persistence
        // -----------------------------------------------------------------------

        void ICutupGeneratorController.SaveHierarchy(GeneratedFolder hierarchy)
        {
            // Does nothing unless a project, a definition and a hierarchy are all present.
            if (_activeProject == null || _activeDefinition == null || hierarchy == null) return;
            _hierarchyStore.Save(_activeProject.Name, _activeDefinition.Name, hierarchy);
        }

        GeneratedFolder ICutupGeneratorController.LoadSavedHierarchy()
        {
            // Returns whatever is stored for the current project/definition pair, or null when
            // either is missing.
            if (_activeProject == null || _activeDefinition == null) return null;
            return _hierarchyStore.Load(_activeProject.Name, _activeDefinition.Name);
        }

        bool ICutupGeneratorController.HasSavedHierarchy()
        {
            if (_activeProject == null || _activeDefinition == null) return false;
            return _hierarchyStore.Exists(_activeProject.Name, _activeDefinition.Name);
        }

        /// <summary>
        /// Re-resolves the definition's rules and column set for a loaded hierarchy; no play data
        /// is needed.
        /// </summary>
        void ICutupGeneratorController.RehydrateHierarchy(GeneratedFolder hierarchy)
        {
            if (hierarchy == null || _activeDefinition == null) return;
            var rules = ResolveRulesForDefinition(_activeDefinition);
            var columnSet = ResolveColumnSet(_activeDefinition.ColumnSetName);
            CutupGeneratorEngine.RehydrateHierarchy(hierarchy, rules, columnSet);
        }

        /// <summary>
        /// Replaces one top-level folder by regenerating its rule from the filtered cached plays.
        /// Disabled rules, sort rules and sort groups, an unknown rule id, a folder that is not
        /// found, or no plays all return false.
        /// </summary>
        bool ICutupGeneratorController.TryRegenerateRuleFolder(GeneratedFolder hierarchy, string folderRuleId)
        {
            if (hierarchy?.Children == null || string.IsNullOrEmpty(folderRuleId)) return false;
            if (_activeDefinition == null || _cachedPlays == null || _cachedPlays.Count == 0) return false;

            var rules = ResolveRulesForDefinition(_activeDefinition);
            var rule = rules.FirstOrDefault(r => r.Id == folderRuleId);
            if (rule == null || !rule.Enabled) return false;
            if (rule.Type == FolderRuleType.SortRule || rule.Type == FolderRuleType.SortGroup) return false;

            // Child folders match the rule id ignoring case, while the rule lookup above compares
            // ids exactly.
            int index = hierarchy.Children.FindIndex(c =>
                !string.IsNullOrEmpty(c.FolderRuleId) &&
                c.FolderRuleId.Equals(folderRuleId, StringComparison.OrdinalIgnoreCase));

            if (index < 0) return false;

            var columnSet = ResolveColumnSet(_activeDefinition.ColumnSetName);

            var plays = _cachedPlays;
            if (_activeProject != null && !string.IsNullOrEmpty(_activeProject.FilterString))
                plays = ApplyProjectFilter(plays, _activeProject.FilterString, columnSet);

            if (plays == null || plays.Count == 0) return false;

            var regenerated = CutupGeneratorEngine.GenerateRuleFolder(rule, plays, columnSet);
            if (regenerated == null) return false;

            var original = hierarchy.Children[index];
            // The new folder keeps the name it had in the hierarchy, and it takes the same
            // position among the children.
            regenerated.Name = original.Name;
            hierarchy.Children[index] = regenerated;

            // The expansions and the optional prefix run on the regenerated subtree only, in the
            // same order as in BuildHierarchy.
            CutupGeneratorEngine.ExpandSortRuleFolders(regenerated, columnSet);
            CutupGeneratorEngine.ExpandSortRuleGroups(regenerated, columnSet);
            if (_activeDefinition.SortPrefix)
            {
                CutupGeneratorEngine.ApplySortPrefix(regenerated);
            }

            return true;
        }
    }
}
