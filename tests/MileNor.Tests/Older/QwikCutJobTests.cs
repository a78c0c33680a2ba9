using System.Linq;
using System.Net;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using Microsoft.Office.Core;
using MileNor.Core.QwikCut;
using MileNor.Servers;
using OfficeHost;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace MileNor.Tests.Older
{
    public class QwikCutJobTests
    {
        // B16 Upload Playbook and View Jobs: QwikCut takes video, so each slide's picture is made a clip (ffmpeg) and
        // uploaded as .mp4; the playlist job goes to the folder chosen in the QwikCut panel, and View Jobs lists it;
        // with no partner video in the playbook, Prepare and Present says so.
        [Fact]
        public void PlaybookUploadedAsClipsIsListedInViewJobs()
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(new PowerPointApp(), "QwikCut"))
            {
                server.Start("QwikCut");
                OlderJobs.FillTeam("QwikCut", team => "folders/" + team + "/root/" + team, "{ id: 'g4', name: 'Game 4' }");
                var presentation = ((PPT.Application)older.Host.App.Application).ActivePresentation;
                presentation.Slides.Add(2, PPT.PpSlideLayout.ppLayoutBlank).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Trips Right";
                presentation.Slides[2].Shapes[1].Select();
                CredentialManager.SaveCredentials("JALRITEC.QwikCut", new NetworkCredential("coach@example.org", "secret"), CredentialType.Generic);
                try
                {
                    older.Click("adxRibbonButtonQwikCutPanel");
                    var folders = (TreeView)OlderJobs.All(older.Host.Window).Single(c => c.Name == "tvFolders" && c.FindForm()?.GetType().Name == "QwikCutPanel");
                    folders.SelectedNode = folders.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Game 4");
                    older.Answer = form =>
                    {
                        if (!(form.Controls.Find("btnUpload", true).FirstOrDefault() is Button upload)) return false;
                        var boxes = OlderJobs.All(form).OfType<TextBox>().ToList();
                        boxes[0].Text = "Third down";
                        boxes[1].Text = "coach@example.org";
                        upload.PerformClick();
                        return true;
                    };
                    older.Click("adxRibbonButtonQwikCutUploadPlaybook");
                    older.Answer = form => false;
                    older.Click("adxRibbonButtonQwikCutViewJobs");
                    older.Click("adxRibbonButtonQwikCutPresent");

                    older.AssertShown("Uploaded 2 Play Playlist - 2 Slide Image(s)");
                    older.AssertShown("to Folder Game 4");
                    older.AssertShown("QwikCut Upload Jobs");
                    // Prepare and Present: the playbook's plays hold no partner video.
                    older.AssertShown("The file does not contain videos for download");
                    Assert.Equal("Third down", QwikCutAPIService.GetJobs().Single().Name);
                }
                finally
                {
                    CredentialManager.RemoveCredentials("JALRITEC.QwikCut", CredentialType.Generic);
                }
            }
        }
    }
}
