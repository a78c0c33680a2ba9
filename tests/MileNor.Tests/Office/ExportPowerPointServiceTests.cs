/*
 * Checks that exporting the active PowerPoint presentation with a slide range writes only the
 * chosen slides. A two-slide deck is built through Interop and slide 2 is exported to a fresh temp
 * folder. Aspose.Slides then reopens the single written file to check its slide count and its one
 * textbox's text.
 */
using System;
using System.IO;
using System.Linq;
using Aspose.Slides;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using Xunit;

namespace MileNor.Tests.Office
{
    public class ExportPowerPointServiceTests
    {
        // Export of the active presentation: a range picks the slides that go into the exported
        // deck, with their shapes.
        [Fact]
        public void ExportActiveFile_WritesTheChosenSlides()
        {
            var app = new Microsoft.Office.Interop.PowerPoint.Application();
            var deck = app.Presentations.Add();
            foreach (var play in new[] { "Trips Right", "Blast" })
                deck.Slides.Add(deck.Slides.Count + 1, PpSlideLayout.ppLayoutBlank)
                    .Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = play;
            // The GUID-named folder keeps runs apart, and the finally block removes it whether or
            // not the asserts pass.
            var folder = Path.Combine(Path.GetTempPath(), "milenor-export-" + Guid.NewGuid().ToString("N"));
            try
            {
                IExportService export = new ExportPowerPointService(app);

                // The range { 2 } picks only the second slide ("Blast"), so the result must be
                // exactly one file, or Single throws, holding one slide.
                var files = export.ExportActiveFile(folder, "file", "pptx", false, false, new[] { 2 }, null).ToList();

                using (var exported = new Aspose.Slides.Presentation(files.Single()))
                {
                    Assert.Equal(1, exported.Slides.Count);
                    Assert.Equal("Blast", exported.Slides[0].Shapes.OfType<IAutoShape>().Single().TextFrame.Text);
                }
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
