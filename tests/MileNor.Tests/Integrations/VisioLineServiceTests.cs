/*
 * Draws a line from (1,1) to (4,2) on a new Visio drawing and selects it. The test then calls
 * FlipLineEnds through ILineService with an empty array and reads back the line's end points.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Interfaces;
using Xunit;

namespace MileNor.Tests.Integrations
{
    public class VisioLineServiceTests
    {
        // Flip line ends on the selected line: its begin and end points swap.
        [Fact]
        public void FlipLineEnds_SwapsTheSelectedLinesEnds()
        {
            var app = new Application();
            app.Documents.Add("");
            var line = app.ActivePage.DrawLine(1, 1, 4, 2);
            app.ActiveWindow.Select(line, (short)VisSelectArgs.visSelect);

            ((ILineService)new VisioLineService(app)).FlipLineEnds(new string[0]);

            var points = line.GetLinePoints();
            // Begin is now (4,2) and end (1,1). Each coordinate is compared to 3 decimal places,
            // since Visio returns doubles.
            Assert.Equal(4, points.Begin.X, 3);
            Assert.Equal(2, points.Begin.Y, 3);
            Assert.Equal(1, points.End.X, 3);
            Assert.Equal(1, points.End.Y, 3);
        }
    }
}
