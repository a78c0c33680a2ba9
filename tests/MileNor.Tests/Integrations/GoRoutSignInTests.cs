using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Tests.Playbook;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>
    /// GoRout's sign-in and export from the Playbook add-in (under the PlayGenius extension): the code that the sign-on
    /// page shows is typed into the verification code form and traded for a token at the server stand-in, then the
    /// file's slides or pages go to the practice picked in the export form and are listed back.
    /// </summary>
    public class GoRoutSignInTests
    {
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void GoRoutSignsInWithTheCodeTypedIntoTheVerificationCodeFormAndUploads(string officeType)
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                server.Start("GoRout");
                // The coach's practice, kept at the stand-in for the organization.
                var web = new System.Net.WebClient { BaseAddress = MileNor.Servers.HostServer.DevHosts["GoRout"] };
                web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                var own = (string)Newtonsoft.Json.Linq.JObject.Parse(web.DownloadString("sso/page"))["code"];
                web.Headers["Authorization"] = "Bearer " + Newtonsoft.Json.Linq.JObject.Parse(web.UploadString("sso/exchange", "{\"token\":\"" + own + "\"}"))["token"];
                web.UploadString("practices", "{\"id\":5,\"name\":\"Tuesday\",\"date\":\"2026-12-15T00:00:00\"}");
                var host = PaneJobTests.Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());
                string code = null;
                void Type(object sender, EventArgs e)
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Integrations.Core.Forms.UserVerificationCodeForm>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
                    {
                        PaneJobTests.All(form).OfType<DevExpress.XtraEditors.TextEdit>().Single(c => c.Name == "txtCode").Text = code;
                        PaneJobTests.All(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(c => c.Name == "btnSubmit").PerformClick();
                    }
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Integrations.Core.Forms.GoRoutExportForm>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
                        PaneJobTests.All(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "Upload").PerformClick();
                }
                System.Windows.Forms.Application.Idle += Type;
                try
                {
                    // What Startup registers once the PlayGenius extension is licensed, pointed at the stand-in; the sign-on
                    // page opens in the coach's browser, which shows the code.
                    ((MileNor.Playbook.Settings)ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>()).HostEnvironments = new Dictionary<string, string> { { "GoRout", "dev" } };
                    ServiceRegistry.Add<IGoRoutAPIService>(new MileNor.Integrations.Core.ClientAPIs.GoRoutAPIService(
                        () => ServiceRegistry.HostService.GoRoutHost, () => ServiceRegistry.LicensingService.Key, "fn",
                        url => code = (string)Newtonsoft.Json.Linq.JObject.Parse(new System.Net.WebClient().DownloadString(url))["code"],
                        () => MileNor.Integrations.Core.Forms.UserVerificationCodeForm.TryGetVerificationCode(MileNor.Core.Structs.CredentialTargets.GoRout, out var typed) ? typed : null));
                    ServiceRegistry.Add<IGoRoutController>(new MileNor.Integrations.Core.Controllers.GoRoutPBController());

                    // What the export partner UI controller runs after the licence check.
                    var controller = (IExportPartnerController)ServiceRegistry.Get<IGoRoutController>();
                    Assert.True(controller.Login());
                    controller.Export();

                    Assert.True(PaneJobTests.Messages.Any(m => m.Contains("GoRout upload completed successfully.")), string.Join("\n", PaneJobTests.Messages));
                    var play = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JArray.Parse(web.DownloadString("plays")).Single();
                    Assert.Equal("5", (string)play["practiceId"]);
                    Assert.NotEmpty((Newtonsoft.Json.Linq.JArray)play["files"]);
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= Type;
                    PaneJobTests.Stop();
                }
            }
        }
    }
}
