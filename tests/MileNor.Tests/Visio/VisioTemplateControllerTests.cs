using Microsoft.Office.Interop.Visio;
using MileNor.Core.Models;
using MileNor.Visio.Controllers;
using Xunit;

namespace MileNor.Tests.Visio
{
    public class VisioTemplateControllerTests
    {
        // Template Editor's Apply on a grouped shape that is not a container tags the group as it
        // tags any shape.
        [Fact]
        public void Apply_TagsSelectedGroupThatIsNoContainer()
        {
            var app = new Application();
            app.Documents.Add("");
            app.ActivePage.DrawRectangle(1, 1, 2, 2);
            app.ActivePage.DrawRectangle(3, 1, 4, 2);
            app.ActiveWindow.SelectAll();
            var group = app.ActiveWindow.Selection.Group();
            app.ActiveWindow.Select(group, (short)VisSelectArgs.visSelect);
            ITemplateController controller = new VisioTemplateController(app, null, null);
            controller.SelectionChanged(app.ActiveWindow);

            controller.Apply("2", "Hudl", "Down");

            Assert.Equal("Down:2", group.Text);
            Assert.Equal("2", controller.ActiveGroupNo);
        }

        // Template Editor's Apply: the selected shape is tagged with its source type and group
        // number, labelled "extended:group", and the ribbon reads the tag back split at the prefix.
        [Fact]
        public void Apply_TagsSelectedShape_AndReadsItBack()
        {
            var app = new Application();
            app.Documents.Add("");
            var shape = app.ActivePage.DrawRectangle(1, 1, 2, 2);
            app.ActiveWindow.Select(shape, (short)VisSelectArgs.visSelect);
            ITemplateController controller = new VisioTemplateController(app, null, null);
            controller.SelectionChanged(app.ActiveWindow);

            controller.Apply("3", "Hudl", "Down");

            Assert.Equal("Down:3", shape.Text);
            Assert.Equal("Hudl", controller.ActiveType);
            Assert.Equal("Down", controller.ActiveTypePlayInfo);
            Assert.Equal("3", controller.ActiveGroupNo);
        }

        // Template Editor on a shape whose type cell holds no quoted text (left empty): its type reads as it
        // stands, empty.
        [Fact]
        public void SelectionChanged_ReadsAnEmptyTypeCellAsItStands()
        {
            var app = new Application();
            app.Documents.Add("");
            var shape = app.ActivePage.DrawRectangle(1, 1, 2, 2);
            shape.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorType", 0);
            shape.get_CellsU("User.MileNorType").FormulaU = "";
            app.ActiveWindow.Select(shape, (short)VisSelectArgs.visSelect);
            ITemplateController controller = new VisioTemplateController(app, null, null);
            controller.SelectionChanged(app.ActiveWindow);

            Assert.Equal("", controller.ActiveType);
            Assert.Equal("", controller.ActiveTypePlayInfo);
        }
    }
}
