/*
 * Checks that PlayDiagramSettings.GetPageSize uses the scale size when ScaleToBackground is set
 * but no background file is given.
 */
using MileNor.Core.Models;
using Xunit;

namespace MileNor.Tests.Integrations
{
    public class DrawingPageSizeTests
    {
        [Fact]
        public void SlideTakesTheDiagramsScaleInchesWithoutABackground()
        {
            var settings = new PlayDiagramSettings { ScaleWidth = 8f, ScaleHeight = 6f, ScaleToBackground = true };

            // 8 by 6 inches at 72 dots per inch gives 576 by 432.
            System.Windows.Size page = settings.GetPageSize(72);

            Assert.Equal(576d, page.Width);
            Assert.Equal(432d, page.Height);
        }
    }
}
