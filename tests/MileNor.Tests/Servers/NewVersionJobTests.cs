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
        // getlatest answers with the newest release posted for the product asked (with none posted, it says there is none);
        // the form's Download New Version fetches that release's file into the downloads folder, which it then starts
        // (through Windows' shell, which Mono lacks).
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void NewVersionShowsTheNewestReleasePostedForTheProduct(string hostName)
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp(), "Application"))
            {
                server.Start("Application");
                older.Click("adxRibbonButtonNewVersion");
                older.AssertShown("There is no new version available.");

                var web = new WebClient { BaseAddress = HostServer.DevHosts["Application"] };
                var installer = System.Text.Encoding.ASCII.GetBytes("MileNor 9.1 installer");
                foreach (var release in new[] { "{ name: 'MileNor 9.0', downloadId: 90, fileName: 'MileNor90.msi', noteGroups: [] }",
                    "{ name: 'MileNor 9.1', downloadId: 91, fileName: 'MileNor91.msi', content: '" + System.Convert.ToBase64String(installer) + "', noteGroups: [ { noteType: 'New', notes: [ 'Cutups by quarter' ] } ] }",
                    "{ name: 'Play Editor 2.0', productId: 12, fileName: 'PlayEditor.msi', noteGroups: [] }" })
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    web.UploadString("releases", release);
                }
                older.Answer = form =>
                {
                    if (!(form is MileNor.Core.Forms.InstallUpdateForm)) return false;
                    form.Controls.Find("btnInstall", true).OfType<DevExpress.XtraEditors.SimpleButton>().Single().PerformClick();
                    return true;
                };
                older.Click("adxRibbonButtonNewVersion");

                older.AssertShown("MileNor 9.1");
                older.AssertShown("Cutups by quarter");
                Assert.DoesNotContain(older.Shown, s => s.Contains("MileNor 9.0") || s.Contains("Play Editor"));
                var file = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "MileNor4", "Downloads", "MileNor91.msi");
                Assert.Equal(installer, System.IO.File.ReadAllBytes(file));
                System.IO.File.Delete(file);
            }
        }
    }
}
