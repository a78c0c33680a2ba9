using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Services;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// A cutup's title slide is rendered to PNG from its elements; a custom template that is not
    /// there falls back to the generated layout, and no elements give no slide.
    /// </summary>
    public class TitleSlideGeneratorTests
    {
        [Fact]
        public void MissingCustomTemplateFallsBackToGeneratedSlide()
        {
            var elements = new Dictionary<string, string> { [TitleSlideGenerator.KeyUploadName] = "Week 1", [TitleSlideGenerator.KeyPlayListName] = "3rd Down" };
            var config = new TitlePageConfig { Mode = TitlePageMode.Custom, CustomTemplatePath = "/nonexistent/title.pptx", BackgroundColor = "#102030" };

            var png = TitleSlideGenerator.GenerateTitlePng(elements, config);

            Assert.NotNull(png);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
            Assert.Null(TitleSlideGenerator.GenerateTitlePng(new Dictionary<string, string>(), config));
        }
    }
}
