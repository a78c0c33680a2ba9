using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// One level of a cutup's folder tree. Type says which of the configs applies: games, down and
    /// distance ranges, field position ranges, a column's values, a filter or ad hoc folders.
    /// </summary>
    public class FolderRule
    {
        public string Id { get; set; }
        public FolderRuleType Type { get; set; }
        public int Order { get; set; }
        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public GamesFolderRule GamesConfig { get; set; }
        public DownDistanceFolderRule DownDistanceConfig { get; set; }
        public FieldPositionFolderRule FieldPositionConfig { get; set; }
        public ColumnFolderRule ColumnConfig { get; set; }
        public FilterFolderRule FilterConfig { get; set; }
        public AdHocFolderRule AdHocConfig { get; set; }
        public string SortRuleId { get; set; }
        public string FilterRuleId { get; set; }
        public bool GenerateTitlePage { get; set; }
        public TitlePageConfig TitlePageConfig { get; set; }

        /// <summary>
        /// The elements that this rule's title page can show: the project, upload, path and play
        /// list names, the names of the first three folder levels, the element of the rule's own
        /// type (its column's name for a column rule) and the columns of its sort rule.
        /// </summary>
        public IEnumerable<string> GetTitleElementKeys(SortRule sortRule)
        {
            var keys = new List<string> { "ProjectName", "UploadName", "Path", "PlayListName",
                TitleElementKeys.FolderLevel(1), TitleElementKeys.FolderLevel(2), TitleElementKeys.FolderLevel(3) };
            switch (Type)
            {
                case FolderRuleType.Games: keys.Add("Game"); break;
                case FolderRuleType.DownDistance: keys.Add("DownDistance"); break;
                case FolderRuleType.FieldPosition: keys.Add("FieldPosition"); break;
                case FolderRuleType.Filter: keys.Add("Filter"); break;
                case FolderRuleType.Column:
                    if (!string.IsNullOrEmpty(ColumnConfig?.ColumnName)) keys.Add(ColumnConfig.ColumnName);
                    break;
            }
            if (sortRule != null)
                keys.AddRange(sortRule.Columns.Select(c => c.ColumnName).Where(n => !string.IsNullOrEmpty(n) && !keys.Contains(n)));
            return keys;
        }
    }

    /// <summary>
    /// A folder per game, with an "all games" folder before or after them when asked for.
    /// </summary>
    public class GamesFolderRule
    {
        public bool IncludeAllGames { get; set; }
        public AllGamesPosition AllGamesPosition { get; set; }
    }

    /// <summary>
    /// A folder per down and distance range, each range written as its folder shows it.
    /// </summary>
    public class DownDistanceFolderRule
    {
        public List<string> Ranges { get; set; } = new List<string>();
    }

    /// <summary>
    /// A folder per field position range, each range written as its folder shows it.
    /// </summary>
    public class FieldPositionFolderRule
    {
        public List<string> Ranges { get; set; } = new List<string>();
    }

    /// <summary>
    /// A folder per value of one column, named with an optional prefix and sorted as chosen.
    /// </summary>
    public class ColumnFolderRule
    {
        public string ColumnName { get; set; }
        public string Prefix { get; set; }
        public ColumnRuleSortOrder SortOrder { get; set; }
    }

    /// <summary>
    /// One folder holding the plays that pass a filter.
    /// </summary>
    public class FilterFolderRule
    {
        public string Name { get; set; }
        public string FolderName { get; set; }
        public string FilterString { get; set; }
    }

    /// <summary>
    /// One folder, named FolderName, holding a tree of folders that the user fills with plays by hand.
    /// </summary>
    public class AdHocFolderRule
    {
        public string FolderName { get; set; }
        public List<AdHocFolderNode> Folders { get; set; } = new List<AdHocFolderNode>();
    }

    /// <summary>
    /// A folder of an ad hoc rule; one without children is a playlist.
    /// </summary>
    public class AdHocFolderNode
    {
        public string Name { get; set; }
        public List<AdHocFolderNode> Children { get; set; } = new List<AdHocFolderNode>();
    }
}
