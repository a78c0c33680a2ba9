using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using Xunit;

namespace MileNor.Tests.Core
{
    public class PlayFileTests
    {
        // A playbook slot is filled by the kind of file it holds, read from the file's name.
        [Theory]
        [InlineData(@"C:\Plays\Dive.PPTX", PlayFileType.PowerPoint)]
        [InlineData(@"C:\Plays\Dive.vsdx", PlayFileType.Visio)]
        [InlineData(@"C:\Plays\Dive.png", PlayFileType.Image)]
        [InlineData(@"C:\Plays\Dive.mp4", PlayFileType.Media)]
        [InlineData("https://cloud.example/play/12", PlayFileType.Thunder)]
        [InlineData(@"C:\Plays\Dive.txt", PlayFileType.Unknown)]
        public void TypeComesFromTheFileName(string fileName, PlayFileType expected)
        {
            Assert.Equal(expected, PlayFile.GetTypeForFile(fileName));
        }
    }
}
