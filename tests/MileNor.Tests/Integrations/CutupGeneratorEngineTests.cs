/*
 * Runs CutupGeneratorEngine over three plays with one SortGroup rule. Generate builds the folder
 * tree from the rules, then ExpandSortRuleFolders and ExpandSortRuleGroups apply the sort rule, in
 * that order. The result is one playlist ordered by how often each formation occurs, with a
 * counted heading at the start of each group.
 */
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Models;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// A sort group rule orders its playlist by its sort rule and heads each value of the grouped
    /// column with its count.
    /// </summary>
    public class CutupGeneratorEngineTests
    {
        [Fact]
        public void SortGroupPutsMostFrequentValueFirstWithCountedHeadings()
        {
            var columnSet = new JALRITECColumnSet { Name = "Offense" };
            columnSet.Rules.Add(new FolderRule { Id = "r1", Type = FolderRuleType.SortGroup, Name = "By formation", SortRuleId = "s1" });
            // MostFrequent puts the formation held by the most plays first, and Count adds "(n of
            // total)" to each heading.
            columnSet.SortRules.Add(new SortRule { Id = "s1", Columns = { new SortRuleColumn { ColumnName = "formation", SortOrder = ColumnRuleSortOrder.MostFrequent, Count = true } } });
            // By index the formations are p0 Ace, p1 Trips and p2 Trips.
            var plays = new[] { "Ace", "Trips", "Trips" }
                .Select((f, i) => new Play { Id = "p" + i, Name = "Play " + i, PlayFieldValues = new Dictionary<string, string> { ["formation"] = f } })
                .ToList();

            var root = CutupGeneratorEngine.Generate(columnSet.Rules, plays, columnSet);
            CutupGeneratorEngine.ExpandSortRuleFolders(root, columnSet);
            CutupGeneratorEngine.ExpandSortRuleGroups(root, columnSet);

            var playlist = root.Children.Single().Children.Single();
            // Trips has two plays and comes first, with p1 before p2, followed by Ace's p0.
            Assert.Equal(new[] { "p1", "p2", "p0" }, playlist.Plays.Select(p => p.Id));
            // Headings go before index 0 (Trips, 2 of 3) and before index 2 (Ace, 1 of 3).
            Assert.Equal(new[] { (0, "Trips (2 of 3)"), (2, "Ace (1 of 3)") },
                playlist.GroupBoundaries.Select(b => (b.InsertBeforeIndex, b.GroupText)));
        }
    }
}
