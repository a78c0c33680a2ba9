using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Text.Json;
using System.Text.Json.Serialization;
using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    /// <summary>
    /// A cutup definition
    /// </summary>
    public class CutupDefinition
    {
        /// <summary>
        /// Starts empty rather than null, so callers can add rule ids without a check.
        /// </summary>
        public List<string> RuleIds { get; set; } = new List<string>();

        public string Name { get; set; }

        /// <summary>
        /// Which partner this is for.
        /// </summary>
        public string Partner { get; set; } = null;

        /// <summary>
        /// Which column set to use when exporting this cutup.
        /// </summary>
        public string ColumnSetName { get; set; } = null;

        public bool SortPrefix { get; set; } = false;

        /// <summary>
        /// Null name shows as an empty string, so list display never gets null.
        /// </summary>
        public override string ToString()
        {
            return this.Name ?? string.Empty;
        }
    }
}
