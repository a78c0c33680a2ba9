using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.PowerPoint.Controllers;
using Xunit;

namespace MileNor.Tests.Older
{
    public class PowerPointTemplateControllerTests
    {
        // Template Editor in PowerPoint (B8: Add Box, Apply, Clear): a box added to the slide and selected is
        // tagged with its source type and group as TemplateHelper reads slots, labelled "extended:group", read
        // back split at the source prefix, and Clear removes the tags.
        [Fact]
        public void AddBoxApplyClear_TagTheSelectedShape()
        {
            var app = new Application();
            var presentation = app.Presentations.Add(MsoTriState.msoTrue);
            var slide = presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            ITemplateController controller = new PowerPointTemplateController(app, null, null);

            controller.AddContainer();
            var box = slide.Shapes[slide.Shapes.Count];
            box.Select();
            controller.SelectionChanged(app.ActiveWindow.Selection);
            controller.Apply("3", "Hudl", "Down");

            Assert.Equal("HudlDown", box.Tags["User.MileNorType"]);
            Assert.Equal("3", box.Tags["User.MileNorValue"]);
            Assert.Equal("Down:3", box.TextFrame.TextRange.Text);
            Assert.Equal("Hudl", controller.ActiveType);
            Assert.Equal("Down", controller.ActiveTypePlayInfo);
            Assert.Equal("3", controller.ActiveGroupNo);

            controller.Clear();

            Assert.Equal("", box.Tags["User.MileNorType"]);
        }
    }
}
