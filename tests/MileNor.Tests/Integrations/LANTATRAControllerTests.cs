using System;
using System.IO;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Interfaces;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// The Catapult grid marks a play whose LANTATRA diagram is in the library: a diagram is found
    /// anywhere under the library folder by the play id that ends its file name.
    /// </summary>
    public class LANTATRAControllerTests
    {
        [Fact]
        public void DiagramIsFoundInLibrarySubfoldersByThePlayIdEndingItsName()
        {
            var before = AddInSettings.OfficeType;
            string library = Path.Combine(Path.GetTempPath(), "lantatra-library-" + Guid.NewGuid().ToString("N"));
            try
            {
                AddInSettings.SetOfficeType("ppt");
                Directory.CreateDirectory(Path.Combine(library, "2025", "Week 3"));
                File.WriteAllText(Path.Combine(library, "2025", "Week 3", "Trips Right 1234.pptx"), "");
                IPFFController controller = new LANTATRAController();

                Assert.True(controller.IsDiagramInLibrary(1234, library));
                Assert.False(controller.IsDiagramInLibrary(234, library));
                Assert.False(controller.IsDiagramInLibrary(1234, Path.Combine(library, "missing")));
            }
            finally
            {
                AddInSettings.SetOfficeType(before);
                try { Directory.Delete(library, true); } catch { }
            }
        }
    }
}
