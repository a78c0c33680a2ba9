/*
 * Seeds HostServer for "Catapult" on a free port with a login, a cutup folder and plays for two
 * cutups. It then starts the PowerPoint pane host. Next it adds an "Offense" column set to the
 * default Catapult settings and registers CatapultAPIService and CatapultController at that URL.
 * Once the integration pane shows, the test focuses the folder's tree node and reads the grid's
 * DataTable. It expects only the picked cutup's formations and no load error. The host is stopped
 * in finally.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Servers;
using MileNor.Tests.Playbook;
using Newtonsoft.Json.Linq;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Servers
{
    /// <summary>The Playbook add-in's Catapult page against the server stand-in's answers (A17).</summary>
    public class PartnerQueryJobTests
    {
        private static WebClient Client(string url) => new WebClient { BaseAddress = url };

        /// <summary>
        /// The content type is set before every upload.
        /// </summary>
        private static string Post(WebClient web, string route, string json)
        {
            web.Headers[HttpRequestHeader.ContentType] = "application/json";
            return web.UploadString(route, json);
        }

        // A17 Catapult: the cutup picked in the page's tree lists the plays posted for it (the page asks cutups/plays).
        [Fact]
        public void CatapultPageListsThePlaysOfTheCutupPicked()
        {
            using (var server = new HostServer())
            {
                var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
                server.Start("Catapult", url);
                var web = Client(url);
                // The login token is sent as x-ident-cookie on the seeding posts that follow.
                web.Headers["x-ident-cookie"] = (string)JObject.Parse(Post(web, "auth/login", "{\"email\":\"coach@example.org\"}"))["token"];
                // hasPlays true marks the folder as a cutup. Its id, c1, is the one the plays are
                // posted under.
                Post(web, "folders", "{\"id\":\"c1\",\"name\":\"Week 2 Cutups\",\"hasPlays\":true}");
                Post(web, "cutups/c1/plays", "[{\"id\":\"p1\",\"name\":\"Trips Right\",\"playFieldValues\":{\"formation\":\"Trips\"}},{\"id\":\"p2\",\"name\":\"Ace Blast\",\"playFieldValues\":{\"formation\":\"Ace\"}}]");
                // Plays of another cutup, c9. Their formation "Empty" must not reach the grid.
                Post(web, "cutups/c9/plays", "[{\"id\":\"p9\",\"name\":\"Other\",\"playFieldValues\":{\"formation\":\"Empty\"}}]");
                var host = PaneJobTests.Start(new PowerPointApp());
                try
                {
                    var columnSet = new MileNor.Core.Models.Settings.JALRITECColumnSet { Name = "Offense" };
                    // The column's TemplateName "formation" is the DataTable column read at the
                    // end.
                    columnSet.Columns.Add(new MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECColumn { Name = "Formation", TemplateName = "formation" });
                    ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Catapult", out IIntegrationDataSettings catapultSettings);
                    catapultSettings.ColumnSets.Add(columnSet);
                    // What Startup registers once the Catapult extension is licensed, at the stand-in's address.
                    ServiceRegistry.Add<ICatapultAPIService>(new MileNor.Integrations.Core.ClientAPIs.CatapultAPIService(
                        () => url, () => "key", "fn", () => new Credential("coach@example.org", "pw")));
                    // The controller is registered after the API service that it will get from
                    // ServiceRegistry.
                    ServiceRegistry.Add<ICatapultController>(new MileNor.Integrations.Core.Controllers.CatapultController());
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Catapult);

                    // PaneJobTests.All walks the pane's controls. Exactly one CatapultPage must be
                    // found.
                    var page = PaneJobTests.All(PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host)).OfType<MileNor.Integrations.Core.Pages.CatapultPage>().Single();
                    var tree = PaneJobTests.All(page).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    // The node is matched by its first column's text. Focusing it makes the page
                    // load that cutup's plays.
                    tree.FocusedNode = tree.GetNodeList().Single(n => (string)n.GetValue(0) == "Week 2 Cutups");

                    // Exactly one grid on the page must have a DataTable as its source.
                    var plays = PaneJobTests.All(page).OfType<DevExpress.XtraGrid.GridControl>().Select(g => g.DataSource).OfType<DataTable>().Single();
                    // The order must match the order in which the plays were posted: Trips, then
                    // Ace.
                    Assert.Equal(new[] { "Trips", "Ace" }, plays.Rows.Cast<DataRow>().Select(r => (string)r["formation"]));
                    // A load failure would show as a message rather than an exception, so the
                    // messages are checked as well.
                    Assert.DoesNotContain(PaneJobTests.Messages, m => m.Contains("Error Loading Play Data"));
                }
                finally
                {
                    PaneJobTests.Stop();
                }
            }
        }
    }
}
