/*
 * Loads each assembly's resource accessor class and a sample form by assembly-qualified name. It
 * checks that every resource property yields a value and that each form can be constructed.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace MileNor.Tests.Resources
{
    public class ResourcesTests
    {
        /// <summary>Every property of each part's Properties.Resources finds its entry in the embedded resources.</summary>
        [Theory]
        [InlineData("Zuby.Properties.Resources, 002_Zuby")]
        [InlineData("MileNor.Core.Properties.Resources, 003_MileNorCore")]
        [InlineData("MileNor.Playbook.Properties.Resources, 004_MileNor")]
        [InlineData("MileNor.Integrations.Core.Properties.Resources, 005_MileNorIntegrationsCore")]
        [InlineData("MileNor.Visio.Properties.Resources, 006_MileNorVisio")]
        [InlineData("MileNor.PlayEditor.Properties.Resources, 007_MileNorPlayEditor")]
        [InlineData("MileNor.Properties.Resources, 012_MileNor")]
        public void EveryResourcePropertyReturnsAValue(string typeName)
        {
            // With throwOnError true, a renamed type or an absent assembly fails the test with an
            // exception rather than a null type.
            var type = System.Type.GetType(typeName, true);
            // Both public and non-public static properties are read, so the test holds whichever
            // access level the accessor class uses.
            var missing = type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(p => p.Name != "ResourceManager" && p.Name != "Culture")
                .Where(p => p.GetValue(null) == null)
                .Select(p => p.Name).ToList();
            // The failure lists the names of the properties that came back null, not just a count.
            Assert.Empty(missing);
        }

        /// <summary>A form of each part reads its images from its own .resx as its designer code runs.</summary>
        [Theory]
        [InlineData("MileNor.Core.Forms.InstallUpdateForm, 003_MileNorCore")]
        [InlineData("MileNor.Playbook.Forms.EnvironmentSelectorForm, 004_MileNor")]
        [InlineData("MileNor.Integrations.Core.Forms.ImportDiagramFieldMarkersForm, 005_MileNorIntegrationsCore")]
        [InlineData("MileNor.Playbook.Addin.TaskPanes.PlayDataTaskPane, 008_MileNorPlaybookAddin")]
        [InlineData("MileNor.Playbook.Core.Forms.OpenFileLocationForm, 009_MileNor")]
        [InlineData("MileNor.Forms.SetBackgroundMarkers, 012_MileNor")]
        public void FormsFindTheirResources(string typeName)
        {
            // Passing true lets Activator use a non-public parameterless constructor. A resource
            // lookup that fails during construction throws here and fails the test.
            using (var form = (System.Windows.Forms.Form)System.Activator.CreateInstance(System.Type.GetType(typeName, true), true))
            {
                Assert.NotNull(form);
            }
        }
    }
}
