using MileNor.Core;
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// File-based storage service for Cutup hierarchy definitions.
    /// </summary>
    public class CutupHierarchyStore
    {
        /// <summary>
        /// Read on every use, so a change to the environment's path is picked up without recreating
        /// the store.
        /// </summary>
        private string HierarchiesFolder => ServiceRegistry.Get<IAddInEnvironment>().CutupHierarchiesPath;

        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true
        };

        public void Save(string projectName, string definitionName, GeneratedFolder hierarchy)
        {
            // Only layout ids go to disk. The hierarchy is dehydrated before serializing and
            // hydrated again in the finally, so the caller's object keeps its slides even when the
            // write throws.
            hierarchy.Dehydrate();
            try
            {
                var json = JsonSerializer.Serialize(hierarchy, _jsonOptions);
                var filePath = GetFilePath(projectName, definitionName);
                File.WriteAllText(filePath, json);
            }
            finally
            {
                hierarchy.Hydrate();
            }
        }

        public GeneratedFolder Load(string projectName, string definitionName)
        {
            var filePath = GetFilePath(projectName, definitionName);
            // Null covers a missing file, a file holding JSON null, and any read or parse failure,
            // which is reported first.
            if (!File.Exists(filePath)) return null;

            try
            {
                var json = File.ReadAllText(filePath);
                var hierarchy = JsonSerializer.Deserialize<GeneratedFolder>(json, _jsonOptions);

                if (hierarchy == null) return null;

                // A file with non-empty catalogs is in the new format and is only hydrated.
                // A file without catalogs is rebuilt and written back once in the new format.
                bool catalogsAreEmptyOrMissing = (hierarchy.PlayCatalog == null || hierarchy.PlayCatalog.Count == 0)
                                              && (hierarchy.MediaCatalog == null || hierarchy.MediaCatalog.Count == 0);

                // A file whose catalogs are present but both empty is also treated as an old file
                // and rewritten.
                if (!catalogsAreEmptyOrMissing)
                {
                    // New-format file: hydrate purely from catalogs/layout, but *do not* write back to disk.
                    hierarchy.Hydrate();
                }
                else
                {
                    // Old file that lacks catalogs:
                    // 1) Dehydrate to build the catalogs and layout.
                    // 2) Hydrate from the just-built catalogs/layout.
                    // 3) Save in new format once, while the slides are de-hydrated.
                    hierarchy.Dehydrate();
                    hierarchy.Hydrate();

                    try
                    {
                        var resaveJson = JsonSerializer.Serialize(hierarchy, _jsonOptions);
                        hierarchy.Dehydrate();                               // ensure only layout ids are on disk
                        try
                        {
                            File.WriteAllText(filePath, JsonSerializer.Serialize(hierarchy, _jsonOptions));
                        }
                        finally
                        {
                            hierarchy.Hydrate();                             // immediately restore in-memory slides
                        }
                    }
                    catch (Exception migrationEx)
                    {
                        // A failed write-back is only reported. The hierarchy already rebuilt in
                        // memory is still returned.
                        ServiceRegistry.MessageService.HandleException("Error migrating hierarchy file to new format.", migrationEx);
                    }
                }

                return hierarchy;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error loading saved hierarchy.", ex);
                return null;
            }
        }


        public bool Exists(string projectName, string definitionName)
        {
            return File.Exists(GetFilePath(projectName, definitionName));
        }

        public bool Delete(string projectName, string definitionName)
        {
            var filePath = GetFilePath(projectName, definitionName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Renames all hierarchy files associated with a project to use a new project name.
        /// Called when a project is renamed to keep the hierarchy files consistent.
        /// </summary>
        public void RenameProjectFiles(string oldProjectName, string newProjectName)
        {
            // Blank names leave every file where it is.
            if (string.IsNullOrWhiteSpace(oldProjectName) || string.IsNullOrWhiteSpace(newProjectName))
                return;

            var oldPrefix = SanitizeFileName(oldProjectName) + "_";
            var newPrefix = SanitizeFileName(newProjectName) + "_";

            var folderPath = HierarchiesFolder;
            if (!Directory.Exists(folderPath))
                return;

            // Files are named from the whole "project_definition" string, so what follows the old
            // prefix is the definition part. With "Old" renamed to "New", "Old_Plan.json" becomes
            // "New_Plan.json". The files of another project whose name starts with the old prefix
            // ("Old_Team_Plan.json" of project "Old_Team") stay with that project.
            var otherPrefixes = new CutupProjectStore().GetProjectNames().Select(n => n + "_").Where(p => p.Length > oldPrefix.Length && p.StartsWith(oldPrefix, StringComparison.OrdinalIgnoreCase)).ToList();
            var filesToRename = Directory.GetFiles(folderPath, $"{oldPrefix}*.json").Where(f => !otherPrefixes.Any(p => Path.GetFileName(f).StartsWith(p, StringComparison.OrdinalIgnoreCase)));

            foreach (var oldFile in filesToRename)
            {
                var fileName = Path.GetFileName(oldFile);
                var suffix = fileName.Substring(oldPrefix.Length);
                var newFileName = newPrefix + suffix;
                var newPath = Path.Combine(folderPath, newFileName);

                try
                {
                    // File.Move throws when the target exists. Each failure is reported and the
                    // remaining files are still moved.
                    File.Move(oldFile, newPath);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"Error renaming hierarchy file: {oldFile}", ex);
                }
            }
        }

        private string GetFilePath(string projectName, string definitionName)
        {
            // Project "P" and definition "D" give "P_D.json" in the hierarchies folder.
            var fileName = SanitizeFileName($"{projectName}_{definitionName}");
            return Path.Combine(HierarchiesFolder, $"{fileName}.json");
        }

        /// <summary>
        /// Each character not allowed in a file name becomes '_' and outer spaces are dropped, so "
        /// A/B " gives "A_B".
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var sanitized = new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            return sanitized.Trim();
        }
    }
}
