/*
 * Turns a column set into the list of columns an editor may show, then opens the editor that
 * matches a folder rule's type and copies that editor's result back onto the rule. Edit first
 * gathers the set's sort rules and its filter-type rules, and replaces the caller's columns with
 * the scoped list from GetScopedColumns. It then passes those to one editor chosen by rule.Type.
 * Each case writes back only the fields its editor returns. Where the editor gives no name, the
 * case fills in a default name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Models.PlayVideoData;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using PlayDataTypes = MileNor.Core.Models.PlayVideoData.PlayDataTypes;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Dispatches folder rule editing to the appropriate editor based on rule type.
    /// </summary>
    internal static class FolderRuleEditorDispatcher
    {
        /// <summary>
        /// Gets the columns that should be available for editing based on the selected ColumnSet.
        /// Uses the ColumnSet's columns, keyed by template name (or column name), matched against the source columns' FieldKeys.
        /// </summary>
        public static IEnumerable<DataColumn> GetScopedColumns(JALRITECColumnSet columnSet, IEnumerable<DataColumn> sourceColumns)
        {
            // A null set or a set with no Columns list yields an empty list, so every editor then
            // sees no columns at all.
            if (columnSet?.Columns == null)
                return new List<DataColumn>();
            
            // Build a lookup of source columns by FieldKey
            var dataLookup = (sourceColumns ?? new List<DataColumn>())
                .Where(c => !string.IsNullOrEmpty(c.FieldKey))
                .GroupBy(c => c.FieldKey, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            
            // Convert the ColumnSet's columns to DataColumns, using JALRITECColumn Name for display
            var result = new List<DataColumn>(columnSet.Columns.Count);
            
            // The output follows the column set's order and holds only the set's columns. Any
            // source column the set does not name is dropped.
            foreach (var jalritecColumn in columnSet.Columns)
            {
                // TemplateName takes priority over Name as the lookup key. For example,
                // TemplateName "DN" with Name "Down" looks up "DN", while an empty TemplateName
                // falls back to "Down". A column with neither value is skipped.
                string key = !string.IsNullOrEmpty(jalritecColumn.TemplateName) ? jalritecColumn.TemplateName : jalritecColumn.Name;
                if (string.IsNullOrEmpty(key))
                    continue;
                
                // On a match, the FieldKey and DataType come from the source column, so the
                // source's casing is kept. The display name prefers the set column's own Name.
                if (dataLookup.TryGetValue(key, out var sourceColumn))
                {
                    result.Add(new DataColumn
                    {
                        FieldKey = sourceColumn.FieldKey,
                        Name = jalritecColumn.Name ?? sourceColumn.Name,
                        DataType = sourceColumn.DataType
                    });
                }
                else
                {
                    // Fallback: use JALRITECColumn data type if no source column found
                    int dataType = 0;
                    // If the column type has no entry in the mapping, dataType ends as 0.
                    PlayDataTypes.DataTypeFromJALRITECColumnType.TryGetValue(jalritecColumn.ColumnType, out dataType);
                    
                    // With no source column, the lookup key itself becomes the FieldKey.
                    result.Add(new DataColumn
                    {
                        FieldKey = key,
                        Name = jalritecColumn.Name ?? key,
                        DataType = dataType
                    });
                }
            }
            
            return result;
        }

        /// <summary>
        /// Edits the config for a folder rule based on its type.
        /// Returns true if the user clicked OK, false if cancelled.
        /// Also updates rule.Name, rule.SortRuleId, and rule.FilterRuleId where applicable.
        /// </summary>
        public static bool Edit(FolderRule rule, JALRITECColumnSet columnSet, IEnumerable<DataColumn> columns)
        {
            // A null rule or set returns false without opening any editor.
            if (rule == null || columnSet == null)
                return false;

            // Sort rules are passed to the editors as they are and may be null.
            var sortRules = columnSet.SortRules;
            
            // Only rules of type Filter are offered as filter choices. A null Rules list becomes
            // an empty list.
            var filterRules = columnSet.Rules?.Where(r => r.Type == FolderRuleType.Filter).ToList() 
                              ?? new List<FolderRule>();

            // Get scoped columns from the ColumnSet
            columns = GetScopedColumns(columnSet, columns);

            // Any type not listed below falls through and returns false.
            switch (rule.Type)
            {
                case FolderRuleType.Games:
                    // The Games editor takes no columns, no filter rules and no name. Because of
                    // that, rule.Name and rule.FilterRuleId are left unchanged here.
                    var gamesResult = GamesFolderRuleEditor.Edit(rule.GamesConfig, sortRules, rule.SortRuleId, rule.GenerateTitlePage, rule.TitlePageConfig);
                    // In every case a null result means the user cancelled, and the rule is left
                    // untouched.
                    if (gamesResult != null)
                    {
                        rule.GamesConfig = gamesResult.Config;
                        rule.SortRuleId = gamesResult.SortRuleId;
                        rule.GenerateTitlePage = gamesResult.GenerateTitlePage;
                        rule.TitlePageConfig = gamesResult.TitlePageConfig;
                        return true;
                    }
                    break;

                case FolderRuleType.DownDistance:
                    var ddResult = DownDistanceGroupEditor.Edit(columns, rule.DownDistanceConfig, rule.Name, sortRules, rule.SortRuleId, filterRules, rule.FilterRuleId, rule.GenerateTitlePage, rule.TitlePageConfig);
                    if (ddResult != null)
                    {
                        rule.DownDistanceConfig = ddResult.Config;
                        rule.SortRuleId = ddResult.SortRuleId;
                        rule.FilterRuleId = ddResult.FilterRuleId;
                        rule.GenerateTitlePage = ddResult.GenerateTitlePage;
                        rule.TitlePageConfig = ddResult.TitlePageConfig;
                        // Only a null name is replaced by the default. An empty string from the
                        // editor is kept as it is.
                        rule.Name = ddResult.Name ?? "D&D";
                        return true;
                    }
                    break;

                case FolderRuleType.FieldPosition:
                    var fpResult = FieldPositionGroupEditor.Edit(columns, rule.FieldPositionConfig, rule.Name, sortRules, rule.SortRuleId, filterRules, rule.FilterRuleId, rule.GenerateTitlePage, rule.TitlePageConfig);
                    if (fpResult != null)
                    {
                        rule.FieldPositionConfig = fpResult.Config;
                        rule.SortRuleId = fpResult.SortRuleId;
                        rule.FilterRuleId = fpResult.FilterRuleId;
                        rule.GenerateTitlePage = fpResult.GenerateTitlePage;
                        rule.TitlePageConfig = fpResult.TitlePageConfig;
                        rule.Name = fpResult.Name ?? "FPOS";
                        return true;
                    }
                    break;

                case FolderRuleType.Column:
                    var colResult = ColumnFolderRuleEditor.Edit(columns, rule.ColumnConfig, rule.Name, sortRules, rule.SortRuleId, filterRules, rule.FilterRuleId, rule.GenerateTitlePage, rule.TitlePageConfig);
                    if (colResult != null)
                    {
                        rule.ColumnConfig = colResult.Config;
                        rule.SortRuleId = colResult.SortRuleId;
                        rule.FilterRuleId = colResult.FilterRuleId;
                        rule.GenerateTitlePage = colResult.GenerateTitlePage;
                        rule.TitlePageConfig = colResult.TitlePageConfig;
                        // This lookup compares FieldKey with a case-sensitive ==, unlike the
                        // case-insensitive match in GetScopedColumns. If nothing matches, the raw
                        // ColumnName is used as the display name.
                        var column = columns?.FirstOrDefault(c => c.FieldKey == colResult.Config.ColumnName);
                        string columnDisplayName = column?.Name ?? colResult.Config.ColumnName;
                        // An empty or null editor name falls back to the column's display name.
                        // For example, ColumnName "OFF_FORM" with a scoped column named
                        // "Formation" gives the rule the name "Formation".
                        rule.Name = !string.IsNullOrEmpty(colResult.Name) ? colResult.Name : columnDisplayName;
                        return true;
                    }
                    break;

                case FolderRuleType.Filter:
                    // The Filter editor gets no filter rule list and no current name. The rule's
                    // name is taken from the returned config's Name.
                    var filterResult = FilterFolderRuleEditor.Edit(columns, rule.FilterConfig, sortRules, rule.SortRuleId, rule.GenerateTitlePage, rule.TitlePageConfig);
                    if (filterResult != null)
                    {
                        rule.FilterConfig = filterResult.Config;
                        rule.SortRuleId = filterResult.SortRuleId;
                        rule.GenerateTitlePage = filterResult.GenerateTitlePage;
                        rule.TitlePageConfig = filterResult.TitlePageConfig;
                        rule.Name = filterResult.Config.Name ?? "Filter";
                        return true;
                    }
                    break;

                case FolderRuleType.AdHoc:
                    // The AdHoc editor gets neither columns nor the current SortRuleId, and the
                    // rule's SortRuleId is not changed by this case.
                    var adhocResult = AddHocFolderRuleEditor.Edit(rule.AdHocConfig, sortRules, rule.GenerateTitlePage, rule.TitlePageConfig);
                    if (adhocResult != null)
                    {
                        rule.AdHocConfig = adhocResult.Config;
                        rule.GenerateTitlePage = adhocResult.GenerateTitlePage;
                        rule.TitlePageConfig = adhocResult.TitlePageConfig;
                        rule.Name = adhocResult.Config.FolderName ?? "AddHoc";
                        return true;
                    }
                    break;
            }

            // Reached after a cancel, with nothing changed on the rule, or for an unhandled rule
            // type.
            return false;
        }
    }
}
