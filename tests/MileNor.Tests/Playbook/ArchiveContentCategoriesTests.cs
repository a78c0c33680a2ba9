/*
 * Checks how ArchiveContentCategories maps archive categories to import folders under a root, and
 * how it lists the categories found in a manifest.
 */
using System.Collections.Generic;
using System.IO;
using MileNor.Playbook.Archive;
using Xunit;

namespace MileNor.Tests.Playbook
{
    public class ArchiveContentCategoriesTests
    {
        [Fact]
        public void ImportTargetsUseEachCategorysSubfolderAndUnknownOnesGoToTheRoot()
        {
            var root = Path.Combine(Path.GetTempPath(), "Import");

            // ShapeLibrary maps to Play Editor Libraries\Shapes and ExcelTemplates to Play
            // Library, while the Other entry points at root itself, where unknown categories go.
            var targets = ArchiveContentCategories.BuildDefaultTargets(root, new[] { "ShapeLibrary", "ExcelTemplates", "library" });

            Assert.Equal(Path.Combine(root, "Play Editor Libraries\\Shapes"), targets["ShapeLibrary"]);
            Assert.Equal(Path.Combine(root, "Play Library"), targets["ExcelTemplates"]);
            Assert.Equal(root, targets[ArchiveContentCategories.Other]);
        }

        [Fact]
        public void ArchivedCategoriesAreListedOnceInDisplayOrder()
        {
            var manifest = new SettingsArchiveManifest
            {
                ContentRoots = new List<ContentRootEntry>
                {
                    new ContentRootEntry { Category = "Backgrounds" },
                    new ContentRootEntry { Category = "Mystery" },
                    new ContentRootEntry { Category = "Library" },
                    new ContentRootEntry { Category = "Backgrounds" },
                }
            };

            // The duplicate Backgrounds appears once, the unknown Mystery becomes Other and comes
            // last, and Library precedes Backgrounds although listed after it.
            Assert.Equal(new[] { "Library", "Backgrounds", ArchiveContentCategories.Other }, ArchiveContentCategories.CategoriesIn(manifest));
        }
    }
}
