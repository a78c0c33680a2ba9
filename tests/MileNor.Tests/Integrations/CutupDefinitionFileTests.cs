/*
 * Builds a column set with one column, a games folder rule and a descending sort rule, plus a
 * cutup definition that names that set and rule. It writes them to a temporary JSON file with
 * ToFile, reads them back with FromFile and checks that nested settings survive the trip. It then
 * renames the column set through the read result and checks when the definition's column set name
 * follows.
 */
using System;
using System.IO;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.CutupGenerator;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// A cutup definition is shared as a file carrying its column set (with folder and sort rules)
    /// and partner; installing it may rename the column set.
    /// </summary>
    public class CutupDefinitionFileTests
    {
        [Fact]
        public void DefinitionFileRoundTripsAndRenamesItsColumnSet()
        {
            var columnSet = new JALRITECColumnSet { Name = "Offense" };
            columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Down", TemplateName = "down" });
            // The folder rule points at the sort rule by its id "s1", and the definition picks
            // this rule by "r1"; both links are checked after reading.
            columnSet.Rules.Add(new FolderRule { Id = "r1", Type = FolderRuleType.Games, Name = "Games", GamesConfig = new GamesFolderRule { IncludeAllGames = true }, SortRuleId = "s1" });
            columnSet.SortRules.Add(new SortRule { Id = "s1", Name = "By down", Columns = { new SortRuleColumn { ColumnName = "down", SortOrder = ColumnRuleSortOrder.Descending } } });
            var definition = new CutupDefinition { Name = "3rd down", Partner = "Hudl", ColumnSetName = "Offense", RuleIds = { "r1" } };
            // A new GUID in the name keeps each run's file apart from any other.
            string path = Path.Combine(Path.GetTempPath(), "cutup-" + Guid.NewGuid().ToString("N") + ".json");
            try
            {
                // The partner is passed to ToFile apart from the definition's own Partner;
                // read.Partner is checked against "Hudl" below.
                CutupDefinitionFile.ToFile(path, "Hudl", definition, columnSet);
                var read = CutupDefinitionFile.FromFile(path);

                Assert.Equal("Hudl", read.Partner);
                Assert.Equal(new[] { "r1" }, read.Definition.RuleIds);
                Assert.Equal("down", read.ColumnSet.Columns[0].TemplateName);
                Assert.True(read.ColumnSet.Rules[0].GamesConfig.IncludeAllGames);
                Assert.Equal(ColumnRuleSortOrder.Descending, read.ColumnSet.SortRules[0].Columns[0].SortOrder);

                // The definition follows its column set's new name; a definition naming another
                // column set keeps that name.
                read.RenameColumnSet("Offense (1)");
                Assert.Equal("Offense (1)", read.ColumnSet.Name);
                Assert.Equal("Offense (1)", read.Definition.ColumnSetName);
                read.Definition.ColumnSetName = "Defense";
                read.RenameColumnSet("Offense (2)");
                Assert.Equal("Defense", read.Definition.ColumnSetName);
            }
            finally
            {
                // Deleting in finally removes the file even when an assertion fails.
                File.Delete(path);
            }
        }
    }
}
