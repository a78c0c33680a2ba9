/*
 * Checks PlayEditorLibrarySettings two ways: Create derives the library type, name and order from
 * a file path, and Clone gives a copy that can change freely.
 */
using MileNor.PlayEditor.Models;
using Xunit;

namespace MileNor.Tests.PlayEditor
{
    public class PlayEditorLibrarySettingsTests
    {
        [Fact]
        public void WalkthroughEntryTakesItsLibraryTypeFromTheFile()
        {
            // The file extension picks the library type (.vssx ShapeLibrary, .vsdx DrawingLibrary)
            // and the second argument becomes Order.
            var stencil = PlayEditorLibrarySettings.Create("/libs/Walk/Routes.vssx", 2);
            var drawing = PlayEditorLibrarySettings.Create("/libs/Walk/Trips.vsdx", 3);

            Assert.Equal("ShapeLibrary", stencil.LibraryType);
            Assert.Equal("DrawingLibrary", drawing.LibraryType);
            Assert.Equal("Routes", stencil.Name);
            Assert.Equal(3, drawing.Order);
        }

        [Fact]
        public void CloneCanBeEditedWithoutChangingTheSaved()
        {
            var saved = new PlayEditorLibrarySettings { Name = "Routes" };
            saved.ShapeSettings["Post"] = new MileNor.Core.PlayEditing.ShapeItem { RouteDirection = "down" };

            var copy = saved.Clone();
            // Removing from the copy leaves the saved entry, so the ShapeSettings dictionary is
            // not shared.
            copy.ShapeSettings.Remove("Post");
            copy.ZOrder = 4;

            Assert.True(saved.ShapeSettings.ContainsKey("Post"));
            Assert.Equal(0, saved.ZOrder);
        }
    }
}
