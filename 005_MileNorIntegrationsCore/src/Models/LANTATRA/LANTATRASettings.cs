/*
 * Holds a save folder, a switch and name for an optional subfolder, and a list of play diagram
 * settings.
 */
using System.Collections.Generic;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    public class LANTATRASettings
    {
        public string SaveFilesFolder { get; set; }
        public bool WriteToSubfolder { get; set; }
        public string Subfolder { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so it can be iterated at once.
        /// </summary>
        public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();
    }
}
