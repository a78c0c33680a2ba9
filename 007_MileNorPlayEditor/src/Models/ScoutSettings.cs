using MileNor.Core.Models.Settings;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.PlayEditor.Models
{
    /// <summary>
    /// Saved settings of the scout (play data) tools: the Accel folder and column sets, how plays
    /// are placed and titled, and the choices of the scout export.
    /// </summary>
    public class ScoutSettings
    {
        public string Folder { get; set; }

        public List<JALRITECColumnSet> ColumnSets { get; set; } = new List<JALRITECColumnSet>();

        public string Alignment { get; set; } = "Center";
        public bool BringPlayToFront { get; set; }
        public bool SendPlayToBack { get; set; }
        public bool ExcludeBackground { get; set; }
        public bool UseFileNameForTitle { get; set; }
        public bool UsePlayTitleStyle { get; set; }
        public bool FlipLos { get; set; }

        public bool ExportLibrary { get; set; }
        public string ExportLibraryPath { get; set; }
        public bool ExportSubLibrary { get; set; }
        public bool ExportTemplate { get; set; }
        public string ExportTemplatePath { get; set; }
        /// <summary>
        /// "template" (a playbook from a template) or "script" (an Excel script).
        /// </summary>
        public string ExportType { get; set; }
        public string SelectedTemplate { get; set; }
        public string SelectedExcelTemplate { get; set; }
        public bool TabForPeriod { get; set; }
        public bool UseNotes { get; set; }
        public bool UseNumber { get; set; }

        /// <summary>
        /// Copies of the column sets, for a form to edit before they are saved back.
        /// </summary>
        public List<JALRITECColumnSet> CloneScoutColumnSets()
        {
            return ColumnSets.Select(c => c.Clone()).ToList();
        }
    }
}
