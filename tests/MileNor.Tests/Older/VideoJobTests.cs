using System;
using System.IO;
using System.Linq;
using MileNor.Core.Enums;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Older
{
    public class VideoJobTests
    {
        private static bool Clicked(System.Windows.Forms.Button button) { button.PerformClick(); return true; }

        // Hudl and QwikCut placeholders: the video's picture is fitted whole into the placeholder slide and centred.
        [Fact]
        public void PlaceholderFitsTheVideosPictureIntoTheSlide()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-video-" + Guid.NewGuid().ToString("N"))).FullName;
            var image = Path.Combine(folder, "clip.png");
            using (var bitmap = new System.Drawing.Bitmap(320, 240)) bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                using (var older = new OlderJobs(new PowerPointApp()))
                {
                    var info = new MileNor.Core.VideoInfo { PlaceholderFilename = Path.Combine(folder, "Play 1-Placeholder.pptx"), ImageFileName = image };
                    older.Module.PlaybookController.BuildPlaceHolder(info);
                    using (var written = new Aspose.Slides.Presentation(info.PlaceholderFilename))
                    {
                        var picture = written.Slides.Single().Shapes.Last();
                        Assert.Equal(new[] { 120f, 0f, 720f, 540f }, new[] { picture.X, picture.Y, picture.Width, picture.Height }.Select(v => (float)Math.Round(v)));
                    }
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // B7 Video, in both hosts: with no export folder, Export opens the video settings, which refuse a folder that
        // does not exist; once one is set, each page with shapes (not placeholders only) is written there as a presentation
        // of its own, the page drawn as one picture on the export slide size, and the add-in tells what it wrote.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void ExportWritesEachSlideAsAPresentationOfItsPicture(string hostName)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-video-" + Guid.NewGuid().ToString("N"))).FullName;
            var settings = MileNor.Settings.Default;
            var saved = Tuple.Create(settings.VideoExportFolder, settings.VideoExportFormat, settings.VideoExportOneFile, settings.VideoExportSlideSize);
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp()))
            {
                try
                {
                    // The new document's first page (PowerPoint's title slide), and a play.
                    older.AddPlays("Trips Right");
                    settings.VideoExportFolder = Path.Combine(folder, "missing");
                    older.Answer = form => form.Controls.Find("btnOk", true).FirstOrDefault() is System.Windows.Forms.Button ok && Clicked(ok);
                    older.Click("adxRibbonButtonVideoExport");
                    older.AssertShown("Please choose an existing folder to export to.");

                    settings.VideoExportFolder = folder;
                    settings.VideoExportFormat = VideoExportFormat.PptX;
                    settings.VideoExportOneFile = false;
                    settings.VideoExportSlideSize = VideoExportSlideSize.Widescreen;
                    older.Click("adxRibbonButtonVideoExport");

                    // The first page holds only placeholders (or nothing): it is skipped, but counted.
                    var file = Assert.Single(Directory.GetFiles(folder));
                    Assert.Equal(Path.GetFileNameWithoutExtension(older.Module.ActiveFilename) + "-02.pptx", Path.GetFileName(file));
                    using (var written = new Aspose.Slides.Presentation(file))
                    {
                        Assert.Equal(960, written.SlideSize.Size.Width);
                        var picture = written.Slides.Single().Shapes.Single();
                        Assert.True(picture.X >= 0 && picture.X + picture.Width <= 960 && picture.Height == 540);
                    }
                    older.AssertShown("Exported 2 file(s)");
                }
                finally
                {
                    (settings.VideoExportFolder, settings.VideoExportFormat, settings.VideoExportOneFile, settings.VideoExportSlideSize) = saved;
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
