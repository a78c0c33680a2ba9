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
        public void EveryResourcePropertyReturnsAValue(string typeName)
        {
            var type = System.Type.GetType(typeName, true);
            var missing = type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(p => p.Name != "ResourceManager" && p.Name != "Culture")
                .Where(p => p.GetValue(null) == null)
                .Select(p => p.Name).ToList();
            Assert.Empty(missing);
        }
    }
}
