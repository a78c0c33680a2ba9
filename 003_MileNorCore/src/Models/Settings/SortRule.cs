using System.Collections.Generic;

namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// A named order for the plays of a folder: its columns in turn, each ascending or descending,
    /// and optionally only the top Count (or Percentage) of them.
    /// </summary>
    public class SortRule
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<SortRuleColumn> Columns { get; set; } = new List<SortRuleColumn>();
    }

    public class SortRuleColumn
    {
        public string ColumnName { get; set; }
        public ColumnRuleSortOrder SortOrder { get; set; }
        public int? Count { get; set; }
        public double? Percentage { get; set; }
    }
}
