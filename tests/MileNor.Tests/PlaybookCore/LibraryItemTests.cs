/*
 * Checks renaming an image library item in a random temporary folder that is deleted afterwards,
 * even when an assert fails. It also checks that a BlankItem can be filled.
 */
using System.IO;
using MileNor.Playbook.Core.LibraryItems;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class LibraryItemTests
    {
        [Fact]
        public void RenameKeepsTheExtensionAndRefusesATakenName()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                File.WriteAllText(Path.Combine(folder, "Sail.png"), "");
                File.WriteAllText(Path.Combine(folder, "Wheel.png"), "");
                var item = new ImageItem(Path.Combine(folder, "Sail.png"));

                // Renaming to a name already held by Wheel.png fails. The new name is given
                // without an extension, and the rename keeps .png and moves the file on disk.
                Assert.False(item.TryRename("Wheel", out _));
                Assert.True(item.TryRename("Sail Right", out var renamed));
                Assert.Equal(Path.Combine(folder, "Sail Right.png"), renamed);
                Assert.True(File.Exists(renamed));
                Assert.True(new BlankItem().CanFill);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
