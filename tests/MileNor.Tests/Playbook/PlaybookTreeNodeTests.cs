/*
 * Checks PlaybookTreeNode captions and its missing-file state. The caption test switches the
 * global AddInSettings office type and restores it in finally, so later tests see the original
 * host.
 */
using MileNor.Core.Models;
using MileNor.Playbook.Models;
using Xunit;

namespace MileNor.Tests.Playbook
{
    public class PlaybookTreeNodeTests
    {
        [Fact]
        public void NewPageCaptionNamesTheHostsUnitAndCountsSlots()
        {
            var before = AddInSettings.OfficeType;
            try
            {
                AddInSettings.SetOfficeType("ppt");
                // With "ppt" the caption names a slide and makes "slot" plural according to the
                // count. With "vis" it names a page and leaves out the count, which is passed here
                // as -1.
                Assert.Equal("Zone (new slide, 3 slots)", PlaybookTreeNode.BuildTemplatePageCaption("Zone", 3));
                Assert.Equal("Zone (new slide, 1 slot)", PlaybookTreeNode.BuildTemplatePageCaption("Zone", 1));
                AddInSettings.SetOfficeType("vis");
                Assert.Equal("Zone (new page)", PlaybookTreeNode.BuildTemplatePageCaption("Zone", -1));
            }
            finally
            {
                AddInSettings.SetOfficeType(before);
            }
        }

        [Fact]
        public void ResolvingAMissingFileRenamesTheNodeAndClearsTheMark()
        {
            var node = PlaybookTreeNode.ForEmptySlot(2);
            node.IsFileMissing = true;

            // The path is built with the platform separator so the file name is split out
            // correctly on any OS. The node's caption becomes that name with its extension, and
            // the missing mark is cleared.
            node.ApplyResolvedFilePath(@"C:\Plays\Trips Right.vsdx".Replace('\\', System.IO.Path.DirectorySeparatorChar));

            Assert.Equal("Trips Right.vsdx", node.Caption);
            Assert.False(node.IsFileMissing);
        }
    }
}
