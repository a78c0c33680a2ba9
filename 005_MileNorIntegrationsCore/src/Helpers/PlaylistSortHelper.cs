using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MileNor.Integrations.Core.Helpers
{
    /// <summary>
    /// Orders a play list by one of the column set's sort rules, column by column: by value
    /// (numbers as numbers, the rest as text ignoring case) A to Z or Z to A, or by how often the
    /// value occurs in the list, most or least frequent first. An unknown rule keeps the order.
    /// </summary>
    public static class PlaylistSortHelper
    {
        private static readonly IComparer<string> ValueComparer = Comparer<string>.Create(CompareValues);

        public static List<Play> SortPlaysBySortRule(List<Play> plays, string sortRuleId, JALRITECColumnSet columnSet)
        {
            var rule = columnSet?.SortRules?.FirstOrDefault(r => r.Id == sortRuleId);
            if (plays == null || rule?.Columns == null || rule.Columns.Count == 0)
                return plays;

            IOrderedEnumerable<Play> ordered = null;
            foreach (var column in rule.Columns)
            {
                string name = column.ColumnName;
                Func<Play, string> value = p => p.PlayFieldValues != null && p.PlayFieldValues.TryGetValue(name, out var v) ? v ?? string.Empty : string.Empty;

                if (column.SortOrder == ColumnRuleSortOrder.MostFrequent || column.SortOrder == ColumnRuleSortOrder.LeastFrequent)
                {
                    var counts = plays.GroupBy(value).ToDictionary(g => g.Key, g => g.Count());
                    Func<Play, int> count = p => counts[value(p)];
                    bool most = column.SortOrder == ColumnRuleSortOrder.MostFrequent;
                    ordered = ordered == null
                        ? (most ? plays.OrderByDescending(count) : plays.OrderBy(count))
                        : (most ? ordered.ThenByDescending(count) : ordered.ThenBy(count));
                }
                else
                {
                    bool descending = column.SortOrder == ColumnRuleSortOrder.Descending;
                    ordered = ordered == null
                        ? (descending ? plays.OrderByDescending(value, ValueComparer) : plays.OrderBy(value, ValueComparer))
                        : (descending ? ordered.ThenByDescending(value, ValueComparer) : ordered.ThenBy(value, ValueComparer));
                }
            }
            return ordered.ToList();
        }

        private static int CompareValues(string x, string y)
        {
            if (double.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out var a) && double.TryParse(y, NumberStyles.Any, CultureInfo.InvariantCulture, out var b))
                return a.CompareTo(b);
            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }
    }
}
