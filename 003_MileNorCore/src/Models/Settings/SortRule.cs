using System.Collections.Generic;

namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// A named order for the plays of a folder: its columns in turn, each ascending, descending or by
    /// frequency; a column with Count or Percentage set groups the plays by its values, each group
    /// heading showing its count or share.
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
        public bool Count { get; set; }
        public bool Percentage { get; set; }
    }
}
