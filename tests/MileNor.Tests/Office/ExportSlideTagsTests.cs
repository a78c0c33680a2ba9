/*
 * Adds a one-slide deck with a tagged text box, exports that slide into a fresh temporary folder,
 * and reads the saved file back to confirm the tag survived.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using Xunit;

namespace MileNor.Tests.Office
{
    public class ExportSlideTagsTests
    {
        // A slide exported into its own deck (cloned, then saved) keeps its text boxes' tags, so
        // that the exported file's template slots and plays are still found.
        [Fact]
        public void ExportedSlide_KeepsItsTextBoxTags()
        {
            var app = new Microsoft.Office.Interop.PowerPoint.Application();
            var deck = app.Presentations.Add();
            deck.Slides.Add(1, PpSlideLayout.ppLayoutBlank).Shapes
                .AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 40, 40).Tags.Add("User.MileNorType", "Count");
            // A GUID-named folder keeps repeated or parallel runs apart; it is removed afterwards
            // only if the export created it.
            var folder = Path.Combine(Path.GetTempPath(), "milenor-export-" + Guid.NewGuid().ToString("N"));
            try
            {
                IExportService export = new ExportPowerPointService(app);

                // Only slide 1 is asked for, and Single asserts that exactly one file comes out.
                var file = export.ExportActiveFile(folder, "file", "pptx", false, false, new[] { 1 }, null).Single();

                // Aspose.Slides reads the saved file itself, apart from the live PowerPoint deck.
                using (var exported = new Aspose.Slides.Presentation(file))
                    Assert.Equal("Count", exported.Slides[0].Shapes[0].CustomData.Tags["User.MileNorType"]);
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
