/*
 * Checks MediaFileExtractor on a PNG written to the temp folder. The file is recognised despite an
 * upper-case extension, typed as Image, counted as one page, and thumbnailed as base64 data that
 * decodes back to an image here. Display names add the 1-based slide number for a PowerPoint page
 * but leave a one-page PDF as just its file name.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Services;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// The cutup generator's media: a file added to a cutup becomes one item per page, shown by a
    /// thumbnail no wider than asked and named by its page.
    /// </summary>
    public class MediaFileExtractorTests
    {
        [Fact]
        public void ImageBecomesOnePageWithAScaledThumbnail()
        {
            // The upper-case .PNG extension checks that support and type detection ignore case.
            string path = Path.Combine(Path.GetTempPath(), "cutup-media-" + Guid.NewGuid().ToString("N") + ".PNG");
            try
            {
                using (var bmp = new Bitmap(1200, 900))
                    bmp.Save(path, ImageFormat.Png);

                Assert.True(MediaFileExtractor.IsSupportedFile(path));
                Assert.False(MediaFileExtractor.IsSupportedFile("notes.txt"));
                Assert.Equal(MediaFileType.Image, MediaFileExtractor.GetFileType(path));
                Assert.Equal(1, MediaFileExtractor.GetPageCount(path));

                // A 1200 by 900 image asked for width 200 scales by 200/1200 = 1/6, giving a
                // height of 900/6 = 150 and keeping the 4:3 ratio.
                var thumb = MediaFileExtractor.ExtractThumbnail(path, 0, 200);
                using (var img = Image.FromStream(new MemoryStream(Convert.FromBase64String(thumb))))
                    Assert.Equal(new Size(200, 150), img.Size);

                // Page index 2 of 5 shows as "Slide 3", so the index is 0-based; only the file
                // name is kept, not its folder.
                Assert.Equal("deck.pptx — Slide 3", MediaFileExtractor.BuildDisplayName(Path.Combine(Path.GetTempPath(), "deck.pptx"), 2, MediaFileType.PowerPoint, 5));
                Assert.Equal("deck.pdf", MediaFileExtractor.BuildDisplayName("deck.pdf", 0, MediaFileType.Pdf, 1));
            }
            finally
            {
                // Runs even when an assertion fails, so the temp image does not stay behind.
                File.Delete(path);
            }
        }
    }
}
