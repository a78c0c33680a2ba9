using System.Linq;
using System.Net;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using MileNor.Core.QwikCut;
using MileNor.Servers;
using OfficeHost;
using Xunit;

namespace MileNor.Tests.Older
{
    public class QwikCutJobTests
    {
        private static bool Clicked(Button button) { button.PerformClick(); return true; }

        // B16 Upload Playbook and View Jobs, in both hosts: QwikCut takes video, so each page's picture is made a clip
        // (ffmpeg) and uploaded as .mp4; the playlist job goes to the folder chosen in the QwikCut panel, and View Jobs
        // lists it; with no partner video in the playbook, Prepare and Present and Prepare for Offline say so.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void PlaybookUploadedAsClipsIsListedInViewJobs(string hostName)
        {
            using (var server = new HostServer())
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp(), "QwikCut"))
            {
                server.Start("QwikCut");
                OlderJobs.FillTeam("QwikCut", team => "folders/" + team + "/root/" + team, "{ id: 'g4', name: 'Game 4' }");
                var pages = older.AddPlays("Trips Right");
                CredentialManager.SaveCredentials("JALRITEC.QwikCut", new NetworkCredential("coach@example.org", "secret"), CredentialType.Generic);
                try
                {
                    older.Click("adxRibbonButtonQwikCutPanel");
                    var folders = older.Folders("QwikCutPanel");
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
                    // Prepare for Offline: the folder offered is taken as it is.
                    older.Answer = form => OlderJobs.All(form).OfType<Button>().FirstOrDefault(b => b.Text == "OK") is Button ok && Clicked(ok);
                    older.Click("adxRibbonButtonQwikCutOffline");

                    older.AssertShown($"Uploaded {pages} Play Playlist - {pages} Slide Image(s)");
                    older.AssertShown("to Folder Game 4");
                    older.AssertShown("QwikCut Upload Jobs");
                    // Prepare and Present: the playbook's plays hold no partner video.
                    Assert.Equal(2, older.Shown.Count(m => m.Contains("The file does not contain videos for download")));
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
