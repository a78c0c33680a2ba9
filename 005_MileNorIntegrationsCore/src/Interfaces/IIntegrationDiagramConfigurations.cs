using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.LANTATRA;
using System.Collections.Generic;
using System.ComponentModel;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IIntegrationDiagramConfigurations
    {
        /// <summary>
        /// SelectedPlayDiagramSetting names one entry of this list.
        /// TryGetSelectedPlayDiagramSetting returns false when no entry matches.
        /// </summary>
        List<PlayDiagramSettings> PlayDiagramSettings { get; set; }
        string SelectedPlayDiagramSetting { get; set; }

        string FileFolder { get; set; }
        bool WriteToSubfolder { get; set; }
        string SubfolderName { get; set; }
        /// <summary>
        /// Read-only; derived from FileFolder, WriteToSubfolder and SubfolderName.
        /// </summary>
        string WriteFolderPath { get; }

        List<string> DataFileColumns { get; set; }
        /// <summary>
        /// Names the column in DataFileColumns that holds the play id.
        /// </summary>
        string DataFilePlayIdColumn { get; set; }

        /// <summary>
        /// Returns a new BindingList clone of the current PlayDiagramSettings list
        /// and resets the state of the cloned list's IsChanged property to false.
        /// </summary>
        /// <returns></returns>
        BindingList<PlayDiagramSettings> Clone();

        /// <summary>
        /// Serializes and writes this configuration to disk.
        /// </summary>
        void Save();

        /// <summary>
        /// Gets the PlayDiagramSettings object that is currently selected.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns>True on success</returns>
        bool TryGetSelectedPlayDiagramSetting(out PlayDiagramSettings settings);

        /// <summary>
        /// Gets a LANTATRA ConfigurationOverride based on the Diagram Configurations.
        /// </summary>
        /// <param name="config">LANTATRA ConfigurationOverride</param>
        /// <returns>True on success</returns>
        bool TryGetDiagramConfig(out ConfigurationOverride config);
    }
}
