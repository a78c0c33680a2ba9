/*
 * Runs a HostServer for "Application" on a free local port and drives PackageAPI against it
 * through a Configuration that always reports itself initialized, checking that groups are stored,
 * listed and removed per id.
 */
using System.Linq;
using MileNor.Servers;
using MileNor.Shared.ClientAPIs;
using MileNor.Shared.Interfaces;
using MileNor.Shared.Models.Packages;
using Xunit;

namespace MileNor.Tests.Servers
{
    /// <summary>The package calls of 010 against the server stand-in, as the add-ins make them on the Dev endpoint.</summary>
    public class ServerStandInTests
    {
        private sealed class Configuration : IApiConfiguration
        {
            public Configuration(string host) { ApplicationAPIHost = host; }
            public string ApplicationAPIHost { get; }
            public string LicenseKey => "unlicensed";
            public string FunctionKey => "function-key";
            public bool IsInitialized => true;
        }

        /// <summary>
        /// The server listens on the prefix with a trailing slash, while the client is given the
        /// same address without it.
        /// </summary>
        private static string StartServer(HostServer server)
        {
            var port = LocalPort.Free();
            server.Start("Application", $"http://127.0.0.1:{port}/api/");
            return $"http://127.0.0.1:{port}/api";
        }

        [Fact]
        public void GroupsAddedThroughThePackageApiAreListedBack()
        {
            using (var server = new HostServer())
            {
                IPackageAPI api = new PackageAPI(new Configuration(StartServer(server)));

                var added = api.AddGroup(7, new PackageGroup { Name = "Coaches" });
                api.AddGroup(8, new PackageGroup { Name = "Elsewhere" });

                // Only the group added under 7 comes back, so the group under 8 is kept apart, and
                // its Id matches the one AddGroup returned.
                var groups = api.GetGroups(7).ToList();
                Assert.Single(groups);
                Assert.Equal("Coaches", groups[0].Name);
                Assert.Equal(added.Id, groups[0].Id);

                api.RemoveGroup(7, added.Id);
                Assert.Empty(api.GetGroups(7));
            }
        }
    }
}
