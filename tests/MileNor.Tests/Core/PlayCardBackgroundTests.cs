using System.Drawing;
using System.IO;
using MileNor.Core.Models;
using Xunit;

namespace MileNor.Tests.Core
{
    public class PlayCardBackgroundTests
    {
        // A play card scaled to its background takes the image's page size and lines its line of
        // scrimmage up with the background's, measured from the bottom when the drawing is flipped.
        [Fact]
        public void LineOfScrimmageComesFromTheBackgroundAtThePageResolution()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            // a new bitmap is saved at 96 dots per inch: 2 by 1 inches
            using (var image = new Bitmap(192, 96))
            {
                image.Save(file);
            }
            try
            {
                var options = new ImportOptions
                {
                    BackgroundFile = file,
                    ScaleToBackground = true,
                    BackGroundSettings = new BackgroundSettings { LineOfScrimmage = 60 }
                };

                Assert.Equal(new System.Windows.Size(144, 72), options.GetPageSize(72));
                Assert.Equal(45, options.ConvertLineOfScrimmageToDPI(72, false), 3);
                Assert.Equal(27, options.ConvertLineOfScrimmageToDPI(72, true), 3);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
