using System.Linq;
using System.Net;
using AddinExpress.MSO;
using AdysTech.CredentialManager;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Forms;
using MileNor.PowerPoint.Controllers;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Older
{
    public class HudlJobTests
    {
        // B14 Upload Playbook: signed in with the saved Hudl credentials, each slide's picture is uploaded and a
        // playlist job named as the dialog says is created in the Hudl folder chosen in the panel; the job list
        // (View Jobs) reads it back.
        [Fact]
        public void UploadedPlaybookIsListedAsAHudlJob()
        {
            using (var server = new HostServer())
            {
                server.Start("Hudl");
                var app = new Application();
                var addinApp = OlderJobs.Start(app, "Hudl");
                var presentation = app.Presentations.Add();
                for (int i = 1; i <= 2; i++)
                    presentation.Slides.Add(i, PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Play " + i;
                var licenseManager = new LicenseManager();
                IPlayBookController controller = new PowerPointPlayBookController(addinApp, null, licenseManager, null, false);
                controller.SelectionChanged(null);
                CredentialManager.SaveCredentials("JALRITEC.Hudl", new NetworkCredential("coach@example.org", "secret"));
                try
                {
                    var login = OlderJobs.Run(() => Assert.True(HudlAPIService.Login(licenseManager), "login"));
                    Assert.Empty(login);
                    ExportOptions options;
                    using (var upload = new HudlUploadPlaybook(Enumerable.Empty<TemplateFile>(), ADXOfficeHostApp.ohaPowerPoint, true, true))
                    {
                        upload.PageCount = 2;
                        upload.EditName = "Week 1";
                        var folders = new System.Windows.Forms.TreeView();
                        upload.Node = folders.Nodes.Add("Hudl").Nodes.Add("Offense");
                        upload.Node.Tag = new FolderDataHudl { Id = "f7", Name = "Offense" };
                        options = upload.GetOptions();
                    }
                    var shown = OlderJobs.Run(() => controller.ExportToFolder(new FillOptions(), options));

                    var job = HudlAPIService.GetJobs().Single();
                    Assert.Equal("Week 1", job.Name);
                    Assert.Contains(shown, m => m.Contains("Uploaded 2 Play Playlist - 2 Slide Image(s)"));
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.Hudl");
                }
            }
        }
    }
}
