using System.Linq;
using System.Net;
using MileNor.Servers;
using MileNor.Tests.Older;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Servers
{
    public class NewVersionJobTests
    {
        // B2 New Version, in both hosts (its button shows when the version check finds one): the Application host's
        // getlatest answers with the newest release posted for the product asked; with none posted, the add-in says so.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void NewVersionShowsTheNewestReleasePostedForTheProduct(string hostName)
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(hostName == "visio" ? (HostApp)new VisioApp() : new PowerPointApp(), "Application"))
            {
                server.Start("Application");
                older.Click("adxRibbonButtonNewVersion");
                older.AssertShown("There is no new version available.");

                var web = new WebClient { BaseAddress = HostServer.DevHosts["Application"] };
                foreach (var release in new[] { "{ name: 'MileNor 9.0', fileName: 'MileNor90.msi', noteGroups: [] }",
                    "{ name: 'MileNor 9.1', fileName: 'MileNor91.msi', noteGroups: [ { noteType: 'New', notes: [ 'Cutups by quarter' ] } ] }",
                    "{ name: 'Play Editor 2.0', productId: 12, fileName: 'PlayEditor.msi', noteGroups: [] }" })
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    web.UploadString("releases", release);
                }
                older.Click("adxRibbonButtonNewVersion");

                older.AssertShown("MileNor 9.1");
                older.AssertShown("Cutups by quarter");
                Assert.DoesNotContain(older.Shown, s => s.Contains("MileNor 9.0") || s.Contains("Play Editor"));
            }
        }
    }
}
