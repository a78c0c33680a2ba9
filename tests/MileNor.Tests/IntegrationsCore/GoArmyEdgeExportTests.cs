using System.IO;
using System.Linq;
using System.Text.Json;
using StandardFieldTypes = MileNor.Core.Models.StandardFieldTypes;
using MileNor.Core.PlayParser;
using MileNor.Core.RenlaNo;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using Xunit;

namespace MileNor.Tests.IntegrationsCore
{
    /// <summary>005's Go Army Edge export as GoArmyEdgeController calls it with the cards that SvgParser.Process gives.
    /// Parsing the SVG and placing each play's players and routes use WPF (Viewbox, ScaleTransform), which does not run under Mono.</summary>
    public class GoArmyEdgeExportTests
    {
        [Fact]
        public void WritesThePlaybookFileNamedAfterThePlaybookWithTheFieldTypeOfItsSettings()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var settings = new GAESettings { ExportFolder = folder, ExportSection = PlaybookSectionType.Both, FieldType = StandardFieldTypes.College };

            var path = ExportToGoArmyEdge.Export(new[] { new PlayCard { Name = "Trips" } }, "Week 1", settings);

            Assert.Equal(Path.Combine(folder, "Week 1.json"), path);
            var book = JsonSerializer.Deserialize<PlayBook>(File.ReadAllText(path));
            Assert.Equal("Week 1", book.ParentData.Single().Name);
            Assert.Equal(1, book.ParentData.Single().FieldType);
            Assert.Empty(book.Plays);
            Directory.Delete(folder, true);
        }
    }
}
