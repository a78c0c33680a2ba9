/*
 * Stores each cutup project as an indented JSON file named after its sanitized Name. It also keeps
 * a per-partner record of the last active project in _preferences.json, inside the same folder.
 * The listing methods skip that preferences file so it is never parsed as a project. Save, Load,
 * Exists, Delete and Rename reach their file through GetFilePath, and Rename chains Load, Delete
 * and Save. The preferences methods read the whole dictionary, change one entry and write it all
 * back, reporting failures instead of throwing.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// File-based storage service for Cutup projects.
    /// Projects define reusable configurations for Cutup operations.
    /// </summary>
    public class CutupProjectStore
    {
        /// <summary>
        /// Looked up from the registered environment on every access; it locates both the project
        /// files and the preferences file.
        /// </summary>
        private string ProjectsFolder => ServiceRegistry.Get<IAddInEnvironment>().CutupProjectsPath;

        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true
        };

        /// <summary>
        /// Returns sanitized file names rather than the Name inside each file.
        /// CutupHierarchyStore.RenameProjectFiles uses these names to find other projects whose
        /// names begin with the one being renamed.
        /// </summary>
        public IEnumerable<string> GetProjectNames()
        {
            return Directory.GetFiles(ProjectsFolder, "*.json")
                .Where(f => !IsPreferencesFile(f))
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .OrderBy(n => n, StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerable<CutupProject> GetProjects()
        {
            var projects = new List<CutupProject>();
            var filesNames = Directory.GetFiles(ProjectsFolder, "*.json");

            foreach (var filePath in filesNames)
            {
                // The preferences file shares the folder and the .json extension, so it has to be
                // skipped before parsing.
                if (IsPreferencesFile(filePath)) continue;

                // A file that cannot be read or parsed is reported and skipped, so the remaining
                // projects still load.
                try
                {
                    var json = File.ReadAllText(filePath);
                    var project = JsonSerializer.Deserialize<CutupProject>(json, _jsonOptions);
                    if (project != null)
                    {
                        projects.Add(project);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"Error loading project file: {filePath}", ex);
                }
            }

            return projects.OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Re-reads every project file on each call; a null partner matches only projects whose
        /// Partner is null.
        /// </summary>
        public IEnumerable<CutupProject> GetProjects(string partner)
        {
            return GetProjects().Where(p => string.Equals(p.Partner, partner, StringComparison.OrdinalIgnoreCase));
        }

        public CutupProject Load(string projectName)
        {
            // Returns null for a blank name, a missing file, or a failed read or parse; only the
            // failure case is reported.
            if (string.IsNullOrWhiteSpace(projectName)) return null;

            var filePath = GetFilePath(projectName);
            if (!File.Exists(filePath)) return null;

            try
            {
                var json = File.ReadAllText(filePath);
                return JsonSerializer.Deserialize<CutupProject>(json, _jsonOptions);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Error loading project: {projectName}", ex);
                return null;
            }
        }

        /// <summary>
        /// Overwrites any file with the same sanitized name; serialization and write errors reach
        /// the caller.
        /// </summary>
        public void Save(CutupProject project)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            if (string.IsNullOrWhiteSpace(project.Name))
                throw new ArgumentException("Project name cannot be empty.", nameof(project));

            var json = JsonSerializer.Serialize(project, _jsonOptions);
            var filePath = GetFilePath(project.Name);
            File.WriteAllText(filePath, json);
        }

        public bool Delete(string projectName)
        {
            if (string.IsNullOrWhiteSpace(projectName)) return false;

            var filePath = GetFilePath(projectName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when either name is blank or nothing loads under oldName. Delete runs
        /// before Save for the case where both names map to the same file, such as "Plan" renamed
        /// to "plan" on a case-insensitive file system. In that order the newly saved file is the
        /// one that survives. Only the project file is moved; hierarchy files keyed by project name
        /// are handled by CutupHierarchyStore.RenameProjectFiles, which this method does not call.
        /// </summary>
        public CutupProject Rename(string oldName, string newName)
        {
            if (string.IsNullOrWhiteSpace(oldName) || string.IsNullOrWhiteSpace(newName))
                return null;

            var project = Load(oldName);
            if (project == null) return null;

            Delete(oldName);
            project.Name = newName;
            Save(project);
            return project;
        }

        public bool Exists(string projectName)
        {
            if (string.IsNullOrWhiteSpace(projectName)) return false;
            return File.Exists(GetFilePath(projectName));
        }

        private string GetFilePath(string projectName)
        {
            var fileName = SanitizeFileName(projectName);
            return Path.Combine(ProjectsFolder, $"{fileName}.json");
        }

        /// <summary>
        /// Saves the last active project name for a given partner.
        /// </summary>
        public void SaveLastActiveProjectName(string partner, string projectName)
        {
            // A blank partner is ignored; a null projectName is stored as a null entry rather than
            // removing the key.
            if (string.IsNullOrWhiteSpace(partner)) return;

            try
            {
                // Re-reading before writing keeps the other partners' entries. If the existing
                // file does not parse, the failure is reported and nothing is written.
                var prefs = LoadPreferences();
                prefs[partner] = projectName;
                var json = JsonSerializer.Serialize(prefs, _jsonOptions);
                File.WriteAllText(GetPreferencesFilePath(), json);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error saving last active project preference.", ex);
            }
        }

        /// <summary>
        /// Loads the last active project name for a given partner.
        /// </summary>
        public string LoadLastActiveProjectName(string partner)
        {
            if (string.IsNullOrWhiteSpace(partner)) return null;

            try
            {
                var prefs = LoadPreferences();
                // Keys are matched case-sensitively because the deserialized dictionary uses the
                // default comparer, unlike the case-insensitive Partner filter in GetProjects.
                return prefs.TryGetValue(partner, out var projectName) ? projectName : null;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error loading last active project preference.", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns an empty dictionary when the file is missing or holds JSON null; read and parse
        /// errors are left to the callers, which catch them.
        /// </summary>
        private Dictionary<string, string> LoadPreferences()
        {
            var prefsPath = GetPreferencesFilePath();
            if (File.Exists(prefsPath))
            {
                var json = File.ReadAllText(prefsPath);
                return JsonSerializer.Deserialize<Dictionary<string, string>>(json, _jsonOptions) 
                    ?? new Dictionary<string, string>();
            }
            return new Dictionary<string, string>();
        }

        private string GetPreferencesFilePath()
        {
            return Path.Combine(ProjectsFolder, "_preferences.json");
        }

        private static bool IsPreferencesFile(string filePath)
        {
            // Compares ignoring case, so "_PREFERENCES.json" is also kept out of the project
            // listings.
            return string.Equals(Path.GetFileName(filePath), "_preferences.json", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps each character the platform forbids in file names to '_' and trims, so "A/B" and
        /// "A_B" resolve to the same project file.
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var sanitized = new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            return sanitized.Trim();
        }
    }
}
