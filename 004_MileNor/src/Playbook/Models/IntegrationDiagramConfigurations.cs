using MileNor.Core;
using MileNor.Core.LANTATRA;
using MileNor.Integrations.Core.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.Models
{
    /// <summary>
    /// One integration's play diagram configurations (LANTATRA, GoArmyEdge, Hudl IQ), kept in the
    /// playbook settings file: the named diagram settings with the selected one, and where the data
    /// files are read and the diagrams written.
    /// </summary>
    public class IntegrationDiagramConfigurations : IIntegrationDiagramConfigurations
    {
        public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();
        public string SelectedPlayDiagramSetting { get; set; }

        public string FileFolder { get; set; }
        public bool WriteToSubfolder { get; set; }
        public string SubfolderName { get; set; }

        /// <summary>
        /// FileFolder, or its subfolder SubfolderName when WriteToSubfolder is set and a name is given.
        /// </summary>
        public string WriteFolderPath => WriteToSubfolder && !string.IsNullOrEmpty(SubfolderName) && !string.IsNullOrEmpty(FileFolder)
            ? Path.Combine(FileFolder, SubfolderName)
            : FileFolder;

        public List<string> DataFileColumns { get; set; }
        public string DataFilePlayIdColumn { get; set; }

        public BindingList<PlayDiagramSettings> Clone()
        {
            return new BindingList<PlayDiagramSettings>((PlayDiagramSettings ?? new List<PlayDiagramSettings>()).Select(x => x.Clone(x.Name)).ToList());
        }

        /// <summary>
        /// Saves the whole default settings store, which holds these configurations.
        /// </summary>
        public void Save()
        {
            ServiceRegistry.SettingsService.Default.Save();
        }

        public bool TryGetSelectedPlayDiagramSetting(out PlayDiagramSettings settings)
        {
            settings = PlayDiagramSettings?.FirstOrDefault(x => x.Name == SelectedPlayDiagramSetting);
            return settings != null;
        }

        /// <summary>
        /// Built from the selected diagram settings the way the LANTATRA settings build their import
        /// options; false when no diagram settings are selected.
        /// </summary>
        public bool TryGetDiagramConfig(out ConfigurationOverride config)
        {
            config = null;
            if (!TryGetSelectedPlayDiagramSetting(out _))
                return false;

            var lantatraSettings = new LANTATRASettings
            {
                FileFolder = FileFolder,
                SaveFilesFolder = FileFolder,
                WriteToSubfolder = WriteToSubfolder,
                Subfolder = SubfolderName,
                SelectedPlayDiagramSetting = SelectedPlayDiagramSetting,
                DataFileColumns = DataFileColumns,
                DataFileLANTATRAPlayIdColumn = DataFilePlayIdColumn,
                PlayDiagramSettings = PlayDiagramSettings
            };
            config = new ConfigurationOverride(lantatraSettings.GetImportOptions(null));
            return true;
        }
    }
}
