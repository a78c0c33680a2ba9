using System.Linq;
using System.Net;
using AddinExpress.MSO;
using AdysTech.CredentialManager;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.QwikCut;
using MileNor.Forms;
using MileNor.PowerPoint.Controllers;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Older
{
    public class QwikCutJobTests
    {
        // B16 Upload Playbook: QwikCut takes video, so each slide's picture is made a clip (ffmpeg) and uploaded
        // as .mp4, then the playlist job goes to the QwikCut folder chosen in the panel; View Jobs lists it.
        [Fact]
        public void UploadedPlaybookIsListedAsAQwikCutJobOfClips()
        {
            using (var server = new HostServer())
            {
                server.Start("QwikCut");
                var app = new Application();
                var addinApp = OlderJobs.Start(app, "QwikCut");
                app.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Trips Right";
                var licenseManager = new LicenseManager();
                IPlayBookController controller = new PowerPointPlayBookController(addinApp, null, licenseManager, null, false);
                controller.SelectionChanged(null);
                CredentialManager.SaveCredentials("JALRITEC.QwikCut", new NetworkCredential("coach@example.org", "secret"), CredentialType.Generic);
                try
                {
                    Assert.Empty(OlderJobs.Run(() => Assert.True(QwikCutAPIService.Login(licenseManager))));
                    ExportOptions options;
                    using (var upload = new QwikCutUploadPlaybook(Enumerable.Empty<TemplateFile>(), ADXOfficeHostApp.ohaPowerPoint, true, true))
                    {
                        upload.PageCount = 1;
                        upload.EditName = "Third down";
                        upload.Node = new System.Windows.Forms.TreeView().Nodes.Add("QwikCut").Nodes.Add("Offense");
                        upload.Node.Tag = new FolderDataQwikCut { Id = "q3", Name = "Offense" };
                        options = upload.GetOptions();
                    }
                    var shown = OlderJobs.Run(() => controller.ExportToFolder(new FillOptions(), options));

                    var job = QwikCutAPIService.GetJobs().Single();
                    Assert.Equal("Third down", job.Name);
                    Assert.Contains(shown, m => m.Contains("Uploaded 1 Play Playlist - 1 Slide Image(s)"));
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.QwikCut", CredentialType.Generic);
                }
            }
        }
    }
}
