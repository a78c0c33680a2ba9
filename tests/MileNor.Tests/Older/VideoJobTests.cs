using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.PowerPoint.Controllers;
using Xunit;

namespace MileNor.Tests.Older
{
    public class VideoJobTests
    {
        // B7 Video export: each slide with shapes goes to the export folder as a presentation of its own, the
        // slide drawn as one picture fitted to the export slide size; the add-in tells how many it wrote.
        [Fact]
        public void EachSlideIsWrittenAsAPresentationOfItsPicture()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-video-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var app = new Application();
                OlderJobs.Start(app);
                var presentation = app.Presentations.Add();
                for (int i = 1; i <= 2; i++)
                    presentation.Slides.Add(i, PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Play " + i;
                IPlayBookController controller = new PowerPointPlayBookController(app, null, new LicenseManager(), null, false);
                controller.SelectionChanged(null);

                var shown = OlderJobs.Run(() => controller.ExportToFolder(new FillOptions { ExportSlideSize = VideoExportSlideSize.Widescreen },
                    new ExportOptions { ConvertType = ExportConversion.PowerPointImages, ExportFolder = folder, ExportFormat = VideoExportFormat.PptX, PagesToExport = new[] { 1, 2 } }));

                Assert.Equal(new[] { "Presentation1-01.pptx", "Presentation1-02.pptx" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
                using (var written = new Aspose.Slides.Presentation(Path.Combine(folder, "Presentation1-02.pptx")))
                {
                    Assert.Equal(960, written.SlideSize.Size.Width);
                    var picture = written.Slides.Single().Shapes.Single();
                    Assert.True(picture.X >= 0 && picture.X + picture.Width <= 960 && picture.Height == 540);
                }
                Assert.Contains(shown, m => m.Contains("Exported 2 file(s)"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
