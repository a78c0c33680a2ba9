using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.Catapult;
using System;

namespace MileNor.Integrations.Core.Models
{
    /// <summary>
    /// What a partner page hands to the diagram export: its names, its export settings with the
    /// way to save them, the play id key and the column set.
    /// </summary>
    public class DiagramExportContext
    {
        public string PartnerDisplayName { get; set; }
        public string ColumnSetPartnerName { get; set; }
        public LANTATRADiagramExportSettings Settings { get; set; }
        public Action SaveSettings { get; set; }
        public string PlayIdKey { get; set; }
        public JALRITECColumnSet ColumnSet { get; set; }
    }
}
