/*
 * Keeps each cutup definition as an indented JSON file in the folder that the registered
 * IAddInEnvironment reports. The file is named after the definition's sanitized Name. Save, Load,
 * Exists and Delete all reach a file through GetFilePath, so they agree on which file belongs to a
 * given name. Bulk reads parse every *.json file in the folder, report and skip any that fail, and
 * sort the rest by name, ignoring case.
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
    /// File-based storage service for Cutup definitions.
    /// Definitions are stored as JSON files in the add-in's definitions folder.
    /// </summary>
    public class CutupDefinitionStore
    {
        /// <summary>
        /// Looked up from the service registry on every access rather than cached, so each call
        /// uses whatever folder the environment reports at that moment.
        /// </summary>
        private string DefinitionsFolder => ServiceRegistry.Get<IAddInEnvironment>().CutupDefinitionsPath;

        /// <summary>
        /// Shared by reads and writes; case-insensitive property matching lets a file load even
        /// when its JSON keys differ in case from the model.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true
        };

        /// <summary>
        /// Names come from file names, not from the Name stored inside each file, so a definition
        /// saved as "A/B" is listed as "A_B".
        /// </summary>
        public IEnumerable<string> GetDefinitionNames()
        {
            return Directory.GetFiles(DefinitionsFolder, "*.json")
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .OrderBy(n => n, StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerable<CutupDefinition> GetDefinitions()
        {
            var definitions = new List<CutupDefinition>();
            var filesNames = Directory.GetFiles(DefinitionsFolder, "*.json");

            foreach (var filePath in filesNames)
            {
                // A file that cannot be read or parsed is reported and skipped, so one bad file
                // does not stop the rest from loading.
                try
                {
                    var json = File.ReadAllText(filePath);
                    var definition = JsonSerializer.Deserialize<CutupDefinition>(json, _jsonOptions);
                    if (definition != null)
                    {
                        definitions.Add(definition);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"Error loading definition file: {filePath}", ex);
                }
            }

            return definitions.OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Filters the full parsed list, so every file is read on each call; a null partner matches
        /// only definitions whose Partner is null.
        /// </summary>
        public IEnumerable<CutupDefinition> GetDefinitions(string partner)
        {
            return GetDefinitions().Where(d => string.Equals(d.Partner, partner, StringComparison.OrdinalIgnoreCase));
        }

        public CutupDefinition Load(string definitionName)
        {
            // Returns null for a blank name, a missing file, or a file that fails to read or
            // parse; only the last case is reported, and callers cannot tell the cases apart.
            if (string.IsNullOrWhiteSpace(definitionName)) return null;

            var filePath = GetFilePath(definitionName);
            if (!File.Exists(filePath)) return null;

            try
            {
                var json = File.ReadAllText(filePath);
                return JsonSerializer.Deserialize<CutupDefinition>(json, _jsonOptions);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Error loading definition: {definitionName}", ex);
                return null;
            }
        }

        /// <summary>
        /// Overwrites any existing file with the same sanitized name; serialization and write
        /// errors are not caught and reach the caller.
        /// </summary>
        public void Save(CutupDefinition definition)
        {
            if (definition == null) throw new ArgumentNullException(nameof(definition));
            if (string.IsNullOrWhiteSpace(definition.Name))
                throw new ArgumentException("Definition name cannot be empty.", nameof(definition));

            var json = JsonSerializer.Serialize(definition, _jsonOptions);
            var filePath = GetFilePath(definition.Name);
            File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// Returns true only when a file existed and was removed.
        /// </summary>
        public bool Delete(string definitionName)
        {
            if (string.IsNullOrWhiteSpace(definitionName)) return false;

            var filePath = GetFilePath(definitionName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                return true;
            }
            return false;
        }
        
        public bool Exists(string definitionName)
        {
            if (string.IsNullOrWhiteSpace(definitionName)) return false;
            return File.Exists(GetFilePath(definitionName));
        }

        private string GetFilePath(string definitionName)
        {
            var fileName = SanitizeFileName(definitionName);
            return Path.Combine(DefinitionsFolder, $"{fileName}.json");
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with '_' and then trims, so
        /// "A/B" and "A_B" share one file.
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var sanitized = new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            return sanitized.Trim();
        }
    }
}
