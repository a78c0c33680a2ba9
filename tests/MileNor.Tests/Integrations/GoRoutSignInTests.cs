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
    /// GoRout's sign-in from the Playbook add-in's export (under the PlayGenius extension): the code that the sign-on
    /// page shows is typed into the verification code form and traded for a token at the server stand-in.
    /// </summary>
    public class GoRoutSignInTests
    {
        [Fact]
        public void GoRoutSignsInWithTheCodeTypedIntoTheVerificationCodeForm()
        {
            using (var server = new MileNor.Servers.HostServer())
            {
                server.Start("GoRout");
                var host = PaneJobTests.Start(new PowerPointApp());
                string code = null;
                void Type(object sender, EventArgs e)
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Integrations.Core.Forms.UserVerificationCodeForm>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList())
                    {
                        PaneJobTests.All(form).OfType<DevExpress.XtraEditors.TextEdit>().Single(c => c.Name == "txtCode").Text = code;
                        PaneJobTests.All(form).OfType<DevExpress.XtraEditors.SimpleButton>().Single(c => c.Name == "btnSubmit").PerformClick();
                    }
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

                    // What the export partner UI controller runs after the licence check, before the export.
                    Assert.True(((IExportPartnerController)ServiceRegistry.Get<IGoRoutController>()).Login());
                    Assert.Empty(ServiceRegistry.Get<IGoRoutAPIService>().GetPractices());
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
