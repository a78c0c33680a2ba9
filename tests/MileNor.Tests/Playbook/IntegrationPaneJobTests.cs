using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Playbook
{
    /// <summary>A17, the integration pane's Hudl, Hudl IQ and Catapult pages, its cutup generator and its AI chat, opened as the
    /// play selector's menu opens them once licensed (the licence server stand-in refuses), against the server stand-in.</summary>
    public class IntegrationPaneJobTests
    {
        private static IEnumerable<Control> All(Control control) => PaneJobTests.All(control);

        // The forms the pages open on the way (the column sets to choose, with none yet): the user closes them.
        private static void CloseForms(object sender, EventArgs e)
        {
            foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                form.Close();
            }
        }

        // Signs in at the stand-in as the page's client will, and keeps the items under the signed-in team.
        private static string Post(string url, Func<string, string> route, string json)
        {
            var web = new System.Net.WebClient { BaseAddress = url };
            web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            var token = Newtonsoft.Json.Linq.JObject.Parse(web.UploadString("auth/login", "{\"email\":\"coach@example.org\"}"));
            web.Headers["x-ident-cookie"] = (string)token["token"];
            web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
            web.UploadString(route((string)token["teamId"]), json);
            return (string)token["teamId"];
        }

        // A17 Hudl and Catapult: each item shows its page with the folders that its stand-in holds for the signed-in coach.
        [Fact]
        public void HudlAndCatapultPagesShowTheirFolders()
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
                var catapultUrl = "http://127.0.0.1:" + LocalPort.Free() + "/api/";
                server.Start("Hudl", url);
                server.Start("Catapult", catapultUrl);
                Post(url, team => "folders/" + team, "{\"id\":\"f7\",\"name\":\"Offense\"}");
                Post(catapultUrl, team => "folders", "{\"id\":\"c1\",\"name\":\"Week 2 Cutups\"}");
                var host = PaneJobTests.Start(new PowerPointApp(), "ppt");
                System.Windows.Forms.Application.Idle += CloseForms;
                try
                {
                    // What Startup registers once the Hudl extension is licensed, at the stand-in's address.
                    ServiceRegistry.Add<IHudlAPIService>(new MileNor.Integrations.Core.ClientAPIs.HudlAPIService(
                        () => url, () => "key", "fn", () => new Credential("coach@example.org", "pw"), () => null));
                    ServiceRegistry.Add<IHudlController>(new MileNor.Integrations.Core.Controllers.HudlController());
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Hudl);

                    var pane = PaneJobTests.Pane<MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane>(host);
                    var page = All(pane).OfType<MileNor.Integrations.Core.Pages.HudlPage>().Single();
                    var tree = All(page).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    Assert.Contains("Offense", tree.GetNodeList().Select(n => n.GetValue(0)));

                    ServiceRegistry.Add<ICatapultAPIService>(new MileNor.Integrations.Core.ClientAPIs.CatapultAPIService(
                        () => catapultUrl, () => "key", "fn", () => new Credential("coach@example.org", "pw")));
                    ServiceRegistry.Add<ICatapultController>(new MileNor.Integrations.Core.Controllers.CatapultController());
                    ServiceRegistry.Get<IIntegrationUIController>().Show(MileNor.Core.Enums.ExtensionTypes.Catapult);
                    var catapult = All(pane).OfType<MileNor.Integrations.Core.Pages.CatapultPage>().Single();
                    Assert.Contains("Week 2 Cutups", All(catapult).OfType<DevExpress.XtraTreeList.TreeList>().First().GetNodeList().Select(n => n.GetValue(0)));
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= CloseForms;
                    PaneJobTests.Stop(host);
                }
            }
        }
    }
}
