using System.Collections.Generic;
using MileNor.Core.Models.Settings;
using Xunit;

namespace MileNor.Tests.Core
{
    public class ColumnSetTests
    {
        // A column set is edited on a clone: edits of the clone's rules and sort rules do not
        // reach the saved original.
        [Fact]
        public void CloneKeepsRuleEditsApart()
        {
            var original = new JALRITECColumnSet { Name = "Offense" };
            original.Rules.Add(new FolderRule { Id = "r1", Name = "Games", Type = FolderRuleType.Games });
            original.SortRules.Add(new SortRule { Id = "s1", Name = "By down", Columns = new List<SortRuleColumn> { new SortRuleColumn { ColumnName = "DN" } } });

            var clone = original.Clone();
            clone.Rules[0].Name = "Renamed";
            clone.SortRules[0].Columns[0].ColumnName = "DIST";
            clone.Rules.Add(new FolderRule { Id = "r2" });

            Assert.Equal("Games", original.Rules[0].Name);
            Assert.Equal("DN", original.SortRules[0].Columns[0].ColumnName);
            Assert.Single(original.Rules);
        }
    }
}
